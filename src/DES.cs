/*
 * Wraps a DESCryptoServiceProvider so a whole buffer is encrypted or decrypted in one call, each
 * call making a fresh transform from whatever key SetKey last gave.
 */
using System.Security.Cryptography;

namespace CalmeVik.GBMMS.Common
{
    public sealed class DES
    {
        private DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

        /// <summary>
        /// The same array becomes both Key and IV, so it has to be 8 bytes, the DES key and block
        /// size.
        /// </summary>
        public void SetKey(byte[] key)
        {
            provider.Key = key;
            provider.IV = key;
        }

        public byte[] Encrypt(byte[] buffer, int offset, int count)
        {
            return provider.CreateEncryptor().TransformFinalBlock(buffer, offset, count);
        }

        public byte[] Decrypt(byte[] buffer)
        {
            return provider.CreateDecryptor().TransformFinalBlock(buffer, 0, buffer.Length);
        }
    }
}
