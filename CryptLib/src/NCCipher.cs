/*
 * Wraps AES and RSA helpers with calls to a key server so callers can encrypt strings and files
 * with keys fetched per session. Setter methods store server URLs and key file paths; createCert
 * or loginCert then posts credentials and keeps the returned session id, and loadCert or
 * getPkAESKey fills the shared key, key index and IV list. The Mix methods encrypt with that key
 * and a randomly chosen IV entry. They decrypt by reading the key and IV indexes back through
 * AESCryptLib.getKeyIv and resolving them from local state or from the server via getIndexKey or
 * getPkIndexKey. RSACryptLib opens a password-protected certificate file for RSA work, and
 * WebRequestLib sends each form POST, saving octet-stream replies to a file.
 */
using System;
using System.Linq;
using System.Text;

using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;

namespace CryptLib
{
    /// <summary>
    /// Marked ComVisible with a fixed Guid, this interface is the surface exposed to COM clients;
    /// NCCipher implements each member listed here.
    /// </summary>
    [ComVisible(true)]
    [Guid("CC2A1D0B-FCA5-4E9E-1987-60D84AAAA136")]

    public interface IManagedInterface
    {
        /// <summary>
        /// Password-based string encryption: the key is derived from the password, not taken from
        /// the session key state.
        /// </summary>
        string Aes256PwEnc(string plainText, string password);

        string Aes256PwDec(string encText, string password);

        /// <summary>
        /// The Mix variants use the session key and IV list that loadCert or getPkAESKey must have
        /// filled first.
        /// </summary>
        string Aes256MixEnc(string plainText);

        string Aes256MixDec(string encText);

        bool Aes256MixFileEnc(string inFilePath, string outFilePath);

        bool Aes256MixFileDec(string inFilePath, string outFilePath);

        // RSA Encoding
        string RsaEncrypt(string pripath, string plainText, string password);
        string RsaDecrypt(string pripath, string plainText, string password);

        /**
         * Set client Private Key
         * @param path
         * @throws Exception 
         */
        void setPrivateKeyPath(string path);

        /**
         *  Set RSAkeyStore
         * @param path
         * @return
         * @throws Exception 
         */
        void setPublicKeyPath(string path);

        /// <summary>
        /// Each URL setter only stores the address; nothing is checked until a request is sent.
        /// </summary>
        void setCreateOtpUrl(string url);

        void setLoginFirstUrl(string url);

        void setLoginCertUrl(string url);

        void setAesOneKeyUrl(string url);

        void setAesKeyUrl(string url);

        void setPkAesOneKeyUrl(string url);

        void setPkAesKeyUrl(string url);

        void setPkUrl(string url);

        string createOtp(string userId, string password);

        string createCert(string userId, string encPasword, string encCertPassword);

        string loginCert(string userId, string password);

        string saveCert(string sid, string path);

        string getAESKey(string sid, string cr);

        string getPkAESKey(string sid, string cr);

        string SHA256(string text);

        string getSessionId();

        /// <summary>
        /// When true, remote key lookups go through the RSA-protected endpoint instead of the
        /// AES-protected one.
        /// </summary>
        void setPrivateCryptMode(bool mode);
        void isValidKey(string strSecKey, string strKeyIdx, string strIv, string strIvIdx);
        void loadCert(string strEnc, string strCertPw, bool isValidCheck);
    }

    public class NCCipher : IManagedInterface
    {
        /// <summary>
        /// Endpoint addresses start empty and are filled by the matching setters; a request to an
        /// empty URL fails inside WebRequestLib and surfaces as the [072] network exception.
        /// </summary>
        private string createOtpUrl = "";
        private string loginFirstUrl = "";
        private string loginCertUrl = "";

        private string AeskeyUrl = "";
        private string AesOnekeyUrl = "";

        private string PkkeyUrl = "";
        private string PkAesKeyUrl = "";
        private string PkAesOnekeyUrl = "";


