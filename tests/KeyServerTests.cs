/*
 * Runs a local KeyServer on a free loopback port and drives NCCipher clients against it through
 * the login path. Each test gets its own server, started in the constructor from users.txt and
 * stopped in Dispose. Client points every endpoint at that server, and LoggedIn adds the OTP,
 * certificate and key steps most tests need first. The tests check one-time use of an OTP,
 * bracketed error codes, refusal of keys taken from another client, cross-client decryption,
 * binary file round trips and private key mode.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CryptLib;
using KeyServerStub;
using Xunit;

public class KeyServerTests : IDisposable
{
    private readonly string url;
    private readonly KeyServer server;

    public KeyServerTests()
    {
        // Binding to port 0 lets the operating system pick a free port. The probe is stopped so
        // that KeyServer can bind the same port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new KeyServer("users.txt", port);
        // Client appends each endpoint path to this base.
        url = "http://127.0.0.1:" + port;
    }

    public void Dispose()
    {
        server.Stop();
    }

    private NCCipher Client()
    {
        // All eight endpoint URLs are set, because the calls tested here reach different paths.
        NCCipher cipher = new NCCipher();
        cipher.setCreateOtpUrl(url + "/createOtp");
        cipher.setLoginFirstUrl(url + "/loginFirst");
        cipher.setLoginCertUrl(url + "/loginCert");
        cipher.setAesKeyUrl(url + "/aesKey");
        cipher.setAesOneKeyUrl(url + "/aesOneKey");
        cipher.setPkAesKeyUrl(url + "/pkAesKey");
        cipher.setPkAesOneKeyUrl(url + "/pkAesOneKey");
        cipher.setPkUrl(url + "/pk");
        return cipher;
    }

    // createOtp, createCert, getAESKey and loadCert with its key check, as a caller starts
    private NCCipher LoggedIn()
    {
        NCCipher cipher = Client();
        // createOtp answers with semicolon-separated fields, and field 1 holds the one-time
        // password that createCert consumes.
        cipher.createCert("alice", cipher.createOtp("alice", "alice-pw").Split(';')[1], "cert-pw");
        // The key bundle from getAESKey is unlocked with the same certificate password that was
        // given to createCert.
        cipher.loadCert(cipher.getAESKey(cipher.getSessionId(), "CR"), "cert-pw", true);
        return cipher;
    }

    [Fact]
    public void AnOtpGivesASessionOnce()
    {
        NCCipher cipher = Client();
        string otp = cipher.createOtp("alice", "alice-pw").Split(';')[1];
        cipher.createCert("alice", otp, "cert-pw");
        // A successful createCert leaves an uppercase alphanumeric session id.
        Assert.Matches("^[A-Z0-9]+$", cipher.getSessionId());
        // Reusing the OTP throws. A wrong password on createOtp does not throw; it returns an
        // answer starting with fail;.
        Assert.Equal("wrong or used one-time password", Assert.Throws<Exception>(() => cipher.createCert("alice", otp, "cert-pw")).Message);
        Assert.StartsWith("fail;", cipher.createOtp("alice", "wrong"));
    }

    [Fact]
    public void LoginCertRefusesAWrongPassword()
    {
        // LoggedIn runs first, so alice has already gone through createCert before this fresh
        // client logs in.
        LoggedIn();
        NCCipher cipher = Client();
        // Errors carry a bracketed code at the start of the message, here [070].
        Assert.StartsWith("[070]", Assert.Throws<Exception>(() => cipher.loginCert("alice", "wrong")).Message);
        cipher.loginCert("alice", "alice-pw");
        Assert.NotEqual("", cipher.getSessionId());
    }

    [Fact]
    public void LoadCertChecksTheKeysWithTheServer()
    {
        NCCipher cipher = LoggedIn();
        string keys = cipher.getAESKey(cipher.getSessionId(), "CR");
        // A fresh client with no session of its own cannot load another client's keys and gets
        // [061]. An unknown session id gets [071].
        Assert.StartsWith("[061]", Assert.Throws<Exception>(() => Client().loadCert(keys, "cert-pw", true)).Message);
        Assert.StartsWith("[071]", Assert.Throws<Exception>(() => cipher.getAESKey("nosession", "CR")).Message);
        // The fake bundle is wrapped with the correct certificate password, so the [062] refusal
        // must come from the key check. The message must not echo the fake key.
        string wrongKeys = cipher.Aes256PwEnc("ABCDEFGHIJKLMNOPQRSTUVWXYZ012345;0,IV0IV0IV0IV0IV0I;0,IV1IV1IV1IV1IV1I;1", "cert-pw");
        string message = Assert.Throws<Exception>(() => cipher.loadCert(wrongKeys, "cert-pw", true)).Message;
        Assert.StartsWith("[062]", message);
        Assert.DoesNotContain("ABCDEFGHIJKLMNOPQRSTUVWXYZ012345", message);
    }

    [Fact]
    public void AnotherClientFetchesTheKeyByIndex()
    {
        string encText = LoggedIn().Aes256MixEnc("shared text");
        NCCipher other = Client();
        // This client logs in with loginCert only and never loads keys itself, yet it must decrypt
        // the other client's text.
        other.loginCert("alice", "alice-pw");
        Assert.Equal("shared text", other.Aes256MixDec(encText));
    }

    [Fact]
    public void MixFileRoundTrips()
    {
        NCCipher cipher = LoggedIn();
        string file = Path.GetTempFileName();
        // The bytes include 0, LF, CR and a value above 127, so the round trip must be
        // binary-safe.
        File.WriteAllBytes(file, new byte[] { 1, 0, 10, 13, 200 });
        Assert.True(cipher.Aes256MixFileEnc(file, file + ".enc"));
        Assert.True(cipher.Aes256MixFileDec(file + ".enc", file + ".dec"));
        Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(file + ".dec"));
    }

    [Fact]
    public void PrivateCryptModeUsesTheSavedCertificate()
    {
        NCCipher cipher = LoggedIn();
        string pfx = Path.GetTempFileName();
        // saveCert writes the certificate to the pfx path and answers ok.
        Assert.Equal("ok", cipher.saveCert(cipher.getSessionId(), pfx));
        cipher.setPrivateKeyPath(pfx);
        Assert.StartsWith("ok;", cipher.getPkAESKey(cipher.getSessionId(), "CR"));
        string encText = cipher.Aes256MixEnc("private text");
        // Text encrypted before private mode is switched on must still decrypt afterwards, using
        // the certificate saved by setPrivateKeyPath.
        cipher.setPrivateCryptMode(true);
        Assert.Equal("private text", cipher.Aes256MixDec(encText));
    }
}
