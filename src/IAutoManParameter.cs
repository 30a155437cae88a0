namespace Keysight.SA.Data
{
    /// <summary>
    /// The ready-made Auto/Manual enum setting.
    /// </summary>
    public interface IAutoManParameter : IEnumParameter<AutoMan>
    {
    }
}
