// Talks to a key server: KeyClient.exe BASE_URL USER PASSWORD CERT_PASSWORD
// (the stand-in in stubs/KeyServer serves BASE_URL on this machine).
using System;
using System.IO;
using CryptLib;

class Program
{
    static void Main(string[] args)
    {
        // All four arguments are required; with fewer, this throws IndexOutOfRangeException before
        // any request is sent.
        string url = args[0], userId = args[1], password = args[2], certPassword = args[3];
        NCCipher cipher = new NCCipher();
        cipher.setCreateOtpUrl(url + "/createOtp");
        cipher.setLoginFirstUrl(url + "/loginFirst");
        cipher.setLoginCertUrl(url + "/loginCert");
        cipher.setAesKeyUrl(url + "/aesKey");
        cipher.setAesOneKeyUrl(url + "/aesOneKey");
        cipher.setPkAesKeyUrl(url + "/pkAesKey");
        cipher.setPkAesOneKeyUrl(url + "/pkAesOneKey");
        cipher.setPkUrl(url + "/pk");

        string otp = cipher.createOtp(userId, password);
        Console.WriteLine("createOtp: " + otp);
        // createCert takes the second ';'-separated field of the createOtp reply; a reply without
        // ';' throws IndexOutOfRangeException here.
        Console.WriteLine("createCert: " + cipher.createCert(userId, otp.Split(';')[1], certPassword));
        string keys = cipher.getAESKey(cipher.getSessionId(), "CR");
        Console.WriteLine("getAESKey: " + keys);
        cipher.loadCert(keys, certPassword, true);
        string encText = cipher.Aes256MixEnc("Hello, key server");
        Console.WriteLine("Aes256MixEnc: " + encText);
        Console.WriteLine("Aes256MixDec: " + cipher.Aes256MixDec(encText));

        string pfx = Path.Combine(Path.GetTempPath(), userId + ".pfx");
        Console.WriteLine("saveCert: " + cipher.saveCert(cipher.getSessionId(), pfx));
        // The key file is the one saveCert just wrote, so saving must come before this call and
        // before getPkAESKey.
        cipher.setPrivateKeyPath(pfx);
        Console.WriteLine("getPkAESKey: " + cipher.getPkAESKey(cipher.getSessionId(), "CR"));
        cipher.setPrivateCryptMode(true);
        Console.WriteLine("Aes256MixDec (private key): " + cipher.Aes256MixDec(encText));
    }
}
