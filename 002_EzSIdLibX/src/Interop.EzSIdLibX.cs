namespace EzSIdLibX {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;

    /// <summary>
    /// Dispatch-only event source: the GUID and DispIds must match the component's type library, or
    /// the runtime cannot route events to the sink.
    /// </summary>
    [Guid("E9891E56-622C-4407-B1F1-49F0537A69CF")]
    [TypeLibType(4096)]
    [InterfaceType(2)]
    [ComImport()]
    public interface IEzSIdLibFEvents {

        /// <summary>
        /// Each DispId is the number the component fires; renumbering or swapping one sends the
        /// event to the wrong method.
        /// </summary>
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

        /// <summary>
        /// The key is passed by reference, so a handler can change or replace the key the component
        /// receives; the short width must stay, since the dispatch marshals a 16-bit value.
        /// </summary>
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
    /// Delegates stay hidden from COM because they exist only for managed event wiring, one per
    /// event interface method with a matching signature.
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
    /// Enum values cross the interop boundary as plain integers, so the numbers must not change
    /// even if members are renamed.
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

    [Guid("A08A8EE1-E102-46DE-A856-A5B91CE714C6")]
    public enum TxActiveFormBorderStyle {
        afbNone = 0,
        afbSingle = 1,
        afbSunken = 2,
        afbRaised = 3,
    }
}
