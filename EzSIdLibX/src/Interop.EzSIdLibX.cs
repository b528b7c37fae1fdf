/*
 * Declares the managed side of a COM control's event source, along with enums for its settings. A
 * client adds a handler to one of the ten events of IEzSIdLibFEvents_Event. The event provider,
 * which holds the control's IEzSIdLibFEvents connection point, wraps that handler in a new sink,
 * advises it, and lists the sink with its cookie. The control fires events by dispatch ID to every
 * advised sink, and each sink forwards only calls matching its handler's type. Removing the
 * handler unadvises its sink's cookie and drops the sink.
 */
namespace EzSIdLibX {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// The provider asks the control's connection point container for this GUID as the IID. The
    /// control calls these methods through IDispatch by the DispId on each (201 to 210), not by
    /// name or declaration order.
    /// </summary>
    [Guid("E9891E56-622C-4407-B1F1-49F0537A69CF")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
    public interface IEzSIdLibFEvents {

        [DispId(201)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnActivate();

        [DispId(202)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnClick();

        [DispId(203)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnCreate();

        [DispId(204)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnDblClick();

        [DispId(205)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnDestroy();

        [DispId(206)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnDeactivate();

        [DispId(207)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnKeyPress(
            [In, Out] ref short Key);

        [DispId(208)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnMouseEnter();

        [DispId(209)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnMouseLeave();

        [DispId(210)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnPaint();
    }

    /// <summary>
    /// These delegates are hidden from COM. Each mirrors one interface method's signature, which
    /// SinkHelper relies on when it casts its stored handler.
    /// </summary>
    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnActivateEventHandler();

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnClickEventHandler();

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnCreateEventHandler();

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnDblClickEventHandler();

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnDeactivateEventHandler();

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnDestroyEventHandler();

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnKeyPressEventHandler(
        [In, Out] ref short Key);

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnMouseEnterEventHandler();

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnMouseLeaveEventHandler();

    [ComVisible(false)]
    public delegate void IEzSIdLibFEvents_OnPaintEventHandler();

    /// <summary>
    /// The managed face of the event source: the runtime routes adding and removing a handler to the
    /// event provider named here, which it creates with the control's runtime callable wrapper.
    /// </summary>
    [ComEventInterface(typeof(IEzSIdLibFEvents), typeof(IEzSIdLibFEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IEzSIdLibFEvents_Event {
        event IEzSIdLibFEvents_OnActivateEventHandler OnActivate;

        event IEzSIdLibFEvents_OnClickEventHandler OnClick;

        event IEzSIdLibFEvents_OnCreateEventHandler OnCreate;

        event IEzSIdLibFEvents_OnDblClickEventHandler OnDblClick;

        event IEzSIdLibFEvents_OnDestroyEventHandler OnDestroy;

        event IEzSIdLibFEvents_OnDeactivateEventHandler OnDeactivate;

        event IEzSIdLibFEvents_OnKeyPressEventHandler OnKeyPress;

        event IEzSIdLibFEvents_OnMouseEnterEventHandler OnMouseEnter;

        event IEzSIdLibFEvents_OnMouseLeaveEventHandler OnMouseLeave;

        event IEzSIdLibFEvents_OnPaintEventHandler OnPaint;
    }

    /// <summary>
    /// Advises one sink on the control's IEzSIdLibFEvents connection point for each handler added,
    /// and unadvises it when that handler is removed.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class IEzSIdLibFEvents_EventProvider : IEzSIdLibFEvents_Event {
        private readonly IConnectionPoint connectionPoint;
        private readonly List<IEzSIdLibFEvents_SinkHelper> sinks = new List<IEzSIdLibFEvents_SinkHelper>();

        /// <summary>
        /// The cast throws InvalidCastException if source does not implement
        /// IConnectionPointContainer.
        /// </summary>
        public IEzSIdLibFEvents_EventProvider(object source) {
            Guid iid = typeof(IEzSIdLibFEvents).GUID;
            ((IConnectionPointContainer)source).FindConnectionPoint(ref iid, out connectionPoint);
        }

        /// <summary>
        /// Each call advises one new sink, so adding the same delegate twice advises two sinks and
        /// the handler runs twice per event. Advise writes the cookie straight into the sink's
        /// field. The sink is listed only after Advise returns, so a failing Advise leaves the list
        /// unchanged. The lock keeps advising and listing together across threads.
        /// </summary>
        private void Add(Delegate handler) {
            lock (sinks) {
                IEzSIdLibFEvents_SinkHelper sink = new IEzSIdLibFEvents_SinkHelper(handler);
                connectionPoint.Advise(sink, out sink.Cookie);
                sinks.Add(sink);
            }
        }

        /// <summary>
        /// Delegate equality compares target and method, so a freshly made delegate for the same
        /// method still matches. Find takes only the first match, so a handler added twice needs
        /// two removals. A handler never added is ignored without touching the connection point.
        /// </summary>
        private void Remove(Delegate handler) {
            lock (sinks) {
                IEzSIdLibFEvents_SinkHelper sink = sinks.Find(s => s.Handler == handler);
                if (sink != null) {
                    connectionPoint.Unadvise(sink.Cookie);
                    sinks.Remove(sink);
                }
            }
        }

        /// <summary>
        /// Every event shares Add and Remove. Which event a handler belongs to is carried only by
        /// its delegate type.
        /// </summary>
        public event IEzSIdLibFEvents_OnActivateEventHandler OnActivate { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnClickEventHandler OnClick { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnCreateEventHandler OnCreate { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnDblClickEventHandler OnDblClick { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnDestroyEventHandler OnDestroy { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnDeactivateEventHandler OnDeactivate { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnKeyPressEventHandler OnKeyPress { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnMouseEnterEventHandler OnMouseEnter { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnMouseLeaveEventHandler OnMouseLeave { add { Add(value); } remove { Remove(value); } }
        public event IEzSIdLibFEvents_OnPaintEventHandler OnPaint { add { Add(value); } remove { Remove(value); } }
    }

    /// <summary>
    /// The sink the control calls: each event method calls the one handler this sink was made for.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class IEzSIdLibFEvents_SinkHelper : IEzSIdLibFEvents {
        /// <summary>
        /// Handler is the one delegate this sink serves. Cookie is filled by Advise and later given
        /// to Unadvise.
        /// </summary>
        public readonly Delegate Handler;
        public int Cookie;

        public IEzSIdLibFEvents_SinkHelper(Delegate handler) {
            Handler = handler;
        }

        /// <summary>
        /// Every advised sink receives every event. The as cast yields null unless the handler is
        /// of this event's type, so a sink made for an OnClick handler ignores this call.
        /// </summary>
        public void OnActivate() {
            (Handler as IEzSIdLibFEvents_OnActivateEventHandler)?.Invoke();
        }

        public void OnClick() {
            (Handler as IEzSIdLibFEvents_OnClickEventHandler)?.Invoke();
        }

        public void OnCreate() {
            (Handler as IEzSIdLibFEvents_OnCreateEventHandler)?.Invoke();
        }

        public void OnDblClick() {
            (Handler as IEzSIdLibFEvents_OnDblClickEventHandler)?.Invoke();
        }

        public void OnDestroy() {
            (Handler as IEzSIdLibFEvents_OnDestroyEventHandler)?.Invoke();
        }

        public void OnDeactivate() {
            (Handler as IEzSIdLibFEvents_OnDeactivateEventHandler)?.Invoke();
        }

        /// <summary>
        /// Key is forwarded by ref, so if the handler sets it to 0, 0 is what returns to the
        /// control.
        /// </summary>
        public void OnKeyPress(ref short Key) {
            (Handler as IEzSIdLibFEvents_OnKeyPressEventHandler)?.Invoke(ref Key);
        }

        public void OnMouseEnter() {
            (Handler as IEzSIdLibFEvents_OnMouseEnterEventHandler)?.Invoke();
        }

        public void OnMouseLeave() {
            (Handler as IEzSIdLibFEvents_OnMouseLeaveEventHandler)?.Invoke();
        }

        public void OnPaint() {
            (Handler as IEzSIdLibFEvents_OnPaintEventHandler)?.Invoke();
        }
    }

    /// <summary>
    /// These values are the integers exchanged with the control, so renumbering changes what the
    /// control receives. The GUID gives the enum its identity in the type library.
    /// </summary>
    [Guid("2A2BB90F-819D-4CA7-AB21-55D568C9063A")]
    public enum TxPopupMode {
        pmNone = 0,
        pmAuto = 1,
        pmExplicit = 2,
    }

    [Guid("8FEEB7AD-B2E3-4407-B9C5-B5A4F9176B57")]
    public enum TxMouseButton {
        mbLeft = 0,
        mbRight = 1,
        mbMiddle = 2,
    }

    [Guid("B73F96A2-7621-4D28-98A9-00B0BBE434E0")]
    public enum TxPrintScale {
        poNone = 0,
        poProportional = 1,
        poPrintToFit = 2,
    }

    /// <summary>
    /// afbNone is 0, so a default-initialised field of this type holds afbNone.
    /// </summary>
    [Guid("A08A8EE1-E102-46DE-A856-A5B91CE714C6")]
    public enum TxActiveFormBorderStyle {
        afbNone = 0,
        afbSingle = 1,
        afbSunken = 2,
        afbRaised = 3,
    }
}
