/*
 * Records electronic-document shipments to the SII and carries out the service-side steps around
 * them. setEnvioDTE writes a shipment through one stored procedure, where opcion picks what is
 * saved, and returns the shipment code. getToken finds the company's SII site from the certificate
 * thumbprint, then runs the seed, sign and token exchange over SOAP. notificarCliente reads the
 * issuer's mail settings on the second connection and mails the client the PDFs and the shipment
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Xml;
using Obj_Produccion;
using Util;

namespace Produccion
{
    /// <summary>Envíos de documentos electrónicos al SII: su registro, el token de la sesión con el SII y el aviso al cliente.</summary>
    public class BD_EnvioDTE
    {
        internal DataTable getEnvioDTE(string filtroValor, string columna, bool vigente, string filtroAdicional, string orderBy, bool? primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vigente ? "Vigente" : string.Empty, filtroAdicional, orderBy,
                "getEnvioDTE", "Código EnvioDTE", primeros200 ?? false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Guarda el envío: "Guardar" lo crea o actualiza con su XML y sus datos; "Recepcion" guarda la respuesta del SII a la subida
        /// (estado, track id, fecha y errores); "Resultado" guarda la respuesta de la consulta del estado del envío.
        /// </summary>
        /// <returns>El código del envío.</returns>
        internal string setEnvioDTE(Obj_EnvioDTE e, string opcion)
        {
            SqlCommand cmd = new SqlCommand("setEnvioDTE", S_ConexionBD.getConexion());
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = e.CodEnvioDTE;
            // The XML passes through Obj_Valor.SinDeclaracion before it is stored, and size -1
            // makes the parameter varchar(max), so long documents are not cut.
            cmd.Parameters.Add("@ENVIODTE", SqlDbType.VarChar, -1).Value = Obj_Valor.SinDeclaracion(e.EnvioDTEXML);
            cmd.Parameters.Add("@RUT_EMISOR", SqlDbType.VarChar).Value = e.RutEmisor;
            cmd.Parameters.Add("@RAZON_SOCIAL_EMISOR", SqlDbType.VarChar).Value = e.RazonSocialEmisor;
            cmd.Parameters.Add("@RUT_ENVIA", SqlDbType.VarChar).Value = e.RutEnvia;
            cmd.Parameters.Add("@RUT_RECEPTOR", SqlDbType.VarChar).Value = e.RutReceptor;
            cmd.Parameters.Add("@RUT_CLIENTE", SqlDbType.VarChar).Value = e.RutCliente;
            cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = e.RazonSocialCliente;
            cmd.Parameters.Add("@EMAIL_CLIENTE", SqlDbType.VarChar).Value = e.EmailCliente;
            cmd.Parameters.Add("@RESPUESTA_XML", SqlDbType.VarChar, -1).Value = e.RespuestaXML;
            cmd.Parameters.Add("@STATUS", SqlDbType.Int).Value = e.Status;
            cmd.Parameters.Add("@TRACKID", SqlDbType.VarChar).Value = e.TrackID;
            cmd.Parameters.Add("@FECHA_ENVIO", SqlDbType.DateTime).Value = e.FechaEnvio;
            // An empty error list is sent as database NULL rather than as an empty string;
            // otherwise the messages are joined one per line, so errors "a" and "b" become "a\nb".
            cmd.Parameters.Add("@ERRORES", SqlDbType.VarChar, -1).Value = e.Errores.Count == 0 ? (object)DBNull.Value : string.Join("\n", e.Errores);
            cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = e.Vigente;
            cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion;
            // The procedure must return the shipment code as its first value; no rows, or an empty
            // first value, counts as a failed save and throws.
            List<string> r = ConsultaBD.GetLista(cmd, null);
            if (r.Count == 0 || r[0] == string.Empty) throw new Exception("No se pudo guardar el envío del DTE.");
            return r[0];
        }

        /// <summary>Obtiene del SII el token de la sesión: pide una semilla, la devuelve firmada con el certificado y recibe el token.</summary>
        internal string getToken(X509Certificate2 certificado)
        {
            // The certificate thumbprint links the certificate to its company; top 1 with no
            // ordering takes the site of only one matching company.
            SqlCommand cmd = new SqlCommand("select top 1 e.[Sitio Web] from dbo.getEmpresas e join dbo.getCertificados c on c.[Código Certificado] = e.[Código Certificado] " +
                "where c.[Huella Digital] = @HUELLA", S_ConexionBD.getConexion());
            cmd.Parameters.Add("@HUELLA", SqlDbType.VarChar).Value = certificado.Thumbprint;
            List<string> sitio = ConsultaBD.GetLista(cmd, null);
            if (sitio.Count == 0) throw new Exception("No se encuentra la empresa del certificado ni su sitio del SII.");
            // The first SOAP call goes to the company's site and asks CrSeed for a seed, read from
            // the SEMILLA element; when that element is missing, the GLOSA text goes into the
            // error.
            XmlDocument semilla = dte.Helper.Soap(sitio[0], "CrSeed.jws", "getSeed");
            string valor = semilla.SelectSingleNode("//SEMILLA")?.InnerText ?? throw new Exception("El SII no entregó la semilla: " + semilla.SelectSingleNode("//GLOSA")?.InnerText);
            XmlDocument pedido = new XmlDocument { PreserveWhitespace = true };
            // PreserveWhitespace is set before loading so the signed content keeps its exact
            // whitespace; the seed is wrapped in the getToken request that is then signed.
            pedido.LoadXml("<getToken><item><Semilla>" + valor + "</Semilla></item></getToken>");
            dte.Helper.Firmar(pedido, string.Empty, certificado);
            // The signed request goes as the pszXml parameter of getToken, and the TOKEN element
            // of the reply is the session token returned.
            XmlDocument token = dte.Helper.Soap(sitio[0], "GetTokenFromSeed.jws", "getToken", "pszXml", pedido.OuterXml);
            return token.SelectSingleNode("//TOKEN")?.InnerText ?? throw new Exception("El SII no entregó el token: " + token.SelectSingleNode("//GLOSA")?.InnerText);
        }

        /// <summary>
        /// Envía al correo de intercambio del cliente el EnvioDTE y los PDF de sus documentos, con copia al emisor si se pide.
        /// Se llama en segundo plano: usa la segunda conexión.
        /// </summary>
        internal async Task notificarCliente(Obj_EnvioDTE e, bool copiaEmisor)
        {
            // Only the first mail configuration row for the issuer's RUT is used; if there is no
            // row, the method throws before any message is built.
            SqlCommand cmd = new SqlCommand("select * from dbo.getCorreoDTE where [Rut Empresa] = @RUT", S_ConexionBD.getConexion2());
            cmd.Parameters.Add("@RUT", SqlDbType.VarChar).Value = e.RutEmisor;
            DataTable c = ConsultaBD.GetTabla(cmd);
            if (c.Rows.Count < 1) throw new Exception("No se encuentra la configuración del correo de la empresa emisora.");
            DataRow r = c.Rows[0];
            using (MailMessage m = new MailMessage(new MailAddress(r["Remitente"].ToString(), e.RazonSocialEmisor.ToString()), new MailAddress(e.EmailCliente.ToString())))
            using (SmtpClient smtp = new SmtpClient(r["Servidor"].ToString(), Convert.ToInt32(r["Puerto"])))
            {
                // The copy goes to the same configured address the message is sent from.
                if (copiaEmisor) m.CC.Add(r["Remitente"].ToString());
                m.Subject = "Envío de DTE de " + e.RazonSocialEmisor + " (" + e.RutEmisor + ")";
                m.Body = "Señores " + e.RazonSocialCliente + ":\n\nAdjuntamos los documentos tributarios electrónicos emitidos a su nombre:\n";
                foreach (Obj_Archivo a in e.ArchivosPDF)
                {
                    // Each PDF adds one line to the body; a date that parses is shown as
                    // dd-MM-yyyy, and any other text is shown as it came.
                    m.Body += "\n- " + a.DescripcionTipoDocumento + " N° " + a.NumeroDocumento + " del " +
                        (DateTime.TryParse(a.FechaDocumento, out DateTime f) ? f.ToString("dd-MM-yyyy") : a.FechaDocumento) + ", total $" + Utilidades.ConvertirAMoneda(a.MontoTotal);
                    m.Attachments.Add(new Attachment(new MemoryStream(a.DatosArchivo), Path.GetFileName(a.RutaCompleta), "application/pdf"));
                }
                m.Body += "\n\n" + e.RazonSocialEmisor;
                // The shipment XML is encoded with the helper's Latin1 encoding and attached as
                // EnvioDTE_<issuer RUT>_<shipment code>.xml.
                m.Attachments.Add(new Attachment(new MemoryStream(dte.Helper.Latin1.GetBytes(e.EnvioDTEXML.ToString())), "EnvioDTE_" + e.RutEmisor + "_" + e.CodEnvioDTE + ".xml", "text/xml"));
                smtp.EnableSsl = Convert.ToBoolean(r["SSL"]);
                if (r["Usuario"].ToString() != string.Empty)
                    smtp.Credentials = new NetworkCredential(r["Usuario"].ToString(), new S_Cifrado().Desencriptar(r["Contraseña"].ToString()));
                // The await sits inside both using blocks, so the message and the SMTP client are
                // disposed only after the send finishes.
                await smtp.SendMailAsync(m);
            }
        }
    }
}
