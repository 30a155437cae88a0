namespace Keysight.SA.Data
{
    /// <summary>
    /// Texts shared by several settings.
    /// </summary>
    internal static class Constants
    {
        internal const string ValueIsInconsistentMessage = "The value of the parameter is inconsistent with its data element.";
    }
}
