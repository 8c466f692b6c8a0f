using System;
using System.Text;

namespace DRAROTIA.Core.Extensions
{
    /// <summary>
    /// Encodes stored settings and passwords; Decrypt reverses Encrypt.
    /// </summary>
    public static class EncryptHelper
    {
        public static string Encrypt(this string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? ""));
        }

        public static string Decrypt(this string value)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value ?? ""));
        }
    }
}
