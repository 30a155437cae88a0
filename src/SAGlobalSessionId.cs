using System;
using EventLog = System.Diagnostics.EventLog;
using EventLogEntryType = System.Diagnostics.EventLogEntryType;
using HookGlobalSessionId = Keysight.SA.Hooks.HookGlobalSessionId;
using SessionId = Keysight.Ccl.Api.SessionId;
using StatusSeverity = Keysight.Ccl.Api.StatusSeverity;
using StringBuilder = System.Text.StringBuilder;
using SynchronizationContext = System.Threading.SynchronizationContext;
using Thread = System.Threading.Thread;
using Trace = System.Diagnostics.Trace;
using TraceSwitch = System.Diagnostics.TraceSwitch;
using Dispatcher = System.Windows.Threading.Dispatcher;

namespace Keysight.SA.Data {

    /// <summary>
    /// Alternative interface to HookGlobalSessionId for use by the CLR (not restricted to private hook assemblies).
    /// </summary>
    public static class SAGlobalSessionId {
        
        /// <summary>
        /// The name of the discard session.
        /// </summary>
        public const string DiscardSessionName = "DiscardSessionId";
        /// <summary>
        /// Event log source name used by ReportException.
        /// </summary>
        private const string _eventSource = "SA";

        /// <summary>
        /// The debug switch.
        /// </summary>
        static TraceSwitch _debugSwitch = new TraceSwitch("SAGlobalSessionId", "Control debug output verbosity from the SAGlobalSessionId class", "2");
        
        /// <summary>
        /// The state lock.
        ///</summary>
        static object _stateLock = new object();
                
        /// <summary>
        /// The UI SynchronizationContext.
        /// </summary>
        static SynchronizationContext _uiSynchronizationContext = null;
        
        /// <summary>
        /// The UI Dispatcher.
        /// </summary>
        static Dispatcher _uiDispatcher = null;
        
        /// <summary>
        /// The UI TestThread id.
        /// </summary>
        static int _uiTestThreadId = -1;
        
        /// <summary>
        /// Publishes the specified severity.
        /// </summary>
        /// <param name="severity">The severity.</param>
        /// <param name="instrumentStatusNumber">The instrument status number.</param>
        public static void Publish(StatusSeverity severity, Enum instrumentStatusNumber) {
            try {
                // A null session, as on the UI thread, makes the publish a silent no-op.
                SessionId sessionId = CurrentSessionId;
                if (sessionId != null) {
                    sessionId.Publish(severity, instrumentStatusNumber);
                }
            } catch (Exception ex) {
                // Critical stability policy for render engineers:
                //    If anything in Publish fails, just log a message to the event log and continue processing the command.
                ReportException(String.Format("Failed to publish {0}, {1}", instrumentStatusNumber, severity), ex);
            }
        }

        /// <summary>
        /// Publishes the specified severity.
        /// </summary>
        /// <param name="severity">The severity.</param>
        /// <param name="instrumentStatusNumber">The instrument status number.</param>
        /// <param name="customMessageId">The custom message id.</param>
        /// <param name="arguments">The arguments.</param>
        public static void Publish(StatusSeverity severity, Enum instrumentStatusNumber,
                                   Enum customMessageId, params object[] arguments) {
            try {
                SessionId sessionId = CurrentSessionId;
                if (sessionId != null) {
                    sessionId.Publish(severity, instrumentStatusNumber, customMessageId, arguments);
                }
            } catch (Exception ex) {
                // Critical stability policy for render engineers:
                //    If anything in Publish fails, just log a message to the event log and continue processing the command.
                StringBuilder sb = new StringBuilder();
                sb.Append(customMessageId);
                if (arguments != null && arguments.Length > 0) {
                    sb.Append("[");
                    for (int i = 0; i < arguments.Length; ++i) {
                        if (i > 0) {
                            sb.Append(",");
                        }
                        sb.Append(arguments[i]);
                    }
                    sb.Append("]");
                }
                ReportException(String.Format("Failed to publish {0}, {1}, {2}", instrumentStatusNumber, severity, sb.ToString()), ex);
            }
        }

