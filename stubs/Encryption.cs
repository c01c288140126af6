// Stand-in for the outside library "Encryption" that src/MainConsole.cs uses to keep the
// instance logins in the registry. Only the members that the program calls, doing real
// Triple DES (CBC) through System.Security.Cryptography with the key and IV it is given.
using System;
using System.IO;
using System.Security.Cryptography;

namespace Encryption
{
    public enum EncryptionAlgorithm
    {
        TripleDes
    }

    public class Encryptor
    {
        public Encryptor(EncryptionAlgorithm algorithm)
        {
        }

        public byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            return Transform.Run(data, key, iv, true);
        }
    }

    public class Decryptor
    {
        public byte[] IV;

        public Decryptor(EncryptionAlgorithm algorithm)
        {
        }

        public byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            return Transform.Run(data, key, iv, false);
        }
    }

    internal static class Transform
    {
        internal static byte[] Run(byte[] data, byte[] key, byte[] iv, bool encrypt)
        {
            using (TripleDES des = TripleDES.Create())
            using (ICryptoTransform transform = encrypt ? des.CreateEncryptor(key, iv) : des.CreateDecryptor(key, iv))
            using (MemoryStream output = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }
}
