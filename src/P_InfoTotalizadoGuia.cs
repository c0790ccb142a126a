/*
 * Prints or previews a Letter-size report of dispatch-guide products: a header with logo, client
 * and guide numbers, then a table of one page's slice of rows from a DataTable, with per-page and
 * running kilo totals. Preliminar or Imprimir first store the summary list and detail table in
 * fields and then hand printDoc to a preview or print dialog. The framework then raises BeginPrint
 * once, which resets the page counter and running total, and PrintPage once per page. PrintPage
 * takes its page range from pgSettings.PrinterSettings, so that range has to be set before
 * printing starts. getDTDetalleProductos builds an empty table with the columns PrintPage reads.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    public class P_InfoTotalizadoGuia
    {
        /// <summary>
        /// One document is reused for every preview and print; its two handlers are attached only
        /// once, in the constructor.
        /// </summary>
        PrintDocument printDoc = new PrintDocument();
        PaperSize papel = new PaperSize();
        /// <summary>
        /// Holds the paper size and, through its PrinterSettings, the FromPage/ToPage range that
        /// PrintPage follows; Preliminar and Imprimir overwrite that range on each call.
        /// </summary>
        PageSettings pgSettings = new PageSettings();

        Font fuente8 = new Font("Arial", 8);
        Font fuente10 = new Font("Arial", 10);
        Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        Font fuente12 = new Font("Arial", 12);
        Font fuente12B = new Font("Arial", 12, FontStyle.Bold);
        Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        Font fuente18B = new Font("Arial", 18, FontStyle.Bold);

        /// <summary>
        /// Vertical drawing cursor, reset at the top of each page and advanced after every block
        /// drawn.
        /// </summary>
        float PosicionY;
        float altoLetra;

        /// <summary>
        /// Factor applied to a font's point size to get a line height in page units, e.g. 1.509114
        /// × 14 ≈ 21.13 after the client line.
        /// </summary>
        readonly float altoArial = 1.509114f;
        DataTable detalle;
        int cantidad_productos;
        /// <summary>
        /// Rows per page, shared by the pagination arithmetic in TotalHojas, PrintPage and
        /// TotalKilosHoja.
        /// </summary>
        readonly int maxProductosHoja = 37;
        /// <summary>
        /// 1-based number of the page being drawn; BeginPrint resets it and PrintPage advances it.
        /// </summary>
        int nro_hoja;
        /// <summary>
        /// Sum of the Total column over every page up to and including the current one, counting
        /// pages skipped before FromPage.
        /// </summary>
        decimal totalAcumulado;
        /// <summary>
        /// Header values: index 0 is printed as the client and index 1 as the comma-separated guide
        /// numbers.
        /// </summary>
        System.Collections.Generic.List<string> resumen;

        public P_InfoTotalizadoGuia()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            // Selects the standard Letter size by kind; Imprimir later copies this size into the
            // print dialog's defaults.
            papel.RawKind = (int)PaperKind.Letter;

            pgSettings.PaperSize = papel;

            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = papel.Width;
            pgSettings.Margins.Bottom = papel.Height;
        }

        public int MaxProductosHoja
        {
            get { return maxProductosHoja; }
        }

        /// <summary>
        /// Runs once at the start of each print or preview render, so every render starts again
        /// from page 1 with a zero running total.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1; //Inicializo el número de hoja a imprimir;
            totalAcumulado = 0;
        }

        /// <summary>
        /// Smallest page count h, starting at 1, for which h is not below rows / 37: 80 rows gives
        /// 80 / 37 ≈ 2.16, so 3 pages; 37 rows gives 1 page; an empty table still gives 1 page.
        /// </summary>
        int TotalHojas()
        {
            int hojas = 1;
            while (hojas < ((float)cantidad_productos / maxProductosHoja)) { hojas++; }
            return hojas;
        }

        /// <summary>
        /// Stores the data, sets the range to every page and opens a modeless preview owned by win;
        /// any exception raised while building or showing it is reported in a message box and not
        /// rethrown.
        /// </summary>
        public void Preliminar(System.Collections.Generic.List<string> resumen, DataTable detalle, IWin32Window win)
        {
            this.resumen = resumen;
            this.detalle = detalle; cantidad_productos = detalle.Rows.Count;
            try
            {
                // PrintPage reads FromPage and ToPage from pgSettings, not from the document, so
                // the preview renders this full range even after an earlier partial print.
                pgSettings.PrinterSettings.FromPage = 1;
                pgSettings.PrinterSettings.ToPage = TotalHojas();
                pgSettings.PrinterSettings.MinimumPage = 1;
                pgSettings.PrinterSettings.MaximumPage = TotalHojas();

                printDoc.DocumentName = "Totalizado de Guías de Despacho";

                PrintPreviewDialog preliminar = new PrintPreviewDialog();
                preliminar.ClientSize = new Size(900, 700);
                preliminar.ShowIcon = false;
                preliminar.MainMenuStrip = null;
                preliminar.PrintPreviewControl.Zoom = 1.0;
                preliminar.Document = printDoc;
                // Show rather than ShowDialog: the method returns while the preview stays open,
                // and the preview draws its pages through printDoc's handlers from the fields set
                // above.
                preliminar.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores the data, lets the user pick the printer and page range in a dialog preset to the
        /// report's paper, margins and page count, and prints only on OK; errors are reported in a
        /// message box.
        /// </summary>
        public void Imprimir(System.Collections.Generic.List<string> resumen, DataTable detalle)
        {
            this.resumen = resumen;
            this.detalle = detalle; cantidad_productos = detalle.Rows.Count;

            try
            {
                PrintDialog printDialog = new PrintDialog();
                printDialog.UseEXDialog = true;
                printDialog.AllowPrintToFile = false;
                printDialog.AllowCurrentPage = false;
                printDialog.AllowSelection = false;
                // Only the page-range option is enabled; PrintPage filters pages by FromPage and
                // ToPage alone.
                printDialog.AllowSomePages = true;
                printDialog.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDialog.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                printDialog.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                printDialog.PrinterSettings.FromPage = 1;
                printDialog.PrinterSettings.ToPage = TotalHojas();
                printDialog.PrinterSettings.MinimumPage = 1;
                printDialog.PrinterSettings.MaximumPage = TotalHojas();

                DialogResult confirmPrint = printDialog.ShowDialog();
                if (confirmPrint == DialogResult.OK)
                {
                    // The chosen range is copied into pgSettings because PrintPage reads it from
                    // there; without this, PrintPage would use whatever range pgSettings held
                    // before.
                    pgSettings.PrinterSettings.FromPage = printDialog.PrinterSettings.FromPage;
                    pgSettings.PrinterSettings.ToPage = printDialog.PrinterSettings.ToPage;
                    pgSettings.PrinterSettings.PrinterName = printDialog.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = printDialog.PrinterSettings.DefaultPageSettings;
                    // If the chosen printer's paper is shorter than Letter, the Letter size is put
                    // back.
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                        printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    printDoc.PrinterSettings = printDialog.PrinterSettings;
                    printDoc.DocumentName = "Totalizado de Guías de Despacho";
                    printDoc.Print();
                }
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Draws one page per call: the header, the product table for this page's row slice, and a
        /// footer with page number and totals. It then sets HasMorePages.
        /// </summary>
        void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Skipped pages before FromPage are not drawn, but their kilos are still added, so the
            // running total on the first printed page includes them; e.g. FromPage 3 adds pages 1
            // and 2 and leaves nro_hoja at 3.
            while (nro_hoja < pgSettings.PrinterSettings.FromPage) { totalAcumulado += TotalKilosHoja(nro_hoja); nro_hoja++; }

            // Draws only while nro_hoja lies within FromPage..ToPage; otherwise HasMorePages keeps
            // its default false and the job ends.
            if (!(nro_hoja < pgSettings.PrinterSettings.FromPage | nro_hoja > pgSettings.PrinterSettings.ToPage))
            {
                S_PrinterBounds bounds = new S_PrinterBounds(e);
                int x = bounds.HardMarginLeft;
                int y = bounds.HardMarginTop;
                int ancho = x + 700;
                int alto = e.MarginBounds.Bottom;
                // The table starts 62 units minus the hard left margin across and is 700 wide; y
                // ends at exactly 30 after the subtract-then-add pair.
                x = 62 - bounds.HardMarginLeft;
                ancho = x + 700;
                y = 30 - bounds.HardMarginTop;
                y = y + bounds.HardMarginTop;

                // Computed on every page (≈ 20.11 for 12 point); table rows and most vertical
                // steps use this height.
                altoLetra = (altoArial * fuente12.Size) + 2;

                PosicionY = y;     //Inicializar la posición Y;
                PosicionY += altoLetra;

                int PosicionH1 = x;
                int PosicionH2 = x + 320;
                int PosicionH3 = x + 420;
                Brush lapiz = Brushes.Black;
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;

                float ancho_imagen = 100F, alto_imagen;

                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                Image img = Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
                // alto_imagen is a scale factor that fits the logo into a 100 × 100 box while
                // keeping its proportions. A 512 × 256 image first gets 100/256, which would make
                // it 200 wide, so it switches to 100/512 and is drawn 100 × 50.
                alto_imagen = ancho_imagen / img.Height;
                if (img.Width * alto_imagen > ancho_imagen) alto_imagen = ancho_imagen / img.Width;
                e.Graphics.DrawImage(img, x, (int)PosicionY, img.Width * alto_imagen, img.Height * alto_imagen);

                PosicionY += altoLetra;

                var Area1 = new Rectangle(x, (int)PosicionY, ancho - x, ((int)altoLetra) * 2);
                // The StringFormat centres text on the given point, so passing Area1's horizontal
                // midpoint centres the title across the table width.
                e.Graphics.DrawString("Totalizado de Guias de Despacho", fuente18B, Brushes.Black, Area1.Left + (Area1.Right - Area1.Left) / 2, PosicionY, format); PosicionY += (altoLetra * 2);
                PosicionY += altoLetra;

                e.Graphics.DrawString("Cliente: " + new S_Convertir().ToCapital(resumen[0].ToString()), fuente14B, lapiz, PosicionH1, PosicionY); PosicionY += altoArial * fuente14B.Size;
                // A space is added after each comma so the guide list can wrap inside a box three
                // bold 12-point lines tall; text beyond that box is clipped.
                e.Graphics.DrawString("Guías de Despacho N°: " + new S_Convertir().ToCapital(resumen[1].ToString().Replace(",",", ")), fuente12B, lapiz, getRectangleF(PosicionH1, PosicionY, (ancho - x), (altoArial * fuente12B.Size * 3) + 4)); PosicionY += (altoArial * fuente12B.Size * 3) + 4;


                // Column left edges: Producto at x, Tamaño 400 to the right, then Cantidad and
                // Total 80 apart each.
                int Producto = x;
                int Tamaño = x + 400;
                int Cantidad = Tamaño + 80;
                int Total = Cantidad + 80;

                // Row slice for this page, inclusive at both ends: page 1 covers indexes 0 to 37,
                // and page n > 1 covers 37·(n−1)+1 to 37·n, e.g. page 2 is 38 to 74.
                // TotalKilosHoja repeats this formula, so the two must change together.
                int inicio;
                if (nro_hoja == 1) inicio = 0;
                else inicio = (maxProductosHoja * (nro_hoja - 1)) + 1;
                int termino = maxProductosHoja * nro_hoja;

                // Counts the rows in the slice so the table border can be sized before any row is
                // drawn.
                int lineas = 0;
                foreach (DataRow row in detalle.Rows)
                    if (detalle.Rows.IndexOf(row) >= inicio & detalle.Rows.IndexOf(row) <= termino) lineas++;

                // Border height is the row count plus two row heights for the two-line header.
                var recDetalle = new Rectangle(x, (int)PosicionY, ancho - x, (int)(altoLetra * (lineas + 2)));
                e.Graphics.DrawRectangle(Pens.Black, recDetalle);

                PosicionY = recDetalle.Top;
                e.Graphics.DrawString("Producto", fuente12B, lapiz, (float)Producto, PosicionY);
                e.Graphics.DrawString("Tamaño", fuente12B, lapiz, Tamaño, PosicionY);
                e.Graphics.DrawString("Cantidad\nBolsas", fuente12B, lapiz, Cantidad, PosicionY);
                e.Graphics.DrawString("Total Kilos", fuente12B, lapiz, Total, PosicionY);

                // Moves past the two-line header ("Cantidad" over "Bolsas") before drawing the
                // header separator.
                PosicionY += altoLetra * 2;
                e.Graphics.DrawLine(Pens.Black, recDetalle.Left, PosicionY, recDetalle.Right, PosicionY);
                e.Graphics.DrawLine(Pens.Black, Producto, recDetalle.Top, Producto, recDetalle.Bottom);
                e.Graphics.DrawLine(Pens.Black, Tamaño, recDetalle.Top, Tamaño, recDetalle.Bottom);
                e.Graphics.DrawLine(Pens.Black, Cantidad, recDetalle.Top, Cantidad, recDetalle.Bottom);
                e.Graphics.DrawLine(Pens.Black, Total, recDetalle.Top, Total, recDetalle.Bottom);

                decimal totalKilos = 0;
                foreach (DataRow row in detalle.Rows)
                {

                    if (detalle.Rows.IndexOf(row) >= inicio & detalle.Rows.IndexOf(row) <= termino)
                    {
                        // The product name is drawn in 10 point inside a 400-wide box, so a long
                        // name is cut at the Tamaño column instead of overlapping it.
                        e.Graphics.DrawString(row["Producto"].ToString(), fuente10, lapiz, getRectangleF(Producto, PosicionY, 400, altoLetra)); 
                        e.Graphics.DrawString(row["Tamaño"].ToString() + " " + row["Medida"].ToString(), fuente12, lapiz, (float)Tamaño, PosicionY);
                        e.Graphics.DrawString(row["Cantidad"].ToString(), fuente12, lapiz, (float)Cantidad, PosicionY);
                        e.Graphics.DrawString(row["Total"].ToString(), fuente12, lapiz, (float)Total, PosicionY);
                        e.Graphics.DrawLine(Pens.Black, recDetalle.Left, PosicionY, recDetalle.Right, PosicionY);
                        // Total is stored as text and parsed as a decimal with the current
                        // culture; text that does not parse throws a FormatException.
                        totalKilos += decimal.Parse(row["Total"].ToString());
                        PosicionY += altoLetra;
                    }

                }

                PosicionY += altoLetra;

                // Added after the page's rows, so the footer's running total includes this page.
                totalAcumulado += totalKilos;
                e.Graphics.DrawString("Fecha del informe: " + DateTime.Now.ToString(), fuente8, lapiz, (float)PosicionH1, PosicionY);
                // Both totals are rounded to whole kilos with halves away from zero (12.5 becomes
                // 13) before formatting.
                e.Graphics.DrawString("Total kilos hoja | acumulado: " + new S_Convertir().ToMoneda(decimal.Round(totalKilos, 0, MidpointRounding.AwayFromZero).ToString())
                    + " | " + new S_Convertir().ToMoneda(decimal.Round(totalAcumulado, 0, MidpointRounding.AwayFromZero).ToString()), fuente12, lapiz, (float)Tamaño, PosicionY);
                PosicionY += altoArial * fuente8.Size;
                e.Graphics.DrawString("Página: " + nro_hoja.ToString(), fuente8, lapiz, (float)PosicionH1, PosicionY);

                //Más páginas?
                if (nro_hoja < cantidad_productos / (float)maxProductosHoja)
                {
                    // Another page follows while nro_hoja is below rows / 37 as a float, matching
                    // TotalHojas: with 80 rows, pages 1 and 2 continue and page 3 stops.
                    // HasMorePages is set only when the next page is still within ToPage.
                    nro_hoja += 1;
                    if (!(nro_hoja > pgSettings.PrinterSettings.ToPage)) e.HasMorePages = true;
                } else e.HasMorePages = false;

            } //If paginación
        }

        /// <summary>
        /// Sums Total over the same inclusive row slice that PrintPage draws for page hoja;
        /// PrintPage uses it only for pages skipped before FromPage.
        /// </summary>
        private decimal TotalKilosHoja(int hoja)
        {
            int inicio;
            if (hoja == 1) inicio = 0;
            else inicio = (maxProductosHoja * (hoja - 1)) + 1;
            int termino = maxProductosHoja * hoja;
            decimal total = 0;
            foreach (DataRow row in detalle.Rows)
                if (detalle.Rows.IndexOf(row) >= inicio & detalle.Rows.IndexOf(row) <= termino) total += decimal.Parse(row["Total"].ToString());
            return total;
        }

        RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }

        //Methods
        internal DataTable getDTDetalleProductos()
        {
            // Builds an empty table with exactly the column names PrintPage reads. Columns added
            // by name alone are string-typed, so Total arrives as text and is parsed when printed.
            DataTable detalleProductos = new DataTable();
            detalleProductos.Columns.Add("Producto");
            detalleProductos.Columns.Add("Tamaño");
            detalleProductos.Columns.Add("Medida");
            detalleProductos.Columns.Add("Cantidad");
            detalleProductos.Columns.Add("Total");
            return detalleProductos;
        }
    }
}
