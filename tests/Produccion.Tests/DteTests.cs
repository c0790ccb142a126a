/*
 * Tests electronic credit notes saved from the G_Nota screen against the stubs/Sii server that
 * SiiPrueba runs. SiiPrueba first runs crear_certificados.sh into a fresh temporary folder. It
 * then loads the script's SQL, with the certificate bytes as a parameter, into the database that
 * BaseDatos already logged in to. Finally it starts the server on a free HTTP port and a free SMTP
 * port. Each test fills a note through Guardar and then checks the stored rows, the signed XML,
 * the messages shown, and the files the server wrote.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Util;
using Xunit;

namespace Produccion.Tests
{
    /// <summary>
    /// The SII stand-in (stubs/Sii) on free ports, with a certificate and folio authorisations made by crear_certificados.sh,
    /// the company's web-site and mail settings pointing at it.
    /// </summary>
    public sealed class SiiPrueba : IDisposable
    {
        /// <summary>
        /// A new GUID per fixture gives each run its own folder for certificates, received uploads
        /// and mail.
        /// </summary>
        public readonly string Carpeta = Path.Combine(Path.GetTempPath(), "sii-" + Guid.NewGuid().ToString("N"));
        public readonly string Sitio;
        private readonly Process sii;

        public SiiPrueba()
        {
            string raiz = Path.GetDirectoryName(typeof(SiiPrueba).Assembly.Location);
            while (!Directory.Exists(Path.Combine(raiz, "stubs", "Sii"))) raiz = Path.GetDirectoryName(raiz);
            // WaitForExit matters: datos_dte.sql and certificado.pfx are read from Carpeta right
            // after.
            Process.Start(new ProcessStartInfo("bash", $"\"{Path.Combine(raiz, "stubs", "Sii", "crear_certificados.sh")}\" \"{Carpeta}\"") { UseShellExecute = false }).WaitForExit();
            string datos = File.ReadAllText(Path.Combine(Carpeta, "datos_dte.sql"));
            int http = Libre(), smtp = Libre();
            Sitio = "http://127.0.0.1:" + http;
            // Every hex literal in the script becomes the @CERTIFICADO parameter, so the PFX bytes
            // go in as VarBinary(max). The appended updates point the company's web site and the
            // DTE mail port at this fixture's ports.
            Ejecutar(System.Text.RegularExpressions.Regex.Replace(datos, "X'[0-9a-f]*'", "@CERTIFICADO") + $"; update empresa set sitio_web = '{Sitio}'; update correo_dte set puerto = {smtp}",
                File.ReadAllBytes(Path.Combine(Carpeta, "certificado.pfx")));
            sii = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(raiz, "stubs", "Sii", "bin", "Debug", "net10.0", "Sii.dll")}\" --port {http} --smtp {smtp} --dir \"{Carpeta}\"") { UseShellExecute = false });
            // Waits on the SMTP port only, retrying every 100 ms; at i = 300 the filter stops
            // catching and the SocketException is thrown.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", smtp).Close(); break; }
                catch (SocketException) when (i < 300) { Thread.Sleep(100); }
            }
        }

        static int Libre()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        /// <summary>
        /// Uses S_ConexionBD.getConexion, so it depends on the BaseDatos login. The connection is
        /// closed in finally even when the command fails.
        /// </summary>
        public static void Ejecutar(string sql, byte[] certificado = null)
        {
            SqlCommand cmd = new SqlCommand(sql, S_ConexionBD.getConexion());
            if (certificado != null) cmd.Parameters.Add("@CERTIFICADO", SqlDbType.VarBinary, -1).Value = certificado;
            cmd.Connection.Open();
            try { cmd.ExecuteNonQuery(); } finally { cmd.Connection.Close(); }
        }

        /// <summary>
        /// Returns the first row, or null when the query returns none.
        /// </summary>
        public static DataRow Fila(string sql) => ConsultaBD.GetTabla(new SqlCommand(sql, S_ConexionBD.getConexion())).Rows.Cast<DataRow>().FirstOrDefault();

        public void Dispose()
        {
            if (!sii.HasExited) sii.Kill();
        }
    }

    /// <summary>Electronic credit notes made on the note screen (G_Nota) for the client and invoice of datos/dte.sql.</summary>
    [Collection("BD")]
    public class DteTests : IClassFixture<SiiPrueba>
    {
        private readonly SiiPrueba sii;
        public DteTests(BaseDatos bd, SiiPrueba sii)
        {
            this.sii = sii;
            if (!(StaticHelper.VentanaPrincipal is G_Principal)) new G_Principal();
        }

        /// <summary>
        /// Reads a private instance field of the form by name; a wrong name makes GetField return
        /// null, and GetValue then throws NullReferenceException.
        /// </summary>
        static T C<T>(G_Nota f, string nombre) => (T)typeof(G_Nota).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);

        /// <summary>An electronic credit note referring to invoice 95001, with two lines, saved with a save-menu entry.</summary>
        static System.Collections.Generic.List<string> Guardar(string opcion, DialogResult respuesta = DialogResult.OK)
        {
            // The note is built from invoice 95001, found by the filter text and taken as the
            // first row of the results.
            G_Nota f = new G_Nota();
            f.Show();
            C<TextBox>(f, "textBox_filtroValorFactura").Text = "Prueba DTE";
            C<Button>(f, "button_filtrarFactura").PerformClick();
            C<DataGridView>(f, "dataGridView_documentosDisponibles").Rows[0].Selected = true;
            C<Button>(f, "button_agregarFactura").PerformClick();
            C<Button>(f, "button_siguiente").PerformClick();
            C<ComboBox>(f, "comboBox_tipoDocumento").SelectedItem = "Nota De Crédito Electrónica";
            DataGridView g = C<DataGridView>(f, "dataGridView_detalleNota");
            // Two untaxed-flag-free lines, 2 × 1000 and 3 × 500, so the expected net is 2000 +
            // 1500 = 3500.
            foreach (string[] linea in new[] { new[] { "2", "Producto C devuelto", "1000" }, new[] { "3", "Flete", "500" } })
            {
                int i = g.Rows.Add();
                string[] columnas = { "DGVCantidad", "DGVDetalle", "DGVPrecioUnitario" };
                for (int c = 0; c < 3; c++)
                {
                    g.CurrentCell = g.Rows[i].Cells[columnas[c]];
                    // Cells are typed through the editing control and committed with EndEdit, so
                    // the grid's edit handling runs as it does for a user, unlike setting Value.
                    g.BeginEdit(true);
                    g.EditingControl.Text = linea[c];
                    g.EndEdit();
                }
            }
            // The menu entry is matched by its exact text; First throws when no entry has that
            // text.
            ToolStripItem item = C<ContextMenuStrip>(f, "contextMenuStrip1").Items.Cast<ToolStripItem>().First(t => t.Text == opcion);
            return Ventanas.Cerrando(() => item.PerformClick(), respuesta);
        }

        static DataRow UltimaNota() => SiiPrueba.Fila("select dte, ted, neto, iva, total, cod_enviodte from nota where cod_nota = (select max(cod_nota) from nota)");

        [Fact]
        public void LaNotaSeTimbraSeFirmaYLlevaSusTotales()
        {
            // Cancel is the answer given to each window the save opens.
            Guardar("Guardar, NO Enviar e Imprimir", DialogResult.Cancel);
            DataRow n = UltimaNota();
            // PreserveWhitespace keeps the signed text byte-for-byte, since changed whitespace
            // would fail the digest check.
            XmlDocument dte = new XmlDocument { PreserveWhitespace = true };
            dte.LoadXml(n["dte"].ToString());
            SignedXml firma = new SignedXml(dte);
            firma.LoadXml((XmlElement)dte.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            Assert.True(firma.CheckSignature());

            // The TED carries the CAF's RSA public key as base64 modulus and exponent.
            XElement ted = XElement.Parse(n["ted"].ToString()), pk = ted.Element("DD").Element("CAF").Element("DA").Element("RSAPK");
            RSACryptoServiceProvider caf = new RSACryptoServiceProvider();
            caf.ImportParameters(new RSAParameters { Modulus = Convert.FromBase64String((string)pk.Element("M")), Exponent = Convert.FromBase64String((string)pk.Element("E")) });
            // FRMT must be a SHA-1 RSA signature over the DD element written without formatting
            // and encoded as ISO-8859-1.
            Assert.True(caf.VerifyData(Encoding.GetEncoding("ISO-8859-1").GetBytes(ted.Element("DD").ToString(SaveOptions.DisableFormatting)),
                new SHA1CryptoServiceProvider(), Convert.FromBase64String((string)ted.Element("FRMT"))));

            XNamespace s = "http://www.sii.cl/SiiDte";
            XElement totales = XElement.Parse(dte.OuterXml).Descendants(s + "Totales").Single();
            // 665 is 19% of the 3500 net, and 3500 + 665 = 4165. The same three values must appear
            // in the XML totals, in the note row, and as MNT in the TED.
            Assert.Equal(new[] { "3500", "665", "4165" }, new[] { "MntNeto", "IVA", "MntTotal" }.Select(t => (string)totales.Element(s + t)));
            Assert.Equal(new[] { "3500", "665", "4165" }, new[] { "neto", "iva", "total" }.Select(c => n[c].ToString()));
            Assert.Equal("4165", (string)ted.Element("DD").Element("MNT"));
        }

        [Fact]
        public void EnviadaAlSiiGuardaElTrackIdYElClienteRecibeElPdf()
        {
            // The default answer OK accepts each window shown while saving and sending.
            var mensajes = Guardar("Guardar y Enviar");
            DataRow e = SiiPrueba.Fila("select * from getEnvioDTE where [Código EnvioDTE] = " + UltimaNota()["cod_enviodte"]);
            Assert.Contains(mensajes, t => t.Contains("Upload OK") && t.Contains("Track ID: " + e["Track ID"]));
            Assert.Contains(mensajes, t => t.Contains("Track ID " + e["Track ID"] + ": EPR"));
            // A status of 0 with EPR from the server is the expected stored outcome for this
            // upload.
            Assert.Equal(new object[] { 0, "EPR" }, new[] { e["Status"], e["Estado SII"] });
            Assert.True(File.Exists(Path.Combine(sii.Carpeta, "recibidos", e["Track ID"] + ".xml")));
            string correo = null;
            // The mail can be written after the save returns, so the folder is polled up to 100
            // times, 100 ms apart, for a message to the client's address.
            for (int i = 0; i < 100 && correo == null; i++, Thread.Sleep(100))
                correo = Directory.GetFiles(Path.Combine(sii.Carpeta, "correo")).Select(File.ReadAllText).FirstOrDefault(c => c.Contains("dte@pruebadte.example"));
            Assert.Contains("application/pdf", correo);
        }

        [Theory]
        [InlineData("update certificado set valido_hasta = '2000-01-01 00:00:00'", "El certificado para la empresa emisora no se encuentra o esta caduco")]
        [InlineData("update autorizacion set cod_empresa = 99 where tipo_dt = 61", "No se encuentra la autorización del SII")]
        [InlineData("update empresa set sitio_web = 'http://127.0.0.1:1'", "¿Intentarlo de nuevo?")]
        public void ErroresAlEmitirOEnviar(string cambio, string mensaje)
        {
            // Keeps certificate 1's expiry and company 1's web site so the finally block can put
            // them back.
            DataRow antes = SiiPrueba.Fila("select valido_hasta, (select sitio_web from empresa where cod_empresa = 1) s from certificado where cod_certificado = 1");
            SiiPrueba.Ejecutar(cambio);
            // No answers the retry question, so a failed send is not tried again.
            try { Assert.Contains(Guardar("Guardar y Enviar", DialogResult.No), t => t.Contains(mensaje)); }
            finally
            {
                // Restores the saved values and moves every authorisation row back to company 1,
                // whichever case ran.
                SiiPrueba.Ejecutar($"update certificado set valido_hasta = '{antes[0]:yyyy-MM-dd HH:mm:ss}'; update autorizacion set cod_empresa = 1; update empresa set sitio_web = '{antes[1]}' where cod_empresa = 1");
            }
        }
    }
}
