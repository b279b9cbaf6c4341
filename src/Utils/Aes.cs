using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Utils
{
    public static class Aes
    {
        /// <summary>
        ///     加密与解密共用的 AES：ECB 模式，密钥为 NewC 固定密钥的 MD5
        /// </summary>
        private static AesCryptoServiceProvider Create()
        {
            return new AesCryptoServiceProvider { Key = NewC.MakeMD5(Encoding.UTF8.GetBytes("ProgramPowerByWelsato")), Mode = CipherMode.ECB };
        }

        /// <summary>
        ///     AES加密
        /// </summary>
        /// <param name="original">原始文本字符串</param>
        /// <returns>加密后的 Base64 字符串</returns>
        public static string Encrypt_AES(string original)
        {
            using (var aes = Create())
            {
                var src = Encoding.UTF8.GetBytes(original);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(src, 0, src.Length));
            }
        }

        /// <summary>
        ///     AES解密，为 Encrypt_AES 的逆运算
        /// </summary>
        /// <param name="encrypted">加密后的 Base64 字符串</param>
        /// <returns>原始文本字符串</returns>
        public static string Decrypt_AES(string encrypted)
        {
            using (var aes = Create())
            {
                var src = Convert.FromBase64String(encrypted);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(src, 0, src.Length));
            }
        }
    }
}
