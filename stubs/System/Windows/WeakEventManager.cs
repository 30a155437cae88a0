// Stand-in for System.Windows.WeakEventManager<TEventSource, TEventArgs>, which Mono's WindowsBase lacks.
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows
{
    /// <summary>
    /// Subscribes handlers to an event by name while holding their targets weakly, so a source
    /// does not keep its listeners alive. A handler whose target has been collected is dropped.
    /// </summary>
    public class WeakEventManager<TEventSource, TEventArgs> where TEventArgs : EventArgs
    {
        private static readonly List<Subscription> _Subscriptions = new List<Subscription>();

        public static void AddHandler(TEventSource source, string eventName, EventHandler<TEventArgs> handler)
        {
            // A null source throws here, unlike WPF's WeakEventManager, which takes null for a
            // static event; this stub also searches only public instance events, so static events
            // cannot be subscribed at all.
            if (source == null)
                throw new ArgumentNullException("source");
            if (handler == null)
                throw new ArgumentNullException("handler");
            EventInfo eventInfo = FindEvent(source, eventName);
            var subscription = new Subscription(source, eventInfo, handler);
            lock (_Subscriptions)
            {
                _Subscriptions.RemoveAll(s => !s.IsAlive);
                _Subscriptions.Add(subscription);
            }
            eventInfo.AddEventHandler(source, subscription.Forwarder);
        }

        public static void RemoveHandler(TEventSource source, string eventName, EventHandler<TEventArgs> handler)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (handler == null)
                throw new ArgumentNullException("handler");
            Subscription match;
            lock (_Subscriptions)
            {
                match = _Subscriptions.Find(s => s.Matches(source, eventName, handler));
                if (match != null)
                    _Subscriptions.Remove(match);
            }
            if (match != null)
                match.Event.RemoveEventHandler(source, match.Forwarder);
        }

        private static EventInfo FindEvent(TEventSource source, string eventName)
        {
            EventInfo eventInfo = source.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance)
                ?? typeof(TEventSource).GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance);
            if (eventInfo == null)
                throw new ArgumentException(string.Format("{0} has no public event named '{1}'.", typeof(TEventSource).Name, eventName), "eventName");
            return eventInfo;
        }

        private sealed class Subscription
        {
            private readonly WeakReference _Source;
            private readonly WeakReference _Target;
            private readonly MethodInfo _Method;
            private readonly EventHandler<TEventArgs> _StaticHandler;
            private readonly string _EventName;

            public Subscription(object source, EventInfo eventInfo, EventHandler<TEventArgs> handler)
            {
                _Source = new WeakReference(source);
                _EventName = eventInfo.Name;
                Event = eventInfo;
                _Method = handler.Method;
                if (handler.Target == null)
                    _StaticHandler = handler;
                else
                    _Target = new WeakReference(handler.Target);
                Action<object, EventArgs> forward = Forward;
                Forwarder = Delegate.CreateDelegate(eventInfo.EventHandlerType, forward.Target, forward.Method);
            }

            public EventInfo Event { get; private set; }

            public Delegate Forwarder { get; private set; }

            public bool IsAlive
            {
                get { return _Source.IsAlive && (_StaticHandler != null || _Target.IsAlive); }
            }

            public bool Matches(object source, string eventName, EventHandler<TEventArgs> handler)
            {
                return ReferenceEquals(_Source.Target, source) && _EventName == eventName && _Method == handler.Method
                    && (_StaticHandler != null ? handler.Target == null : ReferenceEquals(_Target.Target, handler.Target));
            }

            private void Forward(object sender, EventArgs e)
            {
                if (_StaticHandler != null)
                {
                    _StaticHandler(sender, (TEventArgs)e);
                    return;
                }
                object target = _Target.Target;
                if (target == null)
                {
                    object source = _Source.Target;
                    if (source != null)
                        Event.RemoveEventHandler(source, Forwarder);
                    return;
                }
                _Method.Invoke(target, new object[] { sender, e });
            }
        }
    }
}
