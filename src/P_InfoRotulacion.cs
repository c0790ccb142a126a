/*
 * Prints and previews a landscape inspection sheet for received raw materials, placing up to 30
 * rows of a DataTable on each 850 by 1300 sheet. Preliminar and Imprimir both store the table and
 * its row count, set a page range, and hand the one shared PrintDocument to a preview or print
 * dialog. BeginPrint then resets the sheet counter, and PrintPage runs once per sheet. Each call
 * draws the logo, the headings, this sheet's slice of rows, the fixed conditions text and the
 * footer, then advances the counter. PrintPage reads the page range from
 * pgSettings.PrinterSettings, so that range must be filled before printing starts.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using Produccion.Properties;
using System.Windows.Forms;
using System;
namespace Produccion
{
    /// <summary>
    /// An instance can be reused: each Preliminar or Imprimir call replaces the table and its
    /// count, and BeginPrint restarts the sheet numbering.
    /// </summary>
    public class P_InfoRotulacion
    {
        /// <summary>
        /// One document serves both preview and print; its two handlers are attached once, in the
        /// constructor.
        /// </summary>
        System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
        /// <summary>
        /// Shared settings: PrintPage takes Landscape and the FromPage/ToPage range from here, not
        /// from printDoc's own settings.
        /// </summary>
        System.Drawing.Printing.PageSettings pgSettings = new System.Drawing.Printing.PageSettings();
        private PaperSize papel;
        /// <summary>
        /// Running vertical cursor in page units, moved down in altoLetra steps as each band of the
        /// sheet is drawn.
        /// </summary>
        private float PosicionY;
        private float altoLetra;
        private System.Data.DataTable detalle;
        private int cantidad_registros;
        /// <summary>
        /// 1-based number of the sheet being drawn; it also picks which slice of detalle lands on
        /// the sheet, rows (nro_hoja - 1) * 30 onward.
        /// </summary>
        private int nro_hoja;
        private int maxProductosHoja;
        private Font fuente6 = new Font("Arial", 6);
        private Font fuente7 = new Font("Arial", 7);
        private Font fuente7B = new Font("Arial", 7, FontStyle.Bold);
        private Font fuente8 = new Font("Arial", 8);
        private Font fuente8B = new Font("Arial", 8, FontStyle.Bold);
        private Font fuente9 = new Font("Arial", 9);
        private Font fuente9B = new Font("Arial", 9, FontStyle.Bold);
        private Font fuente10 = new Font("Arial", 10);
        private Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        private Font fuente12 = new Font("Arial", 12);
        private Font fuente12B = new Font("Arial", 12, FontStyle.Bold);
        private Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
        private Font fuente18B = new Font("Arial", 18, FontStyle.Bold);

        /// <summary>
        /// Multiplied by a font's point size to give the row step; with fuente10 that is 1.509114 *
        /// 10 = 15.09 units per row.
        /// </summary>
        private readonly float altoArial = 1.509114f;

        public P_InfoRotulacion()
        {
            // PrintPage draws every sheet and BeginPrint resets numbering before each preview or
            // print run.
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            // Rows per sheet; TotalHojas, the row slice, the table height and the loop bound all
            // depend on it.
            maxProductosHoja = 30;

            // PaperSize takes hundredths of an inch, so this is 8.5 by 13 inches; in landscape the
            // 1300 side runs across the page.
            papel = new System.Drawing.Printing.PaperSize("8,5X13", 850, 1300);
            
            pgSettings.PaperSize = papel;
            pgSettings.Landscape = true;

            // All four margins are zeroed because every position below is set by explicit
            // coordinates.
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }



        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // BeginPrint fires at the start of every run, preview included, so a second preview or
            // print starts again at sheet 1 and not at the last sheet drawn.
            nro_hoja = 1;
        }

        //Calculando el total de página en el documento
        private int TotalHojas()
        {
            // Rounds the row count up to whole sheets, with a floor of 1. For 61 rows, 61/30 =
            // 2.03, so k steps 1, 2, 3 and stops at 3. For 0 or 30 rows it returns 1.
            int k = 1;
            while (k < (float)cantidad_registros / (float)maxProductosHoja) k++;
            return k;
        }

        //Mostrando Vista Preliminar
        public void Preliminar(System.Data.DataTable detalle, System.Windows.Forms.IWin32Window win)
        {
            // Table and count are kept in fields because PrintPage reads them later, once for each
            // sheet.
            this.detalle = detalle;
            cantidad_registros = detalle.Rows.Count;
            

            try
            {
                // The fixed paper, orientation and margins are copied into the printer's defaults
                // so the preview lays out on 8.5x13 landscape.
                printDoc.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                printDoc.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;

                // The preview always covers every sheet; PrintPage reads this range to decide
                // which sheets to draw.
                pgSettings.PrinterSettings.FromPage = 1;
                pgSettings.PrinterSettings.ToPage = TotalHojas();
                pgSettings.PrinterSettings.MinimumPage = 1;
                pgSettings.PrinterSettings.MaximumPage = TotalHojas();

                // Assigning pgSettings makes the same object both the document's page settings and
                // the holder of the range PrintPage reads.
                printDoc.DefaultPageSettings = pgSettings;

                // A new preview window is built on each call and shown modally over win; rendering
                // it triggers BeginPrint and PrintPage.
                PrintPreviewDialog vp = new PrintPreviewDialog();
                vp.ClientSize = new System.Drawing.Size(800, 600);
                vp.ShowIcon = false;
                vp.MainMenuStrip = null;
                vp.Document = printDoc;
                vp.ShowDialog(win);
            }
            catch
            {
                // Any exception from setup or preview ends in this message box; nothing is
                // rethrown.
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        

        }

        public void Imprimir(System.Data.DataTable detalle)
        {
            // Same state as in Preliminar, so TotalHojas below counts sheets for this table.
            this.detalle = detalle;
            cantidad_registros = detalle.Rows.Count;
            
                
                //Fijando la configuración de impresión
                System.Windows.Forms.PrintDialog dia = new PrintDialog();
                dia.UseEXDialog = true;
                dia.AllowPrintToFile = false;
                dia.AllowCurrentPage = false;
                dia.AllowSelection = false;
                // Only a page range can be chosen; current page, selection and print-to-file are
                // disabled.
                dia.AllowSomePages = true;

                // The dialog opens with the 8.5x13 landscape, zero-margin defaults already
                // selected.
                dia.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                dia.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                dia.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;

                // The range the user can choose runs from 1 to the number of sheets this table
                // needs.
                dia.PrinterSettings.FromPage = 1;
                dia.PrinterSettings.ToPage = TotalHojas();
                dia.PrinterSettings.MinimumPage = 1;
                dia.PrinterSettings.MaximumPage = TotalHojas();

                DialogResult result = dia.ShowDialog();
                // On Cancel nothing is changed and nothing is printed.
                if (result == DialogResult.OK)
                {
                    // The chosen range and printer are copied into pgSettings, because PrintPage
                    // reads FromPage/ToPage from there and not from the dialog.
                    pgSettings.PrinterSettings.FromPage = dia.PrinterSettings.FromPage;
                    pgSettings.PrinterSettings.ToPage = dia.PrinterSettings.ToPage;
                    pgSettings.PrinterSettings.PrinterName = dia.PrinterSettings.PrinterName;

                    // The document now takes the page settings chosen in the dialog, possibly a
                    // different paper or orientation.
                    printDoc.DefaultPageSettings = dia.PrinterSettings.DefaultPageSettings;

                    // If the chosen paper is shorter than 13 inches, the 8.5x13 size is put back
                    // so the layout still fits.
                    if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height) printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;

                    // Sends the job to the chosen printer with the chosen range.
                    printDoc.PrinterSettings = dia.PrinterSettings;
                    printDoc.DocumentName = "Informe de Control de materias primas";
                    printDoc.Print();
                }
            
        }


        //Dibujando el contenido del documento
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            while (nro_hoja < pgSettings.PrinterSettings.FromPage) nro_hoja++;
            // Sheets before FromPage are skipped by moving the counter ahead, so a range of 2 to 3
            // draws sheet 2 on the first call. If the counter is past ToPage, nothing is drawn and
            // HasMorePages stays false.
            if (nro_hoja >= pgSettings.PrinterSettings.FromPage && nro_hoja <= pgSettings.PrinterSettings.ToPage)
            {
               
                // Starting offsets of 80 across and 30 down are shifted by the printable area's
                // left and top edges, plus 1; with a printable area at 0,0 the table starts at x
                // 81.
                int posicionH = 80 - (int)e.PageSettings.PrintableArea.Left + 1;

                int posicionV = 30 - (int)e.PageSettings.PrintableArea.Top + 1;

                int printW = (int)e.PageSettings.PrintableArea.Right - (int)e.PageSettings.PrintableArea.Left - 4;
                int printH = (int)e.PageSettings.PrintableArea.Bottom;

                // The computed width is replaced by a fixed right edge chosen from pgSettings'
                // orientation: 1220 in landscape, 770 in portrait.
                if (pgSettings.Landscape) printW = 1220;
                else printW = 770;

                // Every row, the header and the footer step by this single 10-point height, about
                // 15.09 units.
                altoLetra = altoArial * fuente10.Size;

                //Cálculando la posición vertical
                PosicionY = posicionV;

                // One row is left blank above the logo and title.
                PosicionY += altoLetra;


                Brush brocha = Brushes.Black;
                // Centered format, used for the title block and the signature block.
                StringFormat Formato = new StringFormat();
                Formato.Alignment = StringAlignment.Center;

                float tamimagen = 100;
                // High-quality settings affect how the logo looks when it is scaled down.
                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                //Dibujoando la imagen
                System.Drawing.Image item = Resources.Logo_TORVORIO_Alimentos_512_jpg;
                // Scales the logo to fit a 100x100 box while keeping its aspect ratio. A 512x512
                // image gets factor 100/512 and prints 100x100. A 600x300 image first gets
                // 100/300, which gives a width of 200, so it is rescaled by 100/600 to 100x50.
                float factor = tamimagen / item.Height;
                if (item.Width * factor > tamimagen) factor = tamimagen / item.Width;
                e.Graphics.DrawImage(item, posicionH, (int)PosicionY, item.Width * factor, item.Height * factor);
                // Only one row is added, so the title, code and page label start just below the
                // logo's top and sit beside it.
                PosicionY += altoLetra;
                

                //Dibujando texto
                e.Graphics.DrawString("ASEGURAMINETO DE CALIDAD\nControl de recepción de materias primas", fuente18B, System.Drawing.Brushes.Black, this.getRectangleF(400, PosicionY, 520, altoLetra * 4), Formato);
                // Code and revision text sit at fixed x 950, to the right of the 400 to 920 title
                // box.
                e.Graphics.DrawString("Código: R-CR\n(SOP)", fuente10, brocha, 950, PosicionY);
                // The page label sits 100 units left of the fixed right edge, so its position
                // changes with orientation.
                e.Graphics.DrawString("Página: " + nro_hoja.ToString(), fuente8, brocha, printW - 100, PosicionY);

                // Two rows down, leaving room for the two-line code text above.
                PosicionY += altoLetra * 2;
                e.Graphics.DrawString("Revisión: 13 de abril de 2016", fuente10, brocha, 950, PosicionY);

                PosicionY += altoLetra * 2;
                e.Graphics.DrawString("REGISTRO: ", fuente10, brocha, posicionH, PosicionY);

                PosicionY += altoLetra;
                e.Graphics.DrawString("FRECUENCIA: cada vez que se reciban materias primas", fuente10, brocha, posicionH, PosicionY);


                // The table starts one row below the frequency line.
                PosicionY += altoLetra;

                // Each column's left edge is the previous edge plus a fixed width, in page units.
                // The sums put Observación 1030 units right of the table's left edge, so with x 81
                // in landscape it spans 1111 to 1220.
                int lineaCodigoRotulacion = posicionH;
                int lineaProducto = lineaCodigoRotulacion + 60;
                int lineaFRecepcion = lineaProducto + 150;
                int lineaFVencimiento = lineaFRecepcion + 60;
                int lineaLote = lineaFVencimiento + 70;
                int lineaPeso = lineaLote + 70;
                int lineaRotulo = lineaPeso + 50;
                int lineaEnvase = lineaRotulo + 50;
                int lineaEspTecnica = lineaEnvase + 50;
                int lineaCondTrans = lineaEspTecnica + 60;
                int lineaPH = lineaCondTrans + 60;
                int lineaTempProducto = lineaPH + 30;
                int lineaTempVehiculo = lineaTempProducto + 60;
                int lineaProveedor = lineaTempVehiculo + 60;
                int lineaNumFactura = lineaProveedor + 120;
                int lineaAprovRechazo = lineaNumFactura + 60;
                int lineaObservacion = lineaAprovRechazo + 20;

                // Rows this sheet holds, capped at 30. With 61 rows, sheets 1 and 2 hold 30 each
                // and sheet 3 holds 61 - 60 = 1.
                int cantidadProductosHoja = cantidad_registros - (nro_hoja - 1) * maxProductosHoja;
                if (cantidadProductosHoja > maxProductosHoja) cantidadProductosHoja = maxProductosHoja;
                //Dibujando marco de la tabla con lineas horizontales y verticales
                Rectangle rectangulo = new Rectangle(posicionH, (int)PosicionY, printW - posicionH, (int)(altoLetra * (cantidadProductosHoja + 2)));
                // The frame is two rows taller than the data, to make room for the two-line column
                // headings.
                e.Graphics.DrawRectangle(Pens.Black, rectangulo);

                //Lineas verticales
                e.Graphics.DrawLine(Pens.Black, lineaCodigoRotulacion, rectangulo.Top, lineaCodigoRotulacion, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaProducto, rectangulo.Top, lineaProducto, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaFRecepcion, rectangulo.Top, lineaFRecepcion, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaFVencimiento, rectangulo.Top, lineaFVencimiento, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaLote, rectangulo.Top, lineaLote, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaPeso, rectangulo.Top, lineaPeso, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaRotulo, rectangulo.Top, lineaRotulo, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaEnvase, rectangulo.Top, lineaEnvase, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaEspTecnica, rectangulo.Top, lineaEspTecnica, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaCondTrans, rectangulo.Top, lineaCondTrans, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaPH, rectangulo.Top, lineaPH, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaTempProducto, rectangulo.Top, lineaTempProducto, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaTempVehiculo, rectangulo.Top, lineaTempVehiculo, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaProveedor, rectangulo.Top, lineaProveedor, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaNumFactura, rectangulo.Top, lineaNumFactura, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaAprovRechazo, rectangulo.Top, lineaAprovRechazo, rectangulo.Bottom);
                e.Graphics.DrawLine(Pens.Black, lineaObservacion, rectangulo.Top, lineaObservacion, rectangulo.Bottom);

                //Columnas Encabezado
                PosicionY = rectangulo.Top;
                            
                // Headings are drawn at each column's left line; the longer ones use the 7-point
                // bold font so they fit narrower columns.
                e.Graphics.DrawString("Código\nRotulación", fuente8B, brocha, lineaCodigoRotulacion, PosicionY);
                e.Graphics.DrawString("Producto", fuente8B, brocha, lineaProducto, PosicionY);
                e.Graphics.DrawString("Fecha\nRecepción", fuente8B, brocha, lineaFRecepcion, PosicionY);
                e.Graphics.DrawString("Fecha\nVencimiento", fuente8B, brocha, lineaFVencimiento, PosicionY);
                e.Graphics.DrawString("Lote", fuente8B, brocha, lineaLote, PosicionY);
                e.Graphics.DrawString("Peso", fuente8B, brocha, lineaPeso, PosicionY);
                e.Graphics.DrawString("Rótulo\nC/NC", fuente8B, brocha, lineaRotulo, PosicionY);
                e.Graphics.DrawString("Envase\nC/NC", fuente8B, brocha, lineaEnvase, PosicionY);
                e.Graphics.DrawString("Esp. Técnica\nC/NC", fuente7B, brocha, lineaEspTecnica, PosicionY);
                e.Graphics.DrawString("Cond. Trans.\nC/NC", fuente7B, brocha, lineaCondTrans, PosicionY);
                e.Graphics.DrawString("PH", fuente8B, brocha, lineaPH, PosicionY);
                e.Graphics.DrawString("Temperatura\nProducto", fuente7B, brocha, lineaTempProducto, PosicionY);
                e.Graphics.DrawString("Temperatura\nVehículo", fuente7B, brocha, lineaTempVehiculo, PosicionY);
                e.Graphics.DrawString("Proveedor", fuente8B, brocha, lineaProveedor, PosicionY);
                e.Graphics.DrawString("N° Factura", fuente8B, brocha, lineaNumFactura, PosicionY);
                e.Graphics.DrawString("A/R", fuente8B, brocha, lineaAprovRechazo, PosicionY);
                e.Graphics.DrawString("Observación", fuente8B, brocha, lineaObservacion, PosicionY);

                // Data begins below the two heading rows.
                PosicionY += altoLetra*2;
                //Texto de cada línea
                for (int n = 0; n < maxProductosHoja && (nro_hoja - 1) * (maxProductosHoja) + n < cantidad_registros; n++)
                {
                    //Dibujando línea posterior de registro
                    e.Graphics.DrawLine(Pens.Black, rectangulo.Left, PosicionY, rectangulo.Right, PosicionY);
                    //Columna código
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * (maxProductosHoja) + n]["Código Rotulación"].ToString(), fuente7, brocha, lineaCodigoRotulacion, PosicionY);

                    //Columna Producto
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * (maxProductosHoja) + n]["Insumo"].ToString(), fuente7, brocha, this.getRectangleF(lineaProducto, PosicionY, lineaFRecepcion - lineaProducto, altoLetra));

                    //Otras columnas
                    //Fecha Recepción
                    DateTime fecha;
                    // Unparsable or empty cells are left blank; parsed dates print in the current
                    // culture's short date form.
                    if (DateTime.TryParse(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Fecha Recepción"].ToString(), out fecha))
                        e.Graphics.DrawString(fecha.ToShortDateString(), fuente7, brocha, lineaFRecepcion, PosicionY);

                    //Fecha Vencimiento
                    if (DateTime.TryParse(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Fecha Vencimiento"].ToString(), out fecha))
                        e.Graphics.DrawString(fecha.ToShortDateString(), fuente7, brocha, lineaFVencimiento, PosicionY);

                    //Lote
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Número Lote"].ToString(), fuente7, brocha, lineaLote, PosicionY);

                    //Peso
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Peso Neto"].ToString(), fuente7, brocha, lineaPeso, PosicionY);

                    //Rotulado
                    bool revisado;
                    // The else belongs to the inner if, so True prints C, False prints NC, and
                    // anything bool.TryParse rejects prints nothing.
                    if (bool.TryParse(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Rótulo"].ToString(), out revisado))
                        if (revisado) e.Graphics.DrawString("C", fuente7, brocha, lineaRotulo, PosicionY);
                        else e.Graphics.DrawString("NC", fuente7, brocha, lineaRotulo, PosicionY);

                    //Envase
                    if (bool.TryParse(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Envase"].ToString(), out revisado))
                        if (revisado) e.Graphics.DrawString("C", fuente7, brocha, lineaEnvase, PosicionY);
                        else e.Graphics.DrawString("NC", fuente7, brocha, lineaEnvase, PosicionY);

                    //Especificaciones Técnicas
                    if (bool.TryParse(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Especificaciones Técnicas"].ToString(), out revisado))
                        if (revisado) e.Graphics.DrawString("C", fuente7, brocha, lineaEspTecnica, PosicionY);
                        else e.Graphics.DrawString("NC", fuente7, brocha, lineaEspTecnica, PosicionY);

                    //Condiciones Transporte
                    if (bool.TryParse(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Condiciones Transporte"].ToString(), out revisado))
                        if (revisado) e.Graphics.DrawString("C", fuente7, brocha, lineaCondTrans, PosicionY);
                        else e.Graphics.DrawString("NC", fuente7, brocha, lineaCondTrans, PosicionY);

                    //PH
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["PH"].ToString(), fuente7, brocha, lineaPH, PosicionY);

                    //Temperatura Producto
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Temperatura Producto"].ToString(), fuente7, brocha, lineaTempProducto, PosicionY);

                    //Temperatura Vehículo
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Temperatura Vehículo"].ToString(), fuente7, brocha, lineaTempVehiculo, PosicionY);

                    //Proveedor
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Proveedor"].ToString(), fuente6, brocha, this.getRectangleF(lineaProveedor, PosicionY, lineaNumFactura - lineaProveedor, altoLetra));

                    //N° Factura
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Número Factura"].ToString(), fuente7, brocha, lineaNumFactura, PosicionY);

                    //Aprobado Rechazado
                    if (detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Estado Aceptación"].ToString().Length > 0)
                        e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Estado Aceptación"].ToString().Substring(0,1), fuente7, brocha, lineaAprovRechazo, PosicionY);

                    //Observación
                    e.Graphics.DrawString(detalle.Rows[(nro_hoja - 1) * maxProductosHoja + n]["Observación"].ToString(), fuente6, brocha, this.getRectangleF(lineaObservacion, PosicionY, printW-lineaObservacion, altoLetra));

                    // One row per record, which matches the frame height set from
                    // cantidadProductosHoja.
                    PosicionY += altoLetra;
                }
                // The cursor now sits one row below the frame's bottom line, leaving a gap before
                // the notes.
                PosicionY += altoLetra;


                // The cast applies to altoLetra before the multiply, so the height is (int)15.09 *
                // 5 = 75. The notes text wraps inside this box.
                Rectangle condTransp = new Rectangle(posicionH, (int)PosicionY, printW - posicionH,(int) altoLetra*5);
                e.Graphics.DrawString(
                "Condiciones de Transporte: camión limpio, carga ordenada y sobre pallet o algún medio que evite el contacto con el suelo," +
                "personal en condiciones higiénicas aptas para la manipulación de la carga, materiales ajenos que puedan provocar contaminaciones cruzadas" +
                "\nEnvase: etiqueta con información nutricional, en buen estado, ausencia de suciedad." +
                "\nTemperatura de recepción: productos congelados máximo -15 °C, sin embargo," +
                "para carnes se acepta como máximo -12 °C, según lo establecido en RSA. Para producto refrigerados máximo 5°C" +
                "\nEn caso de transporte con materias primas alérgenas, éstas deben ser segregadas, evitando contaminación cruzada." +
                "\nAnálisis sensorial: comprar características del producto con fichas técnicas" + 
                "entregadas por el proveedor, en relación al color, textura y apariencia general"
                ,
                fuente7, brocha, condTransp);

                //Dibujando fondo de hoja
                PosicionY = condTransp.Bottom;
                PosicionY += altoLetra;
                // The footer stamps the moment each sheet is drawn, so sheets of one job can show
                // different times.
                e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente8, brocha, posicionH, PosicionY);
                // The signature line is centered in a 200-wide, two-row box that ends 100 units
                // before the right edge.
                e.Graphics.DrawString("_______________________\nFirma verificador", fuente8, brocha, getRectangleF(printW-300,PosicionY,200,altoLetra*2), Formato);

                // Past the last sheet the loop stops. Otherwise the counter moves on, and more
                // pages are requested only while it stays within ToPage. With 3 sheets and a range
                // of 1 to 2, drawing sheet 2 moves the counter to 3, which is past ToPage, so the
                // job ends.
                if (nro_hoja < TotalHojas())
                {
                    nro_hoja++;
                    if (nro_hoja <= pgSettings.PrinterSettings.ToPage)
                        e.HasMorePages = true;
                }
                else e.HasMorePages = false;
            }
        }

        /// <summary>
        /// Small helper that builds the layout rectangles used by the wrapped cells, the title and
        /// the signature block.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }

        
    }
}
