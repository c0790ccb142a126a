/*
 * Prints an invoice on letter paper from a DataTable, either through a non-modal print preview or
 * through a print dialog followed by direct printing. Both public entry points store the table,
 * the legend flag and a vertical offset in fields, then hand the same PrintDocument to the
 * framework, which raises BeginPrint once and then PrintPage once per page. BeginPrint resets the
 * page number and the shared row cursor i, so each preview or print starts at the first row. Each
 * PrintPage call draws the header from row 0, up to 30 detail rows continuing from i, and the
 * totals block, then decides whether another page follows.
 */
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Data;
using System;
using Util;
using Obj_Produccion;

namespace Produccion
{
    public class P_Factura
    {
        /// <summary>
        /// Running vertical drawing position for the current page, set again at the start of every
        /// PrintPage call.
        /// </summary>
        float PosicionY;
        /// <summary>
        /// Line step for 10-point text, and a downward shift supplied by the caller that moves both
        /// the header and the totals block by the same amount.
        /// </summary>
        float altoLetra; float ajusteVertical;
        DataTable datos;
        /// <summary>
        /// Number of detail rows to print, taken from the table's row count when Preliminar or
        /// Imprimir is called.
        /// </summary>
        int cantidad_registros;
        /// <summary>
        /// nro_hoja counts pages already started and i is the index of the next detail row; both
        /// survive between PrintPage calls and are reset only in BeginPrint. conLeyenda decides
        /// whether field captions are printed next to the values.
        /// </summary>
        int nro_hoja, i; bool conLeyenda;
        PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Letter size in hundredths of an inch: 850 by 1100 is 8.5 by 11 inches.
        /// </summary>
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();
        Font
            fuente14B = new Font("Microsoft Sans Serif", 14, FontStyle.Bold),
            fuente10 = new Font("Microsoft Sans Serif", 10),
            fuente10B = new Font("Microsoft Sans Serif", 10, FontStyle.Bold),
            fuente12 = new Font("Microsoft Sans Serif", 12),
            fuente9 = new Font("Microsoft Sans Serif", 9);

        /// <summary>
        /// Multiplier from font size in points to line height in page units; 9-point text gives
        /// about 13.58 and 10-point about 15.09.
        /// </summary>
        readonly float altoSansSerif = 1.509114f;

        /// <summary>
        /// Wires the print events and prepares letter-size page settings with all four margins at
        /// zero; the dialogs receive these settings later.
        /// </summary>
        public P_Factura()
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
        /// Runs before the first page of each print or preview pass; without this reset a second
        /// pass would resume from the last printed row and draw no detail.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
        }

