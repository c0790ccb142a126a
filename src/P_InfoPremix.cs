/*
 * Prints or previews a one-sheet "premix preparation" report for a recipe product and its table of
 * ingredient rows. Callers pass the product and a DataTable to Preliminar, which shows a preview
 * dialog, or to Imprimir, which shows a printer dialog and then prints. Both store the data in
 * fields and set the page count to 1 before the shared PrintDocument raises its events. BeginPrint
 * resets the sheet counter. PrintPage then draws the logo, title, product dates, ingredient table
 * with a weight total and a timestamp, moving the vertical cursor PosicionY down the page as it
 * goes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using Obj_Produccion;
using Util;

namespace Produccion
{
    public class P_InfoPremix
    {
        /// <summary>
        /// Vertical drawing cursor in page units, advanced after each element drawn by PrintPage.
        /// </summary>
        float PosicionY;
        /// <summary>
        /// Row height, recomputed on every page from fuente10.
        /// </summary>
        float altoLetra;

        private Obj_Receta producto;

        private DataTable detalle;

        /// <summary>
        /// Page count for the job; both entry points set it to 1, so PrintPage ends after one
        /// sheet.
        /// </summary>
        int cantidad_registros;
        /// <summary>
        /// Current sheet number, reset to 1 by BeginPrint and compared against the FromPage/ToPage
        /// range.
        /// </summary>
        int nro_hoja;

        PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
        /// <summary>
        /// PaperSize uses hundredths of an inch, so 850 by 1100 is an 8.5 by 11 inch sheet; the
        /// constructor also tags it as Letter.
        /// </summary>
        PaperSize papel = new System.Drawing.Printing.PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();

        Font fuente6 = new Font("Arial", 6, FontStyle.Regular);
        Font fuente7 = new Font("Arial", 7, FontStyle.Regular);
        Font fuente8 = new Font("Arial", 8, FontStyle.Regular);
        Font fuente8B = new Font("Arial", 8, FontStyle.Bold);
        Font fuente9 = new Font("Arial", 9, FontStyle.Regular);
        Font fuente9B = new Font("Arial", 9, FontStyle.Bold);
        Font fuente10 = new Font("Arial", 10, FontStyle.Regular);
        Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        Font fuente12 = new Font("Arial", 12, FontStyle.Regular);
        Font fuente12B = new Font("Arial", 12, FontStyle.Bold);
        Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        Font fuente18B = new Font("Arial", 18, FontStyle.Bold);

        /// <summary>
        /// Multiplied by a font's point size to give a line height; for the 10 pt font, 1.509114 ×
        /// 10 + 2 gives an altoLetra of about 17.09.
        /// </summary>
        readonly float altoArial = 1.509114f;

        /// <summary>
        /// Wires the print events once and builds Letter page settings with zero margins, which
        /// Preliminar and Imprimir copy into the document.
        /// </summary>
        public P_InfoPremix()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new System.Drawing.Printing.PrintEventHandler(printDoc_BeginPrint);

            papel.RawKind = (int)PaperKind.Letter;
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Runs at the start of every print or preview job, so nro_hoja begins at 1 each time;
        /// without it a second preview would start past ToPage and draw nothing.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
        }

        /// <summary>
        /// Stores the product and rows, applies the Letter settings with a 1..1 page range and
        /// opens a modal preview owned by win. An exception raised inside the try shows an error
        /// box instead of propagating.
        /// </summary>
        public void Preliminar(Obj_Receta producto, DataTable recetas, IWin32Window win)
        {
            this.producto = producto;

            this.detalle = recetas;

            cantidad_registros = 1;

            try
            {
                printDoc.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                printDoc.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                pgSettings.PrinterSettings.FromPage = 1;
                pgSettings.PrinterSettings.ToPage = cantidad_registros;
                pgSettings.PrinterSettings.MinimumPage = 1;
                pgSettings.PrinterSettings.MaximumPage = cantidad_registros;

                printDoc.DefaultPageSettings = pgSettings;

                PrintPreviewDialog ppd = new PrintPreviewDialog() { ClientSize = new Size(800, 600), ShowIcon = false, MainMenuStrip = null, Document = printDoc };
                ppd.ShowDialog(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the printer dialog with the range 1..1; on Cancel nothing is printed. This method
        /// has no exception handling, unlike Preliminar.
        /// </summary>
        public void Imprimir(Obj_Receta producto, DataTable detalle)
        {
            this.producto = producto;
            this.detalle = detalle;

            cantidad_registros = 1;

            //'Establecemos la configuración de impresora que usaremos 
            PrintDialog dlgSettings = new PrintDialog()
            {
                UseEXDialog = true,
                AllowPrintToFile = false,
                AllowCurrentPage = false,
                AllowSelection = false,
                AllowSomePages = true,

            };
            dlgSettings.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
            dlgSettings.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
            dlgSettings.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
            dlgSettings.PrinterSettings.FromPage = 1;
            dlgSettings.PrinterSettings.ToPage = cantidad_registros;
            dlgSettings.PrinterSettings.MinimumPage = 1;
            dlgSettings.PrinterSettings.MaximumPage = cantidad_registros;

            DialogResult result = dlgSettings.ShowDialog();

            if (result == DialogResult.OK)
            {
                // Copies the user's page range and printer into pgSettings, because PrintPage
                // reads the range from there.
                pgSettings.PrinterSettings.FromPage = dlgSettings.PrinterSettings.FromPage;
                pgSettings.PrinterSettings.ToPage = dlgSettings.PrinterSettings.ToPage;
                pgSettings.PrinterSettings.PrinterName = dlgSettings.PrinterSettings.PrinterName;
                this.printDoc.DefaultPageSettings = dlgSettings.PrinterSettings.DefaultPageSettings;
                // Keeps the chosen printer's paper unless it is shorter than 11 inches, in which
                // case it falls back to Letter. For example, a height of 1169 is kept and a height
                // of 1000 is replaced.
                if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                    printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings = dlgSettings.PrinterSettings;
                printDoc.DocumentName = "Informe de Preparación Premix " + (producto.Producto).ToString();

                printDoc.Print();
            }
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Skips sheet numbers below the requested FromPage; with FromPage 1 the counter stays
            // at 1.
            while (nro_hoja < pgSettings.PrinterSettings.FromPage)
                nro_hoja++;

            if (nro_hoja >= pgSettings.PrinterSettings.FromPage && nro_hoja <= pgSettings.PrinterSettings.ToPage)
            {
                // Because the margins are zero, drawing is offset by the printer's hard margins,
                // so the printable-area offsets are subtracted. For example, a left offset of 12
                // gives izquierda = 80 − 12 + 1 = 69.
                int izquierda = 80 - (int)e.PageSettings.PrintableArea.Left + 1;
                int tope = 30 - (int)e.PageSettings.PrintableArea.Top + 1;
                int derecha = (int)e.PageSettings.PrintableArea.Right - (int)e.PageSettings.PrintableArea.Left - 4;

                // Caps the right edge of the table at 770, even on wider printable areas.
                if (derecha > 770) derecha = 770;

                altoLetra = (altoArial * fuente10.Size) + 2;
                PosicionY = tope;
                PosicionY += altoLetra;

                int x_fecha = izquierda;

                Brush forecolor = Brushes.Black;

                StringFormat formato_centrado = new StringFormat();
                formato_centrado.Alignment = StringAlignment.Center;

                int cantidad = detalle.Rows.Count;


                //Imagen
                float anchoImagenPDF = 100f;

                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                Image imgOria = Produccion.Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
                // Fits the logo in a 100-unit box: scale by height first, then by width if the
                // result is too wide. A 512×256 image scales by 100/256, which gives a width of
                // 200, so it switches to 100/512 and is drawn at 100×50.
                float EscalaX = anchoImagenPDF / imgOria.Height;
                if (((float)imgOria.Width) * EscalaX > anchoImagenPDF)
                    EscalaX = anchoImagenPDF / imgOria.Width;
                e.Graphics.DrawImage(imgOria, izquierda, (float)((int)PosicionY), imgOria.Width * EscalaX, imgOria.Height * EscalaX);
                PosicionY += altoLetra;

                Rectangle r_titulo = new Rectangle(izquierda, (int)PosicionY, derecha - izquierda, (int)altoLetra * 2);
                // The rectangle only supplies the horizontal midpoint; the centered format places
                // the title on it.
                e.Graphics.DrawString("Informe de Preparación Premix", fuente18B, Brushes.Black, r_titulo.Left + (r_titulo.Right - r_titulo.Left) / 2, PosicionY, formato_centrado);
                PosicionY += altoLetra * 1.5f;

                PosicionY += altoLetra * 1.5f;

                PosicionY += altoLetra;
                e.Graphics.DrawString("Producto: " + producto.Producto?.ToString(), fuente14B, forecolor, x_fecha, PosicionY);
                // Moves below the 14 pt line by its own height plus one row gap.
                PosicionY = PosicionY + (altoArial * fuente14B.Size) + altoLetra;
                e.Graphics.DrawString("Fecha de elaboración: " + ((DateTime)producto.FechaElaboracion).ToShortDateString(), fuente10, forecolor, x_fecha, PosicionY);
                PosicionY += altoLetra;
                e.Graphics.DrawString("Fecha de vencimiento: " + ((DateTime)producto.FechaVencimiento).ToShortDateString(), fuente10, forecolor, x_fecha, PosicionY);
                PosicionY += altoLetra;

                //Cabecera de la tabla
                PosicionY += altoLetra * 2;
                int x_insumo = izquierda;
                // Column edges: Insumo is 250 wide, Cantidad 70, Medida 50 and Rotulación 70;
                // Observación runs to derecha.
                int x_cant = x_insumo + 250;
                int x_medida = x_cant + 70;
                int x_roto = x_medida + 50;
                int x_observa = x_roto + 70;

                PosicionY += (altoArial * fuente14B.Size);
                // The box is sized for two header rows, matching the two-line "Código\nRotulación"
                // label, plus one row per data row; the total row falls below it. With 5 rows the
                // height is int(7 × 17.09) = 119.
                Rectangle rec = new Rectangle(izquierda, (int)PosicionY, derecha - izquierda, (int)(altoLetra * (cantidad + 2)));
                e.Graphics.DrawRectangle(Pens.Black, rec);
                // Moves the cursor back to the top of the box so the header is drawn inside it.
                PosicionY = rec.Top;

                e.Graphics.DrawString("Insumo", fuente8B, forecolor, getRectangleF(x_insumo, PosicionY, x_cant - x_insumo, altoLetra), formato_centrado);
                e.Graphics.DrawString("Cantidad", fuente8B, forecolor, x_cant, PosicionY);
                e.Graphics.DrawString("Medida", fuente8B, forecolor, x_medida, PosicionY);
                e.Graphics.DrawString("Código\nRotulación", fuente8B, forecolor, x_roto, PosicionY);
                e.Graphics.DrawString("Observación", fuente8B, forecolor, x_observa, PosicionY);
                PosicionY = PosicionY + (altoLetra * 2);

                e.Graphics.DrawLine(Pens.Black, x_insumo, rec.Top, x_insumo, rec.Bottom);
                e.Graphics.DrawLine(Pens.Black, x_cant, rec.Top, x_cant, rec.Bottom);
                e.Graphics.DrawLine(Pens.Black, x_medida, rec.Top, x_medida, rec.Bottom);
                e.Graphics.DrawLine(Pens.Black, x_roto, rec.Top, x_roto, rec.Bottom);
                e.Graphics.DrawLine(Pens.Black, x_observa, rec.Top, x_observa, rec.Bottom);

                decimal peso_total = 0;

                // Each row draws a separator at its top edge, then clips each cell to its column
                // rectangle. decimal.Parse on DGVPTotal uses the current culture and throws on
                // text that is not numeric, which aborts the page.
                foreach (DataRow row in detalle.Rows)
                {
                    peso_total = peso_total + decimal.Parse(row["DGVPTotal"].ToString());
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);
                    e.Graphics.DrawString(row["DGVPInsumo"].ToString(), fuente10, forecolor, getRectangleF(x_insumo, PosicionY, x_cant - x_insumo, altoLetra));
                    e.Graphics.DrawString(row["DGVPTotal"].ToString(), fuente10, forecolor, getRectangleF(x_cant, PosicionY, x_medida - x_cant, altoLetra), formato_centrado);
                    e.Graphics.DrawString(row["DGVPUnidadMedida"].ToString(), fuente9, forecolor, getRectangleF(x_medida, PosicionY, x_roto - x_medida, altoLetra), formato_centrado);
                    // Draws an empty string, so the labeling-code cell stays blank.
                    e.Graphics.DrawString(string.Empty, fuente9, forecolor, x_roto, PosicionY);
                    e.Graphics.DrawString(row["DGVPObservacion"].ToString(), fuente10, forecolor, getRectangleF(x_observa, PosicionY, derecha - x_observa, altoLetra));
                    PosicionY += altoLetra;
                }

                formato_centrado.Alignment = StringAlignment.Far;
                e.Graphics.DrawString("Peso Total", fuente10, forecolor, getRectangleF(x_insumo, PosicionY, x_cant - x_insumo, altoLetra), formato_centrado);
                // These two vertical lines and the line below the total form a cell under Cantidad
                // only.
                e.Graphics.DrawLine(Pens.Black, x_cant, PosicionY, x_cant, PosicionY + altoLetra);
                e.Graphics.DrawLine(Pens.Black, x_medida, PosicionY, x_medida, PosicionY + altoLetra);

                formato_centrado.Alignment = StringAlignment.Center;
                e.Graphics.DrawString(peso_total.ToString(), fuente10, forecolor, getRectangleF(x_cant, PosicionY, x_medida - x_cant, altoLetra), formato_centrado);
                PosicionY += altoLetra;
                e.Graphics.DrawLine(Pens.Black, x_cant, PosicionY, x_medida, PosicionY);


                PosicionY += altoLetra * 2;
                e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente8, forecolor, x_fecha, PosicionY);
                // With one page, nro_hoja equals cantidad_registros, so the else branch runs and
                // the job ends after this sheet.
                if (nro_hoja < (float)cantidad_registros)
                {
                    nro_hoja++;
                    if (!(nro_hoja > pgSettings.PrinterSettings.ToPage))
                        e.HasMorePages = true;
                }
                else
                    e.HasMorePages = false;
            }
        }

        #region Metodos

        /// <summary>
        /// Builds the RectangleF used to clip and align cell text.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new System.Drawing.RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }

        #endregion

    }
}
