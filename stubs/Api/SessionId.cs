// Stand-in for the missing host framework (Keysight.Ccl): a remote-control session and its error queue.
using System;
using System.Collections.Generic;

namespace Keysight.Ccl.Api
{
    /// <summary>
    /// One remote-control session. Status published on it lands in its error queue, which a host
    /// reads like SYSTem:ERRor?. While the session runs a message, it is the current session of
    /// that thread.
    /// </summary>
    public class SessionId
    {
        [ThreadStatic]
        private static SessionId _Current;
        private readonly Queue<string> _Errors = new Queue<string>();

        public SessionId(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The session whose message the calling thread is running, or null.</summary>
        public static SessionId Current
        {
            get { return _Current; }
        }

        /// <summary>Makes this session current on the calling thread until the result is disposed.</summary>
        public IDisposable Enter()
        {
            SessionId previous = _Current;
            _Current = this;
            return new Restore(() => _Current = previous);
        }

        public void Publish(StatusSeverity severity, Enum instrumentStatusNumber)
        {
            Publish(severity, instrumentStatusNumber, null);
        }

        public void Publish(StatusSeverity severity, Enum instrumentStatusNumber, Enum customMessageId, params object[] arguments)
        {
            string text;
            if (customMessageId == null)
                text = instrumentStatusNumber is ScpiStatusNumber ? ScpiErrorText.Of((ScpiStatusNumber)instrumentStatusNumber) : instrumentStatusNumber.ToString();
            else
                text = (arguments != null && arguments.Length > 0) ? string.Format(customMessageId.ToString(), arguments) : customMessageId.ToString();
            AddError(Convert.ToInt32(instrumentStatusNumber), text);
        }

        /// <summary>Puts an entry in the form &lt;number&gt;,"&lt;text&gt;" at the end of the error queue.</summary>
        public void AddError(int number, string text)
        {
            lock (_Errors)
            {
                _Errors.Enqueue(string.Format("{0},\"{1}\"", number, text));
            }
        }

        /// <summary>Takes the oldest entry from the error queue, or 0,"No error" when it is empty.</summary>
        public string ReadError()
        {
            lock (_Errors)
            {
                return _Errors.Count > 0 ? _Errors.Dequeue() : "0,\"No error\"";
            }
        }

        private sealed class Restore : IDisposable
        {
            private Action _Action;

            public Restore(Action action)
            {
                _Action = action;
            }

            public void Dispose()
            {
                if (_Action != null)
                    _Action();
                _Action = null;
            }
        }
    }
}
