/*
 * Lists the companies' stored certificates through the shared column search helper and opens the
 * stored bytes of one certificate with its password into an X509Certificate2. A wrong password or
 * damaged data becomes a general exception, with the original cryptographic error kept inside it.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Util;

namespace Produccion
{
    /// <summary>Certificados digitales de las empresas, con que se firman los documentos electrónicos.</summary>
    public class BD_Certificado
    {
        internal DataTable getCertificados(string filtroValor, string columna, bool vigente, string filtroAdicional)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vigente ? "Vigente" : string.Empty, filtroAdicional, string.Empty,
                "getCertificados", "Código Certificado", false, S_ConexionBD.getConexion());
        }

        /// <summary>Abre el certificado (PKCS#12) guardado, con su clave privada.</summary>
        internal X509Certificate2 getCertificado(byte[] certificado, string contrasena)
        {
            try
            {
                // Exportable lets the private key be read back out of the loaded certificate as
                // well as used where it is.
                return new X509Certificate2(certificado, contrasena, X509KeyStorageFlags.Exportable);
            }
            catch (CryptographicException ex)
            {
                throw new Exception("No se pudo abrir el certificado digital: la contraseña no corresponde o el archivo está dañado.", ex);
            }
        }
    }
}
