/*
 * Draws a proforma note on letter-size paper, either in a preview window or on a printer the user
 * picks. Preliminar and Imprimir store the note table and the references table in fields, then
 * give the shared PrintDocument to a dialog; printDoc_PrintPage then draws each page. BeginPrint
 * resets the page counter and the row cursor, so every print run starts again at row 0. Company,
 * client and totals come from the first row of datos and repeat on every page, while each row also
 * supplies one detail line, up to 30 lines per page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;

namespace Produccion {
    public class P_NotaProforma {
        private PrintDocument printDoc = new PrintDocument();
        private Font fuenteGrande = new Font("Arial", 14, FontStyle.Bold);
        private Font fuente = new Font("Arial", 10);
        private Font fuenteNegrita = new Font("Arial", 10, FontStyle.Bold);
        private Font fuenteMediana = new Font("Arial", 12);
        private Font fuenteChica = new Font("Arial", 9);
        /// <summary>
        /// Paper size is in hundredths of an inch, so 850 x 1100 is 8.5 x 11 inches.
        /// </summary>
        private PaperSize papel = new PaperSize("Carta", 850, 1100);// de 1 cm mas o menos 40 centecimos de cm
        private PageSettings pgSettings = new PageSettings();
        /// <summary>
        /// Used as a factor on a font's point size to get a line step: for the 10 pt font,
        /// altoLetra = 1.533203 * 10 + 2 ≈ 17.33 drawing units.
        /// </summary>
        private readonly float altoArial = 1.533203f;//En milimetros
        /// <summary>
        /// Running vertical cursor, reset near the top at the start of every page.
        /// </summary>
        private float PosicionY;
        private float altoLetra;
        private DataTable datos;
        private DataTable detalleReferencias;
        private int cantidad_registros;
        /// <summary>
        /// i is the index of the next row of datos to draw and carries over from one page to the
        /// next. nro_hoja counts the pages already emitted.
        /// </summary>
        private int nro_hoja, i;

        /// <summary>
        /// Sets zero margins so the layout offsets in printDoc_PrintPage are measured only against
        /// the printer's hard margins.
        /// </summary>
        public P_NotaProforma() {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Without this reset, a second run on the same instance, such as printing after a preview,
        /// would start at the row where the previous run stopped.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e) {
            nro_hoja = 1;
            i = 0;
        }

        /// <summary>
        /// Opens a non-modal preview owned by win. The row count is cached here because
        /// printDoc_PrintPage uses it to stop the detail loop and to decide on more pages.
        /// </summary>
        public void Preliminar(DataTable datos, DataTable detalleReferencias, IWin32Window win) {
            this.datos = datos;
            this.detalleReferencias = detalleReferencias;
            cantidad_registros = datos.Rows.Count;
            try {
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog pr = new PrintPreviewDialog();
                pr.ClientSize = new Size(800, 600);
                pr.ShowIcon = false;
                pr.MainMenuStrip = null;
                pr.Document = printDoc;
                pr.Show(win);
            } catch {
                System.Windows.Forms.MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Prints only when the dialog returns OK. The chosen printer name is copied into
        /// pgSettings before they become the defaults, so letter paper and zero margins apply to
        /// that printer. The document name reads row 0, so datos needs at least one row. Errors are
        /// reported through Util.Mensaje.
        /// </summary>
        public void Imprimir(DataTable datos,DataTable detalleReferencias, System.Windows.Forms.Form win) {
            this.datos = datos;
            this.detalleReferencias = detalleReferencias;
            cantidad_registros = datos.Rows.Count;
            try {
                System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog();
                dialog.UseEXDialog = true;
                dialog.AllowPrintToFile = false;
                dialog.AllowCurrentPage = false;
                dialog.AllowSelection = false;
                dialog.AllowSomePages = true;
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK) {
                    pgSettings.PrinterSettings.PrinterName = dialog.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    printDoc.PrinterSettings = dialog.PrinterSettings;
                    printDoc.DocumentName = "Nota Proforma N° " + datos.Rows[0]["Código Nota"].ToString();
                    printDoc.Print();
                }
            } catch (Exception ex) {
                new Util.Mensaje(Util.TipoMensaje.MENSAJE_ERROR_DESCONOCIDO, ex.Message, ex, win);
            }
        }

        /// <summary>
        /// Draws one page from top to bottom: logo and company box, client box, references, the
        /// detail grid with up to 30 rows starting at i, then the totals box at a fixed height.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e) {

            Util.S_PrinterBounds s_pb = new Util.S_PrinterBounds(e);

            int PosicionH = s_pb.HardMarginLeft, PosicionT = s_pb.HardMarginTop,// leemos la posición horizontal y el margen superior, para determinar los puntos de inicio 
                AnchoUtil = PosicionH + 700, AltoUtil = e.MarginBounds.Bottom;

            // The graphics origin sits at the printable area's corner, so subtracting the hard
            // margin puts the left edge about 62 units from the paper edge. For example, a hard
            // margin of 25 gives PosicionH 37 and AnchoUtil 737.
            PosicionH = 62 - s_pb.HardMarginLeft;
            AnchoUtil = PosicionH + 700;
            // This step and the next cancel each other, so PosicionT is always 30.
            PosicionT = 30 - s_pb.HardMarginTop;
            PosicionT += s_pb.HardMarginTop;
            altoLetra = altoArial * fuente.Size + 2;
            PosicionY = PosicionT;
            PosicionY += altoLetra;

            Brush brocha = Brushes.Black;
            StringFormat formato = new StringFormat();
            formato.Alignment = StringAlignment.Center;

            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // Primero el encabezado
            // Logo de la empresa
            Image imagen = new Produccion.BD_Empresa().getRecursoLogo(datos.Rows[0]["Rut Empresa"].ToString());
            // Scales the logo to 140 units high and centres it at PosicionH + 225, the middle of
            // the area left of the box. For example, a 280 x 200 image gives factor 0.7, a width
            // of 196 and x = PosicionH + 127.
            float porcentaje = 140f / imagen.Height;
            e.Graphics.DrawImage(imagen,
                PosicionH + (225) - ((imagen.Width * porcentaje) / 2),
                (int)PosicionY, imagen.Width * porcentaje, imagen.Height * porcentaje);
            
            PosicionY += altoLetra;

            // The box on the right starts at +450 and is 250 wide. The cast binds only to
            // altoLetra, so its height is 17 * 8 = 136.
            Rectangle recPos = new Rectangle(PosicionH + 450, (int)PosicionY, AnchoUtil - PosicionH - 450, (int)altoLetra * 8);
            e.Graphics.DrawRectangle(Pens.Black, recPos);
            PosicionY += altoLetra;

            // The RUT goes through the same ToMoneda formatter used for amounts and is centred in
            // the box by formato.
            e.Graphics.DrawString("R.U.T.: " + new Util.S_Convertir().ToMoneda(datos.Rows[0]["Rut Empresa"].ToString()),
                fuenteGrande, Brushes.Black, (recPos.Left + ((recPos.Right - recPos.Left) / 2)), PosicionY, formato);
            PosicionY += altoLetra;
            PosicionY += altoLetra;

            // int.Parse throws if the type code is not numeric.
            string td = new Produccion.BD_Util().getNombreDocumentoImpresoSII(int.Parse(datos.Rows[0]["Tipo Documento"].ToString()));

            // A rectangle four lines tall lets a long document name wrap within the box width. The
            // cursor then moves three lines.
            e.Graphics.DrawString(td.ToUpper()+" PROFORMA", fuenteGrande, Brushes.Black, getRectangleF(recPos.Left, PosicionY, recPos.Width, altoLetra * 4), formato);
            PosicionY += altoLetra*2;
            PosicionY += altoLetra;
            e.Graphics.DrawString("Cód.: " + datos.Rows[0]["Código Nota"].ToString(),
                fuenteGrande, Brushes.Black, (recPos.Left + ((recPos.Right - recPos.Left) / 2)), PosicionY, formato);
            PosicionY += altoLetra;
            PosicionY += altoLetra;

            // Centred at PosicionH + 225, halfway between the left edge and the box.
            e.Graphics.DrawString(datos.Rows[0]["Razón Social Empresa"].ToString(), fuenteGrande, Brushes.Black, PosicionH + ((recPos.Left - PosicionH) / 2), PosicionY, formato);
            PosicionY += altoLetra;

            e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro Empresa"].ToString(),
                fuenteChica, Brushes.Black, PosicionH + ((recPos.Left - PosicionH) / 2), PosicionY, formato);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección Empresa"].ToString(),
                fuenteChica, Brushes.Black, PosicionH + ((recPos.Left - PosicionH) / 2), PosicionY, formato);
            PosicionY += altoLetra;
            PosicionY += altoLetra;
            //Fin del encabezado

            //Segundo la informacion del cliente

            Rectangle recPosCliente = new Rectangle(PosicionH, (int)PosicionY, AnchoUtil - PosicionH, (int)altoLetra * 6);
            e.Graphics.DrawRectangle(Pens.Black, recPosCliente);
            PosicionY += altoLetra;

            // An empty date prints today's date. Otherwise the value is parsed with the current
            // culture.
            if (datos.Rows[0]["Fecha Nota"].ToString().Equals(""))
                e.Graphics.DrawString("Fecha: " + DateTime.Now.ToLongDateString(), fuente, brocha, PosicionH + 5, PosicionY);
            else
                e.Graphics.DrawString("Fecha: " + DateTime.Parse(datos.Rows[0]["Fecha Nota"].ToString()).ToLongDateString(), fuente, brocha, PosicionH + 5, PosicionY);

            PosicionY += altoLetra;
            // FILA 1
            e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Razón Social Cliente"].ToString(),
                fuente, brocha, getRectangleF(PosicionH + 5, PosicionY, 445, altoLetra));
            e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut Cliente"].ToString(), fuente, brocha, PosicionH + 450, PosicionY);
            PosicionY += altoLetra;

            // FILA 2
            e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección Cliente"].ToString(), fuente, brocha, getRectangleF(PosicionH + 5, PosicionY, 445, altoLetra));
            e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna Cliente"].ToString(), fuente, brocha, PosicionH + 450, PosicionY);
            PosicionY += altoLetra;

            // FILA 3
            e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro Cliente"].ToString(), fuente, brocha, PosicionH + 5, PosicionY);
            e.Graphics.DrawString("Fono: " + datos.Rows[0]["Teléfono Cliente"].ToString(), fuente, brocha, PosicionH + 450, PosicionY);
            PosicionY += altoLetra;
            //FIN DE LA INFORMACION DEL CLIENTE


            string num = "";
            // Builds "numberTtype, " for each reference, then trims the final ", ". With no
            // references the string stays empty and the length guard skips Remove.
            foreach (DataRow dr in detalleReferencias.Rows) {
                num += dr["Número Documento"].ToString() + "T" + dr["Tipo Documento"].ToString() + ", ";
            }
            if (num.Length >= 2)
                num = num.Remove(num.Length - 2, 2);
            e.Graphics.DrawString("Documento N°: " + num, fuente, brocha, PosicionH + 5, PosicionY);
            e.Graphics.DrawString("De: ", fuente, brocha, PosicionH + 450, PosicionY);
            PosicionY += altoLetra * 2;
            // CREACION DE COLUMNAS
            int PosCol1 = PosicionH,
                PosCol2 = PosicionH + 80,
                PosCol3 = PosicionH + 500,
                PosCol4 = PosicionH + 600;

            // 31 lines hold one header line plus the 30 rows the loop below allows. For example,
            // (int)(17.33 * 31) = 537.
            Rectangle recDetalleDocumento = new Rectangle(PosicionH, (int)PosicionY, AnchoUtil - PosicionH, (int)(altoLetra * 31));
            e.Graphics.DrawRectangle(Pens.Black, recDetalleDocumento);
            // Moves the cursor back to the box top so the headings sit in its first line.
            PosicionY = recDetalleDocumento.Top;
            e.Graphics.DrawString("CANTIDAD", fuente, brocha, PosCol1 + ((PosCol2 - PosCol1) / 2), PosicionY, formato);
            e.Graphics.DrawString("DETALLE", fuente, brocha, PosCol2 + ((PosCol3 - PosCol2) / 2), PosicionY, formato);
            e.Graphics.DrawString("P. UNITARIO", fuenteChica, brocha, PosCol3 + ((PosCol4 - PosCol3) / 2), PosicionY, formato);
            e.Graphics.DrawString("TOTAL", fuente, brocha, PosCol4 + ((recDetalleDocumento.Right - PosCol4) / 2), PosicionY, formato);
            PosicionY += altoLetra;

            e.Graphics.DrawLine(Pens.Black, new PointF(recDetalleDocumento.Left, PosicionY), new PointF(recDetalleDocumento.Right, PosicionY));

            e.Graphics.DrawLine(Pens.Black, new PointF(PosCol1, recDetalleDocumento.Top), new PointF(PosCol1, recDetalleDocumento.Bottom));
            e.Graphics.DrawLine(Pens.Black, new PointF(PosCol2, recDetalleDocumento.Top), new PointF(PosCol2, recDetalleDocumento.Bottom));
            e.Graphics.DrawLine(Pens.Black, new PointF(PosCol3, recDetalleDocumento.Top), new PointF(PosCol3, recDetalleDocumento.Bottom));
            e.Graphics.DrawLine(Pens.Black, new PointF(PosCol4, recDetalleDocumento.Top), new PointF(PosCol4, recDetalleDocumento.Bottom));

            int cont2 = 0;
            // Continues from the shared i, so page two starts at row 30. Rows step by 1.533203 * 9
            // + 1.5 ≈ 15.3, and 30 rows take about 459 units, which fits inside the box below the
            // header line.
            while (cont2 < 30 && i < cantidad_registros) {
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuenteChica, brocha, PosCol1 + ((PosCol2 - PosCol1) / 2),
                    PosicionY, formato);
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuenteChica, brocha, PosCol2, PosicionY);
                // Rounds the unit price to two decimals before formatting. decimal.Parse uses the
                // current culture.
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(decimal.Round(decimal.Parse(datos.Rows[i]["Precio Unitario"].ToString()), 2).ToString()),
                    fuenteChica, brocha, PosCol3 + ((PosCol4 - PosCol3) / 2), PosicionY, formato);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[i]["Total Unitario"].ToString()),
                    fuenteChica, brocha, PosCol4 + ((recDetalleDocumento.Right - PosCol4) / 2), PosicionY, formato);

                i++;
                cont2++;
                PosicionY += altoArial * fuenteChica.Size + 1.5f;
            }
            cont2 = 0;
            PosicionY += altoLetra;

            // The note is drawn only when not empty, wrapped into a 420-wide block about four
            // lines tall below the last item row.
            if (!datos.Rows[0]["Observación"].ToString().Equals("")) {
                e.Graphics.DrawString("Observación: " + datos.Rows[0]["Observación"].ToString(), fuente, brocha, getRectangleF(PosCol2, PosicionY, 420, (altoLetra * 4.1f)));
            }
            // A fixed position puts the totals box, 17 * 7 = 119 tall, in the same place on every
            // page whatever the number of rows. The totals are repeated from row 0.
            PosicionY = 930;
            Rectangle recTotales = new Rectangle(PosCol3, (int)PosicionY, AnchoUtil - PosCol3, (int)altoLetra * 7);
            e.Graphics.DrawRectangle(Pens.Black, recTotales);
            PosicionY += altoLetra;
            e.Graphics.DrawString("TOTAL NETO", fuente, brocha, PosCol3, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Neto"].ToString()), fuente, brocha, PosCol4 + ((recDetalleDocumento.Right - PosCol4) / 2), PosicionY, formato);
            PosicionY += altoLetra * 2;

            e.Graphics.DrawString("I.V.A.", fuente, brocha, PosCol3, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Iva"].ToString()), fuente, brocha, PosCol4 + ((recDetalleDocumento.Right - PosCol4) / 2), PosicionY, formato);
            PosicionY += altoLetra * 2;

            e.Graphics.DrawString("TOTAL", fuente, brocha, PosCol3, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Total"].ToString()), fuente, brocha, PosCol4 + ((recDetalleDocumento.Right - PosCol4) / 2), PosicionY, formato);

            // Float division decides on more pages. With 65 rows the limit is 2.17, so pages 1 and
            // 2 ask for more and page 3 ends. With exactly 30 rows, 1 < 1 is false and there is
            // one page.
            if (nro_hoja < (float)cantidad_registros / 30) {
                e.HasMorePages = true;
                nro_hoja++;
            } else
                e.HasMorePages = false;
        }

        /// <summary>
        /// Passing a rectangle to DrawString makes it wrap and clip text to that area rather than
        /// drawing a single unbounded line.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto) {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
    }
}
