using Keysight.Ccl.Api;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// The SCPI session whose message the calling thread runs.
    /// </summary>
    public static class HookGlobalSessionId
    {
        /// <summary>
        /// Null when the thread is not running a SCPI message.
        /// </summary>
        public static SessionId CurrentSessionId
        {
            get { return SessionId.Current; }
        }
    }
}
