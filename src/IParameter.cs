/*
 * Declares the parameter contract, which adds a settable formatted value, parsing from a string,
 * stepping up or down, and validation.
 */
namespace Keysight.SA.Data
{
    public interface IParameter : IDataObject
    {
        new string FormattedValue { get; set; }

        bool IsValid(object value);

        void Parse(string s);

        void StepDown();

        void StepUp();

        object Validate(object value);
    }
}
