using System;
using System.Security.Cryptography;
using System.Text;

namespace Vellalia.Common.Data
{
    /// <summary>
    /// Encrypts strings with the data protection API, so that only the same user can decrypt them.
    /// </summary>
    public static class DataProtection
    {
        /// <summary>
        /// The key store; the user's store is the data protection API's current-user scope.
        /// </summary>
        public enum Store
        {
            User
        }

        /// <summary>
        /// Returns the protected UTF-8 bytes of the plain text as Base64.
        /// </summary>
        public static string Encrypt(string plainText, Store store)
        {
            var cipher = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(cipher);
        }

        public static string Decrypt(string cipherText, Store store)
        {
            var plain = ProtectedData.Unprotect(Convert.FromBase64String(cipherText), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(plain);
        }
    }
}
