/*
 * Prints a quotation from a DataTable on letter-size paper, either through a non-modal print
 * preview or through a print dialog followed by printing. Both entry points store the table and
 * its row count in fields, then hand the shared PrintDocument to a dialog. BeginPrint resets the
 * page counter and row cursor, and PrintPage is then called once per page. Each page draws a
 * header and customer block from row 0, up to 30 item rows starting at the shared cursor, and a
 * totals block from row 0. PrintPage keeps asking for pages while item rows remain.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    public class P_Cotizacion
    {
        /// <summary>
        /// Current vertical drawing position, rebuilt from the top on every page.
        /// </summary>
        private float PosicionY;
        /// <summary>
        /// Multiplied by a font's point size to give a line step, e.g. 1.533203 * 10 + 2 ≈ 17.33
        /// for the 10-point font.
        /// </summary>
        private readonly float altoArial = 1.533203f;
        private float altoLetra;
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// PaperSize dimensions are in hundredths of an inch, so 850 x 1100 is 8.5 x 11 inches.
        /// </summary>
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        private PageSettings pgSettings = new PageSettings();

        /// <summary>
        /// Set by Preliminar or Imprimir before any page is drawn and read by PrintPage, which
        /// expects at least one row because the header and totals read row 0.
        /// </summary>
        private DataTable datos; private int cantidad_registros;
        /// <summary>
        /// nro_hoja is the page being drawn and i is the index of the next item row; both survive
        /// between PrintPage calls so each page continues where the previous one stopped.
        /// </summary>
        private int nro_hoja; private int i;

        Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        Font fuente10 = new Font("Arial", 10);
        Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        Font fuente12 = new Font("Arial", 12);
        Font fuente9 = new Font("Arial", 9);

        public P_Cotizacion()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            // RawKind 1 is PaperKind.Letter.
            papel.RawKind = 1;
            pgSettings.PaperSize = papel;
            // Margins are zero; PrintPage places everything from fixed offsets and the printer's
            // hard margins instead.
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Runs before every print job and every preview render, so a preview that re-renders
        /// starts again from page 1 and row 0.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
        }

        /// <summary>
        /// The preview is shown non-modally, so this returns before pages are drawn and the stored
        /// table is read later, while the preview renders.
        /// </summary>
        public void Preliminar(DataTable datos, IWin32Window win)
        {
            this.datos = datos;
            this.cantidad_registros = datos.Rows.Count;
            try
            {
                printDoc.DefaultPageSettings = pgSettings;
                System.Windows.Forms.PrintPreviewDialog preview = new System.Windows.Forms.PrintPreviewDialog();
                preview.ClientSize = new System.Drawing.Size(800, 600);
                preview.ShowIcon = false;
                preview.MainMenuStrip = null;
                preview.Document = printDoc;
                preview.Show(win);
            }
            catch
            { MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Items can only be sent to the printer as a whole job: print-to-file, current page,
        /// selection and page ranges are disabled in the dialog.
        /// </summary>
        public void Imprimir(DataTable datos)
        {
            this.datos = datos;
            this.cantidad_registros = datos.Rows.Count;
            try
            {
                PrintDialog PrintDialog1 = new PrintDialog();
                PrintDialog1.UseEXDialog = true;
                PrintDialog1.AllowPrintToFile = false;
                PrintDialog1.AllowCurrentPage = false;
                PrintDialog1.AllowSelection = false;
                PrintDialog1.AllowSomePages = false;

                // Preloads the dialog with the letter paper and zero margins so the chosen printer
                // starts from the same layout.
                PrintDialog1.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                PrintDialog1.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                PrintDialog1.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;

                DialogResult result = PrintDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                    pgSettings.PrinterSettings.PrinterName = PrintDialog1.PrinterSettings.PrinterName;
                    // Adopts whatever page settings the user left in the dialog.
                    printDoc.DefaultPageSettings = PrintDialog1.PrinterSettings.DefaultPageSettings;
                    // Paper shorter than 1100 is replaced with letter size, since the totals block
                    // sits at a fixed Y of 900; e.g. a paper 1169 tall is kept, one 1000 tall is
                    // replaced.
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                        printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    printDoc.PrinterSettings = PrintDialog1.PrinterSettings;
                    // Reads row 0, so an empty table throws here and ends in the error message
                    // below.
                    printDoc.DocumentName = "Cotización N° " + datos.Rows[0]["Código Cotización"].ToString();
                    // Triggers BeginPrint and then PrintPage once per page until HasMorePages is
                    // false.
                    printDoc.Print();
                }
            }
            catch
            { MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            S_PrinterBounds sPrinterBounds = new S_PrinterBounds(e);
            int dh_ini = sPrinterBounds.HardMarginLeft;
            int dv_ini = sPrinterBounds.HardMarginTop;
            int dh_fin = dh_ini + 700;
            int dv_fin = e.MarginBounds.Bottom;

            // The left edge is set to 62 minus the hard margin, e.g. a hard margin of 25 gives
            // dh_ini 37 and dh_fin 737. The top edge nets out to 30, because the hard margin is
            // subtracted and added back.
            dh_ini = 62 - sPrinterBounds.HardMarginLeft; dh_fin = dh_ini + 700;
            dv_ini = 30 - sPrinterBounds.HardMarginTop; dv_ini += sPrinterBounds.HardMarginTop;
            // With the 10-point font the step is about 17.33, so the first line sits near 30 +
            // 17.33.
            altoLetra = (altoArial * fuente10.Size) + 2;
            PosicionY = dv_ini;
            PosicionY += altoLetra;

            /*INICIO ENCABEZADO*/
            int ini = dh_ini + 20;
            Brush pincel = Brushes.Black;

            StringFormat formatoc = new StringFormat();
            formatoc.Alignment = StringAlignment.Center;

            // Scales the logo to fit a 100 x 100 box keeping its aspect ratio: a 400 x 200 image
            // first gets ratio 0.5 (width 200 > 100), then 0.25, drawing 100 x 50.
            float sizeImagen = 100;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            System.Drawing.Image imagen = Produccion.Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
            float ratio = sizeImagen / imagen.Height;
            if (imagen.Width * ratio > sizeImagen)
                ratio = sizeImagen / imagen.Width;
            e.Graphics.DrawImage(imagen, dh_ini, (int)PosicionY, imagen.Width * ratio, imagen.Height * ratio);

            PosicionY += altoLetra;

            // Right-hand box from 450 to 700 across. The cast happens before the multiply, so its
            // height is 17 * 8 = 136.
            Rectangle cuadro_rut = new Rectangle(dh_ini + 450, (int)PosicionY, dh_fin - dh_ini - 450, (int)altoLetra * 8);
            e.Graphics.DrawRectangle(Pens.Black, cuadro_rut);

            PosicionY += altoLetra;
            // With center alignment, the X passed is the box's midpoint, so the text is centered
            // inside the box.
            e.Graphics.DrawString("R.U.T.: 11.111.111-1", fuente14B, Brushes.Black, (float)(cuadro_rut.Left + (cuadro_rut.Right - cuadro_rut.Left) / 2), PosicionY, formatoc);
            PosicionY += altoLetra;
            PosicionY += altoLetra;
            e.Graphics.DrawString("Cotización", fuente14B, Brushes.Black, (float)(cuadro_rut.Left + (cuadro_rut.Right - cuadro_rut.Left) / 2), PosicionY, formatoc);
            PosicionY += altoLetra;

            // Company lines are centered in the space between the left edge and the box.
            e.Graphics.DrawString("ALIMENTOS BELVORO LTDA.", fuente14B, Brushes.Black, (float)(dh_ini + (cuadro_rut.Left - dh_ini) / 2), PosicionY, formatoc);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Número: " + datos.Rows[0]["Código Cotización"].ToString(), fuente14B, Brushes.Black, (float)(cuadro_rut.Left + (cuadro_rut.Right - cuadro_rut.Left) / 2), PosicionY, formatoc);
            e.Graphics.DrawString("SERVICIOS ALIMENTARIOS BELVORO LIMITADA", fuente12, Brushes.Black, (float)(dh_ini + (cuadro_rut.Left - dh_ini) / 2), PosicionY, formatoc);
            PosicionY += altoLetra;
            e.Graphics.DrawString("GIRO: FABRICACION DE COMIDAS PREPARADAS Y/O SEMI ELABORADAS", fuente9, Brushes.Black, (float)(dh_ini + (cuadro_rut.Left - dh_ini) / 2), PosicionY, formatoc);
            PosicionY += altoLetra;
            PosicionY += altoLetra;
            e.Graphics.DrawString("Casa Matriz: Camino Ejemplo Km. 10 Fono (00) 555010 - CIUDAD EJEMPLO", fuente9, Brushes.Black, (float)(dh_ini + (cuadro_rut.Left - dh_ini) / 2), PosicionY, formatoc);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Sucursal: Avda. Ejemplo N° 100 Fono (00) 555020 - Fax (00) 555030 - VILLA EJEMPLO", fuente9, Brushes.Black, (float)(dh_ini + (cuadro_rut.Left - dh_ini) / 2), PosicionY, formatoc);
            PosicionY += altoLetra;
            PosicionY += altoLetra;

            Rectangle cuadroe2 = new Rectangle(dh_ini, (int)PosicionY, dh_fin - dh_ini, (int)(altoLetra * 4.2));
            e.Graphics.DrawRectangle(Pens.Black, cuadroe2);
            // An empty Fecha prints today's date; otherwise the value is parsed with
            // DateTime.Parse using the current culture.
            if (datos.Rows[0]["Fecha"].ToString().Equals(""))
                e.Graphics.DrawString("LOS ANGELES, " + DateTime.Now.ToLongDateString(), fuente10, pincel, (float)dh_ini + 5, PosicionY);
            else
                e.Graphics.DrawString("LOS ANGELES, " + DateTime.Parse(datos.Rows[0]["Fecha"].ToString()).ToLongDateString(), fuente10, pincel, (float)dh_ini + 5, PosicionY);
            e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut"].ToString(), fuente10, pincel, (float)dh_ini + 450, PosicionY);

            PosicionY += altoLetra;
            e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Cliente"].ToString(), fuente10, pincel, (float)dh_ini + 5, PosicionY);
            e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna"].ToString(), fuente10, pincel, (float)dh_ini + 450, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección"].ToString(), fuente10, pincel, (float)dh_ini + 5, PosicionY);
            e.Graphics.DrawString("Fono: " + datos.Rows[0]["Teléfono1"].ToString(), fuente10, pincel, (float)dh_ini + 450, PosicionY);

            PosicionY += altoLetra;
            e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro"].ToString(), fuente10, pincel, (float)dh_ini + 5, PosicionY);
            /*FIN ENCABEZADO*/

            PosicionY += altoLetra * 2;
            // Column borders: quantity is 80 wide, description 420, unit price 100, and the total
            // runs to the box's right edge.
            int col1 = dh_ini;
            int col2 = dh_ini + 80;
            int col4 = dh_ini + 500;
            int col5 = dh_ini + 600;

            // Grid height is 17 * 30 = 510, one header line plus 30 rows of about 15.3 (1.533203 *
            // 9 + 1.5), roughly 477 in all.
            Rectangle cuadroc1 = new Rectangle(dh_ini, (int)PosicionY, dh_fin - dh_ini, (int)altoLetra * 30);
            e.Graphics.DrawRectangle(Pens.Black, cuadroc1);
            PosicionY = cuadroc1.Top;
            e.Graphics.DrawString("CANTIDAD", fuente10, pincel, (float)col1 + (col2 - col1) / 2, PosicionY, formatoc);
            e.Graphics.DrawString("DETALLE", fuente10, pincel, (float)col2 + (col4 - col2) / 2, PosicionY, formatoc);
            e.Graphics.DrawString("P. UNITARIO", fuente9, pincel, (float)col4 + (col5 - col4) / 2, PosicionY, formatoc);
            e.Graphics.DrawString("TOTAL", fuente10, pincel, (float)col5 + (cuadroc1.Right - col5) / 2, PosicionY, formatoc);

            PosicionY += altoLetra;
            e.Graphics.DrawLine(Pens.Black, cuadroc1.Left, PosicionY, cuadroc1.Right, PosicionY);
            e.Graphics.DrawLine(Pens.Black, col1, cuadroc1.Top, col1, cuadroc1.Bottom);
            e.Graphics.DrawLine(Pens.Black, col2, cuadroc1.Top, col2, cuadroc1.Bottom);
            e.Graphics.DrawLine(Pens.Black, col4, cuadroc1.Top, col4, cuadroc1.Bottom);
            e.Graphics.DrawLine(Pens.Black, col5, cuadroc1.Top, col5, cuadroc1.Bottom);

            int linea = 0;
            // Draws at most 30 rows per page starting at the shared cursor i, which carries the
            // position into the next page.
            while (linea < 30 && i < cantidad_registros)
            {
                // The description is left-aligned from the column border; the other columns are
                // centered on their midpoints.
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuente9, pincel, (float)col1 + (col2 - col1) / 2, PosicionY, formatoc);
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuente9, pincel, (float)col2, PosicionY);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[i]["Precio Unitario"].ToString()), fuente9, pincel, (float)col4 + (col5 - col4) / 2, PosicionY, formatoc);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[i]["Total Unitario"].ToString()), fuente9, pincel, (float)col5 + (cuadroc1.Right - col5) / 2, PosicionY, formatoc);
                i++;
                linea++;
                PosicionY += (altoArial * fuente9.Size) + 1.5f;
            }

            linea = 0;
            // The totals block is placed at a fixed Y regardless of how many rows were drawn, and
            // is repeated with row 0's values on every page.
            PosicionY = 900;
            Rectangle cuadrot1 = new Rectangle(col4, (int)PosicionY, dh_fin - col4, (int)altoLetra * 7);
            e.Graphics.DrawRectangle(Pens.Black, cuadrot1);

            // This rectangle is not drawn; it only bounds the observation text, which DrawString
            // wraps inside it.
            Rectangle cuadroo1 = new Rectangle(dh_ini, (int)PosicionY, col4 - dh_ini - 20, (int)altoLetra * 8);

            PosicionY += altoLetra;
            e.Graphics.DrawString("TOTAL NETO", fuente10, pincel, (float)col4, PosicionY);
            e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Neto"].ToString()), fuente10, pincel, (float)col5 + (cuadroc1.Right - col5) / 2, PosicionY, formatoc);
            e.Graphics.DrawString(datos.Rows[0]["Observación"].ToString(), fuente10, pincel, cuadroo1);
            PosicionY += altoLetra * 2;
            e.Graphics.DrawString("I.V.A.", fuente10, pincel, (float)col4, PosicionY);
            e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Iva"].ToString()), fuente10, pincel, (float)col5 + (cuadroc1.Right - col5) / 2, PosicionY, formatoc);

            PosicionY += altoLetra * 2;
            e.Graphics.DrawString("TOTAL", fuente10, pincel, (float)col4, PosicionY);
            e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Total"].ToString()), fuente10, pincel, (float)col5 + (cuadroc1.Right - col5) / 2, PosicionY, formatoc);

            // The row count is divided as a float so a partial last page counts. With 65 rows, 65
            // / 30 ≈ 2.17: pages 1 and 2 set HasMorePages, page 3 stops, giving 30, 30 and 5 rows.
            // With 60 rows, page 2 gives 2 < 2, which is false, so there are two pages.
            if (nro_hoja < (float)cantidad_registros / 30)//30 es numero de lineas
            {
                e.HasMorePages = true; nro_hoja++;
            }
            else
                e.HasMorePages = false;
        }

        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
    }
}
