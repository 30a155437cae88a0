namespace Keysight.SA.Data
{
    /// <summary>
    /// The ready-made Single/Continuous enum setting.
    /// </summary>
    public interface ISingleContParameter : IEnumParameter<SingleCont>
    {
    }
}
