/*
 * Prints and previews a landscape table of dated product rows for one month, under a logo and a
 * centered title built from the month and year in t. Preliminar and Imprimir both store the table
 * and t in fields and hand printDoc to a preview or print dialog. The framework then raises
 * BeginPrint once and PrintPage once per sheet. The fields i (next row to draw) and nro_hoja
 * (current sheet) carry progress between PrintPage calls, and BeginPrint resets them. A sheet
 * holds up to 40 lines: each row is one line, and each change of DGVFechaConsumo between
 * neighbouring rows costs one extra blank line.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;


namespace Produccion
{
    public class P_Minuta
    {
        float PosicionY, altoLetra;
        /// <summary>
        /// Rows to print, read through the DGVFechaConsumo, DGVProducto, DGVTipoPlato,
        /// DGVTipoAlternativa and DGVPrecioGranel columns. Gaps are inserted only where
        /// neighbouring rows differ in date, so rows of one date are grouped only if the table is
        /// already ordered by it.
        /// </summary>
        DataTable datos;
        //Para impresión e hasta
        int cantidad_registros, nro_hoja, i;
        //Datos del informe

        Obj_Produccion.Obj_Tiempo t;

        PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Sizes are in hundredths of an inch, so 850 by 1100 is an 8.5 by 11 inch sheet. Imprimir
        /// also uses its height as the smallest paper it accepts from the dialog.
        /// </summary>
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();

        private Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        private Font fuente16B = new Font("Arial", 16, FontStyle.Bold);
        private Font fuente10 = new Font("Arial", 10);
        private Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        private Font fuente12 = new Font("Arial", 12);
        private Font fuente9 = new Font("Arial", 9);

        /// <summary>
        /// This is multiplied by a font's point size to give a row height. With the 10-point font,
        /// 1.533203 * 10 + 2 gives rows of about 17.33 units.
        /// </summary>
        private readonly float altoArial = 1.533203F;

        public P_Minuta()
        {
            printDoc.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            papel.RawKind = (int)PaperKind.Letter;
            pgSettings.PaperSize = papel;
            // The sheet is landscape with zero margins; the drawing code places everything from
            // fixed offsets instead.
            pgSettings.Landscape = true;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
            i = 0;
        }

        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Runs before the first page of every print or preview run, so a later run starts
            // again at sheet 1 and row 0 instead of continuing where the previous one stopped.
            nro_hoja = 1;
            i = 0;
        }

        public void Preliminar(Obj_Produccion.Obj_Tiempo t, DataTable datos, IWin32Window win)
        {
            this.datos = datos;
            this.t = t;
            cantidad_registros = datos.Rows.Count;
            pgSettings.PrinterSettings.FromPage = 1;
            // ToPage is left unbounded so the preview renders sheets until the rows run out.
            // printDoc_PrintPage always reads the page range from pgSettings, not from printDoc.
            pgSettings.PrinterSettings.ToPage = int.MaxValue;
            try
            {
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog p = new PrintPreviewDialog();
                p.ClientSize = new Size(800, 600);
                p.ShowIcon = false;
                p.MainMenuStrip = null;
                p.Document = printDoc;
                // Show is modeless, so this method returns while the preview is still open. The
                // preview renders printDoc through the same BeginPrint and PrintPage handlers.
                p.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void Imprimir(Obj_Produccion.Obj_Tiempo t, DataTable datos)
        {
            this.datos = datos;
            this.t = t;
            cantidad_registros = datos.Rows.Count;
            try
            {
                int i = 0, lineas = 0;
                decimal cantidadHojas = 0; //Definir por hoja 40 lineas 
                // Counts the lines the table needs with the same rule printDoc_PrintPage uses: one
                // per row, plus one gap wherever the next row's date differs. The loop stops
                // before the last row so Rows[i + 1] stays in range, and the last row is added
                // afterwards. For dates A, A, B, B, C the loop gives 1 + 2 + 1 + 2 = 6 lines, then
                // 7 with the last row.
                while (i < (cantidad_registros - 1))
                {
                    if (!datos.Rows[i]["DGVFechaConsumo"].ToString().Equals(datos.Rows[i + 1]["DGVFechaConsumo"].ToString())) lineas++;
                    i++; lineas++;
                }
                if (cantidad_registros > 0) lineas++;
                // Divides by 40 lines per sheet and rounds any fraction up. For example, 7 lines
                // give 0.175 and so 1 sheet, and 81 lines give 2.025 and so 3 sheets. With no
                // rows, lineas stays 0 and the offered range ends at 0.
                cantidadHojas = (decimal)lineas / 40; //40 debe ser la cantidad máxima de lineas por hoja
                if(cantidadHojas % 1 > 0) cantidadHojas = (int)cantidadHojas + 1; //Si quedan números, aproximar

                PrintDialog diag = new PrintDialog();
                diag.UseEXDialog = true;
                diag.AllowPrintToFile = false;
                diag.AllowCurrentPage = false;
                diag.AllowSelection = false;
                diag.AllowSomePages = true;
                diag.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                diag.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                diag.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                diag.PrinterSettings.FromPage = 1;
                diag.PrinterSettings.ToPage = (int)cantidadHojas;
                diag.PrinterSettings.MinimumPage = 1;
                diag.PrinterSettings.MaximumPage = (int)cantidadHojas;

                DialogResult result = diag.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // The chosen range and printer are copied into pgSettings because
                    // printDoc_PrintPage reads FromPage and ToPage from there.
                    pgSettings.PrinterSettings.FromPage = diag.PrinterSettings.FromPage;
                    pgSettings.PrinterSettings.ToPage = diag.PrinterSettings.ToPage;
                    pgSettings.PrinterSettings.PrinterName = diag.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = diag.PrinterSettings.DefaultPageSettings;
                    // If the dialog's paper is shorter than 1100, the 850 by 1100 paper is put
                    // back so the fixed layout still fits.
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height) printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    printDoc.PrinterSettings = diag.PrinterSettings;
                    // The month name comes from parsing "01-" + Mes + "-" + Anio with the current
                    // culture and formatting it as a full month name. Mes and Anio must therefore
                    // parse in that form, or the catch below shows the error box.
                    printDoc.DocumentName = "Minuta de productos CookChill " + new Util.S_Convertir().ToCapital(DateTime.Parse("01-" + t.Mes + "-" + t.Anio).ToString("MMMM")) + " de " + t.Anio;
                    printDoc.Print();
                }

            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // When printing starts past sheet 1, the rows of the skipped sheets are walked through
            // without drawing, using the same 40-line budget and gap rule. This leaves i at the
            // first row of the first requested sheet. The i + 1 check keeps the last row from
            // reading past the table.
            while (nro_hoja < pgSettings.PrinterSettings.FromPage)
            {
                nro_hoja++;
                int contarLineas = 0;
                while (i < cantidad_registros && contarLineas < 40)
                {
                    if (i + 1 < cantidad_registros && !datos.Rows[i]["DGVFechaConsumo"].ToString().Equals(datos.Rows[i + 1]["DGVFechaConsumo"].ToString())) contarLineas++;
                    i++; contarLineas++;
                }
            }

            // Sheets outside the requested range draw nothing and leave HasMorePages false, which
            // ends the job.
            if (nro_hoja >= pgSettings.PrinterSettings.FromPage && nro_hoja <= pgSettings.PrinterSettings.ToPage)
            {
                Util.S_PrinterBounds printBounds = new Util.S_PrinterBounds(e);
                int HechoPorPosX = printBounds.HardMarginLeft;
                int HechoPorPosY = printBounds.HardMarginTop;

                // HechoPorPosX is 62 minus the printer's left hard margin, e.g. 44 with an 18-unit
                // margin. HechoPorPosY always ends as 30, whatever the top margin is.
                HechoPorPosX = 62 - printBounds.HardMarginLeft;
                HechoPorPosY = 30 - printBounds.HardMarginTop;
                HechoPorPosY += printBounds.HardMarginTop;
                // Row height for the 10-point font, reused for every row and gap on the sheet.
                altoLetra = altoArial * fuente10.Size + 2;
                PosicionY = HechoPorPosY;
                PosicionY += altoLetra;
                // Column left edges with widths of 40, 80, 80, 500, 120, 80 and 85 units, so PosX8
                // closes the grid 985 units right of PosX1.
                int PosX1 = HechoPorPosX;
                int PosX2 = PosX1 + 40;
                int PosX3 = PosX2 + 80;
                int PosX4 = PosX3 + 80;
                int PosX5 = PosX4 + 500;
                int PosX6 = PosX5 + 120;
                int PosX7 = PosX6 + 80;
                int PosX8 = PosX7 + 85;
                int lineas = 0;
                Brush brush = Brushes.Black;
                StringFormat centerText = new StringFormat();
                centerText.Alignment = StringAlignment.Center;
                float heightImage = 100;
                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                Image img = Produccion.Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
                //Escalar
                float ratio = heightImage / img.Height;
                // Fits the logo in a 100 by 100 box and keeps its shape. For a 400 by 200 image
                // the ratio is first 0.5; its width of 200 then exceeds 100, so the ratio becomes
                // 0.25 and the image is drawn 100 by 50.
                if (img.Width * ratio > heightImage) ratio = heightImage / img.Width;
                e.Graphics.DrawImage(img, HechoPorPosX, (int)PosicionY, img.Width * ratio, img.Height * ratio);
                // The title starts one row below the logo's top, inside the logo's 100-unit band,
                // and is centered across 1100 units from HechoPorPosX.
                PosicionY += altoLetra;

                e.Graphics.DrawString("Minuta de productos CookChill " + new Util.S_Convertir().ToCapital(DateTime.Parse("01-" + t.Mes + "-" + t.Anio).ToString("MMMM")) + " de " + t.Anio, 
                    fuente16B, brush, getRectangleF(HechoPorPosX, PosicionY, 1100, altoArial * fuente16B.Size),centerText);
                
                PosicionY += altoLetra*2;
                // Header row: a top rule and a vertical at each column edge, followed by the bold
                // column captions.
                e.Graphics.DrawLine(Pens.Black, PosX1, PosicionY, PosX8, PosicionY);
                e.Graphics.DrawLine(Pens.Black, PosX1, PosicionY, PosX1, PosicionY + altoLetra);
                e.Graphics.DrawLine(Pens.Black, PosX2, PosicionY, PosX2, PosicionY + altoLetra);
                e.Graphics.DrawLine(Pens.Black, PosX3, PosicionY, PosX3, PosicionY + altoLetra);
                e.Graphics.DrawLine(Pens.Black, PosX4, PosicionY, PosX4, PosicionY + altoLetra);
                e.Graphics.DrawLine(Pens.Black, PosX5, PosicionY, PosX5, PosicionY + altoLetra);
                e.Graphics.DrawLine(Pens.Black, PosX6, PosicionY, PosX6, PosicionY + altoLetra);
                e.Graphics.DrawLine(Pens.Black, PosX7, PosicionY, PosX7, PosicionY + altoLetra);
                e.Graphics.DrawLine(Pens.Black, PosX8, PosicionY, PosX8, PosicionY + altoLetra);

                e.Graphics.DrawString("Sem.", fuente10B, brush, PosX1, PosicionY);
                e.Graphics.DrawString("Dia", fuente10B, brush, PosX2, PosicionY);
                e.Graphics.DrawString("Fecha", fuente10B, brush, PosX3, PosicionY);
                e.Graphics.DrawString("Producto", fuente10B, brush, PosX4, PosicionY);
                e.Graphics.DrawString("Tipo Plato", fuente10B, brush, PosX5, PosicionY);
                e.Graphics.DrawString("Alternativa", fuente10B, brush, PosX6, PosicionY);
                e.Graphics.DrawString("Precio x Kilo", fuente10B, brush, PosX7, PosicionY);
                PosicionY += altoLetra;

                // Draws rows until the table ends or 40 lines are used. Each row draws its own
                // top, bottom and column lines, so a gap left after a row stays blank and
                // unbordered.
                while (i < cantidad_registros && lineas < 40)
                {
                    e.Graphics.DrawLine(Pens.Black, PosX1, PosicionY, PosX8, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, PosX1, PosicionY, PosX1, PosicionY + altoLetra);
                    e.Graphics.DrawLine(Pens.Black, PosX2, PosicionY, PosX2, PosicionY + altoLetra);
                    e.Graphics.DrawLine(Pens.Black, PosX3, PosicionY, PosX3, PosicionY + altoLetra);
                    e.Graphics.DrawLine(Pens.Black, PosX4, PosicionY, PosX4, PosicionY + altoLetra);
                    e.Graphics.DrawLine(Pens.Black, PosX5, PosicionY, PosX5, PosicionY + altoLetra);
                    e.Graphics.DrawLine(Pens.Black, PosX6, PosicionY, PosX6, PosicionY + altoLetra);
                    e.Graphics.DrawLine(Pens.Black, PosX7, PosicionY, PosX7, PosicionY + altoLetra);
                    e.Graphics.DrawLine(Pens.Black, PosX8, PosicionY, PosX8, PosicionY + altoLetra);
                    e.Graphics.DrawLine(Pens.Black, PosX1, PosicionY + altoLetra, PosX8, PosicionY + altoLetra);
                    
                    DateTime d = DateTime.Parse(datos.Rows[i]["DGVFechaConsumo"].ToString());
                    // Shows the week number from the Util helper for the row's date, then the
                    // weekday name passed through ToCapital, then the short date.
                    e.Graphics.DrawString(Util.Utilidades.getNumeroSemanaIso8601(d).ToString(), fuente10, brush, PosX1, PosicionY);
                    e.Graphics.DrawString(new Util.S_Convertir().ToCapital(d.ToString("dddd")), fuente10, brush, PosX2, PosicionY);
                    e.Graphics.DrawString(d.ToShortDateString(), fuente10, brush, PosX3, PosicionY);
                    // Product text goes into a rectangle 550 wide and one row high, so a long name
                    // wraps inside it and whatever falls below the row is cut off.
                    e.Graphics.DrawString(datos.Rows[i]["DGVProducto"].ToString(), fuente10, brush, getRectangleF(PosX4, PosicionY, 550, altoLetra));
                    e.Graphics.DrawString(datos.Rows[i]["DGVTipoPlato"].ToString(), fuente10, brush, PosX5, PosicionY);
                    e.Graphics.DrawString(datos.Rows[i]["DGVTipoAlternativa"].ToString(), fuente10, brush, PosX6, PosicionY);
                    e.Graphics.DrawString(datos.Rows[i]["DGVPrecioGranel"].ToString(), fuente10, brush, PosX7, PosicionY);
                    PosicionY += altoLetra;

                    try
                    {
                        // When the next row has another date, a blank row of height altoLetra is
                        // left and counted as a line, which can bring lineas to 41. On the last
                        // row, Rows[i + 1] is past the end; the exception is swallowed and no gap
                        // is added.
                        if (!datos.Rows[i]["DGVFechaConsumo"].ToString().Equals(datos.Rows[i + 1]["DGVFechaConsumo"].ToString()))
                        {
                            PosicionY += altoLetra;
                            lineas++;
                        }
                    }
                    catch { }
                    i++;
                    lineas++;
                }
                // A full sheet advances nro_hoja and asks for another page only while still inside
                // ToPage; otherwise HasMorePages stays false. A sheet that ends below 40 lines
                // means the rows ran out.
                if (lineas >= 40) //Verificar que no sea última hoja
                {
                    nro_hoja++;
                    if (nro_hoja <= pgSettings.PrinterSettings.ToPage)
                        e.HasMorePages = true;
                }
                else
                    e.HasMorePages = false;
            }
        }

        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
    }
}
