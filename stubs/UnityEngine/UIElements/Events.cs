// Stand-in for the Unity engine (UnityEngine.UIElements): events, callbacks and their registration.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UIElements
{
    public delegate void EventCallback<in TEventType>(TEventType evt);

    /// <summary>Whether a callback runs while the event goes down to its target (TrickleDown) or on its way back up.</summary>
    public enum TrickleDown
    {
        NoTrickleDown = 0,
        TrickleDown = 1,
    }

    public interface IEventHandler
    {
        void SendEvent(EventBase e);
    }

    /// <summary>Base of the events. An event goes down from the root to its target's parent (callbacks
    /// registered with TrickleDown), reaches its target, then goes back up (if it bubbles).</summary>
    public abstract class EventBase
    {
        public IEventHandler target { get; set; }

        internal bool bubbles { get; set; }

        internal bool tricklesDown { get; set; }
    }

    public abstract class EventBase<T> : EventBase where T : EventBase<T>, new()
    {
        public static T GetPooled() => new T();
    }

    /// <summary>Sent when an element is clicked; it goes down and bubbles up. A disabled element gets no click.</summary>
    public sealed class ClickEvent : EventBase<ClickEvent>
    {
        public ClickEvent()
        {
            bubbles = true;
            tricklesDown = true;
        }
    }

    /// <summary>Sent when a field's value changes; it goes down and bubbles up.</summary>
    public class ChangeEvent<T> : EventBase<ChangeEvent<T>>
    {
        public ChangeEvent()
        {
            bubbles = true;
            tricklesDown = true;
        }

        public T newValue { get; private set; }

        public static ChangeEvent<T> GetPooled(T previousValue, T newValue)
        {
            var evt = GetPooled();
            evt.newValue = newValue;
            return evt;
        }
    }

    /// <summary>Sent to an element and to each of its descendants when it leaves a panel.</summary>
    public sealed class DetachFromPanelEvent : EventBase<DetachFromPanelEvent>
    {
    }

    /// <summary>Sent to an element and to each of its descendants when it enters a panel (here no layout is computed:
    /// an element gets its geometry then).</summary>
    public sealed class GeometryChangedEvent : EventBase<GeometryChangedEvent>
    {
    }

    /// <summary>Holds the callbacks registered on an element.</summary>
    public abstract class CallbackEventHandler : IEventHandler
    {
        private readonly List<Registration> registrations = new List<Registration>();

        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase<TEventType>, new()
        {
            if (callback == null) throw new ArgumentException("callback parameter is null");
            if (registrations.Any(item => item.Matches(typeof(TEventType), callback, useTrickleDown))) return;
            registrations.Add(new Registration(typeof(TEventType), callback, useTrickleDown, evt => callback((TEventType)evt)));
        }

        public void UnregisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase<TEventType>, new()
        {
            registrations.RemoveAll(item => item.Matches(typeof(TEventType), callback, useTrickleDown));
        }

        public abstract void SendEvent(EventBase e);

        /// <summary>Runs the callbacks of this element for the event, those of one phase.</summary>
        internal void InvokeCallbacks(EventBase evt, TrickleDown phase)
        {
            foreach (var registration in registrations.Where(item => item.Phase == phase && item.EventType == evt.GetType()).ToList())
            {
                registration.Invoke(evt);
            }
        }

        private sealed class Registration
        {
            public Registration(Type eventType, Delegate callback, TrickleDown phase, Action<EventBase> invoke)
            {
                EventType = eventType;
                Callback = callback;
                Phase = phase;
                Invoke = invoke;
            }

            public Type EventType { get; }

            public Delegate Callback { get; }

            public TrickleDown Phase { get; }

            public Action<EventBase> Invoke { get; }

            public bool Matches(Type eventType, Delegate callback, TrickleDown phase) =>
                EventType == eventType && Equals(Callback, callback) && Phase == phase;
        }
    }

    /// <summary>A control holding a value; setting <see cref="value"/> sends a ChangeEvent, SetValueWithoutNotify does not.</summary>
    public interface INotifyValueChanged<T>
    {
        T value { get; set; }

        void SetValueWithoutNotify(T newValue);
    }

    public static class INotifyValueChangedExtensions
    {
        public static bool RegisterValueChangedCallback<T>(this INotifyValueChanged<T> control, EventCallback<ChangeEvent<T>> callback)
        {
            if (!(control is CallbackEventHandler handler)) return false;
            handler.RegisterCallback(callback);
            return true;
        }
    }
}
