/*
 * Prints one preparation sheet per product row on letter paper with zero margins, either in a
 * non-modal preview or through a print dialog. Preliminar and Imprimir store the product and
 * recipe tables in fields and set the page range in pgSettings. The PrintDocument events then read
 * that shared state: BeginPrint resets the sheet counter, and PrintPage draws the sheet for row
 * nro_hoja - 1 and moves the counter on. Each sheet matches its product row to recipe rows by
 * product code, equipment code and kilos text. It draws header data, an ingredient table, premix
 * totals, instructions, signature lines and a blank packing grid. getDTProductos and getDTReceta
 * build empty tables with the columns the drawing code reads.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Obj_Produccion;
using Util;
using System.Data;

namespace Produccion {
    ///<summary>
    /// Clase encargada de dibujar las hojas de Preparacion del Turno
    ///</summary>
    public class P_InfoPreparacion {
        /// <summary>
        /// Running vertical cursor for the page being drawn. It is reset at the top of each
        /// PrintPage call and only grows while the sheet is laid out, except where a section is
        /// jumped to a fixed position.
        /// </summary>
        private float PosicionY;
        /// <summary>
        /// Height of one text line, recomputed on every page as altoArial * 10 + 2, which is about
        /// 17.09 units for the 10 pt font.
        /// </summary>
        private float altoLetra;
        /// <summary>
        /// The single document whose events do all the drawing; the preview and the print dialog
        /// both drive this instance.
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// 850 x 1100 in hundredths of an inch is 8.5 x 11 inches; the height is also the threshold
        /// Imprimir uses to reject shorter paper.
        /// </summary>
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        /// <summary>
        /// Holds the paper, zero margins and the page range that PrintPage reads; Imprimir copies
        /// the dialog's range into it before printing.
        /// </summary>
        private PageSettings pgSettings = new PageSettings();
        private Font fuente6 = new Font("Arial", 6, FontStyle.Regular);
        private Font fuente7 = new Font("Arial", 7, FontStyle.Regular);
        private Font fuente8 = new Font("Arial", 8, FontStyle.Regular);
        private Font fuente8B = new Font("Arial", 8, FontStyle.Bold);
        private Font fuente9 = new Font("Arial", 9, FontStyle.Regular);
        private Font fuente9B = new Font("Arial", 9, FontStyle.Bold);
        private Font fuente10 = new Font("Arial", 10, FontStyle.Regular);
        private Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        private Font fuente12 = new Font("Arial", 12, FontStyle.Regular);
        private Font fuente12B = new Font("Arial", 12, FontStyle.Bold);
        private Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        private Font fuente18B = new Font("Arial", 18, FontStyle.Bold);
        /// <summary>
        /// Factor multiplied by a font's point size to get a line height in page units, for example
        /// 14 * 1.509114 ≈ 21.13 for fuente14B.
        /// </summary>
        private readonly float altoArial = 1.509114f;
        /// <summary>
        /// Product rows, one per printed sheet; sheet n reads row n - 1. Set by Preliminar or
        /// Imprimir before any page event runs.
        /// </summary>
        private DataTable productos;
        /// <summary>
        /// Ingredient rows for all products; each sheet filters them by product code, equipment
        /// code and kilos text.
        /// </summary>
        private DataTable recetas;
        /// <summary>
        /// Number of product rows, used as the last page number; with zero rows nro_hoja starts
        /// above ToPage, so nothing is drawn and no further page is requested.
        /// </summary>
        private int cantidad_registros;
        /// <summary>
        /// One-based number of the sheet being drawn; it indexes productos as nro_hoja - 1.
        /// </summary>
        private int nro_hoja;

        /// <summary>
        /// Wires the print events and fixes letter paper with all margins at zero, so drawing
        /// coordinates are measured from the physical page edge.
        /// </summary>
        public P_InfoPreparacion() {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            // RawKind marks the custom-named size as the standard Letter kind so drivers recognise
            // it.
            papel.RawKind = (int)PaperKind.Letter;
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Runs before the first page of each preview render or print job, so every pass starts
        /// again from sheet 1.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e) {
            nro_hoja = 1;
        }

        /// <summary>
        /// Shows a non-modal preview of every sheet owned by win; the preview renders pages through
        /// the same BeginPrint and PrintPage handlers as real printing.
        /// </summary>
        public void Preliminar(DataTable productos, DataTable recetas, IWin32Window win) {
            this.productos = productos;
            this.recetas = recetas;
            cantidad_registros = productos.Rows.Count;
            // Preview always covers the full range, 1 to the number of product rows, because
            // PrintPage reads its limits from pgSettings.
            pgSettings.PrinterSettings.FromPage = 1;
            pgSettings.PrinterSettings.ToPage = cantidad_registros;
            try {
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog preview = new PrintPreviewDialog();
                preview.ClientSize = new Size(800, 600);
                preview.ShowIcon = false;
                preview.MainMenuStrip = null;
                preview.Document = printDoc;
                // Show is non-modal, so this returns while the preview stays open and later
                // re-renders still read the productos and recetas fields.
                preview.Show(win);
            } catch {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lets the user choose a printer and page range, then prints. Page numbers map one to one
        /// to product rows, so the allowed range is 1 to the row count.
        /// </summary>
        public void Imprimir(DataTable productos, DataTable recetas) {
            this.productos = productos;
            this.recetas = recetas;
            cantidad_registros = productos.Rows.Count;
            PrintDialog print = new PrintDialog();
            print.UseEXDialog = true;
            print.AllowPrintToFile = false;
            print.AllowCurrentPage = false;
            print.AllowSelection = false;
            print.AllowSomePages = true;
            // Seeds the dialog with the letter paper, orientation and zero margins configured in
            // the constructor.
            print.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
            print.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
            print.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;

            print.PrinterSettings.FromPage = 1;
            print.PrinterSettings.ToPage = cantidad_registros;
            print.PrinterSettings.MinimumPage = 1;
            print.PrinterSettings.MaximumPage = cantidad_registros;

            DialogResult result = print.ShowDialog();
            if (result == DialogResult.OK) {
                // PrintPage reads the range from pgSettings, not from printDoc, so the chosen
                // range must be copied here before Print is called.
                pgSettings.PrinterSettings.FromPage = print.PrinterSettings.FromPage;
                pgSettings.PrinterSettings.ToPage = print.PrinterSettings.ToPage;
                pgSettings.PrinterSettings.PrinterName = print.PrinterSettings.PrinterName;

                printDoc.DefaultPageSettings = print.PrinterSettings.DefaultPageSettings;
                // If the selected printer's default paper is shorter than 1100 hundredths of an
                // inch, the letter size is put back, since the layout is placed from the page
                // bottom.
                if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height) printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings = print.PrinterSettings;
                // The job name uses the production date of the first product row, so this path
                // needs at least one row.
                printDoc.DocumentName = "Informe de Preparación " + DateTime.Parse(productos.Rows[0]["Fecha Producción"].ToString()).ToShortDateString();
                printDoc.Print();
            }
        }

        /// <summary>
        /// Draws one sheet per call and tells the print system whether another follows. Example
        /// with 5 rows and range 2 to 3: the counter starts at 1 and is raised to 2, row 1 is
        /// drawn, the counter becomes 3 and HasMorePages is set. Row 2 is then drawn, the counter
        /// becomes 4, which is past ToPage, so HasMorePages stays false.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e) {
            // Skips the counter forward to the first requested page without drawing the earlier
            // sheets.
            while (nro_hoja < pgSettings.PrinterSettings.FromPage) {
                nro_hoja++;
            }
            if (nro_hoja >= pgSettings.PrinterSettings.FromPage && nro_hoja <= pgSettings.PrinterSettings.ToPage) {
                // Left edge of the content, 80 units in from the page plus one; with
                // PageBounds.Left at 0 this is 81.
                int PosicionH = 80 - e.PageBounds.Left + 1;
                int PosicionV = 30 - e.PageBounds.Top + 1;
                // Usable right edge, capped at 770 so a wide page keeps the same layout width.
                int Ancho = e.PageBounds.Right - e.PageBounds.Left - 4;
                // Bottom of the page; the signature lines, packing grid and report date are placed
                // up from this value.
                int Alto = e.PageBounds.Bottom;
                if (Ancho > 770) Ancho = 770;
                altoLetra = (altoArial * (fuente10.Size)) + 2;
                PosicionY = PosicionV;

                PosicionY += altoLetra;
                // Header label and value columns at x = 81, 161, 351, 491, 571 and 701 when
                // PosicionH is 81; columns 4 and 5 both count from column 3.
                int InicioColumna1 = PosicionH;
                int InicioColumna2 = InicioColumna1 + 80;
                int InicioColumna3 = InicioColumna1 + 270;
                int InicioColumna4 = InicioColumna3 + 140;
                int InicioColumna5 = InicioColumna3 + 220;
                int InicioColumna6 = InicioColumna5 + 130;
                
                Brush brush1 = Brushes.Black;
                StringFormat ver = new StringFormat();
                ver.Alignment = StringAlignment.Center;

                //Obtengo cantidad de insumos
                int cantidad_insumos = 0;
                decimal cantidad_bolsas = new decimal();
                // Counts recipe rows matching this product on all three keys; the count sizes the
                // ingredient box. The comparisons are on text, so "100" and "100.00" do not match.
                foreach (DataRow receta in recetas.Rows) {
                    if (receta["Código Producto"].ToString().Equals(productos.Rows[nro_hoja - 1]["Código Producto"].ToString()) & 
                        receta["Código Equipo"].ToString().Equals(productos.Rows[nro_hoja - 1]["Código Equipo"].ToString()) & 
                        receta["Kilos a producir"].ToString().Equals(productos.Rows[nro_hoja - 1]["Kilos a producir"].ToString())) {
                        cantidad_insumos++;
                        // Bag count is the Total Equipo of the last matching row whose format code
                        // also matches; it stays 0 if none does.
                        if (receta["Código Formato"].ToString().Equals(productos.Rows[nro_hoja - 1]["Código Formato"].ToString())) cantidad_bolsas = decimal.Parse(receta["Total Equipo"].ToString());
                    }
                }

                float m_with = 100f;

                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                Image resizedImage = Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
                // Scales the logo to fit a 100 x 100 box. For a 400 x 200 image, height scaling
                // gives 0.5, which makes it 200 wide, so width scaling of 0.25 wins and it is
                // drawn 100 x 50.
                float scale = m_with / resizedImage.Height;
                if (resizedImage.Width * scale > m_with) scale = m_with / (float)resizedImage.Width;
                e.Graphics.DrawImage(resizedImage, PosicionH + 0, (int)PosicionY, resizedImage.Width * scale, resizedImage.Height * scale);

                PosicionY += altoLetra;

                // Box spanning the content width; the title is centred at Left + (Right - Left) /
                // 2, which is 81 + 689 / 2 = 425 with integer division.
                Rectangle dRect = new Rectangle(PosicionH, (int)PosicionY, (Ancho - PosicionH), (int)altoLetra * 2);
                e.Graphics.DrawString("Informe de Preparación", fuente18B, Brushes.Black, dRect.Left + ((dRect.Right - dRect.Left) / 2), PosicionY, ver);
                PosicionY += (altoLetra * 1.5f);
                e.Graphics.DrawString(productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString(), fuente18B, Brushes.Black, dRect.Left + ((dRect.Right - dRect.Left) / 2), PosicionY, ver);
                PosicionY += (altoLetra * 1.5f);
                PosicionY += altoLetra;
                e.Graphics.DrawString("Producto: " + new S_Convertir().ToCapital(productos.Rows[nro_hoja - 1]["Producto"].ToString()), fuente14B, brush1, InicioColumna1, PosicionY);
                // Moves down by one 14 pt line plus one normal line, leaving a gap after the large
                // product name.
                PosicionY += (altoArial * (fuente14B.Size) + altoLetra);

                e.Graphics.DrawString("Equipo: ", fuente10, brush1, InicioColumna1, PosicionY);
                e.Graphics.DrawString(productos.Rows[nro_hoja - 1]["Equipo"].ToString(), fuente10, brush1, getRectangleF(InicioColumna2, PosicionY, InicioColumna3 - InicioColumna2, altoLetra));

                e.Graphics.DrawString("Fecha de Producción: ", fuente10, brush1, InicioColumna3, PosicionY);
                e.Graphics.DrawString(DateTime.Parse(productos.Rows[nro_hoja - 1]["Fecha Producción"].ToString()).ToShortDateString(), fuente10, brush1, InicioColumna4, PosicionY);

                e.Graphics.DrawString("Velocidad Agitación: ", fuente10, brush1, InicioColumna5, PosicionY);
                e.Graphics.DrawString(productos.Rows[nro_hoja - 1]["Velocidad Agitación"].ToString(), fuente10, brush1, InicioColumna6, PosicionY);

                PosicionY += altoLetra;
                e.Graphics.DrawString("Tiempo: ", fuente10, brush1, InicioColumna1, PosicionY);
                e.Graphics.DrawString(productos.Rows[nro_hoja - 1]["Tiempo Cocción"].ToString() + " min.", fuente10, brush1, InicioColumna2, PosicionY);

                e.Graphics.DrawString("Temperatura: ", fuente10, brush1, InicioColumna3, PosicionY);
                e.Graphics.DrawString(productos.Rows[nro_hoja - 1]["Temperatura Cocción"].ToString() + "°C", fuente10, brush1, InicioColumna4, PosicionY);

                e.Graphics.DrawString("Humedad: ", fuente10, brush1, InicioColumna5, PosicionY);
                e.Graphics.DrawString(productos.Rows[nro_hoja - 1]["Humedad Cocción"].ToString() + "%", fuente10, brush1, InicioColumna6, PosicionY);

                PosicionY += altoLetra;
                // TurboJet, Horno and Otro sheets are bag based and show format and bag count.
                // Every other equipment type shows total kilos, batch count and kilos per batch.
                if (productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("TurboJet") ||
                    productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("Horno") ||
                    productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("Otro")) {
                    e.Graphics.DrawString("Formato: ", fuente10, brush1, InicioColumna1, PosicionY);
                    e.Graphics.DrawString(productos.Rows[nro_hoja - 1]["Tamaño"].ToString() + " " + productos.Rows[nro_hoja - 1]["Medida"].ToString(), fuente10, brush1, InicioColumna2, PosicionY);

                    e.Graphics.DrawString("Cantidad de Bolsas: ", fuente10, brush1, InicioColumna3, PosicionY);
                    e.Graphics.DrawString(decimal.Round(cantidad_bolsas, 0).ToString(), fuente10, brush1, InicioColumna4, PosicionY);
                }else {
                    e.Graphics.DrawString("Total Kilos: ", fuente10, brush1, InicioColumna1, PosicionY);
                    e.Graphics.DrawString(decimal.Round(decimal.Parse(productos.Rows[nro_hoja - 1]["Kilos a producir"].ToString()), 0).ToString(), fuente10, brush1, InicioColumna2, PosicionY);

                    e.Graphics.DrawString("Batchs: ", fuente10B, brush1, InicioColumna3, PosicionY);
                    e.Graphics.DrawString(decimal.Round(decimal.Parse(productos.Rows[nro_hoja - 1]["Total Batchs"].ToString()), 0).ToString(), fuente10B, brush1, InicioColumna4, PosicionY);

                    e.Graphics.DrawString("Kg x Batch: ", fuente10, brush1, InicioColumna5, PosicionY);
                    // Kilos per batch is total kilos over batches rounded to one decimal, for
                    // example 500 / 4 = 125.0 Kg.
                    e.Graphics.DrawString(decimal.Round(decimal.Parse(productos.Rows[nro_hoja - 1]["Kilos a producir"].ToString()) / decimal.Parse(productos.Rows[nro_hoja - 1]["Total Batchs"].ToString()), 1).ToString() + " Kg.", fuente10, brush1, InicioColumna6, PosicionY);
                }
                // The consistometer line appears for every type except TurboJet and Horno, so Otro
                // sheets get both the bag fields and this line.
                if (!productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("TurboJet") && !productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("Horno")) {
                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Medición de consistómetro a " + productos.Rows[nro_hoja - 1]["Temperatura Consistómetro"].ToString() + "°C por " +
                        productos.Rows[nro_hoja - 1]["Tiempo Consistómetro"].ToString() + " segundos con distancia de " + productos.Rows[nro_hoja - 1]["Distancia Consistómetro"].ToString() +
                        " cm y margen de error de +/- " + productos.Rows[nro_hoja - 1]["Margen Consistómetro"].ToString() + " cm", fuente10, brush1, InicioColumna1, PosicionY);
                }
                PosicionY += (altoLetra * 2f);

                // Ingredient table columns at x = 81, 111, 141, 391, 451, 481, 541 and 591 when
                // PosicionH is 81.
                int c1 = PosicionH;
                int c2 = c1 + 30;
                int c3 = c2 + 30;
                int c4 = c3 + 250;
                int c5 = c4 + 60;
                int c6 = c5 + 30;
                int c7 = c6 + 60;
                int c8 = c7 + 50;

                decimal total_cantidad_premix = 0;
                decimal total_total_premix = 0;

                e.Graphics.DrawString("Receta: ", fuente14B, brush1, PosicionH, PosicionY);
                PosicionY += (altoArial * (fuente14B.Size));
                // Box height is two lines for the two-line header plus one line per matching
                // ingredient counted earlier.
                Rectangle bRect = new Rectangle(PosicionH, (int)PosicionY, (Ancho - PosicionH), (int)(altoLetra * (cantidad_insumos + 2)));
                e.Graphics.DrawRectangle(Pens.Black, bRect);
                // Puts the cursor back to the box top so the header starts inside the border
                // instead of below the title spacing.
                PosicionY = bRect.Top;
                e.Graphics.DrawString("Or\nden", fuente8B, brush1, c1, PosicionY);
                e.Graphics.DrawString("Tiem\npo", fuente8B, brush1, c2, PosicionY);
                e.Graphics.DrawString("Insumo", fuente8B, brush1, c3, PosicionY);

                // The quantity header says per bag or per batch using the same three-type rule as
                // the header block.
                if (productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("TurboJet") ||
                    productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("Horno") ||
                    productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("Otro")) e.Graphics.DrawString("Cantidad\nx bolsa", fuente8B, brush1, c4, PosicionY);
                else e.Graphics.DrawString("Cantidad\nx batch", fuente8B, brush1, c4, PosicionY);
                e.Graphics.DrawString("Uni\ndad", fuente8B, brush1, c5, PosicionY);
                if (productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("TurboJet") ||
                    productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("Horno") ||
                    productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("Otro")) e.Graphics.DrawString("Total " + decimal.Round(cantidad_bolsas, 0) + "\nbolsas", fuente8B, brush1, c6, PosicionY);
                else e.Graphics.DrawString("Total " + decimal.Round(decimal.Parse(productos.Rows[nro_hoja - 1]["Total Batchs"].ToString()), 0) + "\nbatchs", fuente8B, brush1, c6, PosicionY);
                e.Graphics.DrawString("Código\nInterno", fuente8B, brush1, c7, PosicionY);
                e.Graphics.DrawString("Observación", fuente8B, brush1, c8, PosicionY);
                PosicionY += altoLetra * 2;
                e.Graphics.DrawLine(Pens.Black, c1, bRect.Top, c1, bRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, c2, bRect.Top, c2, bRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, c3, bRect.Top, c3, bRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, c4, bRect.Top, c4, bRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, c5, bRect.Top, c5, bRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, c6, bRect.Top, c6, bRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, c7, bRect.Top, c7, bRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, c8, bRect.Top, c8, bRect.Bottom);
                // A separator is drawn at the cursor for every recipe row. Only matching rows move
                // the cursor, so rows for other products redraw over the same line.
                foreach (DataRow receta in recetas.Rows) {
                    e.Graphics.DrawLine(Pens.Black, bRect.Left, PosicionY, bRect.Right, PosicionY);
                    // Same three-key match as the counting loop, so the rows drawn here are
                    // exactly the ones the box was sized for.
                    if (receta["Código Producto"].ToString().Equals(productos.Rows[nro_hoja - 1]["Código Producto"].ToString()) &&
                        receta["Código Equipo"].ToString().Equals(productos.Rows[nro_hoja - 1]["Código Equipo"].ToString()) &&
                        receta["Kilos a producir"].ToString().Equals(productos.Rows[nro_hoja - 1]["Kilos a producir"].ToString())) {
                        bool premix = false;
                        // A premix value that does not parse as a boolean leaves the flag false,
                        // and the row shows its position number instead of PMX.
                        bool.TryParse(receta["Premix"].ToString(), out premix);
                        if (premix) {
                            e.Graphics.DrawString("PMX", fuente8, brush1, getRectangleF(c1, PosicionY, c2 - c1, altoLetra), ver);
                        } else {
                            e.Graphics.DrawString(receta["Posición Insumo"].ToString(), fuente10, brush1, getRectangleF(c1, PosicionY, c2 - c1, altoLetra), ver);
                        }
                        e.Graphics.DrawString(receta["Tiempo Incorporación"].ToString(), fuente10, brush1, getRectangleF(c2, PosicionY, c3 - c2, altoLetra), ver);
                        e.Graphics.DrawString(receta["Insumo"].ToString(), fuente9, brush1, getRectangleF(c3, PosicionY, c4 - c3, altoLetra));
                        e.Graphics.DrawString(receta["Medida"].ToString(), fuente9, brush1, c5, PosicionY);
                        decimal kilos_a_producir = new decimal();
                        decimal.TryParse(receta["Kilos a producir"].ToString(), out kilos_a_producir);
                        // Per-bag amounts apply only when the format code matches and the type is
                        // TurboJet or Horno; Otro rows and rows with other formats use the
                        // per-batch branch.
                        if (receta["Código Formato"].ToString().Equals(productos.Rows[nro_hoja - 1]["Código Formato"].ToString()) &&
                            (productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("TurboJet") || productos.Rows[nro_hoja - 1]["Tipo Equipo"].ToString().Equals("Horno"))) {
                            decimal cantidad_por_bolsa = decimal.Round(decimal.Parse(receta["Cantidad Insumo"].ToString()), 2);
                            e.Graphics.DrawString(cantidad_por_bolsa.ToString(), fuente9, brush1, c4, PosicionY);
                            if (premix) total_cantidad_premix += cantidad_por_bolsa;
                            // Gr totals are shown in Kg and Cc totals in Lt. Any other unit is
                            // labelled Un, but it is still divided by 1000.
                            string medida = "Un";
                            if (receta["Medida"].ToString().Equals("Gr")) medida = "Kg";
                            else if (receta["Medida"].ToString().Equals("Cc")) medida = "Lt";
                            // The total rounds the per-bag amount to a whole number before
                            // multiplying. For example 12.5 Gr becomes 13, and with 200 bags 13 *
                            // 200 / 1000 = 2.6 Kg, while the per-bag column shows 12.50.
                            decimal total_receta = cantidad_bolsas * decimal.Round(decimal.Parse(receta["Cantidad Insumo"].ToString()), 0, MidpointRounding.AwayFromZero) / 1000;
                            e.Graphics.DrawString(decimal.Round(total_receta, 2, MidpointRounding.AwayFromZero).ToString() + " " + medida, fuente9, brush1, c6, PosicionY);
                            if (premix) total_total_premix += total_receta;
                        } else {
                            decimal cantidad_por_batch = new decimal();
                            decimal total_receta = new decimal();
                            // Gram and cc amounts show one decimal per batch and a whole total,
                            // using the default banker's rounding for the total. Other units show
                            // the per-batch amount unrounded and the total to one decimal.
                            if (receta["Medida"].ToString() == "Gr" || receta["Medida"].ToString() == "Cc") {
                                cantidad_por_batch = decimal.Round(decimal.Parse(receta["Cantidad Insumo"].ToString()), 1, MidpointRounding.AwayFromZero);
                                e.Graphics.DrawString(cantidad_por_batch.ToString(), fuente9, brush1, c4, PosicionY);
                                total_receta = decimal.Round(decimal.Parse(receta["Total Equipo"].ToString()), 0);
                                e.Graphics.DrawString(total_receta.ToString(), fuente9, brush1, c6, PosicionY);
                            } else {
                                cantidad_por_batch = decimal.Parse(receta["Cantidad Insumo"].ToString());
                                e.Graphics.DrawString(cantidad_por_batch.ToString(), fuente9, brush1, c4, PosicionY);
                                total_receta = decimal.Round(decimal.Parse(receta["Total Equipo"].ToString()), 1);
                                e.Graphics.DrawString(total_receta.ToString(), fuente9, brush1, c6, PosicionY);
                            }
                            // Premix rows add their shown per-batch and total values to the
                            // running premix sums.
                            if (premix) {
                                total_cantidad_premix += cantidad_por_batch;
                                total_total_premix += total_receta;
                            }
                        }
                        e.Graphics.DrawString(receta["Observación"].ToString(), fuente6, brush1, getRectangleF(c8, PosicionY, Ancho - c8, altoLetra));
                        PosicionY += altoLetra;
                    }
                }
                // The premix summary row appears only when the summed premix quantity is non-zero.
                // Its box spans columns c1 to c7, and the amount is always labelled Gr and the
                // total Kg.
                if (total_cantidad_premix != 0) {
                    PosicionY += altoLetra;
                    Rectangle cRect = new Rectangle(InicioColumna1, (int)PosicionY, (c7 - c1), (int)(altoLetra));
                    e.Graphics.DrawRectangle(Pens.Black, cRect);
                    e.Graphics.DrawLine(Pens.Black, c3, cRect.Top, c3, cRect.Bottom);
                    e.Graphics.DrawLine(Pens.Black, c4, cRect.Top, c4, cRect.Bottom);
                    e.Graphics.DrawLine(Pens.Black, c5, cRect.Top, c5, cRect.Bottom);
                    e.Graphics.DrawLine(Pens.Black, c6, cRect.Top, c6, cRect.Bottom);
                    e.Graphics.DrawString("PMX", fuente9, brush1, c1, PosicionY);
                    e.Graphics.DrawString("Premix de condimentos", fuente9, brush1, c3, PosicionY);
                    e.Graphics.DrawString(total_cantidad_premix.ToString(), fuente9, brush1, c4, PosicionY);
                    e.Graphics.DrawString("Gr", fuente9, brush1, c5, PosicionY);
                    e.Graphics.DrawString(total_total_premix.ToString() + " Kg", fuente9, brush1, c6, PosicionY);
                    PosicionY += altoLetra;
                }
                PosicionY += altoLetra;
                // The instructions wrap inside a rectangle that ends five lines above the page
                // bottom; text beyond that is clipped.
                if (productos.Rows[nro_hoja - 1]["Instrucciones Receta"].ToString() != string.Empty) {
                    e.Graphics.DrawString("Instrucciones: ", fuente14B, brush1, PosicionH, PosicionY);
                    PosicionY += (altoArial * (fuente14B.Size));
                    e.Graphics.DrawString(productos.Rows[nro_hoja - 1]["Instrucciones Receta"].ToString(), fuente10, brush1, getRectangleF(InicioColumna1, PosicionY, Ancho - InicioColumna1, Alto - altoLetra * 5 - PosicionY));
                }
                // The signature lines sit at a fixed height of 15 lines above the bottom, about y
                // = 843.6 on an 1100-unit page, whatever the height of the table above.
                PosicionY = Alto - (altoLetra * 15);
                e.Graphics.DrawLine(Pens.Black, InicioColumna1, PosicionY, InicioColumna1 + 200, PosicionY);
                e.Graphics.DrawLine(Pens.Black, InicioColumna1 + 500, PosicionY, InicioColumna1 + 700, PosicionY);
                e.Graphics.DrawString("Mease and Place", fuente8, brush1, getRectangleF(InicioColumna1, PosicionY, 200, altoLetra), ver);
                e.Graphics.DrawString("Cocina", fuente8, brush1, getRectangleF(InicioColumna1 + 500, PosicionY, 200, altoLetra), ver);

                PosicionY += altoLetra * 4;
                int d1 = PosicionH;
                int d2 = d1 + 120;
                int d3 = d2 + 120;
                int d4 = d3 + 120;
                e.Graphics.DrawString("Formatos a envasar", fuente12B, brush1, PosicionH, PosicionY);
                PosicionY += altoLetra;
                // Empty packing grid four lines high: a header line and three blank rows for
                // handwritten entries, split into three 120-unit columns.
                Rectangle eRect = new Rectangle(d1, (int)PosicionY, (d4 - d1), (int)(altoLetra * 4));
                e.Graphics.DrawRectangle(Pens.Black, eRect);
                e.Graphics.DrawLine(Pens.Black, d1, eRect.Top, d1, eRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, d2, eRect.Top, d2, eRect.Bottom);
                e.Graphics.DrawLine(Pens.Black, d3, eRect.Top, d3, eRect.Bottom);
                e.Graphics.DrawString("Formato", fuente8, brush1, d1, PosicionY);
                e.Graphics.DrawString("Cantidad Bolsas", fuente8, brush1, d2, PosicionY);
                e.Graphics.DrawString("Obs.", fuente8, brush1, d3, PosicionY);
                PosicionY += altoLetra;

                e.Graphics.DrawLine(Pens.Black, eRect.Left, PosicionY, eRect.Right, PosicionY);
                PosicionY += altoLetra;
                e.Graphics.DrawLine(Pens.Black, eRect.Left, PosicionY, eRect.Right, PosicionY);

                PosicionY += altoLetra;
                e.Graphics.DrawLine(Pens.Black, eRect.Left, PosicionY, eRect.Right, PosicionY);
                // The print timestamp is placed four lines above the page bottom, so it does not
                // depend on the cursor.
                e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente8, brush1, InicioColumna1, Alto - altoLetra * 4);
                // Advances to the next sheet only while rows remain, and asks for another page
                // only if the new number is still within the requested range.
                if (nro_hoja < cantidad_registros) {
                    nro_hoja++;
                    if (nro_hoja <= pgSettings.PrinterSettings.ToPage) e.HasMorePages = true;
                } else e.HasMorePages = false;
            }
        }

        /// <summary>
        /// Builds a layout rectangle; DrawString calls given it wrap and clip their text to that
        /// area.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto) {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }

        /// <summary>
        /// Creates an empty product table whose column names are the ones PrintPage reads. Columns
        /// added by name are string typed, which is why the drawing code parses numbers and dates
        /// from text.
        /// </summary>
        internal DataTable getDTProductos() {
            DataTable productos = new DataTable();
            productos.Columns.Add("Código Equipo");
            productos.Columns.Add("Código Producto");
            productos.Columns.Add("Código Formato");
            productos.Columns.Add("Fecha Producción");
            productos.Columns.Add("Equipo");
            productos.Columns.Add("Tipo Equipo");
            productos.Columns.Add("Producto");
            productos.Columns.Add("Tamaño");
            productos.Columns.Add("Medida");
            productos.Columns.Add("Tiempo Cocción");
            productos.Columns.Add("Temperatura Cocción");
            productos.Columns.Add("Humedad Cocción");
            productos.Columns.Add("Velocidad Agitación");
            productos.Columns.Add("Kilos a producir");
            productos.Columns.Add("Kilos a envasar");
            productos.Columns.Add("Total Batchs");
            productos.Columns.Add("Instrucciones Receta");
            productos.Columns.Add("Temperatura Consistómetro");
            productos.Columns.Add("Tiempo Consistómetro");
            productos.Columns.Add("Distancia Consistómetro");
            productos.Columns.Add("Margen Consistómetro");
            return productos;
        }

        /// <summary>
        /// Creates an empty recipe table with the columns PrintPage matches and prints. Product
        /// code, equipment code and Kilos a producir are compared as text against the product row,
        /// so both tables must format them the same way.
        /// </summary>
        internal DataTable getDTReceta() {
            DataTable recetas = new DataTable();
            recetas.Columns.Add("Código Equipo");
            recetas.Columns.Add("Código Producto");
            recetas.Columns.Add("Código Formato");
            recetas.Columns.Add("Posición Insumo");
            recetas.Columns.Add("Insumo");
            recetas.Columns.Add("Cantidad Insumo");
            recetas.Columns.Add("Medida");
            recetas.Columns.Add("Total Equipo");
            recetas.Columns.Add("Tiempo Incorporación");
            recetas.Columns.Add("Observación");
            recetas.Columns.Add("Kilos a producir");
            recetas.Columns.Add("Premix");
            return recetas;
        }
    }
}
