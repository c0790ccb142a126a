/*
 * Prints a return dispatch guide on letter paper with a fixed layout: a customer header from row 0
 * of datos, an empty area the height of 35 detail rows, and footer captions. Preliminar and
 * Imprimir store the table and set the row count to 35, then pass the same PrintDocument to a
 * non-modal preview or to a printer chosen in a dialog. BeginPrint resets the page and row
 * counters before PrintPage draws. No detail values are drawn, so the detail area stays empty.
 */
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Data;
using Util;

namespace Produccion
{
    public class P_GuiaDespachoDevolucion
    {
        float PosicionY;
        float altoLetra;
        /// <summary>
        /// Only row 0 is read, for the customer name, RUT, dispatch address and commune.
        /// </summary>
        DataTable datos;
        /// <summary>
        /// The entry points set this to 35 instead of taking it from the table; it fixes how far
        /// the empty detail area extends.
        /// </summary>
        int cantidad_registros;
        /// <summary>
        /// Page counter and row counter, reset in BeginPrint before each pass.
        /// </summary>
        int nro_hoja, i;
        PrintDocument printDoc = new PrintDocument();
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();
        Font fuente14B = new Font("Microsoft Sans Serif", 14, FontStyle.Bold);
        Font fuente10 = new Font("Microsoft Sans Serif", 10);
        Font fuente10B = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        Font fuente9 = new Font("Microsoft Sans Serif", 9);
        Font fuente7 = new Font("Microsoft Sans Serif", 7);
        /// <summary>
        /// Line-height factor per point: 10-point steps are about 15.09 units and 9-point steps
        /// about 13.58.
        /// </summary>
        readonly float altoSansSerif = 1.509114f;

        /// <summary>
        /// Hooks the print events and prepares letter-size page settings with zero margins for the
        /// dialogs.
        /// </summary>
        public P_GuiaDespachoDevolucion()
        {
            printDoc.PrintPage += printDoc_PrintPage;
            printDoc.BeginPrint += printDoc_BeginPrint;

            // Detalle del papel - carta
            papel.RawKind = (int)PaperKind.Letter;

            pgSettings.PaperSize = papel;

            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Resetting here lets the same instance be previewed or printed again, starting again from
        /// page 1 and row 0.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
        }

