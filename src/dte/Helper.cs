/*
 * Signs XML documents with XML-DSig and talks to the SII over HTTP. EnviarDocumento builds a
 * multipart upload by hand from the envelope's Caratula RUTs and the signed XML, posts it with the
 * session token as a cookie, and turns the returned STATUS code into a message. Soap wraps
 * name/value pairs in a SOAP envelope and parses the text returned inside the response body as its
 * own XML document. Both network paths build their address with Url and send through Leer, which
 * writes the body and reads the reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace dte
{
    /// <summary>Firma de XML y comunicación con los servicios del SII.</summary>
    public static class Helper
    {
        internal static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
        private const string AgenteSII = "Mozilla/4.0 (compatible; PROG 1.0; Windows NT 5.0; YComp 5.0.2.4)";

        /// <summary>Sube un envío firmado al SII (DTEUpload) con el token de la sesión.</summary>
        /// <returns>El XML de la respuesta del SII (RECEPCIONDTE) y el mensaje de su estado.</returns>
        public static List<string> EnviarDocumento(XmlDocument documento, string token, string sitioWeb, Tipos.TipoDocumentoEnvioSII tipo)
        {
            // The XPath below needs the prefix s bound to the DTE namespace; without it the
            // namespaced Caratula elements would not match.
            XmlNamespaceManager m = new XmlNamespaceManager(documento.NameTable);
            m.AddNamespace("s", DTE.ns.NamespaceName);
            // The RUT is expected as "number-checkdigit". Element 0 is the number and element 1 is
            // the check digit, so a RUT without a hyphen has no element 1.
            string[] envia = documento.SelectSingleNode("//s:Caratula/s:RutEnvia", m).InnerText.Split('-');
            string[] empresa = documento.SelectSingleNode("//s:Caratula/s:RutEmisor", m).InnerText.Split('-');
            // Uses the current tick count in hex as the multipart boundary, so it differs between
            // uploads.
            string limite = "----DTE" + DateTime.Now.Ticks.ToString("x");
            MemoryStream cuerpo = new MemoryStream();
            void escribir(string s) { byte[] b = Latin1.GetBytes(s); cuerpo.Write(b, 0, b.Length); }
            // The array holds name, value pairs, which is why the loop steps by two.
            string[] campos = { "rutSender", envia[0], "dvSender", envia[1], "rutCompany", empresa[0], "dvCompany", empresa[1] };
            for (int i = 0; i < campos.Length; i += 2)
                escribir("--" + limite + "\r\nContent-Disposition: form-data; name=\"" + campos[i] + "\"\r\n\r\n" + campos[i + 1] + "\r\n");
            // The uploaded file is named after the enum value of tipo plus ".xml".
            escribir("--" + limite + "\r\nContent-Disposition: form-data; name=\"archivo\"; filename=\"" + tipo + ".xml\"\r\nContent-Type: text/xml\r\n\r\n");
            string xml = documento.OuterXml;
            // Adds the XML declaration only when OuterXml lacks one.
            escribir(xml.StartsWith("<?xml") ? xml : DTE.Declaracion + xml);
            escribir("\r\n--" + limite + "--\r\n");

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url(sitioWeb, "/cgi_dte/UPL/DTEUpload"));
            req.Method = "POST";
            req.UserAgent = AgenteSII;
            req.ContentType = "multipart/form-data; boundary=" + limite;
            req.Headers.Add("Cookie", "TOKEN=" + token);
            string respuesta = Leer(req, cuerpo.ToArray());
            XmlDocument r = new XmlDocument();
            r.LoadXml(respuesta);
            string status = r.SelectSingleNode("//STATUS")?.InnerText;
            // The array index is the STATUS code. Entry 4 is empty, so code 4 falls through to the
            // generic message.
            string[] mensajes = { "Envío recibido por el SII (Upload OK).", "El usuario que envía no tiene permiso para enviar.", "Error en el tamaño del archivo.",
                "Archivo cortado.", "", "No está autenticado.", "Empresa no autorizada a enviar archivos.", "Esquema inválido.", "Error en la firma del documento.", "Sistema bloqueado." };
            // A missing STATUS leaves codigo at 0, and the status != null test keeps it from being
            // reported as "Upload OK". For example, STATUS "7" gives "Esquema inválido." and "12"
            // gives the generic text with 12.
            int.TryParse(status, out int codigo);
            return new List<string> { respuesta, codigo >= 0 && codigo < mensajes.Length && mensajes[codigo] != "" && status != null ? mensajes[codigo] : "Error interno del SII (estado " + status + ")." };
        }

        /// <summary>Llama a un servicio web (SOAP) del SII y devuelve el XML de su respuesta (SII:RESPUESTA).</summary>
        internal static XmlDocument Soap(string sitioWeb, string servicio, string metodo, params string[] parametros)
        {
            XNamespace s = "http://schemas.xmlsoap.org/soap/envelope/";
            XElement llamada = new XElement(metodo);
            // Parameters alternate between element name and value, so ("Rut", "1", "Dv", "9")
            // produces two child elements.
            for (int i = 0; i < parametros.Length; i += 2) llamada.Add(new XElement(parametros[i], parametros[i + 1]));
            string cuerpo = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                new XElement(s + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", s), new XElement(s + "Body", llamada)).ToString(SaveOptions.DisableFormatting);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url(sitioWeb, "/DTEWS/" + servicio));
            req.Method = "POST";
            req.UserAgent = AgenteSII;
            req.ContentType = "text/xml; charset=utf-8";
            req.Headers.Add("SOAPAction", "\"\"");
            // Goes from the Body to the method's response element and then to its first child.
            // That child's text is itself an XML document, which is loaded next.
            XElement retorno = XElement.Parse(Leer(req, Encoding.UTF8.GetBytes(cuerpo))).Descendants(s + "Body").First().Elements().First().Elements().First();
            XmlDocument r = new XmlDocument();
            r.LoadXml(retorno.Value);
            return r;
        }

        /// <summary>Firma (XML-DSig, RSA-SHA1) el elemento de ID uri ("" es el documento entero) con el certificado; la firma va al final de la raíz.</summary>
        internal static void Firmar(XmlDocument documento, string uri, X509Certificate2 certificado)
        {
            RSA clave = certificado.GetRSAPrivateKey() ?? throw new Exception("El certificado no tiene clave privada.");
            SignedXml firma = new SignedXml(documento) { SigningKey = clave };
            firma.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
            Reference r = new Reference(uri) { DigestMethod = SignedXml.XmlDsigSHA1Url };
            // With the whole document referenced (""), the signature appended to the root lies
            // inside the signed content. The enveloped transform leaves it out of the digest.
            if (uri == "") r.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            firma.AddReference(r);
            firma.KeyInfo = new KeyInfo();
            // KeyInfo carries both the RSA public key and the certificate.
            firma.KeyInfo.AddClause(new RSAKeyValue(clave));
            firma.KeyInfo.AddClause(new KeyInfoX509Data(certificado));
            firma.ComputeSignature();
            // GetXml's element belongs to another document, so it must be imported before it can
            // be appended to the root.
            documento.DocumentElement.AppendChild(documento.ImportNode(firma.GetXml(), true));
        }

        /// <summary>Comprueba cada firma XML-DSig del documento.</summary>
        internal static bool Verificar(XmlDocument documento)
        {
            XmlNodeList firmas = documento.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            // Stops at the first signature that fails. A document with no signatures also returns
            // false.
            foreach (XmlElement f in firmas)
            {
                SignedXml s = new SignedXml(documento);
                s.LoadXml(f);
                if (!s.CheckSignature()) return false;
            }
            return firmas.Count > 0;
        }

        /// <summary>Copia el elemento con todos sus elementos en el espacio de nombres dado.</summary>
        internal static XElement Ns(XElement x, XNamespace n) =>
            new XElement(n + x.Name.LocalName, x.Attributes().Where(a => !a.IsNamespaceDeclaration), x.Nodes().Select(h => h is XElement e ? Ns(e, n) : h));

        private static string Url(string sitioWeb, string ruta) => (sitioWeb.Contains("://") ? sitioWeb.TrimEnd('/') : "https://" + sitioWeb.Trim('/')) + ruta;

        private static string Leer(HttpWebRequest req, byte[] cuerpo)
        {
            req.Timeout = 60000;
            // ContentLength has to be set before GetRequestStream opens the request body.
            req.ContentLength = cuerpo.Length;
            using (Stream s = req.GetRequestStream()) s.Write(cuerpo, 0, cuerpo.Length);
            // Decodes the reply as UTF-8 when the response charset mentions utf, and otherwise as
            // ISO-8859-1.
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            using (StreamReader lector = new StreamReader(resp.GetResponseStream(), (resp.CharacterSet ?? "").ToLower().Contains("utf") ? Encoding.UTF8 : Latin1))
                return lector.ReadToEnd();
        }
    }
}
