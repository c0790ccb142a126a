/*
 * Builds one signed electronic tax document. crearDTEXML first checks the type and folio against
 * the CAF's DA block. It then turns the loosely typed header, detail, discount and reference
 * objects into the Documento tree through the private helpers, which return null for empty input
 * so LINQ to XML leaves those elements out. Next it builds the DD data, signs it with the CAF
 * private key into the TED, appends TED and TmstFirma, wraps everything in a DTE root in the SII
 * namespace and signs it with the certificate. The results land in DTETimbradoFirmado and
 * TimbreTED, and TipoDTE is kept for EnvioDTE's per-type counts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace dte
{
    /// <summary>Documento tributario electrónico: su XML según el formato del SII, timbrado (TED) con el CAF y firmado.</summary>
    public class DTE
    {
        /// <summary>
        /// Namespace of the DTE root; EnvioDTE uses it too, for its own root and to find elements
        /// when reading.
        /// </summary>
        internal static readonly XNamespace ns = "http://www.sii.cl/SiiDte";
        /// <summary>
        /// Prepended as text because the string given to LoadXml has no declaration, so OuterXml
        /// has none either; leerEnvioDTEXML adds it the same way.
        /// </summary>
        internal const string Declaracion = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\n";

        /// <summary>XML del DTE timbrado y firmado, con su declaración.</summary>
        public string DTETimbradoFirmado { get; internal set; }
        /// <summary>XML del timbre electrónico (TED), el que se imprime como código PDF417.</summary>
        public string TimbreTED { get; internal set; }
        /// <summary>
        /// Set only after the CAF check passes; EnvioDTE groups documents by this string to build
        /// SubTotDTE, and fills it from the TipoDTE element when reading.
        /// </summary>
        internal string TipoDTE { get; set; }

        /// <summary>Crea el XML del documento, lo timbra con la autorización (CAF) y lo firma con el certificado.</summary>
        public void crearDTEXML(DTE_EncabezadoDocumento e, List<DTE_DetalleDocumento> detalle, List<DTE_DescuentosRecargos> descuentosRecargos,
            List<DTE_ReferenciaDocumento> referencias, Autorizacion autorizacion, X509Certificate2 certificado)
        {
            // The header's flag decides truncation of header texts only; each detail and reference
            // line uses its own flag.
            bool v = e.Validar;
            XElement da = autorizacion.CAF.Element("DA");
            decimal folio = Convert.ToDecimal(e.Folio);
            // The CAF covers one type, compared as text, and an inclusive folio range D..H. With
            // D=1 and H=100, folio 100 passes and 101 throws; a null Folio converts to 0 and so
            // fails whenever D is at least 1.
            if ((string)da.Element("TD") != e.TipoDTE.ToString() || folio < (decimal)da.Element("RNG").Element("D") || folio > (decimal)da.Element("RNG").Element("H"))
                throw new Exception("El folio " + e.Folio + " del tipo " + e.TipoDTE + " no está en la autorización (CAF) del SII.");
            // Kept for EnvioDTE's SubTotDTE grouping.
            TipoDTE = e.TipoDTE.ToString();

            // E and T return null for empty values, and XElement skips null content. With no
            // transport data this element has no children and is dropped where the header is
            // assembled. Chofer appears only when RutChofer is set.
            XElement transporte = new XElement("Transporte", E("Patente", T(e.Patente, 8, v)), E("RUTTrans", e.RutTransportista),
                Vacio(e.RutChofer) ? null : new XElement("Chofer", E("RUTChofer", e.RutChofer), E("NombreChofer", T(e.NombreChofer, 30, v))),
                E("DirDest", T(e.DireccionDestino, 70, v)), E("CmnaDest", T(e.ComunaDestino, 20, v)));
            // These amounts pass sinCero, so zero values vanish too; if all three are zero or
            // empty, Comisiones is left out of Totales.
            XElement comisiones = new XElement("Comisiones", E("ValComNeto", M(e.ValorNetoComisionesOtrosCargos, true)),
                E("ValComExe", M(e.ValorExentoComisionesOtrosCargos, true)), E("ValComIVA", M(e.IVAComisionesOtrosCargos, true)));
            // The ID attribute is what Helper.Firmar later references. Each ImptoReten entry,
            // detail, global discount and reference becomes one element, and a null tax list adds
            // none. TpoMov keeps the upper-cased first letter, so "descuento" becomes D. TpoValor
            // is % when the text is % or starts with P, otherwise $. GlosaDR is always cut to 45
            // characters. CodRef is written only when its text parses as a positive integer.
            // MntNeto, MntExe, IVA, MntTotal and MontoItem keep a zero; discount, surcharge and
            // IndExe zeros vanish.
            XElement documento = new XElement("Documento", new XAttribute("ID", e.DTEid),
                new XElement("Encabezado",
                    new XElement("IdDoc", E("TipoDTE", e.TipoDTE), E("Folio", e.Folio), E("FchEmis", Fecha(e.Fecha)), E("TipoDespacho", e.TipoDespacho),
                        E("IndServicio", e.IndicadorServicio), E("TpoTranVenta", e.TipoTransaccionVenta), E("FmaPago", e.FormaPago),
                        E("TermPagoDias", M(e.TerminosPagoDias, true)), E("FchVenc", Fecha(e.FechaVencimiento))),
                    new XElement("Emisor", E("RUTEmisor", e.RutEmisor), E("RznSoc", T(e.RazonSocialEmisor, 100, v)), E("GiroEmis", T(e.GiroEmisor, 80, v)),
                        E("Acteco", e.CodigoActividadEconomica), E("CdgSIISucur", e.CodigoSucursalSII), E("DirOrigen", T(e.DireccionEmisor, 70, v)),
                        E("CmnaOrigen", T(e.ComunaEmisor, 20, v)), E("CiudadOrigen", T(e.CiudadEmisor, 20, v))),
                    new XElement("Receptor", E("RUTRecep", e.RutReceptor), E("RznSocRecep", T(e.RazonSocialReceptor, 100, v)), E("GiroRecep", T(e.GiroReceptor, 40, v)),
                        E("DirRecep", T(e.DireccionReceptor, 70, v)), E("CmnaRecep", T(e.ComunaReceptor, 20, v)), E("CiudadRecep", T(e.CiudadReceptor, 20, v))),
                    transporte.HasElements ? transporte : null,
                    new XElement("Totales", E("MntNeto", M(e.MontoNeto, false)), E("MntExe", M(e.MontoExento, false)), E("TasaIVA", Q(e.TasaIVA)), E("IVA", M(e.IVA, false)),
                        e.TablaImpuestosAdicORetenciones?.Select(t => new XElement("ImptoReten", E("TipoImp", t.TipoImpuestoRetencionAdicional),
                            E("TasaImp", Q(t.TasaImpuestoRetencionAdicional)), E("MontoImp", M(t.ValorImpuestoRetencionAdicional, false)))),
                        E("IVANoRet", M(e.IVANoRetenido, true)), comisiones.HasElements ? comisiones : null, E("MntTotal", M(e.MontoTotal, false)))),
                detalle.Select(d => new XElement("Detalle", E("NroLinDet", d.NumeroLineaDetalle),
                    Vacio(d.StandardTipoCodigo) ? null : new XElement("CdgItem", E("TpoCodigo", T(d.StandardTipoCodigo, 10, d.Validar)), E("VlrCodigo", Codigo(d.StandardCodigo))),
                    E("IndExe", M(d.IndicadorExencion, true)),
                    Vacio(d.IndicadorAgenteRetenedor) ? null : new XElement("Retenedor", new XElement("IndAgente", "R")),
                    E("NmbItem", T(d.NombreItem, 80, d.Validar)), E("QtyRef", Q(d.CantidadReferencia)), E("UnmdRef", Unidad(d.UnidadReferencia)), E("PrcRef", Q(d.PrecioReferencia)),
                    E("QtyItem", Q(d.CantidadItem)), E("UnmdItem", Unidad(d.UnidadMedida)), E("PrcItem", Q(d.PrecioUnitarioItem)),
                    Vacio(d.PrecioUnitarioOtraMoneda) ? null : new XElement("OtrMnda", E("PrcOtrMon", Q(d.PrecioUnitarioOtraMoneda)), E("Moneda", Moneda(d.CodigoMoneda)),
                        E("FctConv", Q(d.FactorConversion)), E("MontoItemOtrMnda", Q(d.MontoItemOtraMoneda))),
                    E("DescuentoMonto", M(d.MontoDescuento, true)), E("RecargoMonto", M(d.MontoRecargo, true)),
                    E("CodImpAdic", M(d.CodigoImpuestoAdicional, true)), E("MontoItem", M(d.MontoItem, false)))),
                descuentosRecargos.Select(d => new XElement("DscRcgGlobal", E("NroLinDR", d.NumeroLinea),
                    E("TpoMov", Vacio(d.TipoMovimiento) ? null : d.TipoMovimiento.ToString().Substring(0, 1).ToUpper()), E("GlosaDR", T(d.Glosa, 45, true)),
                    E("TpoValor", Vacio(d.TipoValor) ? null : d.TipoValor.ToString() == "%" || d.TipoValor.ToString().StartsWith("P") ? "%" : "$"),
                    E("ValorDR", Q(d.Valor)), E("ValorDROtrMnda", Q(d.ValorOtraMoneda)), E("IndExeDR", M(d.IndicadorExencion, true)))),
                referencias.Select(r => new XElement("Referencia", E("NroLinRef", r.NumeroLineaReferencia), E("TpoDocRef", r.TipoDocumentoReferencia),
                    E("FolioRef", r.FolioReferencia), E("FchRef", Fecha(r.FechaReferencia)),
                    E("CodRef", int.TryParse(r.CodigoReferencia?.ToString(), out int c) && c > 0 ? (object)c : null), E("RazonRef", T(r.RazonReferencia, 90, r.Validar)))));

            // Timbre electrónico: el DD firmado con la clave privada del CAF (SHA1withRSA)
            XElement dd = new XElement("DD", new XElement("RE", e.RutEmisor), new XElement("TD", e.TipoDTE), new XElement("F", e.Folio),
                new XElement("FE", Fecha(e.Fecha)), new XElement("RR", e.RutReceptor), new XElement("RSR", T(e.RazonSocialReceptor, 40, true)),
                new XElement("MNT", M(e.MontoTotal, false)), new XElement("IT1", T(detalle.Count > 0 ? detalle[0].NombreItem : "", 40, true)),
                new XElement(autorizacion.CAF), new XElement("TSTED", Vacio(e.TimeStamp) ? DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") : Convert.ToDateTime(e.TimeStamp).ToString("yyyy-MM-ddTHH:mm:ss")));
            // DD holds a copy of the CAF and the receiver's name cut to 40 characters whatever
            // Validar says. It also holds the first detail name, likewise cut to 40, or an empty
            // IT1 when there are no lines, and TSTED from TimeStamp or the local clock. DD is
            // serialized without formatting, encoded as Latin-1 and signed with SHA-1 and PKCS#1
            // v1.5 padding, so any later change to DD's text no longer matches FRMT.
            byte[] frmt = autorizacion.ClavePrivada.SignData(Helper.Latin1.GetBytes(dd.ToString(SaveOptions.DisableFormatting)), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
            // FRMT carries the signature in Base64 next to the DD it covers.
            XElement ted = new XElement("TED", new XAttribute("version", "1.0"), dd, new XElement("FRMT", new XAttribute("algoritmo", "SHA1withRSA"), Convert.ToBase64String(frmt)));
            // Captured here, while the TED elements still have no namespace.
            TimbreTED = ted.ToString(SaveOptions.DisableFormatting);
            // TED and TmstFirma become the last children of Documento, after the references;
            // TmstFirma is read from the clock separately from TSTED.
            documento.Add(ted, new XElement("TmstFirma", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")));

            // PreserveWhitespace keeps the loaded text exactly as serialized, so what is signed is
            // what DTETimbradoFirmado later holds.
            XmlDocument xml = new XmlDocument { PreserveWhitespace = true };
            // The tree is serialized without formatting and reloaded as an XmlDocument, the form
            // Helper.Firmar takes.
            xml.LoadXml(new XElement(ns + "DTE", new XAttribute("version", "1.0"), Helper.Ns(documento, ns)).ToString(SaveOptions.DisableFormatting));
            // The argument is '#' plus the Documento ID, the same-document reference form of XML
            // signatures.
            Helper.Firmar(xml, "#" + e.DTEid, certificado);
            // TimbreTED is already set by now, so a failure while signing leaves TimbreTED updated
            // but DTETimbradoFirmado unchanged.
            DTETimbradoFirmado = Declaracion + xml.OuterXml;
        }

        /// <summary>
        /// Null, DBNull, whitespace-only text and the literal text null all count as empty; the
        /// check is case-sensitive, so "NULL" counts as a value.
        /// </summary>
        private static bool Vacio(object v) => v == null || v == DBNull.Value || v.ToString().Trim() == string.Empty || v.ToString() == "null";
        /// <summary>
        /// Returns null rather than an empty element, which makes the parent constructor skip the
        /// field; kept values are trimmed.
        /// </summary>
        private static XElement E(string nombre, object v) => Vacio(v) ? null : new XElement(nombre, v.ToString().Trim());
        /// <summary>
        /// Strings are parsed with the current culture, and only the date part is written.
        /// </summary>
        private static string Fecha(object v) => Vacio(v) ? null : Convert.ToDateTime(v).ToString("yyyy-MM-dd");
        /// <summary>
        /// Trims first, then truncates only when validar is true: "ABCDEFGHIJ" with largo 8 becomes
        /// "ABCDEFGH", while with validar false all ten characters are kept.
        /// </summary>
        private static string T(object v, int largo, bool validar) => Vacio(v) ? null : validar && v.ToString().Trim().Length > largo ? v.ToString().Trim().Substring(0, largo) : v.ToString().Trim();
        /// <summary>Cantidades, precios y tasas: hasta 6 decimales, con punto.</summary>
        private static string Q(object v) => Vacio(v) ? null : Convert.ToDecimal(v).ToString("0.######", CultureInfo.InvariantCulture);
        /// <summary>Montos: enteros; sinCero omite el monto cuando es cero.</summary>
        private static string M(object v, bool sinCero)
        {
            if (Vacio(v)) return null;
            // Rounds half away from zero to whole units: 1190.5 gives 1191 and -2.5 gives -3. Text
            // that is not a number makes Convert.ToDecimal throw.
            decimal m = Math.Round(Convert.ToDecimal(v), 0, MidpointRounding.AwayFromZero);
            // With sinCero, a value that rounds to zero (0.4 as well) is omitted; otherwise zero
            // is written as 0.
            return sinCero && m == 0 ? null : m.ToString("0", CultureInfo.InvariantCulture);
        }
        private static string Unidad(object v)
        {
            if (Vacio(v)) return null;
            // Accepts the enum name or its Description and returns the name, so "Kilogramo" gives
            // KG; text matching neither is kept as given.
            string u = Enum.GetNames(typeof(Tipos.UnidadMedida)).FirstOrDefault(n => n == v.ToString() || ((Tipos.UnidadMedida)Enum.Parse(typeof(Tipos.UnidadMedida), n)).GetDescription() == v.ToString()) ?? v.ToString();
            // SIN yields no element, and longer results are cut to four characters, so "Metros"
            // becomes "Metr".
            return u == Tipos.UnidadMedida.SIN.ToString() ? null : u.Length > 4 ? u.Substring(0, 4) : u;
        }
        /// <summary>
        /// An integer is cast to TipoMoneda and written by name: 840 gives USD, while an undefined
        /// number such as 999 stays "999". Other text passes through unchanged.
        /// </summary>
        private static string Moneda(object v) => Vacio(v) ? null : int.TryParse(v.ToString(), out int c) ? ((Tipos.TipoMoneda)c).ToString() : v.ToString();
        private static string Codigo(object v)
        {
            // Numeric text is kept as it is. Other text is looked up among the
            // CodigoProductoCambioSujeto descriptions, so "Harina de trigo" gives "1901".
            // Unmatched text is written unchanged.
            if (Vacio(v) || int.TryParse(v.ToString(), out _)) return Vacio(v) ? null : v.ToString();
            foreach (Tipos.CodigoProductoCambioSujeto c in Enum.GetValues(typeof(Tipos.CodigoProductoCambioSujeto)))
                if (c.GetDescription() == v.ToString()) return ((int)c).ToString();
            return v.ToString();
        }
    }
}
