/*
 * Renders a multi-page traceability report for one production entry with System.Drawing printing,
 * either as an on-screen preview or on a printer the user picks. Preliminar and Imprimir store the
 * caller's DataTables in fields, set up paper and page range, and hand the PrintDocument to a
 * dialog. The document then calls printDoc_BeginPrint once per run and printDoc_PrintPage once per
 * sheet. PrintPage acts as a state machine over shared fields: Pagina1/Pagina2 pick the section,
 * nro_hoja numbers the sheet, and two row cursors remember how far earlier sheets got through the
 * dispatch guides and the input records. The first section shows production data and dispatch
 * guides; once the guides run out, the following sheets list input records as cards in two
 * columns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;

namespace Produccion
{
    //Datos de trazabilidad

    public class P_InfoTrazabilidad
    {
        #region Objetos 

        /// <summary>
        /// Single document whose BeginPrint and PrintPage events are wired in the constructor;
        /// preview and printing both render through this instance, so its handlers share the state
        /// fields below.
        /// </summary>
        PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Base page setup: Carta paper, portrait, zero margins. Preliminar copies it into the
        /// document, and Imprimir falls back to its paper size when the chosen printer paper is
        /// shorter.
        /// </summary>
        PageSettings pgSettings = new PageSettings();
        /// <summary>
        /// Carta size built in the constructor as 850 by 1100 hundredths of an inch; its Height is
        /// the threshold Imprimir compares the printer's paper against.
        /// </summary>
        PaperSize papel;
        /// <summary>
        /// Only fuente10's size feeds the layout, through altoLetra; the other fonts are drawing
        /// styles only, so changing them does not move any row.
        /// </summary>
        Font fuente6 = new Font("Arial", 6),
            fuente7 = new Font("Arial", 7),
            fuente7B = new Font("Arial", 7, FontStyle.Bold),
            fuente8 = new Font("Arial", 8),
            fuente8B = new Font("Arial", 8, FontStyle.Bold),
            fuente9 = new Font("Arial", 9),
            fuente9B = new Font("Arial", 9, FontStyle.Bold),
            fuente10 = new Font("Arial", 10),
            fuente10B = new Font("Arial", 10, FontStyle.Bold),
            fuente12 = new Font("Arial", 12),
            fuente12B = new Font("Arial", 12, FontStyle.Bold),
            fuente14B = new Font("Arial", 14, FontStyle.Bold),
            fuente18B = new Font("Arial", 18, FontStyle.Bold);

        /// <summary>
        /// Multiplier applied to fuente10's point size to get the row step altoLetra: 1.509114 * 10
        /// gives about 15.09 page units per row, and every row, box height and gap in PrintPage is
        /// a multiple of that step.
        /// </summary>
        readonly float altoArial = 1.509114f;

        #endregion
        #region Variables

        /// <summary>
        /// Record count that TotalHojas divides by maxLineasHoja; Preliminar resets it to 0.
        /// </summary>
        int cantidad_registros;
        /// <summary>
        /// nro_hoja is the sheet number printed in the header; maxLineasHoja is the divisor for
        /// TotalHojas. The two cont* fields are cursors into dataTrazabilidadGuia and
        /// dataTrazabilidad that survive between PrintPage calls, so each new sheet resumes at the
        /// first row not yet drawn.
        /// </summary>
        int nro_hoja, maxLineasHoja, contTrazabilidadGuia, contTrazabilidadInsumos;
        /// <summary>
        /// PosicionY is the running vertical pen position inside PrintPage, reset at the top of
        /// each sheet; altoLetra is the row step derived from altoArial.
        /// </summary>
        float PosicionY, altoLetra;
        /// <summary>
        /// dataIngreso row 0 is the production entry read on every sheet; dataTrazabilidad lists
        /// the input records; detalleRotulaciones is searched by Código Rotulación;
        /// dataTrazabilidadGuia lists guide numbers; detalleGuiasDespacho is searched by guide
        /// number.
        /// </summary>
        DataTable dataIngreso, dataTrazabilidad, detalleRotulaciones, dataTrazabilidadGuia, detalleGuiasDespacho;
        /// <summary>
        /// Section flags: Pagina1 selects the production and dispatch section, Pagina2 the inputs
        /// section. Every assignment in this class sets them as opposite values, so exactly one is
        /// true at a time.
        /// </summary>
        bool Pagina1, Pagina2;
        /// <summary>
        /// Sub-product detail for composite products, matched on Código Ingreso. Only Imprimir
        /// assigns it; Preliminar leaves whatever value it already had, and composite cards are
        /// skipped while it is null.
        /// </summary>
        DataTable detalleTrazabilidad;


        #endregion
        /// <summary>
        /// Wires the print handlers once per instance and builds the Carta page setup; the counters
        /// set here are set again in printDoc_BeginPrint, which is what governs each run.
        /// </summary>
        public P_InfoTrazabilidad()
        {
            // PrintPage draws one sheet per call and sets HasMorePages to request the next one.
            printDoc.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);
            // BeginPrint fires at the start of every run, including each time a preview is
            // generated, and resets the paging state.
            printDoc.BeginPrint += new PrintEventHandler(this.printDoc_BeginPrint);
            maxLineasHoja = 50;
            Pagina1 = true;
            Pagina2 = false;
            contTrazabilidadGuia = 0;
            contTrazabilidadInsumos = 0;

            // PaperSize dimensions are hundredths of an inch, so this is 8.5 by 11 inches.
            papel = new PaperSize("Carta", 850, 1100); //8.50 * 6 = 51 - 11 * 6 = 66
            pgSettings.PaperSize = papel;
            pgSettings.Landscape = false;
            // Zero margins: PrintPage positions everything from its own fixed offsets rather than
            // from MarginBounds.
            pgSettings.Margins.Top = 00;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 00;
            pgSettings.Margins.Bottom = 0;
        }
        /// <summary>
        /// Restarts numbering at 1, returns to the production section and rewinds both row cursors.
        /// Without this, a second render of the same document would continue from the state the
        /// previous run left behind.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            Pagina1 = true;
            Pagina2 = false;
            contTrazabilidadGuia = 0;
            contTrazabilidadInsumos = 0;
        }
        /// <summary>
        /// Ceiling of cantidad_registros / maxLineasHoja with a minimum of 1. Example: 120 records
        /// give 2.4, so total climbs 1 to 2 to 3 and stops at 3; 0 or 50 records give 1.
        /// </summary>
        private int TotalHojas()
        {
            int total = 1;
            while (total < cantidad_registros / (float)maxLineasHoja) total++;
            return total;
        }
        /// <summary>
        /// Shows a modal preview owned by win. The tables go into fields because the preview
        /// renders through the PrintPage handler, which has no other access to them. Any exception
        /// raised while configuring or showing the dialog is reported in a message box instead of
        /// propagating to the caller.
        /// </summary>
        public void Preliminar(DataTable dataIngreso, DataTable dataTrazabilidad, DataTable detalleRotulaciones, DataTable dataTrazabilidadGuia, DataTable detalleGuiasDespacho, IWin32Window win)
        {
            this.dataIngreso = dataIngreso;
            this.dataTrazabilidad = dataTrazabilidad;
            this.detalleRotulaciones = detalleRotulaciones;
            this.dataTrazabilidadGuia = dataTrazabilidadGuia;
            this.detalleGuiasDespacho = detalleGuiasDespacho;

            // With the count at 0, TotalHojas returns 1 for both page-range bounds set below.
            cantidad_registros = 0;
            try
            {
                // Paper, orientation and margins are copied from pgSettings into the document's
                // printer defaults before the preview renders.
                printDoc.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDoc.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                printDoc.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                // The page range is set on pgSettings' PrinterSettings, and pgSettings then
                // becomes the document's default page settings.
                pgSettings.PrinterSettings.FromPage = 1;
                pgSettings.PrinterSettings.ToPage = TotalHojas();
                pgSettings.PrinterSettings.MinimumPage = 1;
                pgSettings.PrinterSettings.MaximumPage = TotalHojas();
                printDoc.DefaultPageSettings = pgSettings;

                // A new dialog is created on every call; it renders the document through the print
                // handlers when shown.
                PrintPreviewDialog pp = new PrintPreviewDialog();
                pp.ClientSize = new Size(800, 600);
                pp.ShowIcon = false;
                pp.MainMenuStrip = null;
                pp.Document = printDoc;
                // Blocks until the user closes the preview, with win as owner window.
                pp.ShowDialog(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Prints on a printer chosen in a dialog. Unlike Preliminar it also receives
        /// detalleTrazabilidad, which the inputs sheets need for composite products. Nothing is
        /// printed if the dialog is cancelled.
        /// </summary>
        public void Imprimir(DataTable dataIngreso, DataTable dataTrazabilidad, DataTable detalleRotulaciones, DataTable dataTrazabilidadGuia, DataTable detalleGuiasDespacho, DataTable detalleTrazabilidad)
        {
            this.dataIngreso = dataIngreso;
            this.dataTrazabilidad = dataTrazabilidad;
            this.detalleRotulaciones = detalleRotulaciones;
            this.dataTrazabilidadGuia = dataTrazabilidadGuia;
            this.detalleGuiasDespacho = detalleGuiasDespacho;
            this.detalleTrazabilidad = detalleTrazabilidad;

            // UseEXDialog selects the newer Windows print dialog; print-to-file, current page and
            // selection are disabled, and only a page range is offered.
            PrintDialog printD = new PrintDialog();
            printD.UseEXDialog = true;
            printD.AllowPrintToFile = false;
            printD.AllowCurrentPage = false;
            printD.AllowSelection = false;
            printD.AllowSomePages = true;
            printD.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
            printD.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
            printD.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
            // Range defaults to 1 through TotalHojas(); MinimumPage and MaximumPage bound what the
            // user can enter.
            printD.PrinterSettings.FromPage = 1;
            printD.PrinterSettings.ToPage = TotalHojas();
            printD.PrinterSettings.MinimumPage = 1;
            printD.PrinterSettings.MaximumPage = TotalHojas();
            DialogResult resultado = printD.ShowDialog();
            if (resultado == DialogResult.OK)
            {
                // The chosen range and printer name are also kept in pgSettings' PrinterSettings,
                // which outlives this call.
                pgSettings.PrinterSettings.FromPage = printD.PrinterSettings.FromPage;
                pgSettings.PrinterSettings.ToPage = printD.PrinterSettings.ToPage;
                pgSettings.PrinterSettings.PrinterName = printD.PrinterSettings.PrinterName;
                // The dialog's default page settings replace the document's, bringing in the
                // chosen printer's paper and margins.
                printDoc.DefaultPageSettings = printD.PrinterSettings.DefaultPageSettings;
                // If the selected paper is shorter than Carta's 1100, the Carta size is put back.
                // Example: a paper 1000 tall reverts to 850 by 1100, while a sheet 1400 tall is
                // kept.
                if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height)
                    printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                // Assigning the dialog's PrinterSettings routes the job to the chosen printer with
                // the chosen page range.
                printDoc.PrinterSettings = printD.PrinterSettings;
                // Name the job carries in the print queue.
                printDoc.DocumentName = "Informe de Trazabilidad";
                // Print runs BeginPrint, then PrintPage repeatedly until a sheet leaves
                // HasMorePages false.
                printDoc.Print();
            }
        }
        /// <summary>
        /// Draws one sheet. Every sheet gets the logo, a centered title with the entry code, and
        /// the sheet number; then, by Pagina1/Pagina2, it draws the production block (first sheet
        /// only) plus up to five dispatch guides, or up to six input cards. Row cursors in fields
        /// let each call resume where the last stopped, and HasMorePages plus the flags tell the
        /// next call what to draw. dataIngreso must have a row 0, since every sheet reads it.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            int MIt, MId, MDe, MDa;
            // Left and top offsets of 80 and 30 page units, each minus the printable area's own
            // offset plus 1, which compensates for a drawing origin placed at the printable area.
            // Example: PrintableArea.Left of 18 gives MIt = 63.
            MIt = 80 - (int)e.PageSettings.PrintableArea.Left + 1;
            MId = 30 - (int)e.PageSettings.PrintableArea.Top + 1;
            // The value computed here is replaced just below by a fixed right edge of 770
            // (portrait) or 1220 (landscape), chosen from pgSettings rather than the actual page.
            MDe = (int)e.PageSettings.PrintableArea.Right - (int)e.PageSettings.PrintableArea.Left - 4;
            MDa = (int)e.PageSettings.PrintableArea.Bottom;
            if (pgSettings.Landscape) MDe = 1220;
            else MDe = 770;
            // Row step of about 15.09 units; 8-point text is drawn on this same 10-point step.
            altoLetra = altoArial * fuente10.Size;
            // Each sheet starts one row below the top offset.
            PosicionY = MId;
            PosicionY += altoLetra;

            Brush Brocha = Brushes.Black;
            StringFormat centrar = new StringFormat();
            centrar.Alignment = StringAlignment.Center;

            // Side of the square box the logo is fit into.
            float LogoSize = 100;

            // High-quality settings so the scaled-down logo and the lines render smoothly.
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Image img = Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
            // Fits the image into a 100 by 100 box keeping its aspect ratio: fit the height first,
            // then fit the width if it still overflows. Example: a 400 by 200 image gives ratio
            // 0.5 and width 200 > 100, so ratio becomes 0.25 and it is drawn 100 by 50.
            float ratio = LogoSize / img.Height;
            if (img.Width * ratio > LogoSize) ratio = LogoSize / img.Width;
            // Logo sits at the left offset; the pen then moves down one row, so the title area
            // begins one row below the logo's top.
            e.Graphics.DrawImage(img, MIt, (int)PosicionY, img.Width * ratio, img.Height * ratio);
            PosicionY += altoLetra;

            // Title centered across MIt to MDe in a four-row rectangle. The code comes from
            // dataIngreso row 0, so an empty dataIngreso throws here on every sheet.
            e.Graphics.DrawString("Informe de Trazabilidad\nCódigo " + dataIngreso.Rows[0]["Código Ingreso"].ToString(), fuente18B, Brushes.Black, getRectangleF(MIt, PosicionY, MDe - MIt, altoLetra * 4), centrar);
            // Sheet number 100 units left of the right edge, on the title's first line.
            e.Graphics.DrawString("Página: " + nro_hoja.ToString(), fuente8, Brocha, MDe - 100, PosicionY);
            // Skipping the title's four rows, then two blank rows and one more, puts content seven
            // rows below the title top.
            PosicionY += altoLetra * 4;

            PosicionY += altoLetra * 2;

            PosicionY += altoLetra;

            // Pagina1 stays true across as many sheets as the dispatch guides need; nro_hoja
            // decides whether the production block is drawn.
            if (Pagina1) //En la pagina 1, se imprime la infromacion del ingreso y los datos de despacho
            {
                // Four x positions shared by both tables in this section: label 1, value 1, label
                // 2, value 2. With MIt 81 they are 81, 231, 431 and 601.
                int inicioColumna1 = MIt;
                int finCOlumna1 = inicioColumna1 + 150;

                int inicioColumna2 = finCOlumna1 + 200;
                int finCOlumna2 = inicioColumna2 + 170;
                // Later sheets in this section skip straight to the dispatch heading.
                if (nro_hoja == 1) // se imprimen en la hoja 1
                {
                    e.Graphics.DrawString("Datos de producción", fuente10B, Brocha, MIt, PosicionY);
                    PosicionY += altoLetra;
                    // Box of 11 rows, one per field pair below; vertical rules split it at the
                    // three column starts.
                    Rectangle rec = new Rectangle(MIt, (int)PosicionY, MDe - MIt, (int)(altoLetra * 11));
                    e.Graphics.DrawRectangle(Pens.Black, rec);
                    e.Graphics.DrawLine(Pens.Black, finCOlumna1, rec.Top, finCOlumna1, rec.Bottom);
                    e.Graphics.DrawLine(Pens.Black, inicioColumna2, rec.Top, inicioColumna2, rec.Bottom);
                    e.Graphics.DrawLine(Pens.Black, finCOlumna2, rec.Top, finCOlumna2, rec.Bottom);

                    // Each row draws its labels and values, then a rule at the row's top edge. The
                    // rule for the next row is drawn after PosicionY advances, so the rules
                    // separate consecutive rows and the box outline closes the last one.
                    e.Graphics.DrawString("Código Trazabilidad", fuente8, Brocha, inicioColumna1, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Código Ingreso"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Encargado", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Encargado"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Código Formato", fuente8, Brocha, inicioColumna1, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Código Formato"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Hora Inicio Cocimiento", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Hora Inicio Cocción"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Producto", fuente8, Brocha, inicioColumna1, PosicionY);
                    // Product name goes through a layout rectangle one row high and as wide as the
                    // value column, so a long name wraps and is clipped instead of running into
                    // the second label column.
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Producto"].ToString(), fuente8, Brocha, getRectangleF(finCOlumna1, PosicionY, inicioColumna2 - finCOlumna1, altoLetra));
                    e.Graphics.DrawString("Hora Fin Cocimiento", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Hora Fin Cocción"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Formato", fuente8, Brocha, inicioColumna1, PosicionY);
                    // Size and unit are joined with a space.
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Tamaño"].ToString() + " " + dataIngreso.Rows[0]["Unidad Medida"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Temperatura de Cocción", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Temperatura Salida"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("N° Batch", fuente8, Brocha, inicioColumna1, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Número de Batchs"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Hora Inicio Salida", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Hora Inicio Salida"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Equipo", fuente8, Brocha, inicioColumna1, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Equipo"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Hora Fin Salida", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Hora Fin Salida"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Turno", fuente8, Brocha, inicioColumna1, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Turno"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Equipo de frio", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Equipo Frio"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Cantidad en lote", fuente8, Brocha, inicioColumna1, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Cantidad"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Hora entrada al enfriador", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Hora Entrada Enfriador"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Fecha Producción", fuente8, Brocha, inicioColumna1, PosicionY);
                    // DateTime.Parse throws on text it cannot read as a date, so this column must
                    // hold a valid date; the input cards use TryParse and leave the cell blank
                    // instead.
                    e.Graphics.DrawString(DateTime.Parse(dataIngreso.Rows[0]["Fecha Producción"].ToString()).ToShortDateString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Hora salida del enfriador", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Hora Salida Enfriador"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Fecha Vencimiento", fuente8, Brocha, inicioColumna1, PosicionY);
                    e.Graphics.DrawString(DateTime.Parse(dataIngreso.Rows[0]["Fecha Vencimiento"].ToString()).ToShortDateString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawString("Temperatura de salida enfriador", fuente8, Brocha, inicioColumna2, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Temperatura Salida Enfriador"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Observación", fuente8, Brocha, inicioColumna1, PosicionY);
                    e.Graphics.DrawString(dataIngreso.Rows[0]["Observaciones"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                    e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                    // The last row sits at box top plus 10 rows; adding 2 moves the pen to 12
                    // rows, one blank row below the 11-row box, where the dispatch heading goes.
                    PosicionY += altoLetra * 2;
                }
                // Counts guides drawn on this sheet; after the fifth the sheet is closed.
                int contador = 0;
                // The heading repeats on every sheet of this section.
                e.Graphics.DrawString("Datos de despacho y venta", fuente10B, Brocha, MIt, PosicionY);
                PosicionY += altoLetra;
                // Resumes at the first guide not yet drawn; the cursor is a field, so the position
                // carries over to the next sheet.
                while (contTrazabilidadGuia < dataTrazabilidadGuia.Rows.Count)
                {
                    // Eight-row box per guide, drawn before the detail lookup, with the same
                    // column rules as the production block.
                    Rectangle rec = new Rectangle(MIt, (int)PosicionY, MDe - MIt, (int)(altoLetra * 8));
                    e.Graphics.DrawRectangle(Pens.Black, rec);
                    e.Graphics.DrawLine(Pens.Black, finCOlumna1, rec.Top, finCOlumna1, rec.Bottom);
                    e.Graphics.DrawLine(Pens.Black, inicioColumna2, rec.Top, inicioColumna2, rec.Bottom);
                    e.Graphics.DrawLine(Pens.Black, finCOlumna2, rec.Top, finCOlumna2, rec.Bottom);

                    // Linear search for the first detail row whose Número Guía equals this guide's
                    // NumeroGuia as text; the break after drawing stops at that first match.
                    // PosicionY moves only when a match is drawn.
                    foreach (DataRow row in detalleGuiasDespacho.Rows)
                        if (row["Número Guía"].ToString() == dataTrazabilidadGuia.Rows[contTrazabilidadGuia]["NumeroGuia"].ToString())
                        {
                            e.Graphics.DrawString("Número de guía", fuente8, Brocha, inicioColumna1, PosicionY);
                            e.Graphics.DrawString(row["Número Guía"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                            e.Graphics.DrawString("Número de factura", fuente8, Brocha, inicioColumna2, PosicionY);
                            e.Graphics.DrawString(row["Número Factura"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                            e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                            PosicionY += altoLetra;
                            e.Graphics.DrawString("Fecha de guía", fuente8, Brocha, inicioColumna1, PosicionY);
                            e.Graphics.DrawString(DateTime.Parse(row["Fecha Guía"].ToString()).ToShortDateString(), fuente8, Brocha, finCOlumna1, PosicionY);
                            e.Graphics.DrawString("Empresa intermediaria", fuente8, Brocha, inicioColumna2, PosicionY);
                            e.Graphics.DrawString(row["Empresa Vendedora"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                            e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                            PosicionY += altoLetra;
                            e.Graphics.DrawString("Rut del cliente", fuente8, Brocha, inicioColumna1, PosicionY);
                            e.Graphics.DrawString(row["Rut"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                            e.Graphics.DrawString("N° Factura intermediaria", fuente8, Brocha, inicioColumna2, PosicionY);
                            e.Graphics.DrawString(row["Número Factura Vendedora"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                            e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                            PosicionY += altoLetra;
                            e.Graphics.DrawString("Razón social del cliente", fuente8, Brocha, inicioColumna1, PosicionY);
                            e.Graphics.DrawString(row["Razón Social"].ToString(), fuente8, Brocha, getRectangleF(finCOlumna1, PosicionY, inicioColumna2 - finCOlumna1, altoLetra));
                            e.Graphics.DrawString("Chofer", fuente8, Brocha, inicioColumna2, PosicionY);
                            e.Graphics.DrawString(row["Chofer"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                            e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                            PosicionY += altoLetra;
                            e.Graphics.DrawString("Punto de consumo", fuente8, Brocha, inicioColumna1, PosicionY);
                            e.Graphics.DrawString(row["Punto Consumo"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                            e.Graphics.DrawString("Rut Chofer", fuente8, Brocha, inicioColumna2, PosicionY);
                            e.Graphics.DrawString(row["Rut Chofer"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                            e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                            PosicionY += altoLetra;
                            e.Graphics.DrawString("Dirección de despacho", fuente8, Brocha, inicioColumna1, PosicionY);
                            e.Graphics.DrawString(row["Dirección Despacho"].ToString(), fuente8, Brocha, getRectangleF(finCOlumna1, PosicionY, inicioColumna2 - finCOlumna1, altoLetra));
                            e.Graphics.DrawString("Patente", fuente8, Brocha, inicioColumna2, PosicionY);
                            e.Graphics.DrawString(row["Patente"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                            e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                            PosicionY += altoLetra;
                            e.Graphics.DrawString("Comuna de despacho", fuente8, Brocha, inicioColumna1, PosicionY);
                            e.Graphics.DrawString(row["Comuna Despacho"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                            e.Graphics.DrawString("Temperatura del vehículo", fuente8, Brocha, inicioColumna2, PosicionY);
                            e.Graphics.DrawString(row["Temperatura Vehículo"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                            e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                            PosicionY += altoLetra;
                            e.Graphics.DrawString("Código de pedido", fuente8, Brocha, inicioColumna1, PosicionY);
                            e.Graphics.DrawString(row["Código Pedido"].ToString(), fuente8, Brocha, finCOlumna1, PosicionY);
                            e.Graphics.DrawString("Hora de salida", fuente8, Brocha, inicioColumna2, PosicionY);
                            e.Graphics.DrawString(row["Hora Salida"].ToString(), fuente8, Brocha, finCOlumna2, PosicionY);
                            e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                            // Rows were drawn at offsets 0 to 7; adding 2 gives 9, leaving the pen
                            // one blank row below the 8-row box.
                            PosicionY += altoLetra * 2;

                            break;
                        }
                    // The cursor advances whether or not a detail row matched.
                    contTrazabilidadGuia++;
                    contador++;
                    // After five guides the sheet ends with HasMorePages set and Pagina1 kept, so
                    // the next call continues with the remaining guides under a fresh header.
                    if (contador > 4)
                    {
                        e.HasMorePages = true;
                        Pagina1 = true;
                        Pagina2 = false;
                        nro_hoja++;
                        break;
                    }
                }
                // Reached when the guides ran out without the five-guide break, since HasMorePages
                // starts false on every sheet. Another sheet is always requested and the section
                // switches to inputs, so inputs start on a new sheet even when dataTrazabilidad
                // has no rows.
                if (!e.HasMorePages) { e.HasMorePages = true; Pagina1 = false; Pagina2 = true; nro_hoja++; }
            }
            else if (Pagina2) //En la página 2, se imprime la informacion de los insumos utilizados 
            {
                // Cards go in two columns: odd contador in the left column at MIt, even in the
                // right column 350 units further; within a card the label column is 150 wide.
                int inicioColumna1 = MIt;

                int offsetColumna = 350;
                int inicioCOlumna1Col1 = inicioColumna1;
                int inicioCOlumna2Col1 = inicioCOlumna1Col1 + 150;
                int inicioCOlumna1Col2 = inicioCOlumna1Col1;
                int inicioCOlumna2Col2 = inicioCOlumna2Col1;

                e.Graphics.DrawString("Registros de insumos", fuente10B, Brocha, MIt, PosicionY);
                PosicionY += altoLetra;
                // Starts at 1 so the first card on each sheet is odd and goes in the left column.
                int contador = 1;
                inicioCOlumna1Col2 = inicioCOlumna1Col1;
                inicioCOlumna2Col2 = inicioCOlumna2Col1;
                // Top of the current card pair; the right card is drawn from here so it lines up
                // with its left neighbour.
                float tmpPosicionY = PosicionY;

                bool esCompuesto = false;
                // bool.TryParse accepts only True or False text, ignoring case; anything else
                // leaves esCompuesto false and selects the raw-input cards.
                bool.TryParse(dataIngreso.Rows[0]["Producto Compuesto"].ToString(), out esCompuesto);
                while (contTrazabilidadInsumos < dataTrazabilidad.Rows.Count)
                {
                    // Left card: remember the pair's top. Right card: move back up to it. The pen
                    // then follows the right card down, so the next left card starts below it.
                    if (contador % 2 != 0)
                    {
                        inicioCOlumna1Col2 = inicioCOlumna1Col1;
                        inicioCOlumna2Col2 = inicioCOlumna2Col1;
                        tmpPosicionY = PosicionY;
                    }
                    else
                    {
                        inicioCOlumna1Col2 = inicioCOlumna1Col1 + offsetColumna;
                        inicioCOlumna2Col2 = inicioCOlumna2Col1 + offsetColumna;
                        PosicionY = tmpPosicionY;
                    }

                    // Card 330 wide: 18 rows for an input record, 12 for a sub-product. With the
                    // 350 offset this leaves 20 units between columns.
                    Rectangle rec = new Rectangle(inicioCOlumna1Col2, (int)PosicionY, 330, (int)(altoLetra * 18));
                    if (esCompuesto)
                        rec = new Rectangle(inicioCOlumna1Col2, (int)PosicionY, 330, (int)(altoLetra * 12));
                    e.Graphics.DrawRectangle(Pens.Black, rec);
                    // Single vertical rule splitting labels from values.
                    e.Graphics.DrawLine(Pens.Black, inicioCOlumna2Col2, rec.Top, inicioCOlumna2Col2, rec.Bottom);

                    if (!esCompuesto)
                    {
                        // Every detail row whose Código Rotulación matches the record is drawn;
                        // there is no break, so each extra match is drawn further down from where
                        // the previous one ended.
                        foreach (DataRow row in detalleRotulaciones.Rows)
                            if (dataTrazabilidad.Rows[contTrazabilidadInsumos]["Código Rotulación"].ToString() == row["Código Rotulación"].ToString())
                            {
                                e.Graphics.DrawString("Producto", fuente8B, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Insumo"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Código de rótulo int", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Código Rotulación"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Fecha de recepción", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                // The initial value is not used: TryParse overwrites fecha, and on
                                // failure the value cell stays blank.
                                DateTime fecha = DateTime.Now;
                                if (DateTime.TryParse(row["Fecha Recepción"].ToString(), out fecha))
                                    e.Graphics.DrawString(fecha.ToShortDateString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Fecha de vencimiento", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                if (DateTime.TryParse(row["Fecha Vencimiento"].ToString(), out fecha))
                                    e.Graphics.DrawString(fecha.ToShortDateString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Número de lote", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Número Lote"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Número de factura", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Número Factura"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Proveedor", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                // Supplier name is laid out in a one-row rectangle reaching the
                                // card's right edge, so long names wrap and are clipped inside the
                                // card.
                                e.Graphics.DrawString(row["Proveedor"].ToString(), fuente8, Brocha, getRectangleF(inicioCOlumna2Col2, PosicionY, rec.Right - inicioCOlumna2Col2, altoLetra));
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Rut del proveedor", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Rut Proveedor"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Peso neto", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Peso Neto"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Cumple con rotulación", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                // Boolean columns are compared as text: a true bool prints as
                                // True; false, DBNull (empty text) or any other value shows No.
                                if (row["Rótulo"].ToString() == "True") e.Graphics.DrawString("Si", fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                else e.Graphics.DrawString("No", fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Cumple con envasado", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                if (row["Envase"].ToString() == "True") e.Graphics.DrawString("Si", fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                else e.Graphics.DrawString("No", fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Cumple con ficha técnica", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                if (row["Especificaciones Técnicas"].ToString() == "True") e.Graphics.DrawString("Si", fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                else e.Graphics.DrawString("No", fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Cumple cond. de transporte", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                if (row["Condiciones Transporte"].ToString() == "True") e.Graphics.DrawString("Si", fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                else e.Graphics.DrawString("No", fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("PH", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["PH"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Temperatura del producto", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Temperatura Producto"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Temperatura del vehículo", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Temperatura Vehículo"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                // Here the rule is drawn before the label because the observation
                                // is the last row and its rectangle spans two rows.
                                PosicionY += altoLetra;
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);
                                e.Graphics.DrawString("Observación", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                // Two-row layout rectangle from row 16 to row 18, ending at the
                                // card bottom, so a longer observation wraps once before clipping.
                                e.Graphics.DrawString(row["Observación"].ToString(), fuente8, Brocha, getRectangleF(inicioCOlumna2Col2, PosicionY, rec.Right - inicioCOlumna2Col2, altoLetra * 2));
                                // One row for the observation plus two more puts the pen at row
                                // 19, one blank row below the 18-row card.
                                PosicionY += altoLetra;

                                PosicionY += altoLetra * 2;
                            }
                    }
                    // Sub-product cards are drawn only when detalleTrazabilidad is non-null, which
                    // in this class means it was set through Imprimir.
                    if (esCompuesto && detalleTrazabilidad != null)
                    {
                        // Matches this record's Código Ingreso SubProducto against the
                        // sub-product's Código Ingreso; as with raw inputs, every match is drawn.
                        foreach (DataRow row in detalleTrazabilidad.Rows)
                            if (dataTrazabilidad.Rows[contTrazabilidadInsumos]["Código Ingreso SubProducto"].ToString() == row["Código Ingreso"].ToString())
                            {
                                e.Graphics.DrawString("Producto", fuente8B, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Producto"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Código de trazabilidad", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Código Ingreso"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Código de formato", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                // Declared for the date parsing further down; TryParse replaces
                                // its value.
                                DateTime fecha = DateTime.Now;
                                e.Graphics.DrawString(row["Código Formato"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Formato", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                // Size and unit are concatenated with no separator.
                                e.Graphics.DrawString(row["Tamaño"].ToString() + row["Unidad Medida"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Número de batch", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Número de Batchs"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Equipo", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Equipo"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Turno", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                // Turno is laid out in a one-row rectangle reaching the card's
                                // right edge, so long text wraps and is clipped inside the card.
                                e.Graphics.DrawString(row["Turno"].ToString(), fuente8, Brocha, getRectangleF(inicioCOlumna2Col2, PosicionY, rec.Right - inicioCOlumna2Col2, altoLetra));
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Cantidad producida", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                e.Graphics.DrawString(row["Cantidad"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Fecha de producción", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                if (DateTime.TryParse(row["Fecha Producción"].ToString(), out fecha))
                                    e.Graphics.DrawString(fecha.ToShortDateString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Fecha de vencimiento", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                if (DateTime.TryParse(row["Fecha Vencimiento"].ToString(), out fecha))
                                    e.Graphics.DrawString(fecha.ToShortDateString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);

                                PosicionY += altoLetra;
                                e.Graphics.DrawString("Observación", fuente8, Brocha, inicioCOlumna1Col2, PosicionY);
                                // Points the reader to the sub-product's own traceability report
                                // by its Código Ingreso.
                                e.Graphics.DrawString("Más información en informe n° " + row["Código Ingreso"].ToString(), fuente8, Brocha, inicioCOlumna2Col2, PosicionY);
                                e.Graphics.DrawLine(Pens.Black, rec.Left, PosicionY, rec.Right, PosicionY);
                                // Observation at row 10, plus 1 and then 2, puts the pen at row
                                // 13, one blank row below the 12-row card.
                                PosicionY += altoLetra;

                                PosicionY += altoLetra * 2;
                            }
                    }
                    // The cursor moves on even if no detail row matched, leaving that card's box
                    // empty.
                    contTrazabilidadInsumos++;
                    contador++;
                    // contador starts at 1 and rises after each card, so it passes 6 after the
                    // sixth: three pairs of cards per sheet. The sheet ends early only when
                    // records remain; otherwise the loop finishes, HasMorePages stays false and
                    // the run ends.
                    if (contador > 6 && contTrazabilidadInsumos < dataTrazabilidad.Rows.Count)
                    {
                        e.HasMorePages = true;
                        Pagina1 = false;
                        Pagina2 = true;
                        nro_hoja++;
                        break;
                    }
                }
            }

        }
        /// <summary>
        /// Wraps the RectangleF constructor; the result is used as a DrawString layout rectangle,
        /// which wraps text to its width and clips what falls outside it.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }
    }
}
