/*
 * Prints a pro forma invoice: a header with the logo and company block, a customer box, a boxed
 * detail grid of up to 30 rows per page and a totals box. The data comes from one DataTable whose
 * first row supplies the header and totals and whose rows supply the detail lines. Preliminar or
 * Imprimir store the table in fields and start a preview or a print job. The PrintDocument then
 * raises BeginPrint, which resets the counters, and PrintPage, which draws each sheet. The shared
 * row index i carries the detail position between sheets.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Drawing2D;
using Obj_Produccion;

namespace Produccion
{
    public class P_Proforma
    {
        #region Propiedades
        //Objetos Locales
        PrintDocument printDoc = new PrintDocument();
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();
        Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        Font fuente10 = new Font("Arial", 10);
        Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        Font fuente12 = new Font("Arial", 12);
        Font fuente9 = new Font("Arial", 9);
        float PosicionY;
        float altoLetra;
        /// <summary>
        /// Multiplied by a point size to get a line height; here altoLetra also adds 2, so fuente10
        /// lines are about 17.09 units apart.
        /// </summary>
        readonly float altoSansSerif = 1.509114f;
        //Variables Locales
        DataTable datos;
        int cantidad_registros;
        int nro_hoja;
        /// <summary>
        /// Next detail row to draw; it continues across PrintPage calls until BeginPrint sets it
        /// back to 0.
        /// </summary>
        int i;
        #endregion
        #region Constructores
        /// <summary>
        /// Registers both print events and builds Letter paper (8.5 x 11 in, in hundredths of an
        /// inch) with zero margins as the starting page settings.
        /// </summary>
        public P_Proforma()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            papel.RawKind = (int)PaperKind.Letter;
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }
        #endregion
        #region Impresión
        /// <summary>
        /// Called at the start of every print or preview render, so each one starts again on sheet
        /// 1 with detail row 0.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
        }
        #endregion
        #region Métodos Públicos
        /// <summary>
        /// The preview is modeless and draws from the datos field, so a later call on the same
        /// instance changes what this preview shows if it renders again.
        /// </summary>
        public void Preliminar(DataTable datos, IWin32Window win)
        {
            this.datos = datos;
            cantidad_registros = datos.Rows.Count;
            try
            {
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog vp = new PrintPreviewDialog();
                vp.ClientSize = new System.Drawing.Size(800, 600);
                vp.ShowIcon = false;
                vp.MainMenuStrip = null;
                vp.Document = printDoc;
                vp.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Errors here are reported through Mensaje with the main window as owner, instead of the
        /// message box used by the preview.
        /// </summary>
        public void Imprimir(DataTable datos)
        {
            this.datos = datos;
            cantidad_registros = datos.Rows.Count;
            try
            {
                PrintDialog dlgImprimir = new PrintDialog();
                dlgImprimir.UseEXDialog = true;
                dlgImprimir.AllowPrintToFile = false;
                dlgImprimir.AllowCurrentPage = false;
                dlgImprimir.AllowSelection = false;
                dlgImprimir.AllowSomePages = false;

                dlgImprimir.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                dlgImprimir.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                dlgImprimir.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;

                DialogResult ok = dlgImprimir.ShowDialog();
                if (ok == DialogResult.OK)
                {
                    pgSettings.PrinterSettings.PrinterName = dlgImprimir.PrinterSettings.PrinterName;
                    // After OK, the dialog's page settings are used, and Letter is put back only
                    // when the chosen paper is shorter than 1100.
                    printDoc.DefaultPageSettings = dlgImprimir.PrinterSettings.DefaultPageSettings;
                    //Si el alto del papel seleccionado es menor que el definido en papel entonces seleccionar el alto
                    //para evitar error en la impresión
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                        printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    printDoc.PrinterSettings = dlgImprimir.PrinterSettings;
                    // The job name is built from the first row's "Código Factura", so the table
                    // needs at least one row.
                    printDoc.DocumentName = "Factura Proforma N° " + datos.Rows[0]["Código Factura"].ToString();
                    printDoc.Print();
                }
            }
            catch (Exception e)
            {
                new Util.Mensaje(Util.TipoMensaje.Error, "Ocurrió un problema al intentar imprimir", e, (Form)StaticHelper.VentanaPrincipal);
            }
        }
        #endregion
        #region Métodos Privados
        /// <summary>
        /// Draws one sheet in top-down order, and PosicionY is moved forward after each block. The
        /// header, customer box and totals always come from row 0, so they repeat on every page.
        /// Only the detail grid shows different rows on each sheet.
        /// </summary>
        void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Util.S_PrinterBounds bounds = new Util.S_PrinterBounds(e);
            int limiteIzq = bounds.HardMarginLeft;
            int limiteSup = bounds.HardMarginTop;
            //Margenes
            int limiteDer = limiteIzq + 700;
            int limiteInf = e.MarginBounds.Bottom;
            // The left edge is offset by the hard left margin from S_PrinterBounds; limiteDer is
            // then 700 units to its right, and every box width is measured against it.
            limiteIzq = 62 - bounds.HardMarginLeft;
            limiteDer = limiteIzq + 700;
            limiteSup = 30 - bounds.HardMarginTop;
            // The top edge ends at 30 regardless of the hard top margin.
            limiteSup += bounds.HardMarginTop;
            //Altura líneas
            altoLetra = altoSansSerif * fuente10.Size + 2;
            //Posicion Iniciar
            PosicionY = limiteSup;
            // Drawing starts one line below the top edge at 30.
            PosicionY += altoLetra;
            int Posicion1 = limiteIzq + 20;
            //Opciones de Pluma
            Brush brush = Brushes.Black;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            //Imprimir Logo
            float altoLogo1 = 100F;
            // High-quality settings apply to the scaled logo drawn below.
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            System.Drawing.Image Logo1 = Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
            // Fits the logo into a 100 × 100 box: first it is scaled to 100 high, then by width if
            // it is still wider than 100. A 400 × 200 image gives 0.5, then 0.25, and is drawn as
            // 100 × 50.
            float logo1Ratio = altoLogo1 / Logo1.Height;
            if (Logo1.Width * logo1Ratio > altoLogo1) logo1Ratio = altoLogo1 / Logo1.Width;
            e.Graphics.DrawImage(Logo1, limiteIzq, (int)PosicionY, Logo1.Width * logo1Ratio, Logo1.Height * logo1Ratio);
            PosicionY += altoLetra;
            //Informacion de la empresa
            Rectangle rectInfEmpresa = new Rectangle(limiteIzq + 450, (int)PosicionY, limiteDer - limiteIzq - 450, (int)altoLetra * 8);
            // The box is 250 wide (700 − 450). Its height casts altoLetra to int first, giving 17
            // × 8 = 136.
            e.Graphics.DrawRectangle(Pens.Black, rectInfEmpresa);
            PosicionY += altoLetra;
            // Lines in the box are centred on its middle, Left + 125, using the centred
            // StringFormat; the company text to the left is centred halfway between limiteIzq and
            // the box's left edge.
            e.Graphics.DrawString("R.U.T.: 11.111.111-1", fuente14B, Brushes.Black, rectInfEmpresa.Left + ((rectInfEmpresa.Right - rectInfEmpresa.Left) / 2), PosicionY, sf);
            PosicionY += altoLetra;
            PosicionY += altoLetra;
            e.Graphics.DrawString("FACTURA PROFORMA", fuente14B, Brushes.Black, rectInfEmpresa.Left + ((rectInfEmpresa.Right - rectInfEmpresa.Left) / 2), PosicionY, sf);
            PosicionY += altoLetra;
            e.Graphics.DrawString("EMPRESA EJEMPLO S.A.", fuente14B, Brushes.Black, limiteIzq + ((rectInfEmpresa.Left - limiteIzq) / 2), PosicionY, sf);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Cód.: " + datos.Rows[0]["Código Factura"].ToString(), fuente14B, Brushes.Black, rectInfEmpresa.Left + ((rectInfEmpresa.Right - rectInfEmpresa.Left) / 2), PosicionY, sf);
            // Drawn on the same line as the code inside the box, because PosicionY is not advanced
            // between the two calls.
            e.Graphics.DrawString("EMPRESA DE EJEMPLO SOCIEDAD ANONIMA", fuente12, Brushes.Black, limiteIzq + ((rectInfEmpresa.Left - limiteIzq) / 2), PosicionY, sf);
            PosicionY += altoLetra;
            e.Graphics.DrawString("GIRO: FABRICACION DE COMIDAS PREPARADAS Y/O SEMI ELABORADAS", fuente9, Brushes.Black, limiteIzq + ((rectInfEmpresa.Left - limiteIzq) / 2), PosicionY, sf);
            PosicionY += altoLetra;
            PosicionY += altoLetra;
            e.Graphics.DrawString("Casa Matriz: Calle Ejemplo 123 Fono (00) 000000 - CIUDAD EJEMPLO", fuente9, Brushes.Black, limiteIzq + ((rectInfEmpresa.Left - limiteIzq) / 2), PosicionY, sf);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Sucursal: Avda. Ejemplo N° 456 Fono (00) 000001 - Fax (00) 000002 - CIUDAD EJEMPLO", fuente9, Brushes.Black, limiteIzq + ((rectInfEmpresa.Left - limiteIzq) / 2), PosicionY, sf);
            PosicionY += altoLetra;
            //Separación
            PosicionY += altoLetra;
            //Informacion del cliente
            int col1 = limiteIzq, col2 = col1 + 80, col3 = limiteIzq + 500, col4 = limiteIzq + 600;
            // The customer box spans the full 700 width and (int)altoLetra × 6 = 102 units high;
            // text starts 5 units inside it.
            Rectangle rectCliente = new Rectangle(limiteIzq, (int)PosicionY, limiteDer - limiteIzq, (int)altoLetra * 6);
            e.Graphics.DrawRectangle(Pens.Black, rectCliente);
            PosicionY += 5F;
            e.Graphics.DrawString("Señor(es)", fuente10, brush, col1 + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Razón Social"].ToString(), fuente10, brush, col2, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Rut", fuente10, brush, col1 + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Rut"].ToString(), fuente10, brush, col2, PosicionY);
            e.Graphics.DrawString("Fecha", fuente10, brush, col3, PosicionY);
            // An empty "Fecha Factura" prints today's date; any other value is parsed and shown as
            // a short date.
            if (datos.Rows[0]["Fecha Factura"].ToString().Equals(""))
                e.Graphics.DrawString(": " + DateTime.Now.ToShortDateString(), fuente10, brush, col4, PosicionY);
            else
                e.Graphics.DrawString(": " + DateTime.Parse(datos.Rows[0]["Fecha Factura"].ToString()).ToShortDateString(), fuente10, brush, col4, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Giro", fuente10, brush, col1 + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Giro"].ToString(), fuente10, brush, col2, PosicionY);
            e.Graphics.DrawString("Fono", fuente10, brush, col3, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Teléfono"].ToString(), fuente10, brush, col4, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Dirección", fuente10, brush, col1 + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Dirección Facturación"].ToString(), fuente10,
                brush, col2, PosicionY);
            e.Graphics.DrawString("Cond Venta", fuente10, brush, col3, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Condiciones Venta"].ToString(), fuente10, brush,
                col4, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Comuna", fuente10, brush, col1 + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Comuna Facturación"].ToString(), fuente10, brush, col2,
                PosicionY);
            e.Graphics.DrawString("O. Compra N°", fuente10, brush, col3, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Orden Compra"].ToString(), fuente10, brush, col4,
                PosicionY);
            // Leaves a two-line gap before the detail grid.
            PosicionY += altoLetra * 2F;
            // detalle
            Rectangle rectDetalle = new Rectangle(limiteIzq, (int)PosicionY, limiteDer - limiteIzq, (int)(altoLetra * 30F));
            // The grid is (int)(altoLetra × 30) ≈ 512 high, here cast after multiplying, and is
            // drawn on every page even when fewer rows remain.
            e.Graphics.DrawRectangle(Pens.Black, rectDetalle);
            //Encabezado detalle
            PosicionY = rectDetalle.Top;
            e.Graphics.DrawString("CANTIDAD", fuente10, brush, col1 + ((col2 - col1) / 2), PosicionY, sf);
            e.Graphics.DrawString("DETALLE", fuente10, brush, col2 + ((col3 - col2) / 2), PosicionY, sf);
            e.Graphics.DrawString("P. UNITARIO", fuente9, brush, col3 + ((col4 - col3) / 2), PosicionY, sf);
            e.Graphics.DrawString("TOTAL", fuente10, brush, col4 + ((rectDetalle.Right - col4) / 2), PosicionY, sf);
            PosicionY += altoLetra;
            e.Graphics.DrawLine(Pens.Black, rectDetalle.Left, PosicionY, rectDetalle.Right, PosicionY);
            // The vertical dividers run the full grid height at the same x positions used to
            // centre the headings and row values.
            e.Graphics.DrawLine(Pens.Black, col1, rectDetalle.Top, col1, rectDetalle.Bottom);
            e.Graphics.DrawLine(Pens.Black, col2, rectDetalle.Top, col2, rectDetalle.Bottom);
            e.Graphics.DrawLine(Pens.Black, col3, rectDetalle.Top, col3, rectDetalle.Bottom);
            e.Graphics.DrawLine(Pens.Black, col4, rectDetalle.Top, col4, rectDetalle.Bottom);
            //Detalle
            int contador = 0;
            // Draws up to 30 rows per sheet from the shared index i, stopping early when the data
            // runs out; the next sheet continues from where i was left.
            while (contador < 30 && i < cantidad_registros)
            {
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuente9, brush, col1 + ((col2 - col1) / 2), PosicionY,
                    sf);
                // The description is limited to a 410-wide box one fuente9 line tall, so text that
                // wraps past the first line is not shown.
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuente9, brush,
                    getRectangleF(col2, PosicionY, 410, (altoSansSerif * fuente9.Size) + 1.5F));
                // The amounts are formatted by S_Convertir.ToMoneda and centred in their columns.
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[i]["Precio Neto"].ToString()), fuente9, brush, col3 + ((col4 - col3) / 2), PosicionY, sf);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[i]["Total Unitario"].ToString()), fuente9, brush, col4 + ((rectDetalle.Right - col4) / 2), PosicionY, sf);
                i++;
                contador++;
                PosicionY += (altoSansSerif * fuente9.Size) + 1.5F;
            }
            //Totales
            contador = 0;
            // Totals always start at a fixed 900, independent of how many detail rows were drawn.
            PosicionY = 900;
            bool exenta = false;
            // TryParse leaves exenta false when the text is not "True" or "False", so such rows
            // print the taxable layout.
            bool.TryParse(datos.Rows[0]["Exenta"].ToString(), out exenta);
            // From here the shared StringFormat aligns to the far side, so each amount ends at the
            // right edge of the totals box.
            sf.Alignment = StringAlignment.Far;
            // The totals box is 100 wide (700 − 600) and 17 × 5 + 10 = 95 high.
            Rectangle rectTotal = new Rectangle(col3, (int)PosicionY, limiteDer - col3, (int)altoLetra * 5 + 10);
            e.Graphics.DrawRectangle(Pens.Black, rectTotal);
            // Net and tax lines are printed only for non-exempt invoices; each printed line moves
            // down altoLetra + 5, about 22.09 units.
            if (!exenta)
            {
                e.Graphics.DrawString("TOTAL NETO", fuente10, brush, col3, PosicionY);
                e.Graphics.DrawString("$" + Util.Utilidades.ConvertirAMoneda(datos.Rows[0]["Neto"].ToString()), fuente10, brush, rectTotal.Right, PosicionY, sf);
                PosicionY += altoLetra + 5;
            }
            e.Graphics.DrawString("TOTAL EXENTO", fuente10, brush, col3, PosicionY);
            string total_exento = Util.Utilidades.ConvertirAMoneda(datos.Rows[0]["Total Exento"].ToString());
            // An empty formatted exempt total is shown as "$0".
            if (total_exento == string.Empty)
                total_exento = "0";
            e.Graphics.DrawString("$" + total_exento, 
                fuente10, brush, rectTotal.Right, PosicionY, sf);
            PosicionY += altoLetra + 5;
            if (!exenta)
            {
                // The tax percentage is the parameter scaled by 100 and truncated to an int for
                // the caption, while the amount is read from the "Iva" column.
                e.Graphics.DrawString("I.V.A. " + ((int)(Obj_Produccion.Obj_Parametros.Iva * 100)).ToString() + "%", fuente10, brush,
                    col3, PosicionY);
                e.Graphics.DrawString("$" + Util.Utilidades.ConvertirAMoneda(datos.Rows[0]["Iva"].ToString()), fuente10, brush, rectTotal.Right, PosicionY, sf);
                PosicionY += altoLetra + 5;
            }
            else
            {
                // For exempt invoices, two plain line heights stand in for the skipped tax line
                // before TOTAL.
                PosicionY += altoLetra;
                PosicionY += altoLetra;
            }
            e.Graphics.DrawString("TOTAL", fuente10, brush, col3, PosicionY);
            e.Graphics.DrawString("$" + Util.Utilidades.ConvertirAMoneda(datos.Rows[0]["Total"].ToString()), fuente10, brush, rectTotal.Right, PosicionY, sf);
            //Pagina
            if (nro_hoja < (cantidad_registros / 30F))
            {
                // Another sheet follows while the sheet number is below rows / 30. With 60 rows,
                // sheet 1 continues (1 < 2) and sheet 2 stops (2 < 2 is false).
                e.HasMorePages = true;
                nro_hoja++;
            }
            else
                e.HasMorePages = false;
        }
        /// <summary>
        /// Packs position and size into a RectangleF so DrawString lays the description out inside
        /// that box.
        /// </summary>
        RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
        #endregion
    }
}
