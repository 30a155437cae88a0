using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// The framework command behind the SA's SCPI commands.
    /// </summary>
    public class HookSAScpiCommand : ScpiCommand
    {
        public HookSAScpiCommand(ScpiParameter[] parameters, CommandUIAction action)
            : base(parameters, action)
        {
        }
    }
}