        /// <summary>
        /// Shows the preview owned by win without waiting for it to close; any exception during
        /// setup becomes an error message box.
        /// </summary>
        public void Preliminar(DataTable datos, IWin32Window win)
        {
            this.datos = datos;
            cantidad_registros = 35;
            try
            {
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog preliminar = new PrintPreviewDialog();
                preliminar.ClientSize = new System.Drawing.Size(800, 600);
                preliminar.ShowIcon = false;
                preliminar.MainMenuStrip = null;
                preliminar.Document = printDoc;
                preliminar.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prints only after the dialog returns OK, forcing letter paper when the chosen paper is
        /// shorter than 1100 hundredths of an inch. The document name is a fixed text.
        /// </summary>
        public void Imprimir(DataTable datos)
        {
            this.datos = datos;
            cantidad_registros = 35;

            try
            {
                PrintDialog dlgSettings = new PrintDialog();

                dlgSettings.UseEXDialog = true;
                dlgSettings.AllowPrintToFile = false;
                dlgSettings.AllowCurrentPage = false;
                dlgSettings.AllowSelection = false;
                dlgSettings.AllowSomePages = false;

                dlgSettings.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                dlgSettings.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                dlgSettings.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;

                DialogResult result = dlgSettings.ShowDialog();

                if (result == DialogResult.OK)
                {
                    pgSettings.PrinterSettings.PrinterName = dlgSettings.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = dlgSettings.PrinterSettings.DefaultPageSettings;
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                        printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    printDoc.PrinterSettings = dlgSettings.PrinterSettings;
                    printDoc.DocumentName = "Guía de Despacho Devolución";
                    printDoc.Print();
                }
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Draws the single page. PosicionH ends at 22 minus the hard left margin and PosicionV at
        /// 30, because the hard top margin is subtracted and then added back.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            S_PrinterBounds printerBounds = new S_PrinterBounds(e);

            // Posiciones iniciales en el eje x
            int PosicionH = printerBounds.HardMarginLeft;
            int PosicionV = printerBounds.HardMarginTop;

            int PosicionHDerecha = PosicionH + 700;
            int LimiteInferior = e.MarginBounds.Bottom;
            PosicionH = 22 - printerBounds.HardMarginLeft;
            PosicionHDerecha = PosicionH + 700;
            PosicionV = 30 - printerBounds.HardMarginTop;
            PosicionV += printerBounds.HardMarginTop;

            // Cálculo de un alto de letra
            altoLetra = altoSansSerif * fuente10.Size;

            // Ponemos la posición inicial en y
            PosicionY = PosicionV;

            // Saltamos a la primera línea de texto
            PosicionY += altoLetra * 12.5f;

            int columna1 = PosicionH + 20;

            Brush pincel = Brushes.Black;

            StringFormat stringFormatCentrado = new StringFormat();
            stringFormatCentrado.Alignment = StringAlignment.Center;

            // Datos de la boleta
            PosicionY += altoLetra * 2;
            // The customer line sits at 30 + 14.5 × 15.09 ≈ 248.8, the 12.5-step jump plus the 2
            // steps added just above.
            e.Graphics.DrawString(datos.Rows[0]["Razón Social Cliente"].ToString(), fuente10, pincel, PosicionH + 105, PosicionY);
            e.Graphics.DrawString(datos.Rows[0]["Rut Cliente"].ToString(), fuente10, pincel, PosicionH + 575, PosicionY);
            PosicionY += altoLetra * 2;
            e.Graphics.DrawString(datos.Rows[0]["Dirección Despacho"].ToString(), fuente10, pincel, PosicionH + 105, PosicionY);
            e.Graphics.DrawString(datos.Rows[0]["Comuna Despacho"].ToString(), fuente10, pincel, PosicionH + 600, PosicionY);

            // Five steps, about 75.5 units, down to where the detail area begins.
            PosicionY += altoLetra * 5;

            int PosCol1 = PosicionH + 40;
            int PosCol2 = PosCol1 + 60;
            int PosCol4 = PosCol2 + 100;
            int PosCol5 = PosCol4 + 350;
            int PosCol6 = PosCol5 + 100;
            int lines = 0;

            // This loop only advances the position: 35 passes of 13.58 units leave about 475 units
            // of empty space before the footer, and i ends at 35.
            while (lines < 50 && i < cantidad_registros)
            { 
                i++;
                lines++;
                PosicionY += altoSansSerif * fuente9.Size;
            }

            lines = 0;

            PosicionY += altoLetra;
            // Footer lines are one 15.09-unit step apart; captions such as Chofer and RUT are
            // printed with no value after them.
            e.Graphics.DrawString("Devolución de productos no recepcionados según guías N°: ", fuente10, pincel, PosCol1, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("No Constituye venta, sólo traslado.", fuente10, pincel, PosCol1, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Chofer: ", fuente10, pincel, PosCol1, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("RUT: " , fuente10, pincel, PosCol1, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Patente Vehículo: ", fuente10, pincel, PosCol1, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Patente Carro: ",fuente10, pincel, PosCol1, PosicionY);
            PosicionY += altoLetra;

            // Si quedaron líneas por imprimir todavía, esta variable always está en true y queda la posibilidad de imprimir
            // la siguiente hoja....
            if (nro_hoja < cantidad_registros / 50f)
            {
                // With 35 rows the test above is 1 < 35/50 = 0.7, which is false, so this branch
                // is not taken and the document has one page.
                e.HasMorePages = true;
                nro_hoja++;
            }
            else
                e.HasMorePages = false;
        }

        /// <summary>
        /// Builds a RectangleF from a position and a size.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
    }
}
