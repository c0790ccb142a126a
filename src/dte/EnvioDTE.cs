/*
 * Assembles and reads the signed envelope that groups several DTEs. crearEnvioDTEXML builds SetDTE
 * with a Caratula whose SubTotDTE entries count the documents per type. It imports each already
 * signed DTE into SetDTE, signs SetDTE with the sender's certificate and only then inserts the XML
 * declaration. leerEnvioDTEXML goes the other way: it optionally verifies the signatures, reads
 * the Caratula and rebuilds one DTE object per DTE element from its signed text, TED and type.
 * Both methods work on the EnvioDTE they receive or create, not on the instance they are called
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;

namespace dte
{
    /// <summary>Envío de DTE (EnvioDTE): carátula y documentos, firmado con el certificado de quien envía.</summary>
    public class EnvioDTE
    {
        public EnvioDTE_Caratula Caratula { get; set; }
        public X509Certificate2 Certificado { get; set; }
        /// <summary>
        /// Each DTE must already hold DTETimbradoFirmado and TipoDTE, as left by crearDTEXML or
        /// leerEnvioDTEXML.
        /// </summary>
        public List<DTE> DTEincluidos { get; set; } = new List<DTE>();
        public XmlDocument EnvioDTEFirmado { get; set; }
        /// <summary>ID del SetDTE, el elemento que se firma.</summary>
        public string IDEnvioDTE { get; set; }

        /// <summary>Crea y firma el XML del envío con la carátula y los DTE de e; queda en e.EnvioDTEFirmado.</summary>
        public void crearEnvioDTEXML(EnvioDTE e)
        {
            EnvioDTE_Caratula c = e.Caratula;
            // GroupBy keeps first-appearance order: documents of types 33, 61 and 33 give
            // SubTotDTE 33 with 2, then 61 with 1.
            XElement set = new XElement("SetDTE", new XAttribute("ID", e.IDEnvioDTE),
                new XElement("Caratula", new XAttribute("version", "1.0"), new XElement("RutEmisor", c.RutEmisor), new XElement("RutEnvia", c.RutEnvia),
                    new XElement("RutReceptor", c.RutReceptor), new XElement("FchResol", c.FechaResolucion.ToString("yyyy-MM-dd")), new XElement("NroResol", c.NumeroResolucion),
                    new XElement("TmstFirmaEnv", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")),
                    e.DTEincluidos.GroupBy(d => d.TipoDTE).Select(g => new XElement("SubTotDTE", new XElement("TpoDTE", g.Key), new XElement("NroDTE", g.Count())))));
            XmlDocument envio = new XmlDocument { PreserveWhitespace = true };
            // Serialized without formatting, so SetDTE is the root's first child node, which the
            // loop below relies on.
            envio.LoadXml(new XElement(DTE.ns + "EnvioDTE", new XAttribute("version", "1.0"), Helper.Ns(set, DTE.ns)).ToString(SaveOptions.DisableFormatting));
            foreach (DTE d in e.DTEincluidos)
            {
                XmlDocument x = new XmlDocument { PreserveWhitespace = true };
                x.LoadXml(d.DTETimbradoFirmado);
                // ImportNode copies each DTE out of its own document so it can be appended here;
                // its own signature comes along unchanged.
                envio.DocumentElement.FirstChild.AppendChild(envio.ImportNode(x.DocumentElement, true));
            }
            // Signing comes after every DTE is appended, and the declaration is inserted only
            // after signing.
            Helper.Firmar(envio, "#" + e.IDEnvioDTE, e.Certificado);
            envio.InsertBefore(envio.CreateXmlDeclaration("1.0", "ISO-8859-1", null), envio.DocumentElement);
            e.EnvioDTEFirmado = envio;
        }

        /// <summary>Lee un EnvioDTE: su carátula y sus DTE; con verificar, comprueba antes todas sus firmas.</summary>
        public EnvioDTE leerEnvioDTEXML(string xml, bool verificar)
        {
            XmlDocument envio = new XmlDocument { PreserveWhitespace = true };
            envio.LoadXml(xml);
            // Verification runs on the loaded document before anything is read, and any failed
            // signature throws.
            if (verificar && !Helper.Verificar(envio)) throw new Exception("La firma del envío o de uno de sus documentos no es válida.");
            XElement set = XElement.Parse(envio.DocumentElement.OuterXml).Element(DTE.ns + "SetDTE");
            XElement c = set.Element(DTE.ns + "Caratula");
            // Gives null for a missing element, in which case DateTime.Parse for FechaResolucion
            // throws.
            string dato(string n) => (string)c.Element(DTE.ns + n);
            EnvioDTE r = new EnvioDTE
            {
                EnvioDTEFirmado = envio,
                IDEnvioDTE = (string)set.Attribute("ID"),
                Caratula = new EnvioDTE_Caratula { RutEmisor = dato("RutEmisor"), RutEnvia = dato("RutEnvia"), RutReceptor = dato("RutReceptor"),
                    NumeroResolucion = dato("NroResol"), FechaResolucion = DateTime.Parse(dato("FchResol")) }
            };
            // Looks at the element children of the root's first child node and keeps those whose
            // local name is DTE, so whitespace nodes and Caratula are skipped.
            foreach (XmlElement d in envio.DocumentElement.FirstChild.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == "DTE"))
            {
                // Documento is taken as the first child element of each DTE.
                XElement documento = XElement.Parse(d.OuterXml).Elements().First();
                // The signed text is rebuilt from the DTE element's OuterXml plus the declaration,
                // and TipoDTE comes from the first TipoDTE element under Documento.
                r.DTEincluidos.Add(new DTE
                {
                    DTETimbradoFirmado = DTE.Declaracion + d.OuterXml,
                    TimbreTED = Helper.Ns(documento.Element(DTE.ns + "TED"), XNamespace.None).ToString(SaveOptions.DisableFormatting),
                    TipoDTE = (string)documento.Descendants(DTE.ns + "TipoDTE").First()
                });
            }
            return r;
        }
    }
}
