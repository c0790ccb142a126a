using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace dte
{
    /// <summary>Autorización de folios del SII (CAF) con la clave privada con que se timbran los documentos.</summary>
    public class Autorizacion
    {
        internal XElement CAF { get; private set; }
        internal RSA ClavePrivada { get; private set; }

        /// <summary>Lee el XML de la autorización (AUTORIZACION: CAF, RSASK y RSAPUBK) tal como lo entrega el SII.</summary>
        public void setAutorizacion(string xml)
        {
            XElement a = XElement.Parse(xml);
            CAF = a.Element("CAF") ?? throw new Exception("La autorización no contiene el CAF.");
            ClavePrivada = leerClavePKCS1((string)a.Element("RSASK") ?? "");
            string modulo = (string)CAF.Element("DA")?.Element("RSAPK")?.Element("M");
            if (modulo == null || Convert.ToBase64String(ClavePrivada.ExportParameters(false).Modulus) != Regex.Replace(modulo, "\\s", ""))
                throw new Exception("La clave privada de la autorización no corresponde a su CAF.");
        }

        /// <summary>Lee una clave privada RSA en PEM (PKCS#1, "RSA PRIVATE KEY").</summary>
        private static RSA leerClavePKCS1(string pem)
        {
            byte[] b = Convert.FromBase64String(Regex.Replace(pem, "-----[^-]+-----|\\s", ""));
            int i = 0;
            int largo()
            {
                int l = b[i++];
                if (l > 0x80) { int n = l & 0x7F; l = 0; while (n-- > 0) l = l * 256 + b[i++]; }
                return l;
            }
            byte[] entero(int tam)
            {
                i++;
                int l = largo(), s = 0;
                while (s < l - 1 && b[i + s] == 0) s++;
                byte[] r = new byte[Math.Max(tam, l - s)];
                Array.Copy(b, i + s, r, r.Length - (l - s), l - s);
                i += l;
                return r;
            }
            i++; largo(); entero(0);
            byte[] m = entero(0);
            int h = (m.Length + 1) / 2;
            RSAParameters p = new RSAParameters { Modulus = m, Exponent = entero(0), D = entero(m.Length), P = entero(h), Q = entero(h), DP = entero(h), DQ = entero(h), InverseQ = entero(h) };
            RSA rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(p);
            return rsa;
        }
    }
}
