/*
 * Prints or previews an order report built from a DataTable of order lines, on landscape letter
 * paper with at most 45 lines per page. Preliminar and Imprimir both store the table, work out the
 * page count and put the page range into the printer settings, then either open a preview window
 * or print once the user confirms a printer dialog. The PrintDocument then raises BeginPrint,
 * which resets the page and row counters, and PrintPage once per page. PrintPage skips pages
 * before the chosen start page, then draws the logo, the order number, the client data and a ruled
 * grid of order lines. The counters nro_hoja, i and contador carry state from one PrintPage call
 * to the next, and PrintPage reads the page range from pgSettings.PrinterSettings, so both entry
 * methods must copy the range there first.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    public class P_InfoPedido
    {
        /// <summary>
        /// Current vertical drawing position in page units. Each page sets it back to the top
        /// margin and moves it down as lines are drawn.
        /// </summary>
        float PosicionY;
        /// <summary>
        /// Height of one text line, worked out at the start of each page from altoArial and the
        /// size of fuente10.
        /// </summary>
        float altoLetra;
        /// <summary>
        /// Rows per page. It sets both the page count in the entry methods and the row limit of the
        /// detail loop in PrintPage.
        /// </summary>
        private int productosXhoja = 45;

        /// <summary>
        /// Factor applied to the font size to get the line height. With fuente10 this gives
        /// 1.533203 * 10 + 2 ≈ 17.33 units per line.
        /// </summary>
        readonly float altoArial = 1.533203f;
        PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// PaperSize measures in hundredths of an inch, so 850 by 1100 is 8.5 by 11 inches.
        /// </summary>
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();

        System.Drawing.Font fuente13B = new Font("Arial", 13, FontStyle.Bold);
        System.Drawing.Font fuente12B = new Font("Arial", 12, FontStyle.Bold);
        System.Drawing.Font fuente10 = new Font("Arial", 10);
        System.Drawing.Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        System.Drawing.Font fuente9B = new Font("Arial", 9, FontStyle.Bold);
        System.Drawing.Font fuente9 = new Font("Arial", 9);
        System.Drawing.Font fuente8B = new Font("Arial", 8, FontStyle.Bold);
        System.Drawing.Font fuente8 = new Font("Arial", 8);
        System.Drawing.Font fuente7B = new Font("Arial", 7, FontStyle.Bold);
        System.Drawing.Font fuente6 = new Font("Arial", 6);
        System.Drawing.Font fuente5 = new Font("Arial", 5);





        /// <summary>
        /// Order lines to print. Row 0 also supplies the order number, client and consumption point
        /// for the page header.
        /// </summary>
        DataTable detallePedido;
        int cantidad_registros;
        /// <summary>
        /// 1-based number of the page being drawn.
        /// </summary>
        int nro_hoja;
        /// <summary>
        /// 1-based position of the next row within the current page. It is reset to 1 only when
        /// another page follows.
        /// </summary>
        int i;
        /// <summary>
        /// 0-based index of the next row to print in detallePedido. It runs on across pages.
        /// </summary>
        int contador;

        /// <summary>
        /// Wires the print events and sets up the stored page settings as landscape letter paper.
        /// Both entry methods reuse these settings.
        /// </summary>
        public P_InfoPedido()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            pgSettings.Landscape = true;
            pgSettings.PaperSize = papel;
        }

        /// <summary>
        /// BeginPrint fires at the start of each print or preview run. Resetting the counters here
        /// lets the same instance render the document more than once.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 1;
            contador = 0;
        }

        /// <summary>
        /// Opens a non-modal preview of every page. The method returns while the preview window is
        /// still open.
        /// </summary>
        public void Preliminar(DataTable detallePedido, IWin32Window win)
        {
            this.detallePedido = detallePedido;
            cantidad_registros = detallePedido.Rows.Count;

            // Rounds the page count up. For example, 100 rows gives 100 / 45 = 2 with a remainder
            // of 10, so 3 pages. An empty table gives 0 pages.
            int cantidad_hojas = cantidad_registros / productosXhoja;
            if(cantidad_registros % productosXhoja > 0)
                cantidad_hojas++;

            try
            {
                printDoc.DefaultPageSettings = pgSettings;
                printDoc.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                printDoc.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                printDoc.PrinterSettings.FromPage = 1;
                printDoc.PrinterSettings.ToPage = cantidad_hojas;
                printDoc.PrinterSettings.MinimumPage = 1;
                printDoc.PrinterSettings.MaximumPage = cantidad_hojas;
                // PrintPage reads the page range from pgSettings, not from printDoc. The preview
                // therefore covers pages 1 to cantidad_hojas only because the range is copied
                // here.
                pgSettings.PrinterSettings.FromPage = printDoc.PrinterSettings.FromPage;
                pgSettings.PrinterSettings.ToPage = printDoc.PrinterSettings.ToPage;
                pgSettings.PrinterSettings.PrinterName = printDoc.PrinterSettings.PrinterName;


                // The preview dialog renders printDoc itself, which raises BeginPrint and
                // PrintPage.
                PrintPreviewDialog p = new PrintPreviewDialog();
                p.ClientSize = new System.Drawing.Size(800, 600);
                p.ShowIcon = false;
                p.MainMenuStrip = null;
                p.Document = printDoc;
                p.Show(win);

            }
            catch (Exception e)
            {
                // Any exception while setting up or showing the preview is reported through
                // Mensaje, with win as the owner form.
                new Mensaje(TipoMensaje.Error, "Ocurrió un problema al mostrar la vista preliminar", e, (Form)win);
            }
        }

        /// <summary>
        /// Asks the user for a printer and page range, then prints. Nothing is printed if the
        /// dialog is cancelled.
        /// </summary>
        public void Imprimir(DataTable detallePedido, Form parent)
        {
            this.detallePedido = detallePedido;
            cantidad_registros = detallePedido.Rows.Count;


            int cantidad_hojas = cantidad_registros / productosXhoja;
            if(cantidad_registros % productosXhoja > 0)
                cantidad_hojas++;

            try
            {
                // Lets the user choose a page range but not a selection, the current page or
                // printing to a file.
                PrintDialog pd = new PrintDialog();
                pd.UseEXDialog = true;
                pd.AllowPrintToFile = false;
                pd.AllowCurrentPage = false;
                pd.AllowSelection = false;
                pd.AllowSomePages = true;
                //Asigna la última configuración sobre las páginas y el tamaño del papel al formulaio de impresión..
                pd.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                pd.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                pd.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                pd.PrinterSettings.FromPage = 1;
                pd.PrinterSettings.ToPage = cantidad_hojas;
                pd.PrinterSettings.MinimumPage = 1;
                pd.PrinterSettings.MaximumPage = cantidad_hojas;

                // Any result other than OK leaves the document unprinted.
                DialogResult selecionado = pd.ShowDialog();
                if (selecionado == DialogResult.OK)
                {
                    // Copies the chosen range into pgSettings, where PrintPage reads it to decide
                    // which pages to skip and where to stop.
                    pgSettings.PrinterSettings.FromPage = pd.PrinterSettings.FromPage;
                    pgSettings.PrinterSettings.ToPage = pd.PrinterSettings.ToPage;
                    pgSettings.PrinterSettings.PrinterName = pd.PrinterSettings.PrinterName;


                    // Takes over the page settings chosen in the dialog. The next check replaces
                    // the paper size when the printer's paper is shorter than 1100.
                    printDoc.DefaultPageSettings = pd.PrinterSettings.DefaultPageSettings;
                    //Obliga a mantener el formato del papel de si la impresora no lo tiene configurado
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                        printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    printDoc.PrinterSettings = pd.PrinterSettings;
                    // Reads row 0, so an empty table throws here. The catch below reports that as
                    // a print error.
                    printDoc.DocumentName = "Informe de Pedido N° " + detallePedido.Rows[0]["Código Pedido"].ToString();
                    printDoc.Print();
                }
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Ocurrió un problema al intentar imprimir", ex, parent);
            }
        }


        /// <summary>
        /// Draws one page. nro_hoja and contador advance across calls, and HasMorePages controls
        /// whether the event fires again.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Skips pages before the start page by advancing the page number and the row index
            // together. With FromPage 3, nro_hoja becomes 3 and contador becomes 90. This only has
            // an effect on the first call of a run.
            while (nro_hoja < pgSettings.PrinterSettings.FromPage)
            {
                nro_hoja++;
                contador += productosXhoja;
            }

            // Pages outside FromPage to ToPage draw nothing.
            if (nro_hoja >= pgSettings.PrinterSettings.FromPage
                    & nro_hoja <= pgSettings.PrinterSettings.ToPage)
            {
                // Offsets are measured from the printable area, so subtracting its left and top
                // hard margins puts the content at a fixed place on the paper.
                int margenIzquierdo = 80 - (int)e.PageSettings.PrintableArea.Left + 1;
                int margenTop = 30 - (int)e.PageSettings.PrintableArea.Top + 1 ;
                int margenDerecho = (int)e.PageSettings.PrintableArea.Right - (int)e.PageSettings.PrintableArea.Left - 4;
                int margenInferior = (int)e.PageSettings.PrintableArea.Bottom;

                // In landscape the right edge is fixed at 1070 rather than taken from the
                // printable area.
                if (pgSettings.Landscape)
                    margenDerecho = 1070;

                altoLetra = ((altoArial * fuente10.Size) + 2);
                PosicionY = margenTop;

                int pos1 = margenIzquierdo;
                int pos2 = margenIzquierdo + 130;

                Brush colorLetra = Brushes.Black;

                StringFormat formatoCentro = new StringFormat();
                formatoCentro.Alignment = StringAlignment.Center;

                //Encabezado

                float altoImg = 120;

                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                //*Incluyo la imagen de la empresa al encabezado
                System.Drawing.Image logo = null;			//Creo el objeto para el logo
                logo = Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;	//Instancio el logo.

                // Scales the logo to fit a 120 by 120 box and keeps its aspect ratio. The scale
                // comes from the height first, and from the width if the image is still too wide.
                // A 512 by 512 image gets a factor of about 0.234.
                float factor_logo = altoImg / logo.Height;
                if (logo.Width * factor_logo > altoImg)
                    factor_logo = altoImg / logo.Width;

                e.Graphics.DrawImage(logo, margenIzquierdo, (int)PosicionY, logo.Width * factor_logo, logo.Height * factor_logo);

                // The title starts one line down, in the same band as the logo, but it is centred
                // across the full width.
                PosicionY += altoLetra  ;
                Rectangle rectEncabezado = new Rectangle(margenIzquierdo,
                                                        (int)PosicionY,
                                                         margenDerecho - margenIzquierdo,
                                                         (int)altoLetra*2);

                // formatoCentro centres the text on the x given, so the title is drawn at the
                // horizontal midpoint of rectEncabezado.
                e.Graphics.DrawString("Informe de Pedido N°"
                                      + detallePedido.Rows[0]["Código Pedido"]?.ToString(),
                                      fuente13B, Brushes.Black,
                                      rectEncabezado.Left +
                                      ((rectEncabezado.Right - rectEncabezado.Left) / 2),
                                      PosicionY,
                                      formatoCentro);

                // Leaves room below the title before the client block.
                PosicionY += altoLetra * 3.5F;


                //*Información del cliente
                //1ra Línea
                e.Graphics.DrawString("Cliente: ", fuente10, colorLetra,
                    margenIzquierdo,
                    PosicionY);
                // The client data always comes from row 0, whatever page is being drawn.
                e.Graphics.DrawString(detallePedido.Rows[0]["Razón Social Cliente"].ToString(),
                    fuente10,
                    colorLetra,
                    pos2,
                    PosicionY);
                PosicionY += altoLetra;

                //2da Línea
                e.Graphics.DrawString("Punto de Consumo: ",
                    fuente10,
                    colorLetra,
                     margenIzquierdo,
                    PosicionY);
                e.Graphics.DrawString(detallePedido.Rows[0]["Punto Consumo"].ToString(),
                    fuente10,
                    colorLetra,
                     pos2,
                    PosicionY);
                PosicionY += altoLetra;
                // Adds two more blank lines before the detail grid.
                PosicionY += altoLetra * 2;

                //*Detalle
                int pos_x1 = margenIzquierdo;
                // Left edges of the columns, as offsets from the left margin. The last column runs
                // from pos_x10 to the right edge of the box.
                int pos_x2 = margenIzquierdo + 60;
                int pos_x3 = margenIzquierdo + 350;
                int pos_x4 = margenIzquierdo + 450;
                int pos_x5 = margenIzquierdo + 520;
                int pos_x6 = margenIzquierdo + 590;
                int pos_x7 = margenIzquierdo + 660;
                int pos_x8 = margenIzquierdo + 740;
                int pos_x9 = margenIzquierdo + 820;
                int pos_x10 = margenIzquierdo + 900;
                int productosEnEstaHoja = 0;
                // Rows on this page are the rows left after earlier pages, capped at 45. With 100
                // rows, page 3 gets 100 - 90 = 10.
                if ((cantidad_registros - (productosXhoja * (nro_hoja - 1))) > productosXhoja)
                    productosEnEstaHoja = productosXhoja;
                else
                    productosEnEstaHoja = (cantidad_registros - (productosXhoja * (nro_hoja - 1)));

                // The box is tall enough for the two-line heading, the rows on this page and 2
                // extra units.
                Rectangle rectDetalle = new Rectangle(
                                                      margenIzquierdo,
                                                      (int)PosicionY,
                                                      margenDerecho - margenIzquierdo,
                                                      (int)((altoLetra * (productosEnEstaHoja + 2)) + 2));

                e.Graphics.DrawRectangle(Pens.Black, rectDetalle);


                PosicionY = rectDetalle.Top;
                e.Graphics.DrawString("Código\nFormato", fuente9B, colorLetra, pos_x1 + ((pos_x2 - pos_x1) / 2), PosicionY, formatoCentro);
                e.Graphics.DrawString("Producto", fuente9B, colorLetra, pos_x2 + ((pos_x3 - pos_x2) / 2), PosicionY, formatoCentro);
                e.Graphics.DrawString("Formato", fuente9B, colorLetra, pos_x3 + ((pos_x4 - pos_x3) / 2), PosicionY, formatoCentro);
                e.Graphics.DrawString("Tamaño", fuente9B, colorLetra, pos_x4 + ((pos_x5 - pos_x4) / 2), PosicionY, formatoCentro);
                e.Graphics.DrawString("Medida", fuente9B, colorLetra, pos_x5 + ((pos_x6 - pos_x5) / 2), PosicionY, formatoCentro);
                e.Graphics.DrawString("Cantidad\nFormatos", fuente9B, colorLetra, pos_x6 + ((pos_x7 - pos_x6) / 2), PosicionY, formatoCentro);
                e.Graphics.DrawString("Fecha\nConsumo", fuente9B, colorLetra, pos_x7 + ((pos_x8 - pos_x7) / 2), PosicionY, formatoCentro);
                e.Graphics.DrawString("Fecha\nDespacho", fuente9B, colorLetra, pos_x8 + ((pos_x9 - pos_x8) / 2), PosicionY, formatoCentro);
                // This heading uses a smaller font than the others because it is the longest label
                // and its column is 80 units wide.
                e.Graphics.DrawString("Fecha Estimada\nProducción", fuente7B, colorLetra, pos_x9 + ((pos_x10 - pos_x9) / 2), PosicionY, formatoCentro);
                e.Graphics.DrawString("Precarga", fuente9B, colorLetra, pos_x10 + ((rectDetalle.Right - pos_x10) / 2), PosicionY, formatoCentro);

                // Moves below the two-line heading. The + 2 matches the extra 2 units in the box
                // height.
                PosicionY += (altoLetra * 2) + 2;
                e.Graphics.DrawLine(Pens.Black, pos_x1, rectDetalle.Top, pos_x1, rectDetalle.Bottom);	//Estos son los líneas verticales del
                e.Graphics.DrawLine(Pens.Black, pos_x2, rectDetalle.Top, pos_x2, rectDetalle.Bottom);  //encabezado de detalle separando en diferentes
                e.Graphics.DrawLine(Pens.Black, pos_x3, rectDetalle.Top, pos_x3, rectDetalle.Bottom); //"columnas" de acuerdo a lo establecido en
                e.Graphics.DrawLine(Pens.Black, pos_x4, rectDetalle.Top, pos_x4, rectDetalle.Bottom); //las variables.
                e.Graphics.DrawLine(Pens.Black, pos_x5, rectDetalle.Top, pos_x5, rectDetalle.Bottom);
                e.Graphics.DrawLine(Pens.Black, pos_x6, rectDetalle.Top, pos_x6, rectDetalle.Bottom);
                e.Graphics.DrawLine(Pens.Black, pos_x7, rectDetalle.Top, pos_x7, rectDetalle.Bottom);
                e.Graphics.DrawLine(Pens.Black, pos_x8, rectDetalle.Top, pos_x8, rectDetalle.Bottom);
                e.Graphics.DrawLine(Pens.Black, pos_x9, rectDetalle.Top, pos_x9, rectDetalle.Bottom);
                e.Graphics.DrawLine(Pens.Black, pos_x10, rectDetalle.Top, pos_x10, rectDetalle.Bottom);


                //Detalle
                while (contador < cantidad_registros & i <= productosXhoja)
                {
                    //*Líneas horizontales
                    e.Graphics.DrawLine(Pens.Black,
                                        (float)rectDetalle.Left,
                                        PosicionY,
                                        (float)rectDetalle.Right,
                                        PosicionY);

                    //*Datos
                    e.Graphics.DrawString(detallePedido.Rows[contador]["Código Formato"].ToString(),
                          fuente9,
                          colorLetra,
                          getRectangleF(pos_x1, PosicionY, pos_x2 - pos_x1, altoLetra));

                    // Each cell is clipped to the rectangle of its column and one line high, so
                    // long text is cut off instead of running into the next column.
                    e.Graphics.DrawString(detallePedido.Rows[contador]["Producto"].ToString(),
                        fuente9,
                        colorLetra,
                        getRectangleF(pos_x2, PosicionY, pos_x3 - pos_x2, altoLetra));

                    e.Graphics.DrawString(detallePedido.Rows[contador]["Formato"].ToString(),
                        fuente9,
                        colorLetra,
                        getRectangleF(pos_x3, PosicionY, pos_x4 - pos_x3, altoLetra));

                    e.Graphics.DrawString(detallePedido.Rows[contador]["Tamaño"].ToString(),
                        fuente9,
                        colorLetra,
                        getRectangleF(pos_x4, PosicionY, pos_x5 - pos_x4, altoLetra));

                    e.Graphics.DrawString(detallePedido.Rows[contador]["Unidad Medida"].ToString(),
                        fuente9,
                        colorLetra,
                        getRectangleF(pos_x5, PosicionY, pos_x6 - pos_x5, altoLetra));

                    e.Graphics.DrawString(detallePedido.Rows[contador]["Cantidad"].ToString(),
                        fuente9,
                        colorLetra,
                        getRectangleF(pos_x6, PosicionY, pos_x7 - pos_x6, altoLetra));

                    // DateTime.Parse uses the current culture, so the date columns must hold text
                    // that parses in that culture. The result is printed as a short date.
                    e.Graphics.DrawString(DateTime.Parse(detallePedido.Rows[contador]["Fecha Consumo"].ToString()).ToShortDateString(),
                        fuente9,
                        colorLetra,
                        getRectangleF(pos_x7, PosicionY, pos_x8 - pos_x7, altoLetra));

                    e.Graphics.DrawString(DateTime.Parse(detallePedido.Rows[contador]["Fecha Despacho"].ToString()).ToShortDateString(),
                        fuente9,
                        colorLetra,
                        getRectangleF(pos_x8, PosicionY, pos_x9 - pos_x8, altoLetra));

                    // This cell runs from pos_x9 to the right edge of the box, which takes in the
                    // Precarga column as well.
                    e.Graphics.DrawString(DateTime.Parse(detallePedido.Rows[contador]["Fecha Est. Producción"].ToString()).ToShortDateString(),
                        fuente9,
                        colorLetra,
                        getRectangleF(pos_x9, PosicionY, rectDetalle.Right - pos_x9, altoLetra));

                    // The loop stops when the table runs out or when 45 rows have been drawn on
                    // this page.
                    i++;
                    contador++;
                    PosicionY += altoLetra;

                }
                PosicionY += altoLetra;

                // The report date is drawn at a fixed height of 850 minus five lines, about 763,
                // whatever the height of the table. It shows the time the page was rendered.
                e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente8, Brushes.Black,
                                        margenIzquierdo,
                                         850 - altoLetra * 5);


                //Comprobar si hay más hojas
                if (nro_hoja >= ((float)cantidad_registros / (float)productosXhoja))
                {
                    // Compares the page number with the exact fraction of pages. With 100 rows,
                    // 100 / 45 ≈ 2.22, so page 3 is the last. With 90 rows the ratio is exactly 2,
                    // so page 2 is the last.
                    e.HasMorePages = false;
                }
                else
                {
                    // When the page number has reached ToPage, HasMorePages keeps its default of
                    // false and printing stops at the end of the chosen range.
                    if (nro_hoja < pgSettings.PrinterSettings.ToPage)
                    {
                        e.HasMorePages = true;
                        i = 1;
                        nro_hoja++;
                    }
                }
            }

        }


        /// <summary>
        /// Builds the cell rectangle passed to DrawString for each detail column.
        /// </summary>
        RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
    }
}
