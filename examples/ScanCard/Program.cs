// Scans the card lying on the scanner and saves its image: ScanCard.exe CARD_FOLDER IMAGE_FILE
// The scanner is the stand-in in stubs/EzSIdLibStub, with the card folder as its device.
using System;
using EzSIdLibX;
using EzSIdLibStub;

class Program
{
    static int Main(string[] args)
    {
        ScannerClassFactory.Register(new ScannerControl());
        EzSIdLibF scanner = new EzSIdLibF();
        if (scanner.AlridexInitialize(args[0]) != 1 || scanner.AlridexIdLibOpen(0) != 1 || scanner.AlridexOnlyIdBuf(0) != 1)
        {
            Console.WriteLine("Scan failed: " + scanner.LastErrMsg());
            scanner.AlridexIdLibClose();
            return 1;
        }
        for (int nType = 0; scanner.AlridexResultVal(nType) != ""; nType++)
        {
            Console.WriteLine("field " + nType + ": " + scanner.AlridexResultVal(nType));
        }
        int hImage = scanner.AlridexResultImg(0);
        uint size = scanner.AlridexResultSize(0);
        if (scanner.AlridexSaveImg(hImage, size, args[1]) != 1)
        {
            Console.WriteLine("Saving the image failed: " + scanner.LastErrMsg());
        }
        else
        {
            Console.WriteLine("image: " + size + " bytes saved to " + args[1]);
        }
        scanner.AlridexIdLibClose();
        return 0;
    }
}
