/*
 * Exercises a scanner object against a stub control. Each test registers a fresh ScannerControl
 * with ScannerClassFactory before building EzSIdLibF, and later drives clicks and key presses
 * through that control. The tests cover the open-then-scan call order, the error text left by
 * refused calls, image saving, the digest and info-slot helpers, COM event wiring and the font
 * property.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using EzSIdLibStub;
using EzSIdLibX;
using Xunit;

public class EzSIdLibTests
{
    /// <summary>
    /// xUnit builds a new instance of this class for every test, so each test gets its own control
    /// and its own registration.
    /// </summary>
    private readonly ScannerControl control = new ScannerControl();
    private readonly EzSIdLibF scanner;

    public EzSIdLibTests()
    {
        ScannerClassFactory.Register(control);
        scanner = new EzSIdLibF();
    }

    [Fact]
    public void OpenScanAndReadTheFields()
    {
        // Success is reported as 1 and failure as -1. Fields are read only after Initialize with
        // the card directory, IdLibOpen and a scan call.
        Assert.Equal(1, scanner.AlridexInitialize("card"));
        Assert.Equal(1, scanner.AlridexIdLibOpen(0));
        Assert.Equal(1, scanner.AlridexLibOpenYn());
        Assert.Equal(1, scanner.AlridexOnlyIdBuf(0));
        Assert.Equal("HONG GILDONG", scanner.AlridexResultVal(1));
        Assert.Equal(30, scanner.AlridexResultPos(5, 2));
        // HandleClear drops the scanned results, so field 1 reads back as an empty string rather
        // than the earlier name.
        scanner.AlridexHandleClear();
        Assert.Equal("", scanner.AlridexResultVal(1));
    }

    [Fact]
    public void ScanFailsWithTheLibraryClosedOrNoCard()
    {
        scanner.AlridexInitialize("card");
        // With only Initialize called, the library is not open, so the TWAIN scan returns -1 and
        // LastErrMsg says why.
        Assert.Equal(-1, scanner.AlridexTwainIdBuf("job", true));
        Assert.Contains("not open", scanner.LastErrMsg());
        scanner.AlridexImgLibOpen(Path.GetTempPath());
        scanner.AlridexIdLibOpen(0);
        // Even with both libraries open, the test expects the feed scan to fail here with the No
        // card message.
        Assert.Equal(-1, scanner.AlridexOnlyIdFeedBuf(0));
        Assert.Contains("No card", scanner.LastErrMsg());
    }

    [Fact]
    public void SavesTheScannedImageByteForByte()
    {
        scanner.AlridexInitialize("card");
        scanner.AlridexIdLibOpen(0);
        scanner.AlridexOnlyIdFeedDlg(0);
        string file = Path.GetTempFileName();
        // The pointer and size of result image 0 are passed straight to SaveImg, which returns 1
        // on success.
        Assert.Equal(1, scanner.AlridexSaveImg(scanner.AlridexResultImg(0), scanner.AlridexResultSize(0), file));
        // The path card/card.jpg is resolved against the working directory, and the saved file
        // must match it exactly.
        Assert.Equal(File.ReadAllBytes("card/card.jpg"), File.ReadAllBytes(file));
    }

    [Fact]
    public void DigestsAndInfoSlots()
    {
        // The expected hex string is fixed, so the digest may depend only on the input text.
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", scanner.AlridexCryptStr("abc"));
        // The password must change the digest even when the text is the same.
        Assert.NotEqual(scanner.AlridexCryptPwdStr("pw1", "abc"), scanner.AlridexCryptPwdStr("pw2", "abc"));
        scanner.AlridexInfoIns("first", 1);
        scanner.AlridexInfoIns("second", 2);
        Assert.Equal("first", scanner.AlridexInfoSel(1));
        // Deleting slot 1 returns 1 and leaves slot 2 untouched. An emptied slot reads back as an
        // empty string.
        Assert.Equal(1, scanner.AlridexInfoDel(1));
        Assert.Equal("", scanner.AlridexInfoSel(1));
        Assert.Equal("second", scanner.AlridexInfoSel(2));
    }

    [Fact]
    public void TheMakersServerCallsAreRefused()
    {
        // The call returns -1, and LastErrMsg echoes the refused URL.
        Assert.Equal(-1, scanner.AlridexCertify("http://127.0.0.1:9/certify"));
        Assert.Contains("http://127.0.0.1:9/certify", scanner.LastErrMsg());
        Assert.Equal(-1, scanner.AlridexScnTrans("http://127.0.0.1:9/trans", "id", "name", "day", "lic"));
        Assert.Contains("http://127.0.0.1:9/trans", scanner.LastErrMsg());
    }

    [Fact]
    public void EventsReachHandlersThroughTheProvider()
    {
        // The provider type comes from ComEventInterfaceAttribute. It is created by reflection,
        // with NonPublic included in the binding flags and the scanner as its only constructor
        // argument.
        ComEventInterfaceAttribute attr = (ComEventInterfaceAttribute)typeof(IEzSIdLibFEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
        IEzSIdLibFEvents_Event events = (IEzSIdLibFEvents_Event)Activator.CreateInstance(attr.EventProvider,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { scanner }, null);
        int clicks = 0;
        IEzSIdLibFEvents_OnClickEventHandler onClick = () => clicks++;
        events.OnClick += onClick;
        // The key arrives by ref, so the handler's change from 'A' to 'B' is the value
        // control.KeyPress returns.
        events.OnKeyPress += (ref short key) => key = (short)'B';
        control.Click();
        Assert.Equal(1, clicks);
        Assert.Equal((short)'B', control.KeyPress((short)'A'));
        // Once the handler is removed, a second click must leave the count at 1.
        events.OnClick -= onClick;
        control.Click();
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void TheFontIsKept()
    {
        stdole.IFontDisp font = new StdFont { Name = "Gulim", Size = 9 };
        // let_Font is the by-value setter and set_Font the by-reference one; each must replace the
        // stored font.
        scanner.let_Font(font);
        Assert.Equal("Gulim", scanner.get_Font().Name);
        font = new StdFont { Name = "Batang" };
        scanner.set_Font(ref font);
        Assert.Equal("Batang", scanner.get_Font().Name);
    }
}
