/*
 * Declares the .NET view of a COM ActiveX control so managed code can create it, call its methods
 * and receive its events. IEzSIdLibF lists the methods with their dispatch ids and marshaling.
 * EzSIdLibF combines those methods with the control's event interface under the same IID, and
 * EzSIdLibFClass is the creatable class whose extern members the runtime routes into the COM
 * object. No member has a managed body: for every call, the interop marshaler converts the
 * arguments, for example strings to BSTR and bool to VARIANT_BOOL, and invokes the control.
 */
namespace EzSIdLibX
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FDual with FDispatchable means the control can be called through its vtable or through
    /// IDispatch. Because the interface is ComImport and dual, the order of the members below fixes
    /// their vtable slots. Adding, removing or reordering one shifts every later call onto the
    /// wrong native method. The Guid is the IID the runtime passes to QueryInterface when the
    /// object is cast to this type.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("B37B86A0-00E2-4C0E-BF37-1BB37D6E2C85"), ComImport]
    public interface IEzSIdLibF
    {
        /// <summary>
        /// The three Font members share DispId -512 because IDispatch tells a property read, a
        /// by-value put and a by-reference put apart by invoke kind, not by id. SpecialName marks
        /// them as property accessors, and the font crosses as a stdole IFontDisp interface
        /// pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(-512)][return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")]
        stdole.IFontDisp get_Font();
        /// <summary>
        /// let_Font maps to the by-value property put, the form used by a plain assignment through
        /// IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(-512)]
        void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp Value);
        /// <summary>
        /// set_Font maps to the put-by-reference form and takes its argument by ref, so the caller
        /// must pass a variable holding an IFontDisp rather than an expression.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(-512)]
        void set_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] ref stdole.IFontDisp Value);
        /// <summary>
        /// InternalCall with MethodCodeType.Runtime means the runtime supplies the body by
        /// forwarding to the COM object, and the same pair has that effect on every member below.
        /// Late-bound callers find the method by its DispId, so the id must equal the one in the
        /// control's type library.
        /// </summary>
        [DispId(0xe5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexLibOpenYn();
        /// <summary>
        /// 230 written in hex is 0xe6, which falls between 0xe5 above and 0xe8 below. The same
        /// holds for 240 (0xf0), 250 (0xfa) and 260 (0x104), so the decimal form does not mark a
        /// separate id range.
        /// </summary>
        [DispId(230), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexIdLibOpen(int nCompany);
        [DispId(0xe8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AlridexIdLibClose();
        [DispId(0xe9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AlridexHandleClear();
        [DispId(0xeb), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexOnlyIdBuf(int nScnId);
        [DispId(0xec), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AlridexOnlyIdSet(int nScnCfg, int nValue);
        /// <summary>
        /// The marshaler turns the returned BSTR into a managed string, and a null BSTR arrives as
        /// null, so check the result before using it.
        /// </summary>
        [DispId(0xed), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)]
        string AlridexResultVal(int nType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xee)]
        int AlridexResultInt(int nType);
        [DispId(0xef), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexResultPos(int nType, int nPos);
        /// <summary>
        /// OLE_HANDLE travels as a 32-bit int. Pass it back unchanged, together with the size
        /// returned for the same nType, to AlridexSaveImg or AlridexImgViewLoad.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: ComAliasName("stdole.OLE_HANDLE")]
        [DispId(240)]
        int AlridexResultImg(int nType);
        /// <summary>
        /// The size is a uint, so a value above int.MaxValue, such as 3000000000, would turn
        /// negative if cast to int. Keep it as uint when handing it on.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf1)]
        uint AlridexResultSize(int nType);
        /// <summary>
        /// szSaveFile crosses as a BSTR, which holds UTF-16 text, so a managed path reaches the
        /// control without an ANSI conversion.
        /// </summary>
        [DispId(0xf5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexSaveImg([ComAliasName("stdole.OLE_HANDLE")] int hMemory, uint dwSize, [MarshalAs(UnmanagedType.BStr)] string szSaveFile);
        /// <summary>
        /// In a COM interop signature, bool marshals by default as VARIANT_BOOL, so true reaches
        /// the control as -1 and false as 0.
        /// </summary>
        [DispId(0xf6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexTwainIdBuf([MarshalAs(UnmanagedType.BStr)] string szJob, bool bSelectYn);
        [DispId(0xf7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AlridexTwainIdSet(int nScnCfg, int nValue);
        /// <summary>
        /// AlridexTwainSelect carries DispId 0xea although it is declared after 0xf7. Ids follow
        /// the type library, not declaration order, so they must not be renumbered to match their
        /// position.
        /// </summary>
        [DispId(0xea), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexTwainSelect();
        [DispId(0xf8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AlridexImgViewClear();
        /// <summary>
        /// The handle and size come first, followed by four int edges that pass through unchanged.
        /// The handle and size follow the same pairing as AlridexSaveImg.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf9)]
        int AlridexImgViewLoad([ComAliasName("stdole.OLE_HANDLE")] int hMemory, uint dwSize, int nLeft, int nTop, int nRight, int nBottom);
        /// <summary>
        /// The input string is marshaled in only, so the caller's string is unchanged and the
        /// processed text comes back only as the return value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)][DispId(250), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string AlridexCryptStr([MarshalAs(UnmanagedType.BStr)] string szValue);
        /// <summary>
        /// nGubun selects the stored slot. The same value must be used with AlridexInfoSel and
        /// AlridexInfoDel to reach the entry written here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfb)]
        int AlridexInfoIns([MarshalAs(UnmanagedType.BStr)] string szValue, int nGubun);
        [DispId(0xfc), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)]
        string AlridexInfoSel(int nGubun);
        [DispId(0xfd), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexInfoDel(int nGubun);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfe)]
        int AlridexImgLibOpen([MarshalAs(UnmanagedType.BStr)] string szLibDir);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x100)]
        void AlridexSetSvrAddr([MarshalAs(UnmanagedType.BStr)] string szAddr);
        /// <summary>
        /// AlridexInitialize uses DispId 0xf4 although it follows 0x100. As with
        /// AlridexTwainSelect, keep the type library's id when moving the declaration.
        /// </summary>
        [DispId(0xf4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexInitialize([MarshalAs(UnmanagedType.BStr)] string szLibDir);
        /// <summary>
        /// Both arguments are BSTR strings in the order szPwd then szValue. Swapping them still
        /// compiles, so only the returned text would show the mistake.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xff)][return: MarshalAs(UnmanagedType.BStr)]
        string AlridexCryptPwdStr([MarshalAs(UnmanagedType.BStr)] string szPwd, [MarshalAs(UnmanagedType.BStr)] string szValue);
        [DispId(0x101), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexCertify([MarshalAs(UnmanagedType.BStr)] string szHttp);
        [DispId(0x102), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexSysVilify([MarshalAs(UnmanagedType.BStr)] string szComNo, [MarshalAs(UnmanagedType.BStr)] string szShopNo, [MarshalAs(UnmanagedType.BStr)] string szKPNo, int nScnId, [MarshalAs(UnmanagedType.BStr)] string szHttp);
        /// <summary>
        /// All five arguments are strings, so the compiler cannot catch a swap such as szId with
        /// szName. Match them by name, for instance with named arguments.
        /// </summary>
        [DispId(260), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexScnTrans([MarshalAs(UnmanagedType.BStr)] string szHttp, [MarshalAs(UnmanagedType.BStr)] string szId, [MarshalAs(UnmanagedType.BStr)] string szName, [MarshalAs(UnmanagedType.BStr)] string szDay, [MarshalAs(UnmanagedType.BStr)] string szLicNo);
        /// <summary>
        /// nScnId comes first here, while in AlridexSysVilify it sits before the last argument.
        /// Check the position when copying calls between the two.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe7)]
        int AlridexShopAdd(int nScnId, [MarshalAs(UnmanagedType.BStr)] string szIpAddr, [MarshalAs(UnmanagedType.BStr)] string szShop, [MarshalAs(UnmanagedType.BStr)] string szAccept, [MarshalAs(UnmanagedType.BStr)] string szShopName, [MarshalAs(UnmanagedType.BStr)] string szHttp);
        [DispId(0xf2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)]
        string LastErrMsg();
        /// <summary>
        /// DispIds 0xf3, 0x103 and 0x105 fill gaps left above, so here too the declaration order
        /// and the id order differ.
        /// </summary>
        [DispId(0xf3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexOnlyIdFeedBuf(int nScnId);
        [DispId(0x103), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexTwainIdFeedBuf();
        [DispId(0x105), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int AlridexOnlyIdFeedDlg(int nScnId);
    }

    /// <summary>
    /// The coclass interface: "new EzSIdLibF()" creates EzSIdLibFClass through COM and hands back
    /// both the control's methods and its events.
    /// </summary>
    [Guid("B37B86A0-00E2-4C0E-BF37-1BB37D6E2C85"), CoClass(typeof(EzSIdLibFClass)), ComImport]
    public interface EzSIdLibF : IEzSIdLibF, IEzSIdLibFEvents_Event
    {
    }

    /// <summary>
    /// The class Guid is the CLSID used to create the control and is distinct from the IID above.
    /// FCanCreate lets COM instantiate it, and FControl marks it as an ActiveX control.
    /// ComSourceInterfaces names the event interface by full type name in a list ended by a double
    /// null, and the runtime hooks the events below to it. ClassInterface None means no extra class
    /// interface is generated, so the methods are reached through the declared interfaces.
    /// </summary>
    [Guid("4BE23811-4133-4803-8550-353D163C3111"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ComSourceInterfaces("EzSIdLibX.IEzSIdLibFEvents\0\0"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class EzSIdLibFClass : IEzSIdLibF, EzSIdLibF, IEzSIdLibFEvents_Event
    {
        /// <summary>
        /// Each extern member here implements the interface member with the same name and DispId.
        /// Any change to a signature, marshaling attribute or id in IEzSIdLibF must be copied here,
        /// or the two declarations of the control disagree.
        /// </summary>
        [DispId(-512), SpecialName][return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern stdole.IFontDisp get_Font();
        [DispId(-512), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp Value);
        /// <summary>
        /// As in the interface, the ref argument must be a variable that holds an IFontDisp.
        /// </summary>
        [DispId(-512), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] ref stdole.IFontDisp Value);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe5)]
        public virtual extern int AlridexLibOpenYn();
        [DispId(230), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AlridexIdLibOpen(int nCompany);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe8)]
        public virtual extern void AlridexIdLibClose();
        [DispId(0xe9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AlridexHandleClear();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xeb)]
        public virtual extern int AlridexOnlyIdBuf(int nScnId);
        [DispId(0xec), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AlridexOnlyIdSet(int nScnCfg, int nValue);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)][DispId(0xed)]
        public virtual extern string AlridexResultVal(int nType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xee)]
        public virtual extern int AlridexResultInt(int nType);
        [DispId(0xef), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AlridexResultPos(int nType, int nPos);
        /// <summary>
        /// This returns the same 32-bit OLE_HANDLE form as the interface method, and is paired with
        /// AlridexResultSize for the same nType.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: ComAliasName("stdole.OLE_HANDLE")][DispId(240)]
        public virtual extern int AlridexResultImg(int nType);
        [DispId(0xf1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern uint AlridexResultSize(int nType);
        [DispId(0xf5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AlridexSaveImg([ComAliasName("stdole.OLE_HANDLE")] int hMemory, uint dwSize, [MarshalAs(UnmanagedType.BStr)] string szSaveFile);
        /// <summary>
        /// As in the interface, bSelectYn crosses as a VARIANT_BOOL, -1 for true and 0 for false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf6)]
        public virtual extern int AlridexTwainIdBuf([MarshalAs(UnmanagedType.BStr)] string szJob, bool bSelectYn);
        [DispId(0xf7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AlridexTwainIdSet(int nScnCfg, int nValue);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xea)]
        public virtual extern int AlridexTwainSelect();
        [DispId(0xf8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AlridexImgViewClear();
        [DispId(0xf9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AlridexImgViewLoad([ComAliasName("stdole.OLE_HANDLE")] int hMemory, uint dwSize, int nLeft, int nTop, int nRight, int nBottom);
        [return: MarshalAs(UnmanagedType.BStr)][DispId(250), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string AlridexCryptStr([MarshalAs(UnmanagedType.BStr)] string szValue);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfb)]
        public virtual extern int AlridexInfoIns([MarshalAs(UnmanagedType.BStr)] string szValue, int nGubun);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfc)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string AlridexInfoSel(int nGubun);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfd)]
        public virtual extern int AlridexInfoDel(int nGubun);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfe)]
        public virtual extern int AlridexImgLibOpen([MarshalAs(UnmanagedType.BStr)] string szLibDir);
        [DispId(0x100), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AlridexSetSvrAddr([MarshalAs(UnmanagedType.BStr)] string szAddr);
        /// <summary>
        /// The id 0xf4 and the BSTR szLibDir must match the interface declaration exactly, since
        /// both declarations describe the same native method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf4)]
        public virtual extern int AlridexInitialize([MarshalAs(UnmanagedType.BStr)] string szLibDir);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)][DispId(0xff)]
        public virtual extern string AlridexCryptPwdStr([MarshalAs(UnmanagedType.BStr)] string szPwd, [MarshalAs(UnmanagedType.BStr)] string szValue);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x101)]
        public virtual extern int AlridexCertify([MarshalAs(UnmanagedType.BStr)] string szHttp);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x102)]
        public virtual extern int AlridexSysVilify([MarshalAs(UnmanagedType.BStr)] string szComNo, [MarshalAs(UnmanagedType.BStr)] string szShopNo, [MarshalAs(UnmanagedType.BStr)] string szKPNo, int nScnId, [MarshalAs(UnmanagedType.BStr)] string szHttp);
        [DispId(260), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AlridexScnTrans([MarshalAs(UnmanagedType.BStr)] string szHttp, [MarshalAs(UnmanagedType.BStr)] string szId, [MarshalAs(UnmanagedType.BStr)] string szName, [MarshalAs(UnmanagedType.BStr)] string szDay, [MarshalAs(UnmanagedType.BStr)] string szLicNo);
        /// <summary>
        /// Id 0xe7 is the value missing between 230 (0xe6) and 0xe8 in the run at the top of the
        /// class, so the id set stays without gaps or duplicates when this declaration sits last.
        /// </summary>
        [DispId(0xe7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AlridexShopAdd(int nScnId, [MarshalAs(UnmanagedType.BStr)] string szIpAddr, [MarshalAs(UnmanagedType.BStr)] string szShop, [MarshalAs(UnmanagedType.BStr)] string szAccept, [MarshalAs(UnmanagedType.BStr)] string szShopName, [MarshalAs(UnmanagedType.BStr)] string szHttp);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf2)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string LastErrMsg();
        [DispId(0xf3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AlridexOnlyIdFeedBuf(int nScnId);
        [DispId(0x103), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AlridexTwainIdFeedBuf();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x105)]
        public virtual extern int AlridexOnlyIdFeedDlg(int nScnId);
        /// <summary>
        /// The events are extern as well. Adding or removing a handler is done by the runtime,
        /// which connects to the event source named in ComSourceInterfaces and forwards each event
        /// the control raises to the attached delegate.
        /// </summary>
        public virtual extern event IEzSIdLibFEvents_OnActivateEventHandler OnActivate;
        public virtual extern event IEzSIdLibFEvents_OnClickEventHandler OnClick;
        public virtual extern event IEzSIdLibFEvents_OnCreateEventHandler OnCreate;
        public virtual extern event IEzSIdLibFEvents_OnDblClickEventHandler OnDblClick;
        public virtual extern event IEzSIdLibFEvents_OnDestroyEventHandler OnDestroy;
        public virtual extern event IEzSIdLibFEvents_OnDeactivateEventHandler OnDeactivate;
        public virtual extern event IEzSIdLibFEvents_OnKeyPressEventHandler OnKeyPress;
        public virtual extern event IEzSIdLibFEvents_OnMouseEnterEventHandler OnMouseEnter;
        public virtual extern event IEzSIdLibFEvents_OnMouseLeaveEventHandler OnMouseLeave;
        /// <summary>
        /// Removing a handler with -= detaches only that delegate, and any others still attached
        /// keep receiving events.
        /// </summary>
        public virtual extern event IEzSIdLibFEvents_OnPaintEventHandler OnPaint;
    }
}
