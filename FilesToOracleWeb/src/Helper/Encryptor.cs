/*
 * ProtectedData is used with LocalMachine scope and no extra entropy, so any process on the same
 * machine can decrypt the text. Text protected on another machine makes DecryptPassword throw a
 * CryptographicException.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptDecrypt
{
    /// <summary>
    /// The execute user's password, protected with the machine's key, as Base64.
    /// </summary>
    public class Encryptor
    {
        public static string EncryptPassword(string password)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(data);
        }

        public static string DecryptPassword(string encrypted)
        {
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(encrypted), null, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(data);
        }
    }
}
