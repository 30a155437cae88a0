namespace Keysight.SA.Data
{
    /// <summary>
    /// An integer setting formatted by a numeric adapter.
    /// </summary>
    public interface IIntParameter : INumericParameter<int>, IFormatAdapter<SANumericUIAdapter>
    {
    }
}
