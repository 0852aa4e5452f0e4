using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace HRKit.Tools.Build {

    /// <summary>
    /// Encodes a package's comment: DES-CBC with key and IV from the first 8 ASCII bytes of the
    /// given strings, written as upper-case hex text.
    /// </summary>
    public class HRAssetbundleUtils {

        public static string Encode(string text, string key, string iv) {
            var bytes = Transform(Encoding.UTF8.GetBytes(text), key, iv, true);
            return Convert.ToHexString(bytes);
        }

        public static string Decode(string text, string key, string iv) {
            var bytes = Transform(Convert.FromHexString(text), key, iv, false);
            return Encoding.UTF8.GetString(bytes);
        }

        static byte[] Transform(byte[] input, string key, string iv, bool encrypt) {
            using (var des = DES.Create()) {
                des.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8));
                des.IV = Encoding.ASCII.GetBytes(iv.Substring(0, 8));
                var ms = new MemoryStream();
                using (var cs = new CryptoStream(ms, encrypt ? des.CreateEncryptor() : des.CreateDecryptor(), CryptoStreamMode.Write)) {
                    cs.Write(input, 0, input.Length);
                }
                return ms.ToArray();
            }
        }
    } // HRAssetbundleUtils
} // HRKit.Tools.Build