        /// <summary>
        /// Stores the data and opens a preview owned by win; Show returns at once, and PrintPage
        /// renders the pages when the preview asks for them. Any exception while setting up or
        /// showing the dialog is replaced by an error message box.
        /// </summary>
        public void Preliminar(DataTable datos, bool conLeyenda, float ajusteVertical, IWin32Window win)
        {
            this.datos = datos;
            this.conLeyenda = conLeyenda;
            this.ajusteVertical = ajusteVertical;
            cantidad_registros = datos.Rows.Count;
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
        /// Stores the data, lets the user choose a printer and prints directly only if the dialog
        /// returns OK, so cancelling prints nothing. Exceptions inside the try block end in a
        /// message box and do not reach the caller.
        /// </summary>
        public void Imprimir(DataTable datos, bool conLeyenda, float ajusteVertical)
        {
            this.datos = datos;
            this.conLeyenda = conLeyenda;
            this.ajusteVertical = ajusteVertical;
            cantidad_registros = datos.Rows.Count;

            try
            {
                PrintDialog dlgSettings = new PrintDialog();

                // Only whole-document printing is offered: print to file, current page, selection
                // and page ranges are all disabled.
                dlgSettings.UseEXDialog = true;
                dlgSettings.AllowPrintToFile = false;
                dlgSettings.AllowCurrentPage = false;
                dlgSettings.AllowSelection = false;
                dlgSettings.AllowSomePages = false;

                // The dialog starts from the prepared letter paper, orientation and zero margins.
                dlgSettings.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                dlgSettings.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                dlgSettings.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;

                DialogResult result = dlgSettings.ShowDialog();

                if (result == DialogResult.OK)
                {
                    pgSettings.PrinterSettings.PrinterName = dlgSettings.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = dlgSettings.PrinterSettings.DefaultPageSettings;
                    // If the chosen printer's default paper is shorter than 1100 hundredths of an
                    // inch, letter size is forced so the page keeps the height the fixed positions
                    // below rely on.
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                        printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    printDoc.PrinterSettings = dlgSettings.PrinterSettings;
                    // The document name carries the invoice number from row 0, so the table needs
                    // at least one row at this point.
                    printDoc.DocumentName = "Factura N° "+datos.Rows[0]["Número Factura"].ToString();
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
        /// Draws one page. The header is repeated on every page, detail rows continue from the
        /// field i, and the totals block is drawn at the same fixed height on every page.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Util.S_PrinterBounds printerBounds = new Util.S_PrinterBounds(e);

            // Posiciones iniciales en el eje x
            int PosicionH = printerBounds.HardMarginLeft;
            int PosicionV = printerBounds.HardMarginTop;

            int PosicionHDerecha = PosicionH + 700;
            int LimiteInferior = e.MarginBounds.Bottom;
            // The left edge becomes 62 minus the printer's hard left margin; with a hard margin of
            // 12 it is 50.
            PosicionH = 62 - printerBounds.HardMarginLeft;
            PosicionHDerecha = PosicionH + 700;
            // Subtracting the hard top margin and adding it back on the next line leaves PosicionV
            // at 30 on every printer.
            PosicionV = 30 - printerBounds.HardMarginTop;
            PosicionV += printerBounds.HardMarginTop;

            // Cálculo de un alto de letra + 2
            altoLetra = altoSansSerif * fuente10.Size + 2;

            // Ponemos la posición inicial en y
            PosicionY = PosicionV + ajusteVertical;

            // Saltamos a la primera línea de texto
            PosicionY += altoLetra;
            
            Brush pincel = Brushes.Black;

            StringFormat stringFormatCentrado = new StringFormat();
            stringFormatCentrado.Alignment = StringAlignment.Center;

            // Datos de la boleta
            PosicionY += altoLetra*12;
            // The first header line sits at 30 + ajusteVertical + 13 × 17.09 ≈ 252.2 +
            // ajusteVertical. With the legend each value follows its caption at the left column or
            // at +500; without it only the value is drawn, at its own fixed x offset per field.
            if (conLeyenda)
            {
                // DateTime.Parse reads the stored date with the current culture, and
                // ToLongDateString prints it in that culture's long format.
                e.Graphics.DrawString("Fecha: " + DateTime.Parse(datos.Rows[0]["Fecha Factura"].ToString()).ToLongDateString(), fuente10,
                    pincel, PosicionH, PosicionY);
                e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut"].ToString(), fuente10, pincel, PosicionH + 500, PosicionY);
            }
            else
            {
                e.Graphics.DrawString(DateTime.Parse(datos.Rows[0]["Fecha Factura"].ToString()).ToLongDateString(), fuente10,
                    pincel, PosicionH + 80, PosicionY);
                e.Graphics.DrawString(datos.Rows[0]["Rut"].ToString(), fuente10, pincel, PosicionH + 540, PosicionY);
            }

            // Header rows are 1.4 line steps apart, about 23.9 units.
            PosicionY += altoLetra * 1.4f;

            if (conLeyenda)
            {
                e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Razón Social"].ToString(), fuente10, pincel, PosicionH, PosicionY);
                e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna Facturación"].ToString(), fuente10, pincel, PosicionH + 500, PosicionY);
            }
            else
            {
                e.Graphics.DrawString(datos.Rows[0]["Razón Social"].ToString(), fuente10, pincel, PosicionH + 50, PosicionY);
                e.Graphics.DrawString(datos.Rows[0]["Comuna Facturación"].ToString(), fuente10, pincel, PosicionH + 560, PosicionY);
            }

            PosicionY += altoLetra * 1.4f;

            if (conLeyenda)
            {
                e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección Facturación"].ToString(), fuente10, pincel, PosicionH, PosicionY);
                e.Graphics.DrawString("Teléfono: " + datos.Rows[0]["Teléfono"].ToString(), fuente10, pincel, PosicionH + 500, PosicionY);
            }
            else
            {
                e.Graphics.DrawString(datos.Rows[0]["Dirección Facturación"].ToString(), fuente10, pincel, PosicionH + 45, PosicionY);
                e.Graphics.DrawString(datos.Rows[0]["Teléfono"].ToString(), fuente10, pincel, PosicionH + 540, PosicionY);
            }

            PosicionY += altoLetra * 1.4f;

            if (conLeyenda)
            {
                e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro"].ToString(), fuente10, pincel, PosicionH, PosicionY);
                e.Graphics.DrawString("Condiciones de Venta: " + datos.Rows[0]["Condiciones Venta"].ToString(), fuente10, pincel, PosicionH + 500, PosicionY);
            }
            else
            {
                e.Graphics.DrawString(datos.Rows[0]["Giro"].ToString(), fuente10, pincel, PosicionH + 20, PosicionY);
                e.Graphics.DrawString(datos.Rows[0]["Condiciones Venta"].ToString(), fuente10, pincel, PosicionH + 620, PosicionY);
            }
            // The purchase-order line sits 1.5 steps lower and uses only the right-hand column.
            PosicionY += altoLetra * 1.5f;
            if(conLeyenda)
                e.Graphics.DrawString("Orden de Compra N°: " + datos.Rows[0]["Orden Compra"].ToString(), fuente10, pincel, PosicionH + 500, PosicionY);
            else
                e.Graphics.DrawString(datos.Rows[0]["Orden Compra"].ToString(), fuente10, pincel, PosicionH + 620, PosicionY);

            // A gap of 4.5 steps, about 76.9 units, before the first detail row.
            PosicionY += altoLetra * 4.5f;

            // Detail columns measured from the left edge: quantity at +20, description at +80, net
            // price at +530 and line total at +670.
            int PosCol1 = PosicionH + 20;
            int PosCol2 = PosCol1 + 60;
            int PosCol5 = PosCol2 + 450;
            int PosCol6 = PosCol5 + 140;
            int lines = 0;

            // Prints at most 30 rows per page, resuming from the shared index i; each row advances
            // 9 × 1.509114 + 1.5 ≈ 15.08 units, so a full page of detail is about 452 units tall.
            while (lines < 30 && i < cantidad_registros)
            {
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuente9, pincel, PosCol1, PosicionY);
                // The description is drawn inside a 460-wide box one row high, so long text wraps
                // at that width and whatever does not fit in the box's height is not shown.
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuente9, pincel,
                    getRectangleF(PosCol2,PosicionY, 460f, altoSansSerif * fuente9.Size+1.5f));
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[i]["Precio Neto"].ToString()), fuente9, pincel, PosCol5, PosicionY);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[i]["Total Unitario"].ToString()), fuente9, pincel, PosCol6, PosicionY);
                
                i++;
                lines++;
                PosicionY += altoSansSerif * fuente9.Size + 1.5f;
            }

            lines = 0;

            // The totals block starts at a fixed 925 plus the vertical adjustment, however many
            // rows were printed above it.
            PosicionY = 925 + ajusteVertical;
            bool exenta = false;
            // If the Exenta text does not parse as a boolean, TryParse leaves exenta false and the
            // net and VAT lines are printed.
            bool.TryParse(datos.Rows[0]["Exenta"].ToString(), out exenta);
            stringFormatCentrado.Alignment = StringAlignment.Far;
            // For an exempt invoice the net line is skipped and the exempt total takes its place
            // at 925; each totals line sits altoLetra + 5 ≈ 22.09 units below the previous one.
            if (!exenta)
            {
                if (conLeyenda)
                    e.Graphics.DrawString("TOTAL NETO: ", fuente10, pincel, PosCol5, PosicionY);
                e.Graphics.DrawString(Utilidades.ConvertirAMoneda(datos.Rows[0]["Neto"].ToString()), fuente10, pincel, PosCol6, PosicionY);
                PosicionY += altoLetra + 5; ;
            }

            e.Graphics.DrawString("TOTAL EXENTO:", fuente10, pincel, PosCol5, PosicionY);
            string totalExento = new Util.S_Convertir().ToMoneda(datos.Rows[0]["Total Exento"].ToString());
            // An empty formatted amount is printed as 0.
            if (totalExento == string.Empty)
                totalExento = "0";
            e.Graphics.DrawString(totalExento, fuente10, pincel, PosCol6, PosicionY);
            PosicionY += altoLetra + 5; ;

            if (!exenta)
            {
                if (conLeyenda)
                    e.Graphics.DrawString("I.V.A. " + ((int)(Obj_Parametros.Iva * 100)).ToString()+ "%: ",
                       fuente10, pincel, PosCol5, PosicionY);
                else
                    e.Graphics.DrawString(((int)(Obj_Parametros.Iva * 100)).ToString() + "%",
                       fuente10, pincel, PosCol5+20, PosicionY);
                e.Graphics.DrawString(Utilidades.ConvertirAMoneda(datos.Rows[0]["Iva"].ToString()), fuente10, pincel, PosCol6, PosicionY);
            }
            // This step also runs for exempt invoices, so TOTAL lands at 925 + 3 × 22.09 ≈ 991.3
            // for a non-exempt invoice and at 925 + 2 × 22.09 ≈ 969.2 for an exempt one.
            PosicionY += altoLetra + 5; ;

            if (conLeyenda)
                e.Graphics.DrawString("TOTAL: ", fuente10, pincel, PosCol5, PosicionY);
            e.Graphics.DrawString(Utilidades.ConvertirAMoneda(datos.Rows[0]["Total"].ToString()), fuente10, pincel, PosCol6, PosicionY);

            // Si quedaron líneas por imprimir todavía, esta variable always está en true y queda la posibilidad de imprimir
            // la siguiente hoja....
            if (nro_hoja < cantidad_registros / 30f)
            {
                // Another page is requested while the pages started are fewer than rows/30: with
                // 45 rows, page 1 tests 1 < 1.5 and continues, and page 2 tests 2 < 1.5 and stops;
                // exactly 30 rows give 1 < 1 and a single page.
                e.HasMorePages = true;
                nro_hoja++;
            }
            else
                e.HasMorePages = false;
        }

        /// <summary>
        /// Wraps the RectangleF constructor so a description box can be passed to DrawString.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }

    }
}