        /// <summary>
        /// Gets the session id for the current context.
        /// </summary>
        /// <value>The current session id.</value>
        /// <remarks>
        /// May return a null session id if you haven't called SetUiContext, or if your thread isn't invoking a backend cmd handler.
        /// May return a discard session id if you're calling from the test framework background commands.
        /// </remarks>
        public static SessionId CurrentSessionId {
            get {
                SessionId sessionId = null;
                // UI context fields change under the same lock, so the three checks see one
                // consistent state.
                lock (_stateLock) {
                    // NOTE: it isn't correct for the UI object to work around this by just calling Publish when it gets NULL.
                    // Not all SCPI commands can be invooked via the UI, and it isn't correct to not have a status for those.
                    if (_uiSynchronizationContext != null &&
                        _uiSynchronizationContext == SynchronizationContext.Current) {
                        // Calls made on the UI context get no session and publish nothing.
                        return null;
                    }
                    if (_uiDispatcher != null && _uiDispatcher.CheckAccess()) {
                        return null;
                    }
                    if (_uiTestThreadId >= 0 && Thread.CurrentThread.ManagedThreadId == _uiTestThreadId) {
                        return null;
                    }
                }

                // Important that we call this outside the lock because it  may enter SetCurrentSession
                if (sessionId == null || sessionId.Name == DiscardSessionName) {
                    sessionId = HookGlobalSessionId.CurrentSessionId;
                }

                return sessionId;
            }
        }

        /// <summary>
        /// Sets the UI context.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        public static void SetUiContext(Dispatcher dispatcher) {
            if (_debugSwitch.TraceVerbose) {
                Trace.WriteLine(string.Format("SetUiContext() dispatcher thread id {0}", (dispatcher == null) ? "<null>" : dispatcher.Thread.ManagedThreadId.ToString()), typeof(SAGlobalSessionId).Name);
            }
            lock (_stateLock) {
                _uiDispatcher = dispatcher;
            }
        }

        /// <summary>
        /// Sets the UI context.
        /// </summary>
        /// <param name="synchronizationContext">The synchronization context.</param>
        public static void SetUiContext(SynchronizationContext synchronizationContext) {
            if (_debugSwitch.TraceVerbose) {
                Trace.WriteLine(string.Format("SetUiContext() synchronization context {0} from thread {1}", (synchronizationContext == null) ? "<null>" : synchronizationContext.ToString(), Thread.CurrentThread.ManagedThreadId), typeof(SAGlobalSessionId).Name);
            }
            lock (_stateLock) {
                _uiSynchronizationContext = synchronizationContext;
            }
        }

        /// <summary>
        /// Sets the UI context.
        /// </summary>
        /// <param name="managedThreadId">The managed thread id.</param>
        public static void SetUiContext(int managedThreadId) {
            // Pass a negative id to disable the thread test; -1 is the unset value.
            lock (_stateLock) {
                _uiTestThreadId = managedThreadId;
            }
        }

        /// <summary>
        /// Resets the UI context.
        /// </summary>
        public static void ResetUiContext() {
            lock (_stateLock) {
                _uiDispatcher = null;
                _uiSynchronizationContext = null;
                _uiTestThreadId = -1;
            }
            Trace.WriteLineIf(_debugSwitch.TraceInfo, "ResetUiContext() complete", typeof(SAGlobalSessionId).Name);

        }


        /// <summary>
        /// Must never throw, because it runs inside the Publish catch blocks.
        /// </summary>
        private static void ReportException(string message, Exception ex) {
            try {
                if (_debugSwitch.TraceWarning) {
                    Trace.WriteLine(string.Format("{0}; {1}: {2}", message, ex.GetType().Name, ex.Message), typeof(SAGlobalSessionId).Name);
                }
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(message);
                sb.AppendLine();
                sb.AppendFormat("{0}: {1}", ex.GetType().Name, ex.Message);
                sb.AppendLine();
                sb.AppendLine("Stack Trace:");
                sb.Append(ex.StackTrace);
                // WriteEntry may fail if the source is not registered or the process lacks rights;
                // that failure is swallowed.
                EventLog.WriteEntry(_eventSource, sb.ToString(), EventLogEntryType.Error);
            } catch {
                // Nothing left to do; even event log doesn't appear to be working.
            }
        }
    }
}
