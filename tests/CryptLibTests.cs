using System;
using System.IO;
using CryptLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CryptLibTests
{
    [Fact]
    public void PasswordAesRoundTripsAndRefusesAWrongPassword()
    {
        NCCipher cipher = new NCCipher();
        string enc = cipher.Aes256PwEnc("hello, 세계", "pw1");
        Assert.Equal("hello, 세계", cipher.Aes256PwDec(enc, "pw1"));
        Assert.StartsWith("[067]", Assert.Throws<Exception>(() => cipher.Aes256PwDec(enc, "pw2")).Message);
    }

    [Fact]
    public void Sha256GivesThePublishedDigest()
    {
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", new NCCipher().SHA256("abc"));
    }

    [Fact]
    public void MixAndFileAesUseTheLoadedKeyBundle()
    {
        NCCipher cipher = new NCCipher();
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, new byte[] { 0, 1, 2, 255, 10, 13 });
        Assert.False(cipher.Aes256FileEnc(file, file + ".enc"));

        cipher.loadCert(cipher.Aes256PwEnc("ABCDEFGHIJKLMNOPQRSTUVWXYZ012345;7,IV0IV0IV0IV0IV0I;0,IV1IV1IV1IV1IV1I;1", "certpw"), "certpw", false);
        string enc = cipher.Aes256MixEnc("mixed text");
        Assert.Matches("^7:[01]:", enc);
        Assert.Equal("mixed text", cipher.Aes256MixDec(enc));
        cipher.loadCert(cipher.Aes256PwEnc("ABCDEFGHIJKLMNOPQRSTUVWXYZ012345;7,iv-four;4,iv-nine;9", "certpw"), "certpw", false);
        Assert.Equal("mixed text", cipher.Aes256MixDec(cipher.Aes256MixEnc("mixed text")));

        Assert.True(cipher.Aes256FileEnc(file, file + ".enc"));
        Assert.True(cipher.Aes256FileDec(file + ".enc", file + ".dec"));
        Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(file + ".dec"));
    }

    [Fact]
    public void RsaRoundTripsThroughTheComContract()
    {
        IManagedInterface cipher = new NCCipher();
        string enc = cipher.RsaEncrypt("data/user.pfx", "rsa text", "certpw");
        Assert.Equal("rsa text", cipher.RsaDecrypt("data/user.pfx", enc, "certpw"));
    }
}
