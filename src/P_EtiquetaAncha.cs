/*
 * Prints and previews a food-product label on a custom 400 by 202 page with the drawing APIs in
 * System.Drawing.Printing. Preliminar and Imprimir both store the product, lot, customer,
 * nutrition table and ingredient list in fields, then hand printDoc to a preview window or a print
 * dialog. The printDoc_PrintPage handler reads those fields to draw the label. The left column
 * holds the product name, code, dates, lot, allergens, maker line, storage and content. The right
 * column holds a boxed nutrition table with per-100 g and per-portion values, and the ingredients
 * below it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;
using System.Data;

namespace Produccion
{
    #region Etiqueta Ancha
    class P_EtiquetaAncha
    {
        /// <summary>
        /// Shared by preview and print; its PrintPage handler is wired once in the constructor, so
        /// every page drawn by either path goes through printDoc_PrintPage.
        /// </summary>
        PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// PaperSize works in hundredths of an inch, so this is a 4 by 2.02 inch label.
        /// </summary>
        System.Drawing.Printing.PaperSize papel = new System.Drawing.Printing.PaperSize("Custom", 400, 202);
        System.Drawing.Printing.Margins margenes = new System.Drawing.Printing.Margins(0, 0, 0, 0);
        PageSettings pgSettings = new PageSettings();
        /// <summary>
        /// Running vertical cursor for the page; printDoc_PrintPage resets it to the top margin on
        /// each page and advances it after each line.
        /// </summary>
        float PosicionY;

        Font fuente18B = new Font("Microsoft Sans Serif", 18, FontStyle.Bold);
        Font fuente13B = new Font("Microsoft Sans Serif", 13, FontStyle.Bold);
        Font fuente12B = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);
        Font fuente10 = new Font("Microsoft Sans Serif", 10, FontStyle.Regular);
        Font fuente10B = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        Font fuente9 = new Font("Microsoft Sans Serif", 9);
        Font fuente8 = new Font("Microsoft Sans Serif", 8);
        Font fuente8B = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
        Font fuente6 = new Font("Microsoft Sans Serif", 6);
        Font fuente6B = new Font("Microsoft Sans Serif", 6, FontStyle.Bold);
        Font fuente5 = new Font("Microsoft Sans Serif", 5);
        Font fuente5B = new Font("Microsoft Sans Serif", 5, FontStyle.Bold);
        Font fuente4 = new Font("Microsoft Sans Serif", 4);
        Font fuente4B = new Font("Microsoft Sans Serif", 4, FontStyle.Bold);

        float altoLetra;
        /// <summary>
        /// Line-height factor per point of font size; each row height below is this times a font
        /// size, e.g. 1.533203 × 8 ≈ 12.27 for the 8-point font and × 5 ≈ 7.67 for the 5-point one.
        /// </summary>
        readonly float altoArial = 1.533203f;
        /// <summary>
        /// Needs "Nutriente" and "Valor x 100g" columns; printDoc_PrintPage reads both for each
        /// row.
        /// </summary>
        DataTable composicionNutricional;
        Obj_Produccion.Obj_Producto oProducto;
        Obj_Produccion.Obj_InvIngreso oIngreso;
        Obj_Produccion.Obj_Cliente oCliente;
        List<string> ingredientes;

        public P_EtiquetaAncha()
        {
            // BeginPrint's handler has no body, so starting a job changes no state.
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            // These settings are applied to printDoc by Preliminar directly and copied into the
            // print dialog by Imprimir.
            pgSettings.PaperSize = papel;
            pgSettings.Margins = margenes;
        }

        private void printDoc_BeginPrint(object sender, PrintEventArgs e){}

        internal void Preliminar(Obj_Produccion.Obj_Producto oProducto, Obj_Produccion.Obj_InvIngreso oIngreso, Obj_Produccion.Obj_Cliente oCliente, DataTable composicionNutricional, List<string> ingredientes, Form parent)
        {
            // printDoc_PrintPage reads these fields when the page is rendered, so they are set
            // before the document is shown.
            this.oProducto = oProducto;
            this.oIngreso = oIngreso;
            this.oCliente = oCliente;
            this.composicionNutricional = composicionNutricional;
            this.ingredientes = ingredientes;

            try
            {
                // Uses the fixed label size and zero margins so the preview matches the intended
                // label.
                printDoc.DefaultPageSettings = pgSettings;

                PrintPreviewDialog preview = new PrintPreviewDialog();
                preview.ClientSize = new Size(800, 600);
                preview.ShowIcon = false;
                preview.MainMenuStrip = null;
                preview.Document = printDoc;
                // Show is non-modal, so the preview window stays open beside the parent form while
                // control returns to the caller.
                preview.Show(parent);
            }
            catch (Exception error)
            {
                // Any failure setting up the preview is reported through Mensaje instead of
                // propagating to the caller.
                new Mensaje(TipoMensaje.Advertencia, "Ocurrió un problema al mostrar la vista preliminar", error, parent);
            }
        }

        internal void Imprimir(Obj_Produccion.Obj_Producto oProducto, Obj_Produccion.Obj_InvIngreso oIngreso, Obj_Produccion.Obj_Cliente oCliente, DataTable composicionNutricional, List<string> ingredientes, Form parent)
        {
            this.oProducto = oProducto;
            this.oIngreso = oIngreso;
            this.oCliente = oCliente;
            this.composicionNutricional = composicionNutricional;
            this.ingredientes = ingredientes;

            try
            {
                PrintDialog printDialog = new PrintDialog();
                printDialog.UseEXDialog = true;
                printDialog.AllowPrintToFile = false;
                printDialog.AllowCurrentPage = false;
                printDialog.AllowSelection = false;
                printDialog.AllowSomePages = true;
                // The dialog starts with the label's paper size, orientation and zero margins so
                // the chosen printer inherits them.
                printDialog.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDialog.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                printDialog.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                // One copy per unit in the lot. Cantidad must parse as a 16-bit integer; otherwise
                // the exception falls to the catch below and is reported through Mensaje.
                printDialog.PrinterSettings.Copies = Int16.Parse(oIngreso.Cantidad.ToString());

                DialogResult result = printDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Only runs when the user confirms; cancelling the dialog prints nothing.
                    pgSettings.PrinterSettings.FromPage = printDialog.PrinterSettings.FromPage;
                    pgSettings.PrinterSettings.ToPage = printDialog.PrinterSettings.ToPage;
                    pgSettings.PrinterSettings.PrinterName = printDialog.PrinterSettings.PrinterName;

                    // Takes the dialog's page settings, then forces margins and paper back to the
                    // label values so driver defaults do not change the layout.
                    printDoc.DefaultPageSettings = printDialog.PrinterSettings.DefaultPageSettings;
                    printDoc.DefaultPageSettings.Margins = margenes;
                    printDoc.DefaultPageSettings.PaperSize = papel;
                    printDoc.PrinterSettings.DefaultPageSettings.PaperSize = papel;
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height) printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    // Replacing PrinterSettings after the page settings carries over the selected
                    // printer, page range and copy count to printDoc.
                    printDoc.PrinterSettings = printDialog.PrinterSettings;

                    printDoc.DocumentName = "Etiqueta " + oIngreso.CodIngreso;

                    // Matches only the exact upper- or lower-case substring, so a mixed-case
                    // printer name skips this branch.
                    if (printDialog.PrinterSettings.PrinterName.Contains("TSC") | printDialog.PrinterSettings.PrinterName.Contains("tsc"))
                    {
                        // Before the label job, prints a separate header label through
                        // TSCPrinterDLL showing the lot code and copy count, plus an image file
                        // downloaded to the printer. The port is opened and closed around it.
                        TSCPrinterDLL.IniciarDriver();
                        TSCPrinterDLL.openport(printDialog.PrinterSettings.PrinterName);
                        TSCPrinterDLL.setup("100", "49", "4", "8", "0", "2", "0");
                        TSCPrinterDLL.clearbuffer();
                        TSCPrinterDLL.windowsfont(700, 300, 48, 180, 0, 0, "ARIAL", "Impresión Etiqueta " + oIngreso.CodIngreso);
                        TSCPrinterDLL.windowsfont(700, 200, 48, 180, 0, 0, "ARIAL", "Copias: " + printDialog.PrinterSettings.Copies);
                        TSCPrinterDLL.downloadpcx("UL.PCX", "UL.PCX");
                        TSCPrinterDLL.sendcommand("PUTPCX 100,400,\"UL.PCX\"");
                        TSCPrinterDLL.printlabel("1", "1");
                        TSCPrinterDLL.closeport();
                    }

                    // Runs the PrintPage handler for each page. Because the handler never sets
                    // HasMorePages, one page is drawn per copy.
                    printDoc.Print();
                }
            }
            catch (Exception error)
            {
                // Exceptions from the dialog, the TSCPrinterDLL calls or page drawing inside Print
                // are reported here.
                new Mensaje(TipoMensaje.Advertencia, "Ocurrió un problema al intentar imprimir", error, parent);
            }
        }

        /// <summary>
        /// Lays out the whole label on one page. PosicionY walks down the left column, then
        /// posicionRef rewinds it so the nutrition table starts level with the code line in the
        /// right column.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            int margenSuperior = (int)e.PageSettings.PrintableArea.Top;
            // Subtracting PrintableArea.Left compensates for the printer's unprintable edge, since
            // drawing origins start at that edge. With Left 5 the left column starts at x 25.
            int PosicionColumna1 = 30 - (int)e.PageSettings.PrintableArea.Left;
            int PosicionColumna2 = (int)e.PageSettings.PrintableArea.Right - 10 - (int)e.PageSettings.PrintableArea.Left;
            int PaperHigh = e.PageSettings.PaperSize.Height;

            // Caps the right edge at the label width of 400. With Right 395 and Left 5, the
            // unclamped value is 380 and stays as is.
            if (PosicionColumna2 >= 400) PosicionColumna2 = 400;
            int PosicionColumna3 = 200;
            altoLetra = (altoArial * fuente8.Size);
            float altoLetraLineas = altoArial * fuente10.Size * 1.2f;

            float altoFuente8 = altoArial * fuente8.Size;
            float altoFuente6 = altoArial * fuente6.Size;
            float altoFuente5 = altoArial * fuente5.Size;
            float altoFuente4 = altoArial * fuente4.Size;

            PosicionY = margenSuperior;

            float posicionRef = PosicionY;
            int columna1y3 = PosicionColumna1 + 110;

            int columna2 = PosicionColumna3;
            int columna3 = PosicionColumna3 + 100;
            int columna31 = PosicionColumna3 + 110;
            int columna32 = PosicionColumna3 + 140;

            // Grams per portion: the GetTamanoGranel result times 1000, divided by Porciones, then
            // rounded by Convert.ToInt32. For example, 0.5 with 4 portions gives 500 / 4 = 125. A
            // Porciones of zero makes the decimal division throw.
            int porcionTamaño = Convert.ToInt32((Utilidades.GetTamanoGranel(new BD_UnidadMedida().getConversiones(), oProducto.Tamano.ToString(), oProducto.UnidadMedida.ToString()) * 1000) / decimal.Parse(oProducto.Porciones.ToString()));

            Brush colorpapel = System.Drawing.Brushes.Black;
            StringFormat StrCent = new StringFormat();
            StrCent.Alignment = StringAlignment.Center;
            StringFormat StrIzq = new StringFormat();
            StrIzq.Alignment = StringAlignment.Near;

            Pen ColorLinea = new Pen(Color.FromArgb(255, 0, 0, 0), 0.5f);

            // Falls back to the product's own description and code when the customer has none.
            // This assigns into oCliente, so the fallback stays on that object after printing.
            if (oCliente.NombreProductoCliente.ToString() == string.Empty) oCliente.NombreProductoCliente = (object)oProducto.Descripcion.ToString();
            if (oCliente.CodProductoCliente.ToString() == string.Empty) oCliente.CodProductoCliente = (object)oProducto.CodProducto.ToString();

            PosicionY += altoFuente8;
            // A RectangleF makes DrawString wrap and clip inside it. The name gets two lines
            // across the full width, so long names wrap instead of overflowing.
            e.Graphics.DrawString(oCliente.NombreProductoCliente.ToString(), fuente8B, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna2 - PosicionColumna1, altoFuente8 * 2), StrCent);             
            PosicionY += altoArial * fuente8.Size * 2;
            e.Graphics.DrawString("Código: " + oCliente.CodProductoCliente.ToString(), fuente6B, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente6), StrCent);
            // Remembers the y of the code line; the nutrition table is drawn from here in the
            // right column.
            posicionRef = PosicionY; //Inicio etiqueta antigua
            PosicionY += altoArial * fuente6.Size * 1;
            e.Graphics.DrawString("Código Int. (sku): ", fuente6B, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente8), StrIzq);
            // Values start 110 units right of the labels, at columna1y3, so they line up in a
            // second sub-column.
            e.Graphics.DrawString(oProducto.CodFormato.ToString(), fuente6B, colorpapel, getRectangleF(columna1y3, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente8), StrIzq);
            PosicionY += altoArial * fuente6.Size;
            e.Graphics.DrawString("Fecha Elaboración: ", fuente6B, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente8), StrIzq);
            e.Graphics.DrawString(((DateTime)oIngreso.FechaProduccion).ToShortDateString(), fuente6B, colorpapel, getRectangleF(columna1y3, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente8), StrIzq);
            PosicionY += altoArial * fuente6.Size;
            e.Graphics.DrawString("Fecha Vencimiento: ", fuente6B, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente8), StrIzq);
            e.Graphics.DrawString(((DateTime)oIngreso.FechaVencimiento).ToShortDateString(), fuente6B, colorpapel, getRectangleF(columna1y3, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente8), StrIzq);
            PosicionY += altoArial * fuente6.Size;
            e.Graphics.DrawString("Número de Lote: ", fuente6B, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente8), StrIzq);
            e.Graphics.DrawString(oIngreso.CodIngreso.ToString(), fuente6B, colorpapel, getRectangleF(columna1y3, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente8), StrIzq);
            PosicionY += altoArial * fuente6.Size * 1;

            // Empty allergen or trace text skips both the line and its vertical space.
            if (oProducto.InfoAlergenos.ToString() != string.Empty)
            {
                e.Graphics.DrawString("Información para alérgicos: " + oProducto.InfoAlergenos.ToString(), fuente5, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente5 * 4), StrIzq);
                PosicionY += altoFuente5 * 4;
            }
            if (oProducto.InfoTrazas.ToString() != string.Empty)
            {
                e.Graphics.DrawString("Puede contener trazas de: " + oProducto.InfoTrazas.ToString(), fuente5, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente5 * 4), StrIzq);
                PosicionY += altoFuente5 * 3;
            }
            e.Graphics.DrawString("Elaborado por servicios alimentarios Ejemplo Ltda. Av. Principal 100, Ciudad Ejemplo. Res. S.S.R.V. N° 000, del 1 de enero de 2000 ", fuente5, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente5 * 3), StrIzq);
            PosicionY += altoArial * fuente5.Size * 3;
            // Only the exact text "Congelado" selects the frozen instruction; any other value,
            // including empty, prints the refrigerated one.
            if (oProducto.Conservacion.ToString() == "Congelado")
            {
                e.Graphics.DrawString("Mantener Congelado a -18°C", fuente5B, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente6 * 1), StrIzq);
            }
            else
            {
                e.Graphics.DrawString("Mantener Refrigerado entre 0°C y 5°C", fuente5B, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna3 - PosicionColumna1, altoFuente6 * 1), StrIzq);
            }
            PosicionY += altoArial * fuente5.Size * 1;
            e.Graphics.DrawString("Contenido aprox: " + oProducto.Tamano.ToString() + " " + oProducto.UnidadMedida.ToString(), fuente6, colorpapel, getRectangleF(PosicionColumna1, PosicionY, PosicionColumna2 - PosicionColumna1, altoFuente8), StrIzq);

            PosicionY = posicionRef;
            // Box height is one 5-point row per nutrient plus four header rows: the title, portion
            // size, portions per pack and column headings. With 10 nutrients it is 7.67 × 14 ≈
            // 107.
            Rectangle rect = new Rectangle(columna2, (int)PosicionY, PosicionColumna2 - PosicionColumna3, Convert.ToInt32(altoFuente5 * (composicionNutricional.Rows.Count + 4)));
            e.Graphics.DrawRectangle(System.Drawing.Pens.Black, rect);
            e.Graphics.DrawString("INFORMACION NUTRICIONAL", fuente5, colorpapel, getRectangleF(rect.Left, PosicionY, rect.Right - rect.Left, altoFuente5), StrCent);
            PosicionY += altoFuente5;
            e.Graphics.DrawLine(ColorLinea, rect.Left, PosicionY, rect.Right, PosicionY);
            e.Graphics.DrawString("Porción: " + porcionTamaño.ToString() + " gr", fuente5, colorpapel, rect.Left, PosicionY);
            PosicionY += altoFuente5;
            e.Graphics.DrawString("Porciones por envase: " + oProducto.Porciones.ToString(), fuente5, colorpapel, rect.Left, PosicionY);
            PosicionY += altoFuente5;         
            e.Graphics.DrawLine(ColorLinea, rect.Left, PosicionY, rect.Right, PosicionY);            
            e.Graphics.DrawString("100 gr.", fuente5, colorpapel, columna3, PosicionY);
            e.Graphics.DrawString("1 Porción", fuente5, colorpapel, columna32, PosicionY);
            PosicionY += altoFuente5;
            // Vertical dividers run from the heading row to the box bottom, separating the
            // nutrient name, per-100 g and per-portion columns.
            e.Graphics.DrawLine(ColorLinea, columna3, PosicionY, columna3, rect.Bottom);
            e.Graphics.DrawLine(ColorLinea, columna32, PosicionY, columna32, rect.Bottom);
            foreach (DataRow row in composicionNutricional.Rows)
            {
                // Both values round to 2 decimals with midpoints away from zero. For example,
                // 10.456 becomes 10.46, and with a 125 g portion 1.25 × 10.46 = 13.075 becomes
                // 13.08. The per-portion figure uses the already rounded per-100 g value.
                decimal valor = decimal.Round(decimal.Parse(row["Valor x 100g"].ToString()), 2, MidpointRounding.AwayFromZero);
                // The value must parse as decimal under the current culture, or the whole page
                // fails.
                decimal valorPorcion = decimal.Round((decimal.Parse(porcionTamaño.ToString()) / 100) * valor, 2, MidpointRounding.AwayFromZero);
                e.Graphics.DrawString(row["Nutriente"].ToString(), fuente5, colorpapel, columna2, PosicionY);
                e.Graphics.DrawString(valor.ToString(), fuente5, colorpapel, columna3, PosicionY);
                e.Graphics.DrawString(valorPorcion.ToString(), fuente5, colorpapel, columna32, PosicionY);
                e.Graphics.DrawLine(ColorLinea, rect.Left, PosicionY, rect.Right, PosicionY);
                PosicionY += altoFuente5;
            }

            // The ingredients go below the table, in a rectangle six 4-point lines tall within the
            // right column, and longer lists are clipped.
            e.Graphics.DrawString("Ingredientes: " + String.Join(", ", ingredientes),
                fuente4, colorpapel, getRectangleF(PosicionColumna3, PosicionY, PosicionColumna2 - PosicionColumna3, altoFuente4 * 6), StrIzq);
            PosicionY += (altoArial * fuente4.Size * 5);
        }

        /// <summary>
        /// Builds a RectangleF from position and size. The text boxes in printDoc_PrintPage use it
        /// so DrawString wraps inside those bounds.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }

    }
    #endregion
}
