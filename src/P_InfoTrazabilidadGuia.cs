/*
 * Prints or previews a landscape lot-detail card for each row of a dispatch-guide detail table,
 * one row per page. Each card shows the logo, lot code, product, format, code, production and
 * expiry dates, dispatch time, kilos and unit count. Preliminar or Imprimir store the table and
 * guide object in fields and set the page range in pgSettings to the row count. BeginPrint resets
 * the page counter, and PrintPage then draws the row at index nro_hoja − 1 and decides whether
 * another page follows. The page number therefore doubles as the row index, and each column
 * PrintPage reads has to exist in the table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    public class P_InfoTrazabilidadGuia
    {
        PrintDocument printDoc = new PrintDocument();
        PageSettings pgSettings = new PageSettings();
        /// <summary>
        /// Fixed 850 × 1100 paper in hundredths of an inch, i.e. 8.5 × 11 in; Imprimir also uses
        /// its height as the minimum paper height.
        /// </summary>
        PaperSize papel;

        Font fuente6 = new Font("Arial", 6);
        Font fuente7 = new Font("Arial", 7);
        Font fuente7B = new Font("Arial", 7, FontStyle.Bold);
        Font fuente8 = new Font("Arial", 8);
        Font fuente8B = new Font("Arial", 8, FontStyle.Bold);
        Font fuente9 = new Font("Arial", 9);
        Font fuente9B = new Font("Arial", 9, FontStyle.Bold);
        Font fuente10 = new Font("Arial", 10);
        Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        Font fuente12 = new Font("Arial", 12);
        Font fuente12B = new Font("Arial", 12, FontStyle.Bold);
        Font fuente14 = new Font("Arial", 14);
        Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        Font fuente16 = new Font("Arial", 16);
        Font fuente18 = new Font("Arial", 18);
        Font fuente18B = new Font("Arial", 18, FontStyle.Bold);
        Font fuente24B = new Font("Arial", 24, FontStyle.Bold);

        float PosicionY;
        float altoLetra;

        readonly float altoArial = 1.509114f;
        /// <summary>
        /// Row count of detalleGuia, which is also the page count since each row is one card.
        /// </summary>
        int cantidad_registros;
        /// <summary>
        /// 1-based page number; the row drawn is nro_hoja − 1.
        /// </summary>
        int nro_hoja;
        DataTable detalleGuia;
        /// <summary>
        /// Guide whose HoraSalida is printed as the dispatch date on every card.
        /// </summary>
        Obj_Produccion.Obj_GuiaDespacho gd;

        public P_InfoTrazabilidadGuia()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            papel = new PaperSize("Carta", 850, 1100);

            pgSettings.PaperSize = papel;
            // Landscape with all margins zero; PrintPage also reads this Landscape flag to pick
            // its fixed content width.
            pgSettings.Landscape = true;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Resets to page 1 at the start of each print or preview render; this report keeps no
        /// running total.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
        }

        /// <summary>
        /// Stores the data, applies the landscape paper and zero margins to the document, sets the
        /// range to one page per row and shows a modal preview owned by win; the call returns when
        /// the preview closes.
        /// </summary>
        public void Preliminar(DataTable detalleGuia, Obj_Produccion.Obj_GuiaDespacho gd, IWin32Window win)
        {
            this.detalleGuia = detalleGuia;     this.gd = gd;
            cantidad_registros = detalleGuia.Rows.Count;

            printDoc.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
            printDoc.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
            printDoc.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
            pgSettings.PrinterSettings.FromPage = 1;
            pgSettings.PrinterSettings.ToPage = cantidad_registros;
            pgSettings.PrinterSettings.MinimumPage = 1;
            pgSettings.PrinterSettings.MaximumPage = cantidad_registros;
            // Makes the document use pgSettings' paper, orientation and margins for every page.
            printDoc.DefaultPageSettings = pgSettings;
            PrintPreviewDialog preliminar = new PrintPreviewDialog(); preliminar.ClientSize = new Size(800, 600);
            preliminar.ShowIcon = false;
            preliminar.MainMenuStrip = null; preliminar.Document = printDoc;
            preliminar.ShowDialog(win);
        }

        /// <summary>
        /// Lets the user choose the printer and page range, preset to the landscape paper and one
        /// page per row, and prints only on OK.
        /// </summary>
        public void Imprimir(DataTable detalleGuia, Obj_Produccion.Obj_GuiaDespacho gd)
        {
            this.detalleGuia = detalleGuia;     this.gd = gd;
            cantidad_registros = detalleGuia.Rows.Count;
            PrintDialog printDialog = new PrintDialog();
            printDialog.UseEXDialog = true;
            printDialog.AllowPrintToFile = false;
            printDialog.AllowCurrentPage = false;
            printDialog.AllowSelection = false;
            printDialog.AllowSomePages = true;
            printDialog.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
            printDialog.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
            printDialog.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
            printDialog.PrinterSettings.FromPage = 1;
            printDialog.PrinterSettings.ToPage = cantidad_registros;
            printDialog.PrinterSettings.MinimumPage = 1;
            printDialog.PrinterSettings.MaximumPage = cantidad_registros;
            DialogResult confirmPrint = printDialog.ShowDialog();

            if (confirmPrint == DialogResult.OK)
            {
                // PrintPage reads the range from pgSettings, so the user's choice has to be copied
                // here before Print is called.
                pgSettings.PrinterSettings.FromPage = printDialog.PrinterSettings.FromPage;
                pgSettings.PrinterSettings.ToPage = printDialog.PrinterSettings.ToPage;
                pgSettings.PrinterSettings.PrinterName = printDialog.PrinterSettings.PrinterName;
                printDoc.DefaultPageSettings = printDialog.PrinterSettings.DefaultPageSettings;
                // A printer paper less than 1100 hundredths of an inch high is replaced by the
                // fixed paper size.
                if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height) 
                    printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings = printDialog.PrinterSettings;
                printDoc.DocumentName = "Informe de Trazabilidad";
                printDoc.Print();
            }

        }

        /// <summary>
        /// Draws the card for row nro_hoja − 1. Each label sits at PosicionH1 and its value 300
        /// units to the right, and the cursor drops two or three line heights per field.
        /// </summary>
        void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Advances the counter to FromPage without drawing, so the first card printed is the
            // row for the first requested page; e.g. FromPage 4 starts at row index 3.
            while (nro_hoja < pgSettings.PrinterSettings.FromPage) { nro_hoja++; }

            if (!(nro_hoja < pgSettings.PrinterSettings.FromPage | nro_hoja > pgSettings.PrinterSettings.ToPage))
            {
                int x = 80 - (int)e.PageSettings.PrintableArea.Left + 1;
                int y = 30 - (int)e.PageSettings.PrintableArea.Top + 1;
                int ancho = (int)e.PageSettings.PrintableArea.Right - (int)e.PageSettings.PrintableArea.Left - 4;
                int alto = (int)e.PageSettings.PrintableArea.Bottom;
                // The width computed above is replaced by a fixed value chosen only from
                // pgSettings.Landscape: 1020 for landscape and 770 otherwise. The text boxes below
                // are sized from it.
                if (pgSettings.Landscape) ancho = 1020; else ancho = 770;

                // Line height for the 18-point font, 1.509114 × 18 ≈ 27.16 units; it is the step
                // between fields.
                altoLetra = (altoArial * fuente18.Size);

                PosicionY = y;     //Inicializar la posición Y;
                PosicionY += altoLetra;

                Brush lapiz = Brushes.Black;
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;

                float ancho_imagen = 150F, alto_imagen;
                
                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                Image img = Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
                alto_imagen = ancho_imagen / img.Height;
                // Scale factor that fits the logo into a 150 × 150 box while keeping its
                // proportions; a 512 × 512 logo gets 150/512 and is drawn 150 × 150.
                if (img.Width * alto_imagen > ancho_imagen) alto_imagen = ancho_imagen / img.Width;
                e.Graphics.DrawImage(img, x, (int)PosicionY, img.Width * alto_imagen, img.Height * alto_imagen);

                // The title is centred across the span from x to ancho, in the same top band as
                // the logo.
                e.Graphics.DrawString("Detalle del Lote", fuente24B, Brushes.Black, getRectangleF(x, PosicionY, ancho - x, altoLetra * 1.5f), format); PosicionY += altoArial * fuente24B.Size;

                // The lot code is centred in a 500-wide box starting 220 units right of x, with
                // four line heights reserved so a long code can wrap.
                e.Graphics.DrawString("Código " + detalleGuia.Rows[nro_hoja - 1]["Código Ingreso"].ToString(), fuente18B, Brushes.Black, getRectangleF(x + 220, PosicionY, 500, altoLetra * 4), format); PosicionY += altoLetra * 4;

                int PosicionH1 = x + 100;
                int PosicionH2 = PosicionH1 + 300;

                e.Graphics.DrawString("Producto", fuente18, lapiz, PosicionH1, PosicionY);
                // The client's product name is used when present, otherwise the description; a
                // DBNull value also turns into an empty string here and selects the fallback.
                if (detalleGuia.Rows[nro_hoja - 1]["Nombre Producto Cliente"].ToString() != string.Empty) 
                    e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Nombre Producto Cliente"].ToString(), fuente18, lapiz, getRectangleF(PosicionH2, PosicionY, ancho - PosicionH2, altoLetra));
                else e.Graphics.DrawString(":" + detalleGuia.Rows[nro_hoja - 1]["Descripción"].ToString(), fuente18, lapiz, getRectangleF(PosicionH2, PosicionY, ancho - PosicionH2, altoLetra));
                PosicionY += altoLetra * 2;

                e.Graphics.DrawString("Formato", fuente18, lapiz, PosicionH1, PosicionY);
                e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Tamaño"].ToString() + " " + detalleGuia.Rows[nro_hoja - 1]["Unidad Medida"].ToString(), fuente18, lapiz, PosicionH2, PosicionY);
                PosicionY += altoLetra * 2;

                e.Graphics.DrawString("Código", fuente18, lapiz, PosicionH1, PosicionY);
                // Same rule as the product name: the client's code when present, otherwise the
                // format code.
                if (detalleGuia.Rows[nro_hoja - 1]["Código Producto Cliente"].ToString() != string.Empty)
                    e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Código Producto Cliente"].ToString(), fuente18, lapiz, PosicionH2, PosicionY);
                else e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Código Formato"].ToString(), fuente18, lapiz, PosicionH2, PosicionY);
                PosicionY += altoLetra * 2;

                e.Graphics.DrawString("Trazabilidad y N° Lote", fuente18, lapiz, PosicionH1, PosicionY);
                e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Código Ingreso"].ToString(), fuente18, lapiz, getRectangleF(PosicionH2, PosicionY, ancho - PosicionH2, altoLetra * 3));
                PosicionY += altoLetra * 3;

                DateTime fecha = DateTime.Now;
                e.Graphics.DrawString("Fecha de elaboración", fuente18, lapiz, PosicionH1, PosicionY);
                // A value containing a comma is printed as is, in 14 point inside a three-line box
                // so several dates can wrap. Otherwise it is parsed with the current culture and
                // shown as a short date, and if parsing fails only the label is printed.
                if (detalleGuia.Rows[nro_hoja - 1]["Fecha Producción"].ToString().Contains(","))
                    e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Fecha Producción"].ToString(), fuente14, lapiz, getRectangleF(PosicionH2, PosicionY, ancho - PosicionH2, altoLetra * 3));
                else if (DateTime.TryParse(detalleGuia.Rows[nro_hoja - 1]["Fecha Producción"].ToString(), out fecha)) e.Graphics.DrawString(": " + fecha.ToShortDateString(), fuente18, lapiz, PosicionH2, PosicionY);
                PosicionY += altoLetra * 3;

                fecha = DateTime.Now;
                e.Graphics.DrawString("Fecha de vencimiento", fuente18, lapiz, PosicionH1, PosicionY);
                // Same comma-or-parse rule as the production date.
                if (detalleGuia.Rows[nro_hoja - 1]["Fecha Vencimiento"].ToString().Contains(","))
                    e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Fecha Vencimiento"].ToString(), fuente14, lapiz, getRectangleF(PosicionH2, PosicionY, ancho - PosicionH2, altoLetra * 3));
                else if (DateTime.TryParse(detalleGuia.Rows[nro_hoja - 1]["Fecha Vencimiento"].ToString(), out fecha)) e.Graphics.DrawString(": " + fecha.ToShortDateString(), fuente18, lapiz, PosicionH2, PosicionY);
                PosicionY += altoLetra * 3;

                e.Graphics.DrawString("Fecha de despacho", fuente18, lapiz, PosicionH1, PosicionY);
                // The dispatch time comes from the guide object, so it is the same on every card.
                e.Graphics.DrawString(": " + gd.HoraSalida.ToString(), fuente18, lapiz, PosicionH2, PosicionY);
                PosicionY += altoLetra * 2;

                e.Graphics.DrawString("Total kilos", fuente18, lapiz, PosicionH1, PosicionY);
                e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Total Kilos"].ToString(), fuente18, lapiz, PosicionH2, PosicionY);
                PosicionY += altoLetra * 2;

                e.Graphics.DrawString("Cantidad de unidades", fuente18, lapiz, PosicionH1, PosicionY);
                // Removes the text ",00", so a value such as "12,00" prints as "12".
                e.Graphics.DrawString(": " + detalleGuia.Rows[nro_hoja - 1]["Cantidad"].ToString().Replace(",00",""), fuente18, lapiz, PosicionH2, PosicionY);
                PosicionY += altoLetra * 2;
                //Más páginas?
                if (nro_hoja < cantidad_registros && nro_hoja < pgSettings.PrinterSettings.ToPage)
                {
                    // Another page follows only while rows remain and ToPage has not been reached:
                    // with 5 rows and ToPage 3, pages 1 to 3 print and the check fails after page
                    // 3. Otherwise HasMorePages keeps its default false.
                    e.HasMorePages = true;
                    nro_hoja += 1;
                } 
            } //If paginación
        }

        RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
    }
}
