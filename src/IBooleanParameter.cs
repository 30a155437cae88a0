namespace Keysight.SA.Data
{
    /// <summary>
    /// A boolean setting; stepping toggles it.
    /// </summary>
    public interface IBooleanParameter : IParameter, IParameter<bool>, IWrapAround
    {
    }
}
