/*
 * Encrypts strings with Triple DES in CBC mode and PKCS7 padding, and decrypts them again. It
 * emits Base64 in which '+' becomes '#' and '/' becomes '$'. One static provider, set up once with
 * a fixed key and IV, serves every call. Decrypt reverses Encrypt's character swaps before
 * decoding, so only Encrypt's output round-trips.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace VALRELIO.Report.Biz.Facade
{
    internal static class SecretHelper
    {
        static TripleDESCryptoServiceProvider provider;

        static SecretHelper()
        {
            provider = new TripleDESCryptoServiceProvider();
            provider.Mode = CipherMode.CBC;
            provider.Padding = PaddingMode.PKCS7;

            byte[] key = System.Text.Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_24_BYTES");
            provider.Key = key;

            byte[] iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, };
            provider.IV = iv;
        }

        internal static string Encrypt(string msg)
        {
            byte[] buff = System.Text.Encoding.UTF8.GetBytes(msg);
            // Each call builds and disposes its own encryptor from the shared provider, so the
            // provider itself is never used to transform data directly.
            var qt = provider.CreateEncryptor(provider.Key, provider.IV);

            byte[] rs = qt.TransformFinalBlock(buff, 0, buff.Length);
            qt.Dispose();

            string result = Convert.ToBase64String(rs, Base64FormattingOptions.None);

            // Standard Base64 never contains '#' or '$', so Decrypt can undo these swaps without
            // ambiguity.
            result = result.Replace("+", "#");
            result = result.Replace("/", "$");

            return result;
        }

        internal static string Decrypt(string msg)
        {
            msg = msg.Replace("#", "+");
            msg = msg.Replace("$", "/");


            byte[] bmsg = Convert.FromBase64String(msg);

            var qt = provider.CreateDecryptor(provider.Key, provider.IV);
            byte[] rs = qt.TransformFinalBlock(bmsg, 0, bmsg.Length);
            qt.Dispose();

            return System.Text.Encoding.UTF8.GetString(rs);
        }

        internal static string GetTimeKey()
        {
            // The result has one-second resolution and uses local time, so two calls within the
            // same second encrypt identical text.
            return Encrypt(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

    }


}
