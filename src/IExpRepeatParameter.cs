namespace Keysight.SA.Data
{
    /// <summary>
    /// The ready-made Exponential/Repeat enum setting.
    /// </summary>
    public interface IExpRepeatParameter : IEnumParameter<ExpRepeatParameter.ExpRepeat>
    {
    }
}
