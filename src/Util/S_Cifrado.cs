using System;
using System.Security.Cryptography;
using System.Text;

namespace Util
{
    /// <summary>
    /// Cifrado de los datos reservados que se guardan en la base de datos (p. ej. la contraseña del certificado digital):
    /// AES-256-CBC con la clave del programa; el texto cifrado es base64 del IV (16 bytes) seguido de los datos.
    /// </summary>
    public class S_Cifrado
    {
        private static readonly byte[] clave = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Produccion.S_Cifrado.2014"));

        /// <summary>Devuelve el texto original de un texto cifrado.</summary>
        public string Desencriptar(string textoCifrado)
        {
            try
            {
                byte[] datos = Convert.FromBase64String(textoCifrado);
                using (Aes aes = Aes.Create())
                {
                    byte[] iv = new byte[16];
                    Array.Copy(datos, iv, 16);
                    using (ICryptoTransform t = aes.CreateDecryptor(clave, iv))
                        return Encoding.UTF8.GetString(t.TransformFinalBlock(datos, 16, datos.Length - 16));
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                throw new Exception("No se pudo descifrar el dato guardado.", ex);
            }
        }
    }
}
