namespace Keysight.SA.Data
{
    /// <summary>
    /// The ready-made On/Off enum setting.
    /// </summary>
    public interface IOnOffParameter : IEnumParameter<OnOffValue>
    {
    }
}
