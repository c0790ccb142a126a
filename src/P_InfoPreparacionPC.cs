/*
 * Prints a weekly report of composite-product preparation, one block per product and estimated
 * production date, listing its ingredients ("insumos") with quantity and a bag count. Imprimir
 * receives the detail table, reduces it into a per-product totals table and a de-duplicated recipe
 * table, and estimates the page count. It then shows the print dialog and starts the
 * PrintDocument. Each PrintPage call draws header blocks from the shared cursor contadorProductos,
 * and saltarHoja advances that same cursor for pages before the chosen start page. The counters
 * nro_hoja, total_hojas and contadorProductos live across handler calls, so pagination depends on
 * their order.
 */
using System;
using System.Linq;
using System.Data;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;

namespace Produccion
{
    /// <summary>
    /// Holds the print state between Imprimir and the PrintDocument event handlers, so one instance
    /// drives one report run.
    /// </summary>
    public class P_InfoPreparacionPC
    {
        PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Sizes are in hundredths of an inch, so 850 x 1100 is 8.5 x 11 in (letter); Imprimir also
        /// uses this height as the minimum accepted paper height.
        /// </summary>
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();

        Font fuente6 = new Font("Arial", 6);
        Font fuente6B = new Font("Arial", 6, FontStyle.Bold);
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
        Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        Font fuente16 = new Font("Arial", 16);
        Font fuente16B = new Font("Arial", 16, FontStyle.Bold);
        Font fuente18 = new Font("Arial", 18);
        Font fuente18B = new Font("Arial", 18, FontStyle.Bold);
        readonly float altoArial = 1.509114f; // este valor para la fuente 10
        float PosicionY, altoLetra;
        /// <summary>
        /// Used as a page budget in both the page-count estimate and the per-page break: each
        /// product block costs 6 lines plus one per recipe row.
        /// </summary>
        decimal lineas_por_hoja = 50;
        /// <summary>
        /// contadorProductos is the index of the next row of totalizadoPT to print; it only moves
        /// forward, through PrintPage and saltarHoja.
        /// </summary>
        int nro_hoja, total_hojas, contadorProductos;
        DataTable detallePC;
        Obj_Produccion.Obj_Produccion prod;

        /// <summary>
        /// One row per product code and production date, taken from the first detail row seen for
        /// that pair, with "Cantidad Producto" accumulated.
        /// </summary>
        DataTable totalizadoPT;
        /// <summary>
        /// One row per distinct product, subproduct and production date; these become the
        /// ingredient lines under each product block.
        /// </summary>
        DataTable recetaPT;

        /// <summary>
        /// Wires the page and begin-print handlers and sets portrait letter paper with zero
        /// margins, which Imprimir copies into the dialog's defaults.
        /// </summary>
        public P_InfoPreparacionPC()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            pgSettings.Landscape = false;
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;

            total_hojas = 0;
            contadorProductos = 0;

        }

