// Stand-in for the ID-card-scanner ActiveX control and its device, which don't exist on this
// machine. It implements IEzSIdLibF and the control's event source, and ScannerClassFactory
// registers it for EzSIdLibFClass's CLSID with the ole32 stand-in (ole32.c), so that
// "new EzSIdLibF()" creates it.
//
// The device is a folder (given to AlridexInitialize or AlridexImgLibOpen) holding the card that
// lies on it: card.txt, whose line n is the value of field nType n, and card.jpg, its image.
// Calls that succeed return 1, calls that fail return -1 and leave the reason in LastErrMsg.
// The calls that go to the control maker's server reach no server here: they are refused.
namespace EzSIdLibStub
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security.Cryptography;
    using System.Text;
    using EzSIdLibX;

    [ComImport, Guid("00000001-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IClassFactory
    {
        [PreserveSig]
        int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject);
        [PreserveSig]
        int LockServer(bool fLock);
    }

    [ComVisible(true)]
    public class ScannerClassFactory : IClassFactory
    {
        private readonly ScannerControl control;

        private ScannerClassFactory(ScannerControl control)
        {
            this.control = control;
        }

        [DllImport("ole32.dll")]
        private static extern int CoRegisterClassObject(ref Guid rclsid, [MarshalAs(UnmanagedType.Interface)] IClassFactory pUnk, uint dwClsContext, uint flags, out uint lpdwRegister);

        /// <summary>
        /// From now on "new EzSIdLibF()" hands out this control.
        /// </summary>
        public static void Register(ScannerControl control)
        {
            Guid clsid = typeof(EzSIdLibFClass).GUID;
            uint cookie;
            Marshal.ThrowExceptionForHR(CoRegisterClassObject(ref clsid, new ScannerClassFactory(control), 4, 1, out cookie));
        }

        public int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject)
        {
            return Marshal.QueryInterface(Marshal.GetIUnknownForObject(control), ref riid, out ppvObject);
        }

        public int LockServer(bool fLock)
        {
            return 0;
        }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ScannerControl : IEzSIdLibF, IConnectionPointContainer, IConnectionPoint
    {
        private const int OK = 1;
        private const int FAIL = -1;

        private string deviceDir;
        private bool libOpen;
        private string[] fields;
        private byte[] image;
        private string lastError = "";
        private readonly Dictionary<int, int> onlySettings = new Dictionary<int, int>();
        private readonly Dictionary<int, int> twainSettings = new Dictionary<int, int>();
        private readonly Dictionary<int, string> infoSlots = new Dictionary<int, string>();
        private readonly Dictionary<int, byte[]> handles = new Dictionary<int, byte[]>();
        private byte[] viewImage;
        private int[] viewRect = new int[4];
        private stdole.IFontDisp font;
        private readonly Dictionary<int, IEzSIdLibFEvents> sinks = new Dictionary<int, IEzSIdLibFEvents>();
        private int nextCookie;

        private int Fail(string reason)
        {
            lastError = reason;
            return FAIL;
        }

        // Every scan reads the card lying on the device.
        private int Scan()
        {
            if (!libOpen)
            {
                return Fail("The ID library is not open.");
            }
            string text = Path.Combine(deviceDir ?? "", "card.txt");
            string jpg = Path.Combine(deviceDir ?? "", "card.jpg");
            if (deviceDir == null || !File.Exists(text) || !File.Exists(jpg))
            {
                return Fail("No card on the scanner at '" + deviceDir + "'.");
            }
            fields = File.ReadAllLines(text);
            image = File.ReadAllBytes(jpg);
            lastError = "";
            return OK;
        }

        private string Field(int nType)
        {
            return (fields != null && nType >= 0 && nType < fields.Length) ? fields[nType] : "";
        }

        private int RefuseServer(string address)
        {
            return Fail("The scanner maker's server at '" + address + "' can't be reached from this stand-in.");
        }

        private static string Hex(byte[] digest)
        {
            return BitConverter.ToString(digest).Replace("-", "").ToLowerInvariant();
        }

        public stdole.IFontDisp get_Font() { return font; }
        public void let_Font(stdole.IFontDisp Value) { font = Value; }
        public void set_Font(ref stdole.IFontDisp Value) { font = Value; }

        public int AlridexLibOpenYn() { return libOpen ? OK : 0; }
        public int AlridexIdLibOpen(int nCompany) { libOpen = true; return OK; }
        public void AlridexIdLibClose() { libOpen = false; }
        public void AlridexHandleClear() { fields = null; image = null; handles.Clear(); }
        public int AlridexOnlyIdBuf(int nScnId) { return Scan(); }
        public void AlridexOnlyIdSet(int nScnCfg, int nValue) { onlySettings[nScnCfg] = nValue; }
        public string AlridexResultVal(int nType) { return Field(nType); }

        public int AlridexResultInt(int nType)
        {
            int value;
            return int.TryParse(Field(nType), out value) ? value : 0;
        }

        // The nPos-th of the comma-separated numbers of field nType, or -1.
        public int AlridexResultPos(int nType, int nPos)
        {
            string[] parts = Field(nType).Split(',');
            int value;
            return (nPos >= 0 && nPos < parts.Length && int.TryParse(parts[nPos], out value)) ? value : FAIL;
        }

        public int AlridexResultImg(int nType)
        {
            if (image == null)
            {
                return 0;
            }
            handles[handles.Count + 1] = image;
            return handles.Count;
        }

        public uint AlridexResultSize(int nType) { return image == null ? 0 : (uint)image.Length; }

        // The first dwSize bytes of the image behind hMemory, or null with the reason in LastErrMsg.
        private byte[] HandleBytes(int hMemory, uint dwSize)
        {
            byte[] data;
            if (!handles.TryGetValue(hMemory, out data) || dwSize > data.Length)
            {
                Fail("Unknown image handle " + hMemory + " or size " + dwSize + ".");
                return null;
            }
            return data.Take((int)dwSize).ToArray();
        }

        public int AlridexSaveImg(int hMemory, uint dwSize, string szSaveFile)
        {
            byte[] data = HandleBytes(hMemory, dwSize);
            if (data == null)
            {
                return FAIL;
            }
            File.WriteAllBytes(szSaveFile, data);
            return OK;
        }

        public int AlridexTwainIdBuf(string szJob, bool bSelectYn) { return Scan(); }
        public void AlridexTwainIdSet(int nScnCfg, int nValue) { twainSettings[nScnCfg] = nValue; }
        public int AlridexTwainSelect() { return deviceDir == null ? Fail("No device.") : OK; }
        public void AlridexImgViewClear() { viewImage = null; }

        public int AlridexImgViewLoad(int hMemory, uint dwSize, int nLeft, int nTop, int nRight, int nBottom)
        {
            byte[] data = HandleBytes(hMemory, dwSize);
            if (data == null)
            {
                return FAIL;
            }
            viewImage = data;
            viewRect = new[] { nLeft, nTop, nRight, nBottom };
            return OK;
        }

        public string AlridexCryptStr(string szValue)
        {
            return Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(szValue)));
        }

        public int AlridexInfoIns(string szValue, int nGubun) { infoSlots[nGubun] = szValue; return OK; }

        public string AlridexInfoSel(int nGubun)
        {
            string value;
            return infoSlots.TryGetValue(nGubun, out value) ? value : "";
        }

        public int AlridexInfoDel(int nGubun) { return infoSlots.Remove(nGubun) ? OK : Fail("Slot " + nGubun + " is empty."); }

        public int AlridexImgLibOpen(string szLibDir) { return AlridexInitialize(szLibDir); }
        public void AlridexSetSvrAddr(string szAddr) { RefuseServer(szAddr); }

        public int AlridexInitialize(string szLibDir)
        {
            if (!Directory.Exists(szLibDir))
            {
                return Fail("No device at '" + szLibDir + "'.");
            }
            deviceDir = szLibDir;
            return OK;
        }

        public string AlridexCryptPwdStr(string szPwd, string szValue)
        {
            return Hex(new HMACSHA256(Encoding.UTF8.GetBytes(szPwd)).ComputeHash(Encoding.UTF8.GetBytes(szValue)));
        }

        public int AlridexCertify(string szHttp) { return RefuseServer(szHttp); }
        public int AlridexSysVilify(string szComNo, string szShopNo, string szKPNo, int nScnId, string szHttp) { return RefuseServer(szHttp); }
        public int AlridexScnTrans(string szHttp, string szId, string szName, string szDay, string szLicNo) { return RefuseServer(szHttp); }
        public int AlridexShopAdd(int nScnId, string szIpAddr, string szShop, string szAccept, string szShopName, string szHttp) { return RefuseServer(szHttp); }
        public string LastErrMsg() { return lastError; }
        public int AlridexOnlyIdFeedBuf(int nScnId) { return Scan(); }
        public int AlridexTwainIdFeedBuf() { return Scan(); }
        public int AlridexOnlyIdFeedDlg(int nScnId) { return Scan(); }

        // The event source: one connection point, for IEzSIdLibFEvents.
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(IEzSIdLibFEvents).GUID)
            {
                throw new COMException("No such connection point.", unchecked((int)0x80040200));
            }
            ppCP = this;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        public void GetConnectionInterface(out Guid pIID) { pIID = typeof(IEzSIdLibFEvents).GUID; }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++nextCookie;
            sinks[pdwCookie] = (IEzSIdLibFEvents)pUnkSink;
        }

        public void Unadvise(int dwCookie) { sinks.Remove(dwCookie); }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }

        private void Fire(Action<IEzSIdLibFEvents> call)
        {
            foreach (IEzSIdLibFEvents sink in sinks.Values.ToList())
            {
                call(sink);
            }
        }

        // What a user does on the control: each fires its event to every advised sink.
        public void Activate() { Fire(s => s.OnActivate()); }
        public void Click() { Fire(s => s.OnClick()); }
        public void Create() { Fire(s => s.OnCreate()); }
        public void DblClick() { Fire(s => s.OnDblClick()); }
        public void Destroy() { Fire(s => s.OnDestroy()); }
        public void Deactivate() { Fire(s => s.OnDeactivate()); }
        public void MouseEnter() { Fire(s => s.OnMouseEnter()); }
        public void MouseLeave() { Fire(s => s.OnMouseLeave()); }
        public void Paint() { Fire(s => s.OnPaint()); }

        /// <summary>
        /// Presses a key; returns the key as the handlers left it.
        /// </summary>
        public short KeyPress(short key)
        {
            Fire(s => s.OnKeyPress(ref key));
            return key;
        }
    }

    /// <summary>
    /// Stand-in for OLE's standard font object: keeps the properties it is given.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class StdFont : stdole.IFontDisp
    {
        public string Name { get; set; }
        public decimal Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool Strikethrough { get; set; }
        public short Weight { get; set; }
        public short Charset { get; set; }
    }
}
