/*
 * Supplies separate UI adapters for formatting a value and for parsing it.
 */
namespace Keysight.SA.Data
{
    public interface IFormatAdapter<TAdapter> where TAdapter : SASimpleUIAdapter
    {
        TAdapter FormattingUIAdapter { get; }

        TAdapter ParsingUIAdapter { get; }
    }
}
