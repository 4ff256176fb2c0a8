/*
 * Two reversible ciphers share one static class: a byte-by-byte XOR keystream whose 16-bit state
 * advances from each plaintext byte, and AES in CBC mode with PKCS7 padding over UTF-16 text
 * exchanged as Base64. The byte cipher restarts from a copy of the static three-word key on every
 * call, so calls do not affect each other and decrypting the full output of EncryptSimple restores
 * its input. The Try variants wrap the byte cipher and turn any exception into false with an empty
 * array.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace melroDor
{
    class Crypto
    {
        public static byte[] EncryptSimple(byte[] source)
        {
            if (source == null)
            {
                throw new ArgumentNullException();
            }

            // An empty input returns a new empty array before the key is copied; only null throws.
            if (source.Length < 1)
            {
                return new byte[0];
            }

            // The working copy is advanced per byte, and cloning leaves the static key unchanged
            // so every call starts from the same state.
            ushort[] KEY = (ushort[])KeySimple.Clone();
            byte[] results = new byte[source.Length];

            try
            {
                for (int i = 0; i < source.Length; i++)
                {
                    // Each output byte is the input XORed with the high byte of the state, e.g.
                    // state 0x1234 masks with 0x12.
                    results[i] = (byte)(source[i] ^ (KEY[2] >> 8));
                    // The state advances from the plaintext byte: the low byte of (plaintext +
                    // state), times KEY[0], plus KEY[1], cut to 16 bits; e.g. plaintext 0x41 with
                    // state 0x1234 gives low byte 0x75 before the multiply.
                    KEY[2] = (ushort)((byte)(source[i] + KEY[2]) * KEY[0] + KEY[1]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An exception occured during the encryption algorithm: " + ex.Message, ex);
            }
            return results;
        } /// END OF PUBLIC EncryptSimple

        public static byte[] DecryptSimple(byte[] source)
        {
            if (source  == null)
            {
                throw new ArgumentNullException();
            }

            if (source.Length < 1)
            {
                return new byte[0];
            }

            ushort[] KEY = (ushort[])KeySimple.Clone();
            byte[] results = new byte[source.Length];

            try
            {
                for (int i = 0; i < source.Length; i++)
                {
                    results[i] = (byte)(source[i] ^ (KEY[2] >> 8));
                    // The recovered plaintext, not the cipher byte, feeds the same update as in
                    // EncryptSimple, so both directions hold identical states.
                    KEY[2] = (ushort)((byte)(results[i] + KEY[2]) * KEY[0] + KEY[1]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An exception occured during the decryption algorithm: " + ex.Message, ex);
            }
            return results;
        } /// END OF PUBLIC DecryptSimple

        public static bool TryEncryptSimple(byte[] source, out byte[] target)
        {
            try
            {
                target = Crypto.EncryptSimple(source);
                return true;
            }
            catch
            {
                // Empty input also yields an empty array but with true, so only the return value
                // signals failure.
                target = new byte[0];
                return false;
            }
        }

        public static bool TryDecryptSimple(byte[] source, out byte[] target)
        {
            try
            {
                target = Crypto.DecryptSimple(source);
                return true;
            }
            catch
            {
                target = new byte[0];
                return false;
            }
        }


        /// <summary>
        /// Encrypt given text (string) with 256-bit AES algorithm.
        /// </summary>
        public static String Encrypt256(string text)
        {
            AesCryptoServiceProvider encryptionAlgorithm = new AesCryptoServiceProvider();
            encryptionAlgorithm.BlockSize = 128;
            encryptionAlgorithm.KeySize = 256;
            encryptionAlgorithm.IV = System.Text.Encoding.UTF8.GetBytes(aesIV256);
            // Key and IV are the UTF-8 bytes of the static strings; a key whose length is not a
            // valid AES size makes this assignment throw CryptographicException.
            encryptionAlgorithm.Key = System.Text.Encoding.UTF8.GetBytes(aesKey256);
            encryptionAlgorithm.Mode = CipherMode.CBC;
            encryptionAlgorithm.Padding = PaddingMode.PKCS7;
            // Decrypt256 decodes with the same UTF-16 encoding.
            byte[] textAsBytes = System.Text.Encoding.Unicode.GetBytes(text);

            using (ICryptoTransform encryptor = encryptionAlgorithm.CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(textAsBytes, 0, textAsBytes.Length));
            }
        } /// END OF PUBLIC Encrypt256
        

        /// <summary>
        /// Decrypt given text (string) with 256-bit AES algorithm.
        /// </summary>
        public static String Decrypt256(string text)
        {
            AesCryptoServiceProvider decryptionAlgorithm = new AesCryptoServiceProvider();
            decryptionAlgorithm.BlockSize = 128;
            decryptionAlgorithm.KeySize = 256;
            decryptionAlgorithm.IV = System.Text.Encoding.UTF8.GetBytes(aesIV256);
            decryptionAlgorithm.Key = System.Text.Encoding.UTF8.GetBytes(aesKey256);
            decryptionAlgorithm.Mode = CipherMode.CBC;
            decryptionAlgorithm.Padding = PaddingMode.PKCS7;
            byte[] cipherText = System.Convert.FromBase64String(text);
            string tmpResult = "";

            using (ICryptoTransform decryptor = decryptionAlgorithm.CreateDecryptor())
            {
                // A wrong key or IV, or damaged cipher text, usually surfaces here as a
                // CryptographicException from padding removal; malformed Base64 has already thrown
                // FormatException above.
                byte[] resultBuffer = decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length);
                tmpResult = System.Text.Encoding.Unicode.GetString(resultBuffer);
            }

            return tmpResult;
        } /// END OF PUBLIC Decrypt256


        /// <summary>
        /// Index 0 is the multiplier, 1 the increment and 2 the starting state of the byte cipher.
        /// </summary>
        private static readonly ushort[] KeySimple = { 0, 0, 0 };
        private static string aesKey256 = "AES_KEY_PLACEHOLDER_32_CHARS_XXX";
        private static string aesIV256 = "IV_PLACEHOLDER16";
    }
}