        /// <summary>
        /// publicKeyPath is only stored; privateKeyPath names the certificate file that RSACryptLib
        /// opens, together with strCertPassword, for getPkAESKey and getPkIndexKey.
        /// </summary>
        private string publicKeyPath = "";
        private string privateKeyPath = "";
        /// <summary>
        /// Session id returned by createCert or loginCert, reset to empty on a failed login and
        /// sent as sid by the key lookups.
        /// </summary>
        public string strSessionId = "";
        /// <summary>
        /// Certificate password remembered by loadCert; it also unlocks the private key file and
        /// derives the key that decrypts the file saved by saveCert.
        /// </summary>
        private string strCertPassword = "";

        /// <summary>
        /// Current AES key and its server-side index as text; strKeyNum must parse as an integer
        /// before Mix encryption, so its empty starting value is unusable.
        /// </summary>
        private string strKey = "";
        private string strKeyNum = "";
        /// <summary>
        /// Selects the RSA lookup path in getRemoteKey and getFileRemoteKey.
        /// </summary>
        public bool privateCryptMode = false;
        /// <summary>
        /// Shared AES helper created lazily by most methods; getIndexKey replaces it with a fresh
        /// instance.
        /// </summary>
        private AESCryptLib _crypt;
        /// <summary>
        /// IV entries in the form value;index, for example "A;7"; getIvVal picks one at random and
        /// getRemoteKey matches on the index after the semicolon.
        /// </summary>
        public string[] ivVal;
        /// <summary>
        /// Derives a key from the password with AESCryptLib.SHA256 and a length argument of 32,
        /// passes an empty IV string, and treats a null or empty result as failure, throwing [065].
        /// </summary>
        public string Aes256PwEnc(string plainText, string passwd)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }
            string strPwKey = AESCryptLib.SHA256(passwd, 32);
            string strEncText = _crypt.encrypt(plainText, strPwKey, "");
            if ((strEncText == null) || "".Equals(strEncText))
            {
                throw new Exception("[065] Invalid aesEncrypt");
            }
            return strEncText;
        }

        /// <summary>
        /// Mirrors Aes256PwEnc with the same password-derived key; an empty plaintext is
        /// indistinguishable from failure here, so it also throws [067].
        /// </summary>
        public string Aes256PwDec(string encText, string passwd)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }
            string strPwKey = AESCryptLib.SHA256(passwd, 32);
            string strPlain = _crypt.decrypt(encText, strPwKey, "");
            if ((strPlain == null) || "".Equals(strPlain))
            {
                throw new Exception("[067] Invalid aesDecrypt");
            }
            return strPlain;
        }

        /// <summary>
        /// Encrypts with the session key, its numeric index and a randomly drawn IV entry;
        /// encryptMix receives both indexes, which Aes256MixDec later reads back from the
        /// ciphertext through getKeyIv.
        /// </summary>
        public string Aes256MixEnc(string plainText)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            // When no IV list is loaded, the value part is empty and the index part is zero or
            // negative.
            string[] idxIv = getIvVal().Split(';');
            string strIvVal = idxIv[0];
            string strIvIndex = idxIv[1];

            // Convert.ToInt32 throws if strKeyNum is still empty or non-numeric, so a key must be
            // loaded before this call.
            string strEncText = _crypt.encryptMix(plainText, strKey, strIvVal, Convert.ToInt32(strKeyNum), Convert.ToInt32(strIvIndex));
            if ((strEncText == null) || "".Equals(strEncText))
            {
                throw new Exception("[068] Invalid MixEncrypt");
            }
            return strEncText;
        }

        /// <summary>
        /// Resolves the key and IV named by the indexes inside encText through getRemoteKey, then
        /// decrypts; a null or empty plaintext throws [069].
        /// </summary>
        public string Aes256MixDec(string encText)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            string[] remoteKey = getRemoteKey(encText);
            string retKey = remoteKey[0];
            string retIv = remoteKey[1];

            string strPlain = _crypt.decryptMix(encText, retKey, retIv);
            if ((strPlain == null) || "".Equals(strPlain))
            {
                throw new Exception("[069] Invalid MixDecrypt");
            }
            return strPlain;
        }

        /// <summary>
        /// Uses the session key directly with an empty IV and no index data, unlike the Mix file
        /// methods, and returns the helper's success flag.
        /// </summary>
        public bool Aes256FileEnc(string inFilePath, string outFilePath)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            return _crypt.encryptFile(inFilePath, outFilePath, strKey, "");
        }

        public bool Aes256FileDec(string inFilePath, string outFilePath)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            return _crypt.decryptFile(inFilePath, outFilePath, strKey, "");
        }

        /// <summary>
        /// Same IV selection as Aes256MixEnc, applied to a file; parsing the key index has the same
        /// precondition on strKeyNum.
        /// </summary>
        public bool Aes256MixFileEnc(string inFilePath, string outFilePath)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            string[] idxIv = getIvVal().Split(';');
            string strIvVal = idxIv[0];
            string strIvIndex = idxIv[1];

            return _crypt.encryptFileMix(inFilePath, outFilePath, strKey, strIvVal, Convert.ToInt32(strKeyNum), Convert.ToInt32(strIvIndex));
        }

        /// <summary>
        /// Reads the key and IV indexes from the input file through getFileRemoteKey, which asks
        /// the server in both modes, then decrypts to outFilePath.
        /// </summary>
        public bool Aes256MixFileDec(string inFilePath, string outFilePath)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            string[] remoteKey = getFileRemoteKey(inFilePath);
            string decKey = remoteKey[0];
            string decIv = remoteKey[1];

            return _crypt.decryptFileMix(inFilePath, outFilePath, decKey, decIv);
        }

        /// <summary>
        /// Returns {key, iv} for the indexes embedded in encText. In private mode the server is
        /// always asked. Otherwise the cached key is reused only when strKey is non-empty,
        /// strKeyNum equals the key index and some ivVal entry ends with ;index. For example, with
        /// strKeyNum "3" and ivVal ["A;7"], indexes 3 and 7 return {strKey, "A"} without a request,
        /// while IV index 8 falls back to getIndexKey.
        /// </summary>
        public string[] getRemoteKey(string encText)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            string[] retKey = new string[2];
            string[] keyIv = _crypt.getKeyIv(encText);
            string keyIndex = keyIv[0];
            string ivIndex = keyIv[1];

            string[] keyniv;
            if (privateCryptMode)
            {
                keyniv = getPkIndexKey(strSessionId, keyIndex, ivIndex);
            }
            else
            {
                // Matching on the semicolon plus the index keeps index 5 from matching an entry
                // ending in ;15; with no IV list, localIv stays null and the lookup goes remote.
                string localIv = (ivVal == null) ? null : ivVal.FirstOrDefault(v => v.EndsWith(";" + ivIndex));
                if ((strKey != null) && !("".Equals(strKey)) && strKeyNum.Equals(keyIndex) && (localIv != null))
                {
                    retKey[0] = strKey;
                    retKey[1] = localIv.Split(';')[0];

                    return retKey;
                }
                keyniv = getIndexKey(strSessionId, keyIndex, ivIndex);
            }
            retKey[0] = keyniv[0];
            retKey[1] = keyniv[1];
            return retKey;
        }

        /// <summary>
        /// File counterpart of getRemoteKey without the local cache check, so every call posts to
        /// the server.
        /// </summary>
        public string[] getFileRemoteKey(string inFilePath)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            string[] retKey = new string[2];
            string[] keyIv = _crypt.getFileKeyIv(inFilePath);
            string keyIndex = keyIv[0];
            string ivIndex = keyIv[1];

            string[] keyniv;
            if (privateCryptMode)
            {
                keyniv = getPkIndexKey(strSessionId, keyIndex, ivIndex);
            }
            else
            {
                keyniv = getIndexKey(strSessionId, keyIndex, ivIndex);
            }
            retKey[0] = keyniv[0];
            retKey[1] = keyniv[1];
            return retKey;
        }

        // Certification
        public void loadCert(string strEnc, string strCertPw, bool isValidCheck)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }

            string msg = Aes256PwDec(strEnc, strCertPw);
            // The password is stored only after Aes256PwDec has returned a non-empty plaintext.
            strCertPassword = strCertPw;
            string[] keys = msg.Split(',');

            // An existing IV list is replaced only when the new text carries at least one IV, so a
            // key-only text keeps the previous IVs; with no list yet, a key-only text yields an
            // empty array.
            if (ivVal != null)
            {
                if (keys.Length > 1)
                {
                    ivVal = new string[keys.Length - 1];
                }
            }
            else
            {
                ivVal = new string[keys.Length - 1];
            }
            string strIvs = "";
            string strIvIdxs = "";

            for (int i = 0; i < keys.Length; i++)
            {
                string[] keyEntry = null;
                if (i == 0)
                {
                    // The first comma part holds the key and its index; a part without a semicolon
                    // makes keyEntry[1] throw.
                    keyEntry = keys[i].Split(';');
                    strKey = keyEntry[0];
                    strKeyNum = keyEntry[1];
                }
                else
                {
                    ivVal[i - 1] = keys[i];
                    string[] ivEntry = keys[i].Split(';');
                    if (!("".Equals(strIvs)))
                    {
                        strIvs = strIvs + ",";
                    }
                    if (!("".Equals(strIvIdxs)))
                    {
                        strIvIdxs = strIvIdxs + ",";
                    }
                    strIvs = strIvs + ivEntry[0];
                    strIvIdxs = strIvIdxs + ivEntry[1];
                }
            }
            // With the check on, the server must return the same key and IV list for these indexes
            // or isValidKey throws; a missing session id throws [061].
            if (isValidCheck)
            {
                isValidKey(strKey, strKeyNum, strIvs, strIvIdxs);
            }
        }

        /// <summary>
        /// Fetches the key and IVs for the given indexes through getIndexKey and compares them with
        /// the local values, throwing [062] when the key differs and [063] when the IVs differ.
        /// strIvIdx is a comma-joined index list, which getIndexKey forwards as one ivIndex
        /// parameter.
        /// </summary>
        public void isValidKey(string strSecKey, string strKeyIdx,
                       string strIv, string strIvIdx)
        {
            if ((strSessionId == null) || (strSessionId.Equals("")))
            {
                throw new Exception("[061] Invalid user");
            }

            string[] keyNiv = getIndexKey(strSessionId, strKeyIdx, strIvIdx);

            // A comma after the first character means several IVs: the reply parts after the key
            // are joined with commas and compared as one string, so order and count must match
            // exactly, e.g. "A,B" against parts A and B.
            if (strIv.IndexOf(",") > 0)
            {
                string retivs = "";
                for (int i = 0; i < keyNiv.Length; ++i)
                {
                    if (i == 0)
                    {
                        if (!(strSecKey.Equals(keyNiv[0])))
                        {
                            throw new Exception("[062]Invalid secure key");
                        }
                    }
                    else
                    {
                        if (!("".Equals(retivs)))
                        {
                            retivs = retivs + ",";
                        }
                        retivs = retivs + keyNiv[i];
                    }
                }

                if (!(strIv.Equals(retivs)))
                {
                    throw new Exception("[063] Invalid IV value ( " + strIv + " : " + retivs + " )");
                }
            }
            else
            {
                // A single IV, or none, is compared with the second reply part; getIndexKey fills
                // that part with an empty string when the server sends only a key.
                if (!(strSecKey.Equals(keyNiv[0])))
                {
                    throw new Exception("[062] Invalid secure key");
                }
                if (!(strIv.Equals(keyNiv[1])))
                {
                    throw new Exception("[063] Invalid IV value ( " + strIv + " : " + keyNiv[1] + " )");
                }
            }
        }
        /// <summary>
        /// Returns one ivVal entry chosen at random. With no list, or an empty one, it returns a
        /// semicolon and a random non-positive number, e.g. ";-42", which gives an empty IV value.
        /// getIndexKey and getPkIndexKey omit a negative index from the request, while a draw of
        /// zero yields index 0, which is sent.
        /// </summary>
        private string getIvVal()
        {
            Random rd = new Random();
            if (ivVal == null)
            {
                return ";" + (rd.Next(1239747623) * -1);
            }
            else
            {
                if (ivVal.Length == 0)
                {
                    return ";" + (rd.Next(1239747623) * -1);
                }
                else
                {
                    int ivIndexVal = rd.Next(ivVal.Length);
                    return ivVal[ivIndexVal];
                }
            }
        }
        /// <summary>
        /// Stored as given; the certificate file is opened only when an RSA operation runs.
        /// </summary>
        public void setPrivateKeyPath(string path)
        {
            this.privateKeyPath = path;
        }
        public void setPublicKeyPath(string path)
        {
            this.publicKeyPath = path;
        }
        public void setCreateOtpUrl(string url)
        {
            createOtpUrl = url;
        }
        public void setLoginFirstUrl(string url)
        {
            loginFirstUrl = url;
        }
        public void setLoginCertUrl(string url)
        {
            loginCertUrl = url;
        }
        public void setAesOneKeyUrl(string url)
        {
            this.AesOnekeyUrl = url;
        }
        public void setAesKeyUrl(string url)
        {
            this.AeskeyUrl = url;
        }
        public void setPkAesOneKeyUrl(string url)
        {
            this.PkAesOnekeyUrl = url;
        }
        public void setPkAesKeyUrl(string url)
        {
            this.PkAesKeyUrl = url;
        }
        public void setPkUrl(string url)
        {
            this.PkkeyUrl = url;
        }
        /// <summary>
        /// Posts the URL-encoded user id and password to createOtpUrl and returns the server text
        /// unchanged; no session state is touched.
        /// </summary>
        public string createOtp(string userId, string password)
        {
            WebRequestLib reqlib = new WebRequestLib();
            userId = HttpUtility.UrlEncode(userId);            
            password = HttpUtility.UrlEncode(password);
            string result = reqlib.sendPost(createOtpUrl, "userId=" + userId + "&password=" + password, "");
            return result;
        }
        /// <summary>
        /// Posts the credentials to loginFirstUrl and expects exactly two semicolon parts. "ok;S"
        /// stores S as the session id and returns the whole reply; "err;reason" clears the session
        /// and throws the reason text, and any other shape clears it and throws the raw reply.
        /// </summary>
        public string createCert(string userId, string encPasword, string encCertPassword)
        {
            userId = HttpUtility.UrlEncode(userId);
            encPasword = HttpUtility.UrlEncode(encPasword);            
            encCertPassword = HttpUtility.UrlEncode(encCertPassword);
            WebRequestLib reqlib = new WebRequestLib();
            string result = reqlib.sendPost(loginFirstUrl, "userId=" + userId + "&password=" + encPasword + "&certPassword=" + encCertPassword, "");
            string[] resultParts = result.Split(';');
            if (resultParts.Length == 2)
            {
                if ("ok".Equals(resultParts[0]))
                {
                    strSessionId = resultParts[1];
                }
                else
                {
                    strSessionId = "";
                    throw new Exception(resultParts[1]);
                }
            }
            else
            {
                strSessionId = "";
                throw new Exception(result);
            }
            return result;
        }

        /// <summary>
        /// Same reply handling as createCert, against loginCertUrl, but failures throw [070] with
        /// the reason or the raw reply attached.
        /// </summary>
        public string loginCert(string userId, string password)
        {
            userId = HttpUtility.UrlEncode(userId);             
            password = HttpUtility.UrlEncode(password);
            WebRequestLib reqlib = new WebRequestLib();
            string result = reqlib.sendPost(loginCertUrl, "userId=" + userId + "&password=" + password, "");
            string[] resultParts = result.Split(';');
            if (resultParts.Length == 2)
            {
                if ("ok".Equals(resultParts[0]))
                {
                    strSessionId = resultParts[1];
                }
                else
                {
                    strSessionId = "";
                    throw new Exception("[070] invalid login reason : " + resultParts[1]);
                }
            }
            else
            {
                strSessionId = "";
                throw new Exception("[070] invalid login reason : " + result);
            }
            return result;
        }

        /// <summary>
        /// Posts the sid to PkkeyUrl. An octet-stream reply is written to path plus .tmp and
        /// sendPost returns ok, after which the temporary file is decrypted into path with a key
        /// derived from strCertPassword, which only loadCert sets. Any other reply is returned as
        /// is.
        /// </summary>
        public string saveCert(string sid, string path)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }
            sid = HttpUtility.UrlEncode(sid);            
            WebRequestLib reqlib = new WebRequestLib();
            string result = reqlib.sendPost(PkkeyUrl, "sid=" + sid, path + ".tmp");
            if ("ok".Equals(result))
            {
                string strPwKey = AESCryptLib.SHA256(strCertPassword, 32);
                _crypt.decryptFile(path + ".tmp", path, strPwKey, "");
                return result;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Returns the raw reply from AeskeyUrl for the given sid and CR value without parsing it
        /// or changing state; an empty reply throws [071].
        /// </summary>
        public string getAESKey(string sid, string cr)
        {
            sid = HttpUtility.UrlEncode(sid);
            cr = HttpUtility.UrlEncode(cr);            
            WebRequestLib reqlib = new WebRequestLib();
            string result = reqlib.sendPost(AeskeyUrl, "sid=" + sid + "&CR=" + cr, "");
            if ((result == null) || "".Equals(result))
            {
                throw new Exception("[071] Invalid AESKey");
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// On a reply of the form ok;encKey;keyIndex followed by comma-separated iv;index entries,
        /// decrypts encKey with the private key certificate and stores the key, index and IVs as
        /// loadCert does. The raw reply is returned in every case, and a reply not starting with ok
        /// changes nothing.
        /// </summary>
        public string getPkAESKey(string sid, string cr)
        {
            sid = HttpUtility.UrlEncode(sid);
            cr = HttpUtility.UrlEncode(cr);            
            WebRequestLib reqlib = new WebRequestLib();
            string result = reqlib.sendPost(PkAesKeyUrl, "sid=" + sid + "&CR=" + cr, "");
            string[] resultParts = result.Split(';');
            if ((resultParts.Length != 0) && ("ok".Equals(resultParts[0])))
            {
                // Removing the ok; prefix leaves the layout loadCert reads, e.g. "E;3,A;7" gives
                // the key part E;3 and the IV list ["A;7"].
                string[] keyArr = (result.Replace("ok;", "")).Split(',');
                // Same IV replacement rule as loadCert: a reply with no IV parts keeps the
                // existing list.
                if (ivVal != null)
                {
                    if (keyArr.Length > 1)
                    {
                        ivVal = new string[keyArr.Length - 1];
                    }
                }
                else
                {
                    ivVal = new string[keyArr.Length - 1];
                }
                for (int i = 0; i < keyArr.Length; i++)
                {
                    if (i == 0)
                    {
                        string[] keyEntry = keyArr[i].Split(';');
                        strKey = keyEntry[0];
                        strKeyNum = keyEntry[1];
                        // Opens privateKeyPath with strCertPassword, which only loadCert sets.
                        RSACryptLib rsaAlg = new RSACryptLib(privateKeyPath, strCertPassword);
                        strKey = rsaAlg.RSADecryptProvider(strKey);
                    }
                    else
                    {
                        ivVal[i - 1] = keyArr[i];
                    }
                }

            }
            return result;
        }

        // AES key Index
        public string[] getIndexKey(string sid, string keyIndex, string ivIndex)
        {
            string ivIndexParam = "";
            try
            {
                // A comma list of IV indexes is sent unchanged; a single index is sent only if it
                // parses and is not negative. A null index throws inside the try and a non-numeric
                // one fails Convert.ToInt32, so both leave the parameter out.
                if (ivIndex.IndexOf(",") > 0)
                {
                    ivIndexParam = "&ivIndex=" + HttpUtility.UrlEncode(ivIndex);
                }
                else if ((ivIndex != null) && !("".Equals(ivIndex)))
                {
                    if (Convert.ToInt32(ivIndex) < 0)
                    {
                        ivIndexParam = "";
                    }
                    else
                    {
                        ivIndexParam = "&ivIndex=" + HttpUtility.UrlEncode(ivIndex);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                ivIndexParam = "";
            }
            string[] retKey = null;
            // This encoded sid is also the password passed to Aes256PwDec below, so a sid with
            // reserved characters is decrypted using its encoded text.
            sid = HttpUtility.UrlEncode(sid);            
            keyIndex = HttpUtility.UrlEncode(keyIndex);
            WebRequestLib reqlib = new WebRequestLib();
            string[] result = reqlib.sendPost(AesOnekeyUrl, "sid=" + sid + "&keyIndex=" + keyIndex + ivIndexParam, "").Split(';');
            if ((result.Length != 0) && ("ok".Equals(result[0])))
            {
                // A fresh helper replaces the shared _crypt before the password decryption.
                _crypt = new AESCryptLib();
                string[] keyAndIv = Aes256PwDec(result[1], sid).Split(',');
                if (keyAndIv.Length < 2)
                {
                    retKey = new string[2];
                    retKey[0] = keyAndIv[0];
                    retKey[1] = "";
                }
                else
                {
                    retKey = keyAndIv;
                }
                return retKey;
            }
            else
            {
                throw new Exception("[071] Invalid AESKey : " + String.Join(";", result));
            }

        }

        //同Pkencrypey金鑰與IV向量
        public string[] getPkIndexKey(string sid, string keyIndex, string ivIndex)
        {
            string ivIndexParam = "";
            try
            {
                if (Convert.ToInt32(ivIndex) < 0)
                {
                    ivIndexParam = "";
                }
                else
                {
                    ivIndexParam = "&ivIndex=" + HttpUtility.UrlEncode(ivIndex);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                ivIndexParam = "";
            }
            sid = HttpUtility.UrlEncode(sid);
            keyIndex = HttpUtility.UrlEncode(keyIndex);
            string[] retKey = new string[2];
            WebRequestLib reqlib = new WebRequestLib();
            string[] result = reqlib.sendPost(PkAesOnekeyUrl, "sid=" + sid + "&keyIndex=" + keyIndex + ivIndexParam, "").Split(';');
            if ((result.Length != 0) && ("ok".Equals(result[0])))
            {
                RSACryptLib rsaAlg = new RSACryptLib(privateKeyPath, strCertPassword);
                string[] keyAndIv = rsaAlg.RSADecryptProvider(result[1]).Split(',');
                if (keyAndIv.Length < 2)
                {
                    retKey[0] = keyAndIv[0];
                    retKey[1] = "";
                }
                else
                {
                    retKey = keyAndIv;
                }
                return retKey;
            }
            else
            {
                return retKey;
            }
        }

        /// <summary>
        /// Opens the certificate file at pripath on every call and encrypts with its public key,
        /// returning Base64.
        /// </summary>
        public string RsaEncrypt(string pripath, string plainText, string password)
        {
            return new RSACryptLib(pripath, password).RSAEncryptProvider(plainText);
        }

        /// <summary>
        /// Expects Base64 ciphertext and returns UTF-8 text decrypted with the private key from the
        /// same file.
        /// </summary>
        public string RsaDecrypt(string pripath, string plainText, string password)
        {
            return new RSACryptLib(pripath, password).RSADecryptProvider(plainText);
        }

        public string getSessionId()
        {
            return strSessionId;
        }

        public void setPrivateCryptMode(bool mode)
        {
            privateCryptMode = mode;
        }

        /// <summary>
        /// Instance hash through the shared helper, separate from the static two-argument
        /// AESCryptLib.SHA256 used for key derivation.
        /// </summary>
        public string SHA256(string text)
        {
            if (_crypt == null)
            {
                _crypt = new AESCryptLib();
            }
            return _crypt.SHA256(text);
        }
    }

    /// <summary>
    /// Loads a password-protected certificate file with its key marked exportable and performs RSA
    /// with PKCS#1 v1.5 padding, since the OAEP flag is false in both directions. Both methods cast
    /// the key to RSACryptoServiceProvider, so a key of another type throws InvalidCastException.
    /// </summary>
    public class RSACryptLib
    {
        private System.Security.Cryptography.X509Certificates.X509Certificate2 cert;
        public RSACryptLib(string priFile, string password)
        {
            cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(
                priFile, password,
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
        }
        public string RSAEncryptProvider(string getValue)
        {
            System.Security.Cryptography.RSACryptoServiceProvider rsaEncryptor = (System.Security.Cryptography.RSACryptoServiceProvider)cert.PublicKey.Key;
            // Text is UTF-8 encoded and must fit in one RSA block, or Encrypt throws; the
            // ciphertext is returned as Base64.
            byte[] byteValue = new UTF8Encoding().GetBytes(getValue);
            return Convert.ToBase64String(rsaEncryptor.Encrypt(byteValue, false));
        }
        public string RSADecryptProvider(string getValue)
        {
            System.Security.Cryptography.RSACryptoServiceProvider rsaDecryptor = (System.Security.Cryptography.RSACryptoServiceProvider)cert.PrivateKey;
            byte[] byteValue = Convert.FromBase64String(getValue);
            byte[] decValue = rsaDecryptor.Decrypt(byteValue, false);
            return new UTF8Encoding().GetString(decValue, 0, decValue.Length);
        }

    }

    /// <summary>
    /// Sends a UTF-8 form POST and returns the reply body as text, or, when the reply content type
    /// is exactly application/octet-stream, streams the body to savepath in 1 KB chunks and returns
    /// ok. Any failure, including HTTP error statuses raised by GetResponse, is logged and rethrown
    /// as the generic [072] exception, losing the original type.
    /// </summary>
    class WebRequestLib
    {
        public string sendPost(string url, string param, string savepath)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(param);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length); //Push it out there
                os.Close();
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

                Stream s = resp.GetResponseStream();
                // Text replies are decoded with Encoding.Default, the platform's default encoding,
                // not the UTF-8 used for the request.
                StreamReader sr = new StreamReader(s, Encoding.Default);
                string line = "";

                //application/octet-stream 로 파일 다운로드시에 처리하기 위하여.. 
                if ("application/octet-stream".Equals(resp.ContentType))
                {
                    // A content type with parameters, such as a charset suffix, fails the exact
                    // match and is read as text; a caller that passes an empty savepath gets the
                    // [072] exception if the server replies with a file.
                    FileStream fs = new FileStream(savepath, FileMode.Create);
                    int size;
                    byte[] buf = new byte[1024];
                    while ((size = s.Read(buf, 0, buf.Length)) != 0)
                    {
                        fs.Write(buf, 0, size);
                    }
                    fs.Close();
                    resp.Close();
                    return "ok";
                }
                else
                {
                    line = sr.ReadToEnd();
                    resp.Close();
                    return line;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw new Exception("[072] Network Exception");
            }
        }
    }
}
