/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, using one key that is
 * decoded from Base64 when the object is built, either from the app setting or from the argument.
 * Encrypt puts a fresh random IV in front of the ciphertext and returns both as one Base64 string.
 * Decrypt reads the first 16 bytes of that string back as the IV and decrypts the rest. Each call
 * builds its own Aes instance through _ErzeugeAes, so the read-only key field is the only state
 * the calls share.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Implementationen.Verschluesselung
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) mit dem Schlüssel aus der Einstellung Verschluesselungsschluessel
    /// (Base64, 32 Bytes) der Konfigurationsdatei. Jeder Text bekommt einen zufälligen
    /// Initialisierungsvektor, der dem Geheimtext vorangestellt wird; das Ganze geht als Base64.
    /// </summary>
    public class ElvoNexCryptoProvider : ICryptoProvider
    {
        private const int _IvLaenge = 16;

        private readonly byte[] _Schluessel;

        public ElvoNexCryptoProvider()
            : this(ConfigurationManager.AppSettings["Verschluesselungsschluessel"])
        {
        }

        public ElvoNexCryptoProvider(string schluesselBase64)
        {
            if (string.IsNullOrWhiteSpace(schluesselBase64))
            {
                throw new ConfigurationErrorsException("Die Einstellung Verschluesselungsschluessel fehlt.");
            }
            // The key length is not checked here; an invalid length only fails when _ErzeugeAes
            // assigns the key, because Aes accepts only 16, 24 or 32 bytes.
            _Schluessel = Convert.FromBase64String(schluesselBase64);
        }

        public string Encrypt(string text)
        {
            if (text == null)
            {
                return null;
            }

            using (var aes = _ErzeugeAes())
            {
                aes.GenerateIV();
                using (var ausgabe = new MemoryStream())
                {
                    ausgabe.Write(aes.IV, 0, aes.IV.Length);
                    // The CryptoStream writes the final padded block into ausgabe only when this
                    // using block disposes it. Because of that, ToArray has to come after the
                    // block; it still works on the now closed MemoryStream.
                    using (var krypto = new CryptoStream(ausgabe, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(text);
                        krypto.Write(bytes, 0, bytes.Length);
                    }
                    // For example, "Hello" is 5 UTF-8 bytes and pads to one 16-byte block. With
                    // the 16-byte IV that makes 32 bytes, which become 44 Base64 characters.
                    return Convert.ToBase64String(ausgabe.ToArray());
                }
            }
        }

        public string Decrypt(string text)
        {
            if (text == null)
            {
                return null;
            }

            var daten = Convert.FromBase64String(text);
            using (var aes = _ErzeugeAes())
            {
                var iv = new byte[_IvLaenge];
                Array.Copy(daten, iv, _IvLaenge);
                aes.IV = iv;
                using (var entschluesseler = aes.CreateDecryptor())
                {
                    // The ciphertext starts right after the IV: a 48-byte input decrypts bytes 16
                    // to 47. A wrong key or altered bytes usually show up here as a
                    // CryptographicException from the padding check.
                    var klartext = entschluesseler.TransformFinalBlock(daten, _IvLaenge, daten.Length - _IvLaenge);
                    return Encoding.UTF8.GetString(klartext);
                }
            }
        }

        private Aes _ErzeugeAes()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = _Schluessel;
            return aes;
        }
    }
}
