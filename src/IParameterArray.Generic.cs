/*
 * Declares typed versions of a parameter array's default value, index lookup and validation.
 */
namespace Keysight.SA.Data
{
    public interface IParameterArray<TVal> : IParameterArray
    {
        new TVal DefaultValue { get; set; }

        int FindIndex(TVal val);

        bool IsValid(TVal value);

        TVal Validate(TVal value);
    }
}
