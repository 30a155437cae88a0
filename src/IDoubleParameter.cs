namespace Keysight.SA.Data
{
    /// <summary>
    /// A double setting: numeric, floating point, formatted by a numeric adapter, with limits that
    /// can follow other double settings.
    /// </summary>
    public interface IDoubleParameter : INumericParameter<double>, IFloatingPointParameter<double>,
        IFormatAdapter<SANumericUIAdapter>, IDynamicMinMax<double, IDoubleParameter>
    {
    }
}
