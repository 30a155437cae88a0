// Stand-in for the missing host framework (Keysight.Ccl): SCPI status numbers and severities.
namespace Keysight.Ccl.Api
{
    /// <summary>SCPI error and status numbers (IEEE 488.2 / SCPI-99 values).</summary>
    public enum ScpiStatusNumber
    {
        NoError = 0,
        SyntaxError = -102,
        InvalidSeparator = -103,
        DataTypeError = -104,
        ParameterNotAllowed = -108,
        MissingParameter = -109,
        UndefinedHeader = -113,
        HeaderSuffixOutOfRange = -114,
        InvalidSuffix = -131,
        InvalidCharacterData = -141,
        StringDataError = -150,
        ExecutionError = -200,
        ExecClrTabError = -221,
        DataOutOfRange = -222,
        TooMuchData = -223,
        execution__Illegal_parameter_value__224 = -224,
    }

    /// <summary>How serious a published status is.</summary>
    public enum StatusSeverity
    {
        Information,
        Warning,
        Error,
    }
}
