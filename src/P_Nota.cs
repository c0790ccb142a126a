/*
 * Builds and prints a one-page-per-30-rows credit note from two DataTables: header, customer and
 * total values come from the first row of the note table, and detail lines from every row of it.
 * The invoice numbers come from the second table. Preliminar and Imprimir store the tables and
 * options in fields and then either open a print preview or send to a chosen printer. Both paths
 * end in the PrintDocument events: BeginPrint resets the page and row counters, and PrintPage
 * reads those fields to draw each sheet. The row index carries from one PrintPage call to the
 * next, so the events must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Drawing2D;
using Obj_Produccion;
using Util;

namespace Produccion
{
    public class P_Nota
    {
        #region Propiedades
        //Objetos Locales
        PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Letter paper in hundredths of an inch (850 x 1100 = 8.5 x 11 in); its Height is also the
        /// minimum accepted in Imprimir.
        /// </summary>
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();
        Font fuente14B = new Font("Microsoft Sans Serif", 14, FontStyle.Bold);
        Font fuente10 = new Font("Microsoft Sans Serif", 10);
        Font fuente10B = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        Font fuente12 = new Font("Microsoft Sans Serif", 12);
        Font fuente9 = new Font("Microsoft Sans Serif", 9);
        float PosicionY;
        float altoLetra;
        /// <summary>
        /// Multiplied by a font's point size to give the vertical advance used here; with fuente10
        /// it gives about 15.09 units per line.
        /// </summary>
        readonly float altoSansSerif = 1.509114f;
        /// <summary>
        /// Extra vertical offset added to the header start and to the fixed totals position, so the
        /// whole layout can be shifted on the sheet.
        /// </summary>
        float ajusteVertical;
        //Variables Locales
        DataTable datos;
        /// <summary>
        /// Holds the invoices listed on the note; only its "Número Documento" column is read.
        /// </summary>
        DataTable facturas;
        int cantidad_registros;
        /// <summary>
        /// Number of the sheet being drawn, starting at 1; it is compared against the row count to
        /// decide whether another page follows.
        /// </summary>
        int nro_hoja;
        /// <summary>
        /// Index of the next detail row to draw; it is kept across PrintPage calls so each page
        /// continues where the previous one stopped.
        /// </summary>
        int i;
        /// <summary>
        /// When true, each value is printed with its caption; when false, only the bare values are
        /// drawn at fixed offsets.
        /// </summary>
        bool conLeyenda;
        #endregion

        #region Constructores
        /// <summary>
        /// Wires the print events once and prepares Letter page settings with zero margins, which
        /// both Preliminar and Imprimir start from.
        /// </summary>
        public P_Nota()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            papel.RawKind = (int)PaperKind.Letter;
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }
        #endregion

        #region Impresión
        /// <summary>
        /// Runs before the first page of every print or preview render, so re-rendering always
        /// starts again from sheet 1 and detail row 0.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
        }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// The preview is shown modelessly and renders from the fields set here, so another
        /// Preliminar or Imprimir call on the same instance replaces what this preview draws if it
        /// is rendered again.
        /// </summary>
        public void Preliminar(DataTable datos, DataTable facturas, bool conLeyenda, float ajusteVertical, IWin32Window win)
        {
            this.datos = datos;
            this.facturas = facturas;
            this.conLeyenda = conLeyenda;
            cantidad_registros = datos.Rows.Count;
            this.ajusteVertical = ajusteVertical;
            try
            {
                // Gives the document the zero-margin Letter settings directly; no printer dialog
                // is involved in the preview path.
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog vp = new PrintPreviewDialog();
                vp.ClientSize = new System.Drawing.Size(800, 600);
                vp.ShowIcon = false;
                vp.MainMenuStrip = null;
                vp.Document = printDoc;
                vp.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The fields are set before the dialog opens, so a cancelled dialog still leaves them
        /// replaced.
        /// </summary>
        public void Imprimir(DataTable datos, DataTable facturas, bool conLeyenda, float ajusteVertical, Form owner)
        {
            this.datos = datos;
            this.facturas = facturas;
            this.conLeyenda = conLeyenda;
            cantidad_registros = datos.Rows.Count;
            this.ajusteVertical = ajusteVertical;
            try
            {
                PrintDialog dlgImprimir = new PrintDialog();
                dlgImprimir.UseEXDialog = true;
                dlgImprimir.AllowPrintToFile = false;
                dlgImprimir.AllowCurrentPage = false;
                dlgImprimir.AllowSelection = false;
                dlgImprimir.AllowSomePages = false;

                // Starts the dialog with this class's paper, orientation and margins so the user
                // sees Letter with zero margins by default.
                dlgImprimir.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                dlgImprimir.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                dlgImprimir.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;

                DialogResult ok = dlgImprimir.ShowDialog();
                if (ok == DialogResult.OK)
                {
                    pgSettings.PrinterSettings.PrinterName = dlgImprimir.PrinterSettings.PrinterName;
                    // From here the document uses the page settings chosen in the dialog, except
                    // the paper height check that follows.
                    printDoc.DefaultPageSettings = dlgImprimir.PrinterSettings.DefaultPageSettings;
                    //Si el alto del papel seleccionado es menor que el definido en papel entonces seleccionar el alto
                    //para evitar error en la impresión
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                        printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                    printDoc.PrinterSettings = dlgImprimir.PrinterSettings;
                    // The job name is taken from the first row, so datos must have at least one
                    // row here.
                    printDoc.DocumentName = "Nota " + datos.Rows[0]["Número Nota"].ToString();
                    printDoc.Print();
                }
            }
            catch (Exception e)
            {
                new Mensaje(TipoMensaje.Error, e.Message, e, owner);
            }
        }
        #endregion

        #region Métodos Privados
        /// <summary>
        /// Draws one sheet. The customer header and the totals always come from row 0, so they
        /// repeat on every page. The detail lines advance the shared index i by up to 30 rows per
        /// call.
        /// </summary>
        void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            S_PrinterBounds bounds = new S_PrinterBounds(e);
            int limiteIzq = bounds.HardMarginLeft;
            int limiteSup = bounds.HardMarginTop;
            //Margenes
            int limiteDer = limiteIzq + 700;
            int limiteInf = e.MarginBounds.Bottom;
            // Shifts the left edge by the printer's hard left margin from S_PrinterBounds, so
            // columns keep a set distance from the paper edge rather than from the printable area.
            limiteIzq = 62 - bounds.HardMarginLeft;
            limiteDer = limiteIzq + 700;
            // After the next line, limiteSup is 30 whatever the hard top margin is.
            limiteSup = 30 - bounds.HardMarginTop;
            limiteSup += bounds.HardMarginTop;
            //Altura líneas
            altoLetra = altoSansSerif * fuente10.Size;
            //Posicion Iniciar
            PosicionY = limiteSup + ajusteVertical;
            // The start is 30 + ajusteVertical plus one line; adding 176 next puts the date line
            // near 221 + ajusteVertical, drawn 0.3 of a line lower.
            PosicionY += altoLetra;
            //Opciones de Pluma
            Brush brush = Brushes.Black;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            PosicionY += 176;
            // With captions the date starts at the left edge; without them it moves 80 units
            // right. Either way it is parsed from text and shown in long date format.
            if (conLeyenda)
                e.Graphics.DrawString("Fecha: " + DateTime.Parse(datos.Rows[0]["Fecha Nota"].ToString()).ToLongDateString(), fuente10, brush,
                    limiteIzq, PosicionY + altoLetra * 0.3F);
            else
                e.Graphics.DrawString(DateTime.Parse(datos.Rows[0]["Fecha Nota"].ToString()).ToLongDateString(), fuente10, brush, limiteIzq + 80,
                    PosicionY + altoLetra * 0.3F);
            // Customer lines are spaced 1.5 line heights apart. The caption-less branch moves each
            // value right by its own fixed amount.
            PosicionY += altoLetra * 2F;
            //Datos del cliente
            if (conLeyenda)
            {
                e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Razón Social Cliente"].ToString(), fuente10, brush,
                    limiteIzq, PosicionY);
                e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut Cliente"].ToString(), fuente10, brush, limiteIzq + 500,
                    PosicionY);
            }
            else
            {
                e.Graphics.DrawString(datos.Rows[0]["Razón Social Cliente"].ToString(), fuente10, brush, limiteIzq + 50,
                    PosicionY);
                e.Graphics.DrawString(datos.Rows[0]["Rut Cliente"].ToString(), fuente10, brush, limiteIzq + 540,
                    PosicionY);
            }
            PosicionY += altoLetra * 1.5F;
            if (conLeyenda)
            {
                e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección Cliente"].ToString(), fuente10, brush,
                    limiteIzq, PosicionY);
                e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna Cliente"].ToString(), fuente10, brush,
                    limiteIzq + 500, PosicionY);
            }
            else
            {
                e.Graphics.DrawString(datos.Rows[0]["Dirección Cliente"].ToString(), fuente10, brush, limiteIzq + 45,
                    PosicionY);
                e.Graphics.DrawString(datos.Rows[0]["Comuna Cliente"].ToString(), fuente10, brush,
                    limiteIzq + 560, PosicionY);
            }
            PosicionY += altoLetra * 1.5F;
            if (conLeyenda)
            {
                e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro Cliente"].ToString(), fuente10, brush, limiteIzq,
                    PosicionY);
                e.Graphics.DrawString("Teléfono: " + datos.Rows[0]["Teléfono Cliente"].ToString(), fuente10, brush,
                    limiteIzq + 500, PosicionY);
            }
            else
            {
                e.Graphics.DrawString(datos.Rows[0]["Giro Cliente"].ToString(), fuente10, brush, limiteIzq + 20, PosicionY);
                e.Graphics.DrawString(datos.Rows[0]["Teléfono Cliente"].ToString(), fuente10, brush, limiteIzq + 540,
                    PosicionY);
            }
            PosicionY += altoLetra * 1.5F;
            // Joins every invoice number with commas, for example 101 and 102 become "101,102,"
            // and then "101,102" once the trailing comma is removed.
            string lstFacturas = "";
            foreach (DataRow factura in facturas.Rows)
                lstFacturas += factura["Número Documento"].ToString() + ",";
            // Guards the removal so an empty invoice table leaves an empty string instead of
            // removing from a zero-length string.
            if (lstFacturas.Length > 0)
                lstFacturas = lstFacturas.Remove(lstFacturas.Length - 1, 1);
            if (conLeyenda)
            {
                e.Graphics.DrawString("Facturas: " + lstFacturas, fuente10, brush, limiteIzq, PosicionY + altoLetra * 0.2F);
            }
            else
            {
                e.Graphics.DrawString(lstFacturas, fuente10, brush, limiteIzq + 50, PosicionY + altoLetra * 0.2F);
            }
            // Leaves a fixed 80-unit gap between the invoice line and the first detail row.
            PosicionY += 80F;
            //Detalle
            int x1 = limiteIzq + 10, x2 = limiteIzq + 80, x3 = limiteIzq + 530, x4 = limiteIzq + 640;
            int contador = 0;
            // Stops after 30 rows on this sheet or at the end of the data; i is not reset here, so
            // the next page resumes at the following row.
            while (contador < 30 && i < cantidad_registros)
            {
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuente9, brush, x1,
                    PosicionY);
                // The description goes into a 440-wide box one fuente9 line tall, so wrapped text
                // below the first line is cut off instead of overlapping the next row.
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuente9, brush,
                    getRectangleF(x2, PosicionY, 440, (altoSansSerif * fuente9.Size) + 1.5F));
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(
                    datos.Rows[i]["Precio Unitario"].ToString()), fuente9, brush, x3, PosicionY);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(
                    datos.Rows[i]["Total Unitario"].ToString()), fuente9, brush, x4, PosicionY);
                i++;
                contador++;
                // Each row advances by about 1.509114 × 9 + 1.5 ≈ 15.08 units, so 30 rows take
                // about 452 units.
                PosicionY += (altoSansSerif * fuente9.Size) + 1.5F;
            }
            //Totales
            contador = 0;
            // Totals always go at a fixed height of 905 + ajusteVertical, whatever the number of
            // detail rows drawn above.
            PosicionY = 905 + ajusteVertical;
            if (conLeyenda)
                e.Graphics.DrawString("TOTAL NETO: ", fuente10, brush, x3, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Neto"].ToString()), fuente10, brush, x4, PosicionY);
            PosicionY += altoLetra * 1.8F;
            // Without captions only "19%" is printed, moved 40 units right; in both cases the
            // amount comes from the Iva column.
            if (conLeyenda)
                e.Graphics.DrawString("I.V.A. 19%: ", fuente10, brush, x3, PosicionY);
            else
                e.Graphics.DrawString("19%", fuente10, brush, x3 + 40, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Iva"].ToString()), fuente10, brush, x4, PosicionY);
            PosicionY += altoLetra * 1.8F;
            if (conLeyenda)
                e.Graphics.DrawString("TOTAL: ", fuente10, brush, x3, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Total"].ToString()), fuente10, brush, x4, PosicionY);
            //Paginación
            if (nro_hoja < (cantidad_registros / 30F))
            {
                // A further sheet is requested while the sheet number is below rows / 30. With 65
                // rows: sheet 1 (1 < 2.17) and sheet 2 (2 < 2.17) continue, and sheet 3 stops. The
                // sheets hold 30, 30 and 5 rows.
                e.HasMorePages = true;
                nro_hoja++;
            }
            else
                e.HasMorePages = false;
        }
        /// <summary>
        /// Wraps the four values in a RectangleF so DrawString lays the text out inside that box.
        /// </summary>
        RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
        #endregion
    }
}
