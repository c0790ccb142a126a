/*
 * Builds the maximized MDI main window, whose title shows the user's name. Its Ventanas menu opens
 * each child form inside this window, and each item is enabled by the matching S_NivelAcceso flag.
 * The constructor also publishes the instance through StaticHelper.VentanaPrincipal.
 * ComprobarResultadosEnvioDTE queries the SII for every DTE send that is still pending and stores
 * each reply through BD_EnvioDTE. It then shows a single message with one line per Track ID.
 */
using System;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    /// <summary>
    /// Ventana principal (MDI): abre las ventanas según los permisos del usuario.
    /// </summary>
    public class G_Principal : Form
    {
        public G_Principal()
        {
            Text = "Producción - " + S_NivelAcceso.Nombre_Usuario;
            IsMdiContainer = true;
            WindowState = FormWindowState.Maximized;
            Bounds = Screen.PrimaryScreen.WorkingArea;
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem ventanas = new ToolStripMenuItem("Ventanas");
            // Each item's Enabled value comes from a permission flag; Informes uses the same
            // Produccion flag as Producción.
            ventanas.DropDownItems.Add(new ToolStripMenuItem("Producción", null, (s, e) => abrir(new G_Produccion())) { Enabled = S_NivelAcceso.Produccion });
            ventanas.DropDownItems.Add(new ToolStripMenuItem("Notas de Crédito y Débito", null, (s, e) => abrir(new G_Nota())) { Enabled = S_NivelAcceso.Ventas });
            ventanas.DropDownItems.Add(new ToolStripMenuItem("Informes", null, (s, e) => abrir(new G_Informes())) { Enabled = S_NivelAcceso.Produccion });
            ventanas.DropDownItems.Add(new ToolStripMenuItem("Salir", null, (s, e) => Close()));
            menu.Items.Add(ventanas);
            MainMenuStrip = menu;
            Controls.Add(menu);
            // Publishes this instance through StaticHelper.VentanaPrincipal once the menu is in
            // place.
            StaticHelper.VentanaPrincipal = this;
        }

        /// <summary>
        /// Sets MdiParent before Show, so the form opens inside the main window. Every click
        /// creates a new instance, so the same window can be open more than once.
        /// </summary>
        private void abrir(Form ventana)
        {
            ventana.MdiParent = this;
            ventana.Show();
        }

        /// <summary>
        /// Consulta al SII el estado de los envíos de DTE que aún no tienen resultado, lo guarda y avisa el resultado de cada uno.
        /// </summary>
        internal void ComprobarResultadosEnvioDTE()
        {
            // Gets one line per queried send. If it stays empty, no information message is shown.
            string resultados = string.Empty;
            try
            {
                // Only sends that have a Track ID and whose Estado SII is null or not one of the
                // listed codes are queried again.
                System.Data.DataTable envios = new BD_EnvioDTE().getEnvioDTE(string.Empty, "Código EnvioDTE", true,
                    " and [Track ID] is not null and ([Estado SII] is null or [Estado SII] not in ('EPR', 'RPR', 'RCH', 'RCT', 'RFR', 'RSC', 'RLV', 'RCO'))", string.Empty, null);
                foreach (System.Data.DataRow r in envios.Rows)
                {
                    // The per-send try stops one failing send, such as a missing certificate or a
                    // failed SOAP call, from halting the loop. Its error message becomes that
                    // send's line.
                    try
                    {
                        System.Data.DataTable c = new BD_Certificado().getCertificados(r["Código Certificado"].ToString(), "Código Certificado", true, string.Empty);
                        if (c.Rows.Count < 1) throw new Exception("No se encuentra el certificado de la empresa " + r["Rut Emisor"] + ".");
                        // Requests a token from the certificate bytes and the decrypted password,
                        // once for each send.
                        string token = new BD_EnvioDTE().getToken(new BD_Certificado().getCertificado((byte[])c.Rows[0]["Certificado"],
                            new S_Cifrado().Desencriptar(c.Rows[0]["Contraseña Certificado"].ToString())));
                        // Splits Rut Emisor at the hyphen into number and check digit, e.g.
                        // "12345678-9" gives "12345678" and "9". A value without a hyphen fails at
                        // rut[1] and is reported for that send.
                        string[] rut = r["Rut Emisor"].ToString().Split('-');
                        System.Xml.XmlDocument estado = dte.Helper.Soap(r["Sitio Web"].ToString(), "QueryEstUp.jws", "getEstUp",
                            "RutCompania", rut[0], "DvCompania", rut[1], "TrackId", r["Track ID"].ToString(), "Token", token);
                        // Stores the whole reply XML as the send's result before its state is read
                        // for the message.
                        new BD_EnvioDTE().setEnvioDTE(new Obj_Produccion.Obj_EnvioDTE { CodEnvioDTE = r["Código EnvioDTE"], RespuestaXML = estado.OuterXml }, "Resultado");
                        // Searches for ESTADO and GLOSA anywhere in the reply. When either is
                        // absent, ?. yields null and that part of the line is left empty.
                        resultados += "\nTrack ID " + r["Track ID"] + ": " + estado.SelectSingleNode("//ESTADO")?.InnerText + " " + estado.SelectSingleNode("//GLOSA")?.InnerText;
                    }
                    catch (Exception exEnvio)
                    {
                        resultados += "\nTrack ID " + r["Track ID"] + ": " + exEnvio.Message;
                    }
                }
                if (resultados != string.Empty) new Mensaje(TipoMensaje.INFORMACION, "Resultado de los envíos al SII:" + resultados, this);
            }
            catch (Exception ex)
            {
                // Reached only when the query for pending sends fails. Per-send errors never get
                // here.
                new Mensaje(TipoMensaje.Error, "No se pudo consultar el estado de los envíos al SII.", ex, this);
            }
        }
    }
}
