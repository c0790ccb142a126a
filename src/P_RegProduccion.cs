/*
 * Prints and previews a production report with one landscape sheet per row of the productos table.
 * Each sheet has a logo, a title, the product's details, and a blank grid with one numbered row
 * per batch, two more rows and a total label. Preliminar and Imprimir store both tables in fields
 * and hand printDoc to a preview or print dialog. BeginPrint resets nro_hoja to 1, and each
 * PrintPage call draws sheet nro_hoja from row nro_hoja - 1. The envasado table supplies up to
 * three bag sizes for the grid header, matched to the product on Código Producto.
 */
using System;
using System.Drawing;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Produccion
{
    public class P_RegProduccion
    {
        float PosicionY, altoLetra;
        /// <summary>
        /// productos gives one sheet per row, read through Producto, Equipo, Fecha Producción,
        /// Linea Producción, Kilos a producir, Total Batchs, Kilos x Batch, Kilos a envasar and
        /// Código Producto. envasado rows are matched on Código Producto and give Tamaño and Unidad
        /// Medida.
        /// </summary>
        DataTable productos, envasado;
        //Para impresión e hasta
        int cantidad_registros, nro_hoja;

        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// 850 by 1300 hundredths of an inch; Imprimir also uses this height as the smallest paper
        /// it accepts from the dialog.
        /// </summary>
        private PaperSize papel = new PaperSize("Custom", 850, 1300);
        private PageSettings pgSettings = new PageSettings();

        private Font fuente9 = new Font("Arial", 9);
        private Font fuente10 = new Font("Arial", 10);
        private Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        private Font fuente12 = new Font("Arial", 12);
        private Font fuente12B = new Font("Arial", 12, FontStyle.Bold);
        private Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        private Font fuente18B = new Font("Arial", 18, FontStyle.Bold);

        /// <summary>
        /// This is multiplied by a point size to give the row height. With the 14-point bold font,
        /// 1.509114 * 14 + 2 gives about 23.13 units per row.
        /// </summary>
        private readonly float altoArial = 1.509114F;

        public P_RegProduccion()
        {
            printDoc.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            pgSettings.Landscape = true;
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Reset before each run, so printing or previewing again starts at the first sheet and
            // so at the first product row.
            nro_hoja = 1;
        }

        public void Preliminar(DataTable productos, DataTable envasado, IWin32Window win)
        {
            this.productos = productos;
            this.envasado = envasado;
            cantidad_registros = productos.Rows.Count;
            pgSettings.PrinterSettings.FromPage = 1;
            // One sheet per product row, so the preview's range runs from 1 to the row count.
            pgSettings.PrinterSettings.ToPage = cantidad_registros;
            try
            {
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog p = new PrintPreviewDialog();
                p.ClientSize = new Size(800, 600);
                p.ShowIcon = false;
                p.MainMenuStrip = null;
                p.Document = printDoc;
                // Show is modeless; the preview renders printDoc through the same BeginPrint and
                // PrintPage handlers after this method returns.
                p.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void Imprimir(DataTable productos, DataTable envasado)
        {
            this.productos = productos;
            this.envasado = envasado;
            cantidad_registros = productos.Rows.Count;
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
            // The dialog offers pages 1 to the row count, matching one sheet per product.
            diag.PrinterSettings.ToPage = cantidad_registros;
            diag.PrinterSettings.MinimumPage = 1;
            diag.PrinterSettings.MaximumPage = cantidad_registros;
            DialogResult result = diag.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The chosen range and printer are copied into pgSettings because
                // printDoc_PrintPage reads FromPage and ToPage from there.
                pgSettings.PrinterSettings.FromPage = diag.PrinterSettings.FromPage;
                pgSettings.PrinterSettings.ToPage = diag.PrinterSettings.ToPage;
                pgSettings.PrinterSettings.PrinterName = diag.PrinterSettings.PrinterName;
                printDoc.DefaultPageSettings = diag.PrinterSettings.DefaultPageSettings;
                // If the dialog's paper is shorter than 1300, the custom 850 by 1300 paper is put
                // back so the fixed layout still fits.
                if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height) printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings = diag.PrinterSettings;
                // The document name uses the first row's production date, so this needs at least
                // one row and a date the current culture can parse.
                printDoc.DocumentName = "Informe de Producción " + DateTime.Parse(productos.Rows[0]["Fecha Producción"].ToString()).ToShortDateString();
                printDoc.Print();
            }
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Skipping to FromPage needs only the sheet counter, since sheet n always draws row n
            // - 1 and carries no other position.
            while (nro_hoja < pgSettings.PrinterSettings.FromPage)
            {
                nro_hoja++;
            }

            // Sheets outside the requested range draw nothing and leave HasMorePages false, which
            // ends the job.
            if (nro_hoja >= pgSettings.PrinterSettings.FromPage && nro_hoja <= pgSettings.PrinterSettings.ToPage)
            {
                Util.S_PrinterBounds printBounds = new Util.S_PrinterBounds(e);
                int HechoPorPosX = printBounds.HardMarginLeft;
                int HechoPorPosY = printBounds.HardMarginTop;

                // ColumnaDerechaX, the grid's right edge, is taken from the left hard margin
                // before HechoPorPosX is replaced. With an 18-unit margin it is 1188, while
                // HechoPorPosX becomes 44.
                int ColumnaDerechaX = HechoPorPosX + 1170;
                HechoPorPosX = 62 - printBounds.HardMarginLeft;
                HechoPorPosY = 30 - printBounds.HardMarginTop;
                // HechoPorPosY always ends as 30, whatever the top hard margin is.
                HechoPorPosY += printBounds.HardMarginTop;
                altoLetra = altoArial * fuente14B.Size + 2;
                PosicionY = HechoPorPosY;
                PosicionY += altoLetra;
                int PosX1 = HechoPorPosX;
                // The detail columns are 200, 200 and 250 units apart; PosX4 is used only by the
                // kilos-to-pack text on the second row.
                int PosX2 = PosX1 + 200;
                int PosX3 = PosX2 + 200;
                int PosX4 = PosX3 + 250;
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
                // Keeps the logo within 100 by 100 with its proportions. A 200 by 400 image gets
                // ratio 0.25, its width of 50 stays under 100, and it is drawn 50 by 100.
                if (img.Width * ratio > heightImage) ratio = heightImage / img.Width;
                e.Graphics.DrawImage(img, HechoPorPosX, (int)PosicionY, img.Width * ratio, img.Height * ratio);
                PosicionY += altoLetra;
                //Titulo
                Rectangle RectangleTitulo = new Rectangle(HechoPorPosX, (int)PosicionY, ColumnaDerechaX - HechoPorPosX, (int)altoLetra * 2);
                // RectangleTitulo serves only to find the midpoint between HechoPorPosX and
                // ColumnaDerechaX; the centered format puts the title's middle on that x.
                e.Graphics.DrawString("Informe de Producción", fuente18B, Brushes.Black, RectangleTitulo.Left + (RectangleTitulo.Right - RectangleTitulo.Left) / 2, PosicionY, centerText);
                PosicionY += altoLetra * 2;
                //Espacio en blanco
                PosicionY += altoLetra;

                Util.S_Convertir convertidor = new Util.S_Convertir();

                //Nombre producto único
                e.Graphics.DrawString("Producto: "+convertidor.ToCapital(productos.Rows[nro_hoja - 1]["Producto"].ToString()), 
                    fuente14B, brush, PosX1, PosicionY);
                // After the product name, the position advances by the 14-point height without the
                // 2 extra units that altoLetra adds.
                PosicionY += altoArial * fuente14B.Size;

                //First row of text after title
                e.Graphics.DrawString("Equipo: " + productos.Rows[nro_hoja - 1]["Equipo"].ToString(), fuente12, brush, PosX1, PosicionY);
                // The production date is parsed with the current culture and shown as a short
                // date.
                e.Graphics.DrawString("Fecha: " + DateTime.Parse(productos.Rows[nro_hoja - 1]["Fecha Producción"].ToString()).ToShortDateString(), fuente12, brush, PosX2, PosicionY);
                e.Graphics.DrawString("Linea de producción: " + productos.Rows[nro_hoja - 1]["Linea Producción"].ToString(),
                    fuente12, brush, PosX3, PosicionY);

                PosicionY += altoLetra;
                //Segunda fila a escribir
                e.Graphics.DrawString("Total Kilos: " + decimal.Round(decimal.Parse(productos.Rows[nro_hoja - 1]["Kilos a producir"].ToString()),0).ToString(), fuente12, brush, PosX1, PosicionY);
                e.Graphics.DrawString("Batchs: " + productos.Rows[nro_hoja - 1]["Total Batchs"].ToString(), fuente12, brush, PosX2, PosicionY);
                e.Graphics.DrawString("Kg x Batch: " + productos.Rows[nro_hoja - 1]["Kilos x Batch"].ToString(),
                    fuente12, brush, PosX3, PosicionY);

                e.Graphics.DrawString("Total kilos a envasar: " + productos.Rows[nro_hoja - 1]["Kilos a envasar"].ToString(),
                    fuente12, brush, PosX4, PosicionY);

                PosicionY += altoLetra * 2;


                // Grid column left edges. PosXT15 sits 1010 units right of PosXT1 and starts the
                // Observaciones column, which runs to ColumnaDerechaX.
                int PosXT1 = HechoPorPosX;
                int PosXT2 = PosXT1 + 50;
                int PosXT3 = PosXT2 + 90;
                int PosXT4 = PosXT3 + 90;
                int PosXT5 = PosXT4 + 70;
                int PosXT6 = PosXT5 + 90;
                int PosXT7 = PosXT6 + 70;
                int PosXT8 = PosXT7 + 80;
                int PosXT9 = PosXT8 + 80;
                int PosXT10 = PosXT9 + 80;
                int PosXT11 = PosXT10 + 70;
                int PosXT12 = PosXT11 + 60;
                int PosXT13 = PosXT12 + 60;
                int PosXT14 = PosXT13 + 60;
                int PosXT15 = PosXT14 + 60;

                // Up to three bag-size captions are filled in envasado's order from rows whose
                // Código Producto matches this sheet's product. Later matches are ignored, and an
                // unused slot leaves its column caption blank while its lines are still drawn.
                string[] bolsas = { "","","" };
                decimal cantidadBatchs = decimal.Parse(productos.Rows[nro_hoja - 1]["Total Batchs"].ToString());
                // A fractional part of at least 0.01 rounds the batch count up, so 3.5 becomes 4.
                // A smaller fraction is kept, so 3.005 stays 3.005.
                if (cantidadBatchs % 1 >= .01M) cantidadBatchs = decimal.Truncate(cantidadBatchs) + 1;
                foreach (DataRow r in envasado.Rows) if (productos.Rows[nro_hoja - 1]["Código Producto"].ToString().Equals(r["Código Producto"].ToString()))
                {
                    if (bolsas[0].Equals(""))
                        bolsas[0] = r["Tamaño"].ToString() + " " + r["Unidad Medida"].ToString();
                    else if (bolsas[1].Equals(""))
                        bolsas[1] = r["Tamaño"].ToString() + " " + r["Unidad Medida"].ToString();
                    else if (bolsas[2].Equals(""))
                        bolsas[2] = r["Tamaño"].ToString() + " " + r["Unidad Medida"].ToString();
                }
                // The grid is cantidadBatchs + 4 rows tall: two for the two-line header and
                // cantidadBatchs + 2 for the body. For 4 batches that is 8 rows, about 185 units.
                Rectangle r1 = new Rectangle(HechoPorPosX, (int)PosicionY, ColumnaDerechaX - HechoPorPosX, (int)(altoLetra * ((float)cantidadBatchs + 4)));
                e.Graphics.DrawRectangle(Pens.Black, r1);
                // Restarts from the box's integer top so the captions line up with the drawn
                // frame.
                PosicionY = r1.Top;
                e.Graphics.DrawString("Batch", fuente10, brush, PosXT1, PosicionY);
                e.Graphics.DrawString("Hora Inicio\nCocimiento", fuente10, brush, PosXT2, PosicionY);
                e.Graphics.DrawString("Hota Fin\nCocimiento", fuente10, brush, PosXT3, PosicionY);
                e.Graphics.DrawString("T° Salida\nEquipo", fuente10, brush, PosXT4, PosicionY);
                e.Graphics.DrawString("Hora Inicio\nBombeo", fuente10, brush, PosXT5, PosicionY);
                e.Graphics.DrawString("Hora Fin\nBombeo", fuente10, brush, PosXT6, PosicionY);
                e.Graphics.DrawString("N° Tamber", fuente10, brush, PosXT7, PosicionY);
                e.Graphics.DrawString("Hr. Ingreso\nTamber", fuente10, brush, PosXT8, PosicionY);
                e.Graphics.DrawString("Hr. Salida\nTamber", fuente10, brush, PosXT9, PosicionY);
                e.Graphics.DrawString("T° Salida\nTamber", fuente10, brush, PosXT10, PosicionY);
                e.Graphics.DrawString("Turno", fuente10, brush, PosXT11, PosicionY);
                if (!bolsas[0].Equals("")) e.Graphics.DrawString("Bolsas\n" + bolsas[0], fuente10, brush, PosXT12, PosicionY);
                if (!bolsas[1].Equals("")) e.Graphics.DrawString("Bolsas\n" + bolsas[1], fuente10, brush, PosXT13, PosicionY);
                if (!bolsas[2].Equals("")) e.Graphics.DrawString("Bolsas\n" + bolsas[2], fuente10, brush, PosXT14, PosicionY);
                e.Graphics.DrawString("Observaciones", fuente10, brush, PosXT15, PosicionY);
                // Captions take two text lines, so the header rule sits two rows below the top.
                PosicionY += altoLetra * 2;
                e.Graphics.DrawLine(Pens.Black, r1.Left, PosicionY, r1.Right, PosicionY);
                e.Graphics.DrawLine(Pens.Black, PosXT1, r1.Top, PosXT1, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT2, r1.Top, PosXT2, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT3, r1.Top, PosXT3, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT4, r1.Top, PosXT4, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT5, r1.Top, PosXT5, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT6, r1.Top, PosXT6, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT7, r1.Top, PosXT7, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT8, r1.Top, PosXT8, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT9, r1.Top, PosXT9, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT10, r1.Top, PosXT10, r1.Bottom);
                // The line at PosXT11 stops one row short of the bottom. This leaves no divider
                // there in the last row, where the total label starts at PosXT10.
                e.Graphics.DrawLine(Pens.Black, PosXT11, r1.Top, PosXT11, r1.Bottom-altoLetra);
                e.Graphics.DrawLine(Pens.Black, PosXT12, r1.Top, PosXT12, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT13, r1.Top, PosXT13, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT14, r1.Top, PosXT14, r1.Bottom);
                e.Graphics.DrawLine(Pens.Black, PosXT15, r1.Top, PosXT15, r1.Bottom);

                // i runs from 1 while it is below cantidadBatchs + 3, drawing each row's top rule;
                // only rows up to cantidadBatchs get a number. With 4 batches, rows 1 to 4 are
                // numbered, row 5 is blank and row 6 carries the total label. With 3.005 batches,
                // rows 1 to 6 are still drawn, and the (int) cast puts the label on row 5.
                for (int i = 1; i < cantidadBatchs + 3; i++)
                {
                    if(i <= cantidadBatchs) e.Graphics.DrawString(i.ToString(), fuente10B, brush, PosXT1, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, HechoPorPosX, PosicionY, ColumnaDerechaX, PosicionY);
                    if (i == (int)cantidadBatchs + 2)
                    {
                        e.Graphics.DrawString("Total envasado:", fuente10B, brush, PosXT10, PosicionY);
                    }
                    PosicionY += altoLetra;
                }

                PosicionY += altoLetra;
                // The footer stamps the local time at which this sheet is drawn.
                e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente9, brush, HechoPorPosX, PosicionY);

                // Another sheet follows only while product rows remain and the next sheet number
                // is still within ToPage.
                if (nro_hoja < cantidad_registros)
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