        /// <summary>
        /// Runs before the first page, so page numbering restarts at 1 for each Print call.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
        }

        /// <summary>
        /// Must be called before printing, since both handlers read the tables and prod set here.
        /// </summary>
        internal void Imprimir(DataTable detallePC, Obj_Produccion.Obj_Produccion prod)
        {
            this.detallePC = detallePC;
            this.prod = prod;
            // Clone copies only the column schema, so both working tables start empty with the
            // same columns as detallePC.
            totalizadoPT = detallePC.Clone();
            recetaPT = detallePC.Clone();
            bool bandera = false;
            foreach (DataRow drPC in detallePC.Rows)
            {
                bandera = false;
                // Linear scan over the rows kept so far, so building the totals is quadratic in
                // the number of detail rows.
                foreach (DataRow drTotalizado in totalizadoPT.Rows)
                {
                    if (drPC["Código Producto"].ToString() == drTotalizado["Código Producto"].ToString() &&
                        drPC["Fecha Est Produccion"].ToString() == drTotalizado["Fecha Est Produccion"].ToString())
                    {
                        bandera = true;
                        // The quantity is added only when the subproduct code equals the one on
                        // the kept row, which is the first subproduct seen for that product and
                        // date. Example: (P1,S1,10), (P1,S2,10), (P1,S1,5) gives P1 a total of 15,
                        // not 35.
                        if (drPC["Código SubProducto"].ToString() == drTotalizado["Código SubProducto"].ToString())
                            drTotalizado["Cantidad Producto"] = Convert.ToDecimal(drTotalizado["Cantidad Producto"].ToString()) + Convert.ToDecimal(drPC["Cantidad Producto"].ToString());
                    }
                }
                if (!bandera)
                    totalizadoPT.ImportRow(drPC);

                bandera = false;
                // Keeps only the first occurrence of each product/subproduct/date triple; later
                // duplicates are dropped without adding quantities.
                foreach (DataRow drRecetaPT in recetaPT.Rows)
                {
                    if (drPC["Código Producto"].ToString() == drRecetaPT["Código Producto"].ToString() &&
                        drPC["Código SubProducto"].ToString() == drRecetaPT["Código SubProducto"].ToString() &&
                        drPC["Fecha Est Produccion"].ToString() == drRecetaPT["Fecha Est Produccion"].ToString())
                    {
                        bandera = true;
                        break;
                    }
                }
                if (!bandera)
                    recetaPT.ImportRow(drPC);

            }
            // Estimated lines are 6 per product block plus one per detail row. Example: 5 products
            // and 40 rows give 70 lines, 70/50 = 1.4; the remainder adds one page and the
            // truncated quotient adds one, so total_hojas grows by 2.
            decimal div = (totalizadoPT.Rows.Count * 6 + detallePC.Rows.Count) / lineas_por_hoja;
            if (((totalizadoPT.Rows.Count * 6 + detallePC.Rows.Count) % lineas_por_hoja) != 0)
                total_hojas++;
            total_hojas += (int)Math.Truncate(div);
            PrintDialog printDialog = new PrintDialog();
            printDialog.UseEXDialog = true;
            printDialog.AllowSomePages = true;
            // Seeds the dialog with letter paper, portrait and zero margins, and limits the page
            // range to 1..total_hojas.
            printDialog.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
            printDialog.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
            printDialog.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
            printDialog.PrinterSettings.FromPage = 1;
            printDialog.PrinterSettings.ToPage = total_hojas;
            printDialog.PrinterSettings.MinimumPage = 1;
            printDialog.PrinterSettings.MaximumPage = total_hojas;

            DialogResult result = printDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                // The chosen range is stored in pgSettings.PrinterSettings because that is the
                // object PrintPage and its skip loop read, not printDoc.PrinterSettings.
                pgSettings.PrinterSettings.FromPage = printDialog.PrinterSettings.FromPage;
                pgSettings.PrinterSettings.ToPage = printDialog.PrinterSettings.ToPage;
                pgSettings.PrinterSettings.PrinterName = printDialog.PrinterSettings.PrinterName;
                printDoc.DefaultPageSettings = printDialog.PrinterSettings.DefaultPageSettings;
                // If the selected printer's paper is shorter than 11 in, letter size is forced
                // back so the layout fits.
                if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                    printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings = printDialog.PrinterSettings;

                printDoc.DocumentName = "Informe Semanal de Preparación PC";
                printDoc.Print();
            }
        }
        /// <summary>
        /// Draws one page per call; returning with HasMorePages true makes the framework call it
        /// again for the next page.
        /// </summary>
        void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {

            // Pages before FromPage are not drawn; saltarHoja consumes the same product blocks
            // they would have held, so the first printed page starts at the right product.
            while (nro_hoja < pgSettings.PrinterSettings.FromPage) { saltarHoja(); nro_hoja++; }

            // Outside the requested range nothing is drawn and HasMorePages stays false, which
            // ends the job.
            if (nro_hoja >= pgSettings.PrinterSettings.FromPage && nro_hoja <= pgSettings.PrinterSettings.ToPage)
            {
                int PosicionHIzq, PosicionVSup, AnchoRectanguloCertificado, AltoRectanguloCertificado;
                // Left and top offsets are 80 and 30 units from the page edge, plus 1.
                PosicionHIzq = 80 - e.PageBounds.Left + 1;
                PosicionVSup = 30 - e.PageBounds.Top + 1;
                // Usable right edge is the page width minus 4; in landscape the page height is
                // used instead, and either is capped at 770.
                AnchoRectanguloCertificado = e.PageBounds.Right - e.PageBounds.Left - 4;
                if (e.PageSettings.Landscape)
                    AnchoRectanguloCertificado = e.PageBounds.Bottom - 4;
                AltoRectanguloCertificado = e.PageBounds.Bottom;
                if (e.PageSettings.Landscape)
                    AltoRectanguloCertificado = e.PageBounds.Right - e.PageBounds.Left;
                if (AnchoRectanguloCertificado > 770)
                    AnchoRectanguloCertificado = 770;

                Brush brush = Brushes.Black;

                StringFormat formatoCentrado = new StringFormat();
                formatoCentrado.Alignment = StringAlignment.Center;

                // With altoArial 1.509114 and a 10 pt font this gives about 17.09 units per text
                // line, the step used for every row.
                altoLetra = altoArial * fuente10.Size + 2;

                PosicionY = PosicionVSup;

                PosicionY += altoLetra;

                const float anchoLogo = 100;

                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                Image logo = Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
                // Scales the logo to fit a 100 x 100 box keeping its aspect. Example: a 512 x 256
                // image first gets 100/256, which would make it 200 wide, so it switches to
                // 100/512 and draws 100 x 50.
                float factor = anchoLogo / logo.Height;
                if (logo.Width * factor > anchoLogo)
                    factor = anchoLogo / logo.Width;
                e.Graphics.DrawImage(logo, PosicionHIzq, (int)PosicionY, logo.Width * factor, logo.Height * factor);
                PosicionY += altoLetra;

                // Two-line centred title; the box height is 2.2 lines of the 12 pt font, about
                // 39.8 units, enough for both lines.
                e.Graphics.DrawString("Informe semanal de preparación de productos compuestos" +
                    "\nproducción del " + Util.Utilidades.getPrimerDiaSemana((DateTime)prod.FechaProduccion).ToShortDateString() +
                    " hasta el " + Util.Utilidades.getUltimoDiaSemana((DateTime)prod.FechaProduccion).ToShortDateString(),
                    fuente12B, brush, getRectangleF(PosicionHIzq, PosicionY, AnchoRectanguloCertificado - PosicionHIzq, altoArial * fuente12B.Size * 2.2f), formatoCentrado);
                PosicionY += altoLetra * 4;
                float col1 = PosicionHIzq;
                // The right-hand header items start 200 units left of the usable right edge.
                float col1b = AnchoRectanguloCertificado - 200;
                float col1c = AnchoRectanguloCertificado;
                float col2 = PosicionHIzq;
                // Table columns are 400 units for the ingredient name, then 100 each for quantity
                // and traceability, with bags running to the right edge.
                float col2a = col2 + 400;
                float col2b = col2a + 100;
                float col2c = col2b + 100;
                int contLineas = 0;

                // Draws whole product blocks until the products run out or the line budget is
                // exceeded; the check comes after a block is drawn, so the last block on a page is
                // never split.
                while (contadorProductos < totalizadoPT.Rows.Count)
                {
                    e.Graphics.DrawString("Producto: " + totalizadoPT.Rows[contadorProductos]["Producto"].ToString(),
                        fuente10, brush, col1, PosicionY);
                    e.Graphics.DrawString("Fecha Produccion: " + totalizadoPT.Rows[contadorProductos]["Fecha Est Produccion"].ToString(),
                        fuente10, brush, col1b, PosicionY);
                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Formato: " + totalizadoPT.Rows[contadorProductos]["Tamaño Formato"].ToString()
                        + " " + totalizadoPT.Rows[contadorProductos]["Unidad Medida Formato"].ToString(),
                        fuente10, brush, col1, PosicionY);
                    e.Graphics.DrawString("Cantidad Producto: " + totalizadoPT.Rows[contadorProductos]["Cantidad Producto"].ToString(),
                        fuente10, brush, col1b, PosicionY);
                    PosicionY += altoLetra;

                    e.Graphics.DrawLine(Pens.Black, col2, PosicionY, AnchoRectanguloCertificado, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, col2, PosicionY, col2, PosicionY + altoLetra); //columna inicial
                    e.Graphics.DrawLine(Pens.Black, col2a, PosicionY, col2a, PosicionY + altoLetra); //linea final de colmna 1
                    e.Graphics.DrawLine(Pens.Black, col2b, PosicionY, col2b, PosicionY + altoLetra); //linea final de colmna 2
                    e.Graphics.DrawLine(Pens.Black, col2c, PosicionY, col2c, PosicionY + altoLetra); //linea final de colmna 3
                    e.Graphics.DrawLine(Pens.Black, AnchoRectanguloCertificado, PosicionY, AnchoRectanguloCertificado, PosicionY + altoLetra); //linea final de todo

                    e.Graphics.DrawString("Insumo",
                        fuente9B, brush, col2, PosicionY);
                    e.Graphics.DrawString("Cantidad Insumo",
                        fuente8B, brush, col2a, PosicionY);
                    e.Graphics.DrawString("Trazabilidad",
                        fuente8B, brush, col2b, PosicionY);
                    e.Graphics.DrawString("Bolsas (4 Kg)",
                        fuente8B, brush, col2c, PosicionY);

                    PosicionY += altoLetra;

                    e.Graphics.DrawLine(Pens.Black, col2, PosicionY, AnchoRectanguloCertificado, PosicionY);
                    decimal cantidad_bolsas;

                    // Ingredient rows are those in recetaPT with the same product code and
                    // production date as the current totals row.
                    foreach (DataRow drReceta in recetaPT.Rows)
                    {
                        if (totalizadoPT.Rows[contadorProductos]["Código Producto"].ToString() == drReceta["Código Producto"].ToString() &&
                            totalizadoPT.Rows[contadorProductos]["Fecha Est Produccion"].ToString() == drReceta["Fecha Est Produccion"].ToString())
                        {
                            e.Graphics.DrawLine(Pens.Black, col2, PosicionY, col2, PosicionY + altoLetra); //columna inicial
                            e.Graphics.DrawLine(Pens.Black, col2a, PosicionY, col2a, PosicionY + altoLetra); //linea final de colmna 1
                            e.Graphics.DrawLine(Pens.Black, col2b, PosicionY, col2b, PosicionY + altoLetra); //linea final de colmna 2
                            e.Graphics.DrawLine(Pens.Black, col2c, PosicionY, col2c, PosicionY + altoLetra); //linea final de colmna 3
                            e.Graphics.DrawLine(Pens.Black, AnchoRectanguloCertificado, PosicionY, AnchoRectanguloCertificado, PosicionY + altoLetra); //linea final de todo

                            // Drawn inside a rectangle so a long ingredient name wraps or clips
                            // within its 400-unit column instead of running into the next one.
                            e.Graphics.DrawString(drReceta["SubProducto"].ToString(),
                                fuente9, brush, getRectangleF(col2, PosicionY, col2a - col2, altoLetra));
                            e.Graphics.DrawString(drReceta["Cantidad SubProducto"].ToString() + " " + drReceta["Unidad Medida"].ToString(),
                                fuente10, brush, col2a, PosicionY);
                            // Bags are ingredient quantity times product quantity divided by 4000,
                            // treating 4 kg bags. Example: 500 x 16 / 4000 = 2.0 bags.
                            cantidad_bolsas =
                                Convert.ToDecimal(drReceta["Cantidad SubProducto"].ToString()) /*en kg*/ *
                                Convert.ToDecimal(totalizadoPT.Rows[contadorProductos]["Cantidad Producto"].ToString()) /*en kg*/
                                / 4000;
                            // Rounded to one decimal for display; the traceability column is left
                            // empty for handwriting.
                            e.Graphics.DrawString(decimal.Round(cantidad_bolsas, 1).ToString(),
                                fuente10, brush, col2c, PosicionY);
                            PosicionY += altoLetra;
                            e.Graphics.DrawLine(Pens.Black, PosicionHIzq, PosicionY, AnchoRectanguloCertificado, PosicionY);
                            contLineas++;
                        }
                    };
                    // Two blank lines separate product blocks on the page.
                    PosicionY += altoLetra * 2;
                    contadorProductos++;
                    // Adds the block's fixed 6 lines to the recipe rows counted above, matching
                    // the weight used in Imprimir's page estimate.
                    contLineas += 6;
                    if (contLineas > lineas_por_hoja)
                        break;
                }

                //**********FIN DATOS DE FORMULARIO Y TABLA***********

                e.Graphics.DrawString("Fecha Informe: " + System.DateTime.Now.ToString(), fuente8, brush,
                    PosicionHIzq, AltoRectanguloCertificado - altoLetra * 3);

                // Uses non-short-circuit &, so both conditions are always evaluated; another page
                // is requested only while pages and products remain and the next page number is
                // still within ToPage.
                if (nro_hoja < total_hojas & contadorProductos < totalizadoPT.Rows.Count)
                {
                    nro_hoja++;
                    if (nro_hoja <= pgSettings.PrinterSettings.ToPage)
                        e.HasMorePages = true;
                }
                else
                    e.HasMorePages = false;
            }
        }
        /// <summary>
        /// Advances contadorProductos by one page's worth of blocks without drawing, using the same
        /// line counting as PrintPage; if the two counts differ, printing from a later start page
        /// would begin at the wrong product.
        /// </summary>
        private void saltarHoja()
        {
            int contLineas = 0;
            while (contadorProductos < totalizadoPT.Rows.Count)
            {
                foreach (DataRow drReceta in recetaPT.Rows)
                {
                    if (totalizadoPT.Rows[contadorProductos]["Código Producto"].ToString() == drReceta["Código Producto"].ToString() &&
                        totalizadoPT.Rows[contadorProductos]["Fecha Est Produccion"].ToString() == drReceta["Fecha Est Produccion"].ToString())
                        contLineas++;
                }
                contadorProductos++;
                contLineas += 6;
                // Like PrintPage, it stops after the block that pushes the count past 50, so
                // skipped and printed pages break at the same products.
                if (contLineas > lineas_por_hoja)
                    break;
            }
        }
        /// <summary>
        /// Builds the layout boxes used for the wrapped title and ingredient-name cells.
        /// </summary>
        RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
    }
}
