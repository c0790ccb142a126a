/*
 * Prints or previews a weekly production planning report from a DataTable, laid out on landscape
 * letter paper with 30 rows per page. Preliminar or Imprimir stores the table and the week, sets
 * the page range, and hands the shared PrintDocument to a preview or print dialog. The document
 * then raises BeginPrint, which resets the page counter, and PrintPage once per sheet, which draws
 * the logo, title, column grid and that sheet's rows. The page counter nro_hoja and the range held
 * in pgSettings are shared across these calls, so the range must be set before printing starts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing.Text;
using Obj_Produccion;
using Util;
namespace Produccion
{
    public class P_InfoPlanificacionUn
    {
        /// <summary>
        /// Single document reused by both preview and print; its event handlers are attached once
        /// in the constructor.
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Holds the paper, orientation and page range that PrintPage reads on every sheet to
        /// decide whether to draw it.
        /// </summary>
        private PageSettings pgSettings = new PageSettings();
        /// <summary>
        /// Letter size in hundredths of an inch (8.5 x 11), kept so Imprimir can restore it if the
        /// chosen printer reports a shorter paper.
        /// </summary>
        private PaperSize papel;

        //Fuentes que se usarán en la impresión
        private System.Drawing.Font fuente6 = new System.Drawing.Font("Arial", 6);
        private System.Drawing.Font fuente7 = new System.Drawing.Font("Arial", 7);
        private System.Drawing.Font fuente8 = new System.Drawing.Font("Arial", 8);
        private System.Drawing.Font fuente8B = new System.Drawing.Font("Arial", 8, FontStyle.Bold);
        private System.Drawing.Font fuente9 = new System.Drawing.Font("Arial", 9);
        private System.Drawing.Font fuente9B = new System.Drawing.Font("Arial", 9, FontStyle.Bold);
        private System.Drawing.Font fuente10 = new System.Drawing.Font("Arial", 10);
        private System.Drawing.Font fuente10B = new System.Drawing.Font("Arial", 10, FontStyle.Bold);
        private System.Drawing.Font fuente12 = new System.Drawing.Font("Arial", 12);
        private System.Drawing.Font fuente12B = new System.Drawing.Font("Arial", 12, FontStyle.Bold);
        private System.Drawing.Font fuente14B = new System.Drawing.Font("Arial", 14, FontStyle.Bold);
        private System.Drawing.Font fuente18B = new System.Drawing.Font("Arial", 18, FontStyle.Bold);

        /// <summary>
        /// Row height used for every line and table row, computed in PrintPage.
        /// </summary>
        private float altoLetra;
        /// <summary>
        /// Multiplied by the font size in PrintPage to get the row height.
        /// </summary>
        private readonly float altoArial = 1.509114F;

        /// <summary>
        /// Vertical cursor, in hundredths of an inch, moved down as each part of the page is drawn.
        /// </summary>
        private float PosicionY;
        /// <summary>
        /// Report rows; each sheet reads a 30-row slice of it, starting at (nro_hoja - 1) * 30.
        /// </summary>
        private DataTable detalle;
        private int cantidad_registros;
        /// <summary>
        /// Number of the sheet being drawn; it persists between PrintPage calls and is reset to 1
        /// in BeginPrint.
        /// </summary>
        private int nro_hoja;
        /// <summary>
        /// Rows per sheet; drives both TotalHojas and the row slice drawn on each page.
        /// </summary>
        private int maxProductosHoja;
        private String filtroColumna;
        private String equipos;
        private Obj_Tiempo ti; //Tiempo

        /// <summary>
        /// Wires the print events and sets landscape letter paper with zero margins; PrintPage
        /// applies its own offsets from the printable area instead.
        /// </summary>
        public P_InfoPlanificacionUn()
        {
            printDoc.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(this.printDoc_BeginPrint);
            maxProductosHoja = 30;
            papel = new PaperSize("Carta", 850, 1100); //850, 1100

            pgSettings.PaperSize = papel;
            pgSettings.Landscape = true;

            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }
        
        /// <summary>
        /// Runs at the start of every preview or print job, so a second preview or a print after a
        /// preview starts again from sheet 1.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
        }

        /// <summary>
        /// Rounds records / 30 up, with a minimum of 1: 61 records gives 2.03, so the loop stops at
        /// 3; 0 records still gives 1 sheet.
        /// </summary>
        private int TotalHojas()
        {
            int resultado = 1;
            while (resultado < (float)cantidad_registros / (float)maxProductosHoja) resultado++;
            return resultado;
        }

        /// <summary>
        /// Shows a modal preview owned by win; ti may be null, in which case the title omits the
        /// week's date range. Any exception raised while setting up or showing the preview is
        /// caught and reported in a message box.
        /// </summary>
        public void Preliminar(DataTable detalle, String equipos, String filtroColumna, IWin32Window win, Obj_Tiempo ti = null)
        {
            this.ti = ti;
            this.detalle = detalle;
            cantidad_registros = detalle.Rows.Count;
            this.equipos = equipos;
            this.filtroColumna = filtroColumna;

            // Copies the paper settings into the printer defaults and sets the range to every
            // sheet, so PrintPage renders all pages in the preview.
            try
            {
                printDoc.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                printDoc.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                pgSettings.PrinterSettings.FromPage = 1;
                pgSettings.PrinterSettings.ToPage = this.TotalHojas();
                pgSettings.PrinterSettings.MinimumPage = 1;
                pgSettings.PrinterSettings.MaximumPage = this.TotalHojas();
                printDoc.DefaultPageSettings = pgSettings;

                // Showing the dialog drives the document's BeginPrint and PrintPage events to
                // build the preview.
                PrintPreviewDialog VistaPrevia = new PrintPreviewDialog();
                VistaPrevia.ClientSize = new Size(800, 600);
                VistaPrevia.ShowIcon = false;
                VistaPrevia.MainMenuStrip = null;
                VistaPrevia.Document = printDoc;
                VistaPrevia.ShowDialog(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar",
                                  "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unlike Preliminar, ti must not be null here, because the document name reads its week
        /// number.
        /// </summary>
        public void Imprimir(DataTable detalle, Obj_Tiempo ti)
        {
            this.detalle = detalle;
            cantidad_registros = detalle.Rows.Count;
            this.ti = ti;

            PrintDialog printDialog = new PrintDialog();
            printDialog.UseEXDialog = true; //Igual que en el diálogo de Word.
            printDialog.AllowPrintToFile = false;
            printDialog.AllowCurrentPage = false;
            printDialog.AllowSelection = false;
            // Only a page range can be chosen; the dialog starts with 1 to the total sheet count.
            printDialog.AllowSomePages = true;

            printDialog.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
            printDialog.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
            printDialog.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
            printDialog.PrinterSettings.FromPage = 1;
            printDialog.PrinterSettings.ToPage = this.TotalHojas();
            printDialog.PrinterSettings.MinimumPage = 1;
            printDialog.PrinterSettings.MaximumPage = this.TotalHojas();

            DialogResult dlgResult = printDialog.ShowDialog();
            // The user's range is copied into pgSettings because PrintPage reads FromPage and
            // ToPage from there, not from the dialog.
            if (dlgResult == DialogResult.OK)
            {
                pgSettings.PrinterSettings.FromPage = printDialog.PrinterSettings.FromPage;
                pgSettings.PrinterSettings.ToPage = printDialog.PrinterSettings.ToPage;
                pgSettings.PrinterSettings.PrinterName = printDialog.PrinterSettings.PrinterName;
                printDoc.DefaultPageSettings = printDialog.PrinterSettings.DefaultPageSettings;
                // If the selected printer's paper is shorter than letter, the letter size is put
                // back so the fixed layout still fits.
                if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                    printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings = printDialog.PrinterSettings;
                printDoc.DocumentName = "Informe de Planificación Semana " + ti.NumeroSemana + " v ";

                printDoc.Print();
            }
        }

        /// <summary>
        /// Draws one sheet and tells the document whether another follows; the layout uses
        /// hard-coded positions in hundredths of an inch.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            while (nro_hoja < pgSettings.PrinterSettings.FromPage) nro_hoja++;
            if (nro_hoja < pgSettings.PrinterSettings.FromPage) return;
            // Past the last requested sheet nothing is drawn and HasMorePages stays false, which
            // ends the job.
            if (nro_hoja > pgSettings.PrinterSettings.ToPage) return;

            // Subtracting the printer's hard margin keeps the content about 81 units from the
            // paper edge whatever the printer's unprintable border.
            int left = 80 - (int)e.PageSettings.PrintableArea.Left + 1;
            int top = 30 - (int)e.PageSettings.PrintableArea.Top + 1;
            int right = (int)e.PageSettings.PrintableArea.Right - (int)e.PageSettings.PrintableArea.Left - 4;
            int bottom = (int)e.PageSettings.PrintableArea.Bottom;

            //El área imprimible de la página generalmente es menor de 8.5 x 11
            //En caso de que la impresora tenga definido un márgen izquierdo
            //distinto de 0, habrá que dejar otro margen.
            if (pgSettings.Landscape) right = 1020;
            else right = 770;

            // Row height for a 10-point font: 1.509114 * 10 + 2, about 17.09 units.
            altoLetra = altoArial * fuente10.Size + 2;

            PosicionY = top;

            PosicionY += altoLetra;

            Brush MyBrush = Brushes.Black;

            StringFormat forma = new StringFormat();
            forma.Alignment = StringAlignment.Center;

            // The logo is scaled to fit a 100 by 100 box while keeping its aspect ratio.
            float widthLogo = 100F;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Image logo = Produccion.Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
            // First scales by height, then by width if the result is too wide: a 400 x 200 image
            // gives factor 0.5, width 200 > 100, so factor becomes 0.25 and it is drawn 100 x 50.
            float factor = widthLogo / logo.Height;
            if (logo.Width * factor > widthLogo) factor = widthLogo / logo.Width;

            e.Graphics.DrawImage(logo, left, (int)PosicionY, logo.Width * factor, logo.Height * factor);
            PosicionY += altoLetra;

            Rectangle RectanguloImpresion;
            RectanguloImpresion = new Rectangle(left, (int)PosicionY, right - left, (int)altoLetra * 2);
            // With center alignment the point's x is the middle of the printable width, so the
            // title is centered; the newline puts the date range on a second line.
            e.Graphics.DrawString("Informe de Planificación Semanal" + (ti == null ? "" : "\ndel " + Utilidades.getPrimerDiaSemana(ti.Anio, ti.NumeroSemana).ToShortDateString() + " al " +
                Utilidades.getUltimoDiaSemana(ti.Anio, ti.NumeroSemana).ToShortDateString()), fuente18B, Brushes.Black, RectanguloImpresion.Left + (RectanguloImpresion.Right - RectanguloImpresion.Left) / 2, PosicionY, forma);
            e.Graphics.DrawString("Página: " + nro_hoja.ToString(), fuente8, MyBrush, right - 100, PosicionY);

            // Leaves room below the title, which takes up to two lines of the larger 18-point
            // font.
            PosicionY += 4 * altoLetra;

            //Información del detalle del registro
            PosicionY += altoLetra * 2;

            // Column left edges: with a zero hard margin they are 81, 161, 211, 521, then every 60
            // up to 941, and the Total column runs from there to right (1020 in landscape).
            int int_Equipo = left;
            int int_Batch = int_Equipo + 80;
            int int_Producto = int_Batch + 50;
            int int_Formato = int_Producto + 310;
            int int_Lunes = int_Formato + 60;
            int int_Martes = int_Lunes + 60;
            int int_Miercoles = int_Martes + 60;
            int int_Jueves = int_Miercoles + 60;
            int int_Viernes = int_Jueves + 60;
            int int_Sabado = int_Viernes + 60;
            int int_Total = int_Sabado + 60;

            // Rows left for this sheet, capped at 30: with 45 records on sheet 2 this is 45 - 1 -
            // 30 = 14, so the box below is 16 rows tall, one header plus the 15 data rows drawn.
            int cantidad_filas = cantidad_registros - 1 - (nro_hoja - 1) * maxProductosHoja;
            if (cantidad_filas > maxProductosHoja) cantidad_filas = maxProductosHoja;

            // Outer box of the table; the vertical lines below split it into the eleven columns.
            Rectangle rectEncabezado = new Rectangle(left, (int)PosicionY, right - left, (int)(altoLetra * (cantidad_filas + 2)));
            e.Graphics.DrawRectangle(Pens.Black, rectEncabezado);
            e.Graphics.DrawLine(Pens.Black, int_Equipo, rectEncabezado.Top, int_Equipo, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Batch, rectEncabezado.Top, int_Batch, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Producto, rectEncabezado.Top, int_Producto, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Formato, rectEncabezado.Top, int_Formato, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Lunes, rectEncabezado.Top, int_Lunes, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Martes, rectEncabezado.Top, int_Martes, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Miercoles, rectEncabezado.Top, int_Miercoles, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Jueves, rectEncabezado.Top, int_Jueves, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Viernes, rectEncabezado.Top, int_Viernes, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Sabado, rectEncabezado.Top, int_Sabado, rectEncabezado.Bottom);
            e.Graphics.DrawLine(Pens.Black, int_Total, rectEncabezado.Top, int_Total, rectEncabezado.Bottom);
            
            // Header labels are centered in each column's cell, one row high at the top of the
            // box.
            PosicionY = rectEncabezado.Top;
            e.Graphics.DrawString("Equipo", fuente9B, MyBrush, getRectangleF(int_Equipo, PosicionY, int_Batch - int_Equipo, altoLetra), forma);
            e.Graphics.DrawString("Batch", fuente9B, MyBrush, getRectangleF(int_Batch, PosicionY, int_Producto - int_Batch, altoLetra), forma);
            e.Graphics.DrawString("Producto", fuente9B, MyBrush, getRectangleF(int_Producto, PosicionY, int_Formato - int_Producto, altoLetra), forma);
            e.Graphics.DrawString("Formato", fuente9B, MyBrush, getRectangleF(int_Formato, PosicionY, int_Lunes - int_Formato, altoLetra), forma);
            e.Graphics.DrawString("Lunes", fuente9B, MyBrush, getRectangleF(int_Lunes, PosicionY, int_Martes - int_Lunes, altoLetra), forma);
            e.Graphics.DrawString("Martes", fuente9B, MyBrush, getRectangleF(int_Martes, PosicionY, int_Miercoles - int_Martes, altoLetra), forma);
            e.Graphics.DrawString("Miércoles", fuente9B, MyBrush, getRectangleF(int_Miercoles, PosicionY, int_Jueves - int_Miercoles, altoLetra), forma);
            e.Graphics.DrawString("Jueves", fuente9B, MyBrush, getRectangleF(int_Jueves, PosicionY, int_Viernes - int_Jueves, altoLetra), forma);
            e.Graphics.DrawString("Viernes", fuente9B, MyBrush, getRectangleF(int_Viernes, PosicionY, int_Sabado - int_Viernes, altoLetra), forma);
            e.Graphics.DrawString("Sábado", fuente9B, MyBrush, getRectangleF(int_Sabado, PosicionY, int_Total - int_Sabado, altoLetra), forma);
            e.Graphics.DrawString("Total", fuente9B, MyBrush, getRectangleF(int_Total, PosicionY, rectEncabezado.Right - int_Total, altoLetra), forma);
            PosicionY += altoLetra;
            e.Graphics.DrawLine(Pens.Black, rectEncabezado.Left, PosicionY, rectEncabezado.Right, PosicionY);

            // Stops after 30 rows or at the end of the table, whichever comes first; the row index
            // is (nro_hoja - 1) * 30 + lin.
            for (int lin = 0; lin < maxProductosHoja && (nro_hoja-1) * maxProductosHoja + lin < cantidad_registros; lin++)
            {
                e.Graphics.DrawLine(Pens.Black, rectEncabezado.Left, PosicionY, rectEncabezado.Right, PosicionY);
                // Equipo, Producto and Formato are drawn left-aligned inside their cells, the
                // other columns centered.
                e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Equipo"].ToString(), fuente8, MyBrush, getRectangleF(int_Equipo, PosicionY, int_Batch - int_Equipo, altoLetra));
                e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Batch Número"].ToString(), fuente8, MyBrush, getRectangleF(int_Batch, PosicionY, int_Producto - int_Batch, altoLetra), forma);
                e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Producto"].ToString(), fuente8, MyBrush, getRectangleF(int_Producto, PosicionY, int_Formato - int_Producto, altoLetra));
                e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Formato"].ToString(), fuente8, MyBrush, getRectangleF(int_Formato, PosicionY, int_Lunes - int_Formato, altoLetra));
                // Day columns are optional and their cells stay blank when the table lacks them;
                // Equipo, Batch Número, Producto, Formato and Total must exist, or the row indexer
                // throws.
                if(detalle.Columns.Contains("Lunes")) e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Lunes"].ToString(), fuente8, MyBrush, getRectangleF(int_Lunes, PosicionY, int_Martes - int_Lunes, altoLetra), forma);
                if(detalle.Columns.Contains("Martes")) e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Martes"].ToString(), fuente8, MyBrush, getRectangleF(int_Martes, PosicionY, int_Miercoles - int_Martes, altoLetra), forma);
                if(detalle.Columns.Contains("Miércoles")) e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Miércoles"].ToString(), fuente8, MyBrush, getRectangleF(int_Miercoles, PosicionY, int_Jueves - int_Miercoles, altoLetra), forma);
                if(detalle.Columns.Contains("Jueves")) e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Jueves"].ToString(), fuente8, MyBrush, getRectangleF(int_Jueves, PosicionY, int_Viernes - int_Jueves, altoLetra), forma);
                if(detalle.Columns.Contains("Viernes")) e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Viernes"].ToString(), fuente8, MyBrush, getRectangleF(int_Viernes, PosicionY, int_Sabado - int_Viernes, altoLetra), forma);
                if(detalle.Columns.Contains("Sábado")) e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Sábado"].ToString(), fuente8, MyBrush, getRectangleF(int_Sabado, PosicionY, int_Total - int_Sabado, altoLetra), forma);
                e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + lin]["Total"].ToString(), fuente8, MyBrush, getRectangleF(int_Total, PosicionY, rectEncabezado.Right - int_Total, altoLetra), forma);
                PosicionY += altoLetra;
            }

            PosicionY += altoLetra * 2;

            // Footer with the current date and time, placed two rows below the table.
            e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente8, MyBrush, left, PosicionY);

            // Advances the counter for the next call; if that sheet lies past the selected range
            // the method returns with HasMorePages false, ending the job.
            if (nro_hoja < this.TotalHojas())
            {
                nro_hoja += 1;
                if (nro_hoja > pgSettings.PrinterSettings.ToPage) return;
                e.HasMorePages = true;
            }
            else e.HasMorePages = false;
        }

        /// <summary>
        /// Builds the layout box for a cell, so DrawString keeps the text within that column's
        /// width and row height.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }

    }
}
