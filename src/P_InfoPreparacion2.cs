/*
 * Prints a production preparation report, either shown in a non-modal preview or sent to a printer
 * the user picks. A products table and a recipes table are given to Preliminar or Imprimir, and
 * both methods keep them in fields for the PrintPage handler. The handler fills one page per call
 * and uses nro_producto and nro_hoja to remember where it is, and BeginPrint resets them at the
 * start of each run. On each page, product rows are printed one at a time, or as two side-by-side
 * blocks when consecutive rows share a production line, until an ingredient budget is reached.
 * Each product's recipe rows are found by matching three code columns, and getDTProductos and
 * getDTReceta give the column layout both tables must follow.
 */
using System;
using System.Data;
using Util;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using Obj_Produccion;

namespace Produccion
{
    /// <summary>
    /// Imprimir un reporte para producir productos
    /// </summary>
    public class P_InfoPreparacion2
    {
        /// <summary>
        /// The document whose BeginPrint and PrintPage events drive the whole report, and which
        /// both Preliminar and Imprimir hand out.
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// The size is in hundredths of an inch, so 850 by 1100 is an 8.5 by 11 inch sheet, and
        /// Imprimir also uses its height of 1100 as a lower bound for the driver's paper.
        /// </summary>
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        /// <summary>
        /// Holds the chosen FromPage and ToPage, which PrintPage reads on every call to decide
        /// which pages are drawn and when to stop.
        /// </summary>
        private PageSettings pgSettings = new PageSettings();
        /// <summary>
        /// Vertical drawing cursor for the current page, moved down by multiples of altoLetra as
        /// rows are drawn.
        /// </summary>
        private float PosicionY;

        private Font fuente7 = new Font("Arial", 7);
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
        /// Factor multiplied by a font size to get a line height, used only to compute altoLetra.
        /// </summary>
        private readonly float altoArial = 1.509114f;
        /// <summary>
        /// Line height used for every row on the page, set at the start of each page from the
        /// 9-point font.
        /// </summary>
        private float altoLetra;
        private DataTable productos;
        private DataTable recetas;
        int cantidad_registros;
        /// <summary>
        /// Index of the next product row to print, kept across pages and reset to 0 by BeginPrint.
        /// </summary>
        int nro_producto;
        /// <summary>
        /// Number of the page being drawn, starting at 1 and compared with the FromPage/ToPage
        /// range.
        /// </summary>
        int nro_hoja;
        /// <summary>
        /// Layout units used on the current page: each printed pair counts its larger ingredient
        /// count plus 4 for its header.
        /// </summary>
        int cantIngredientesActual;
        /// <summary>
        /// True while a page before FromPage is being drawn into a hidden bitmap, so the nested
        /// call neither starts skipping again nor gets refused by the page-range check.
        /// </summary>
        bool saltandoHoja;

        /// <summary>
        /// Hooks both print events and sets a letter-size page with all four margins at zero, so
        /// the page offsets chosen in PrintPage control the layout.
        /// </summary>
        public P_InfoPreparacion2()
        {
            printDoc.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(this.printDoc_BeginPrint);
            papel.RawKind = 1;
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Runs before the first page of each print or preview run, so every run starts again at
        /// the first product and page 1.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_producto = 0;
            nro_hoja = 1;
        }

        /// <summary>
        /// Stores the tables and opens a preview that owns no modal loop, with the range set to
        /// every page; at most one page per product row is possible because each page prints at
        /// least one product. Errors are reported in a message box and not rethrown.
        /// </summary>
        public void Preliminar(DataTable productos, DataTable recetas, IWin32Window win)
        {
            this.productos = productos;
            this.recetas = recetas;
            cantidad_registros = productos.Rows.Count;

            try
            {
                this.pgSettings.PrinterSettings.FromPage = 1;
                this.pgSettings.PrinterSettings.ToPage = cantidad_registros;
                printDoc.DefaultPageSettings = this.pgSettings;
                PrintPreviewDialog preview = new PrintPreviewDialog();
                preview.ClientSize = new System.Drawing.Size(800, 600);
                preview.ShowIcon = false;
                preview.MainMenuStrip = null;
                preview.Document = printDoc;

                preview.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar",
                    "Error de impresión",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Stores the tables, then shows a print dialog limited to pages 1 through the number of
        /// product rows and prints only if the user confirms. Any exception, for example from
        /// parsing the first row's date for the document name, is rethrown wrapped with a Spanish
        /// message.
        /// </summary>
        public void Imprimir(DataTable productos, DataTable recetas)
        {
            this.productos = productos;
            this.recetas = recetas;
            cantidad_registros = productos.Rows.Count;

            try
            {
                PrintDialog printDlg = new PrintDialog();
                printDlg.UseEXDialog = true;
                printDlg.AllowPrintToFile = false;
                printDlg.AllowCurrentPage = false;
                printDlg.AllowSelection = false;
                printDlg.AllowSomePages = true;
                printDlg.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
                printDlg.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
                printDlg.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
                printDlg.PrinterSettings.FromPage = 1;
                printDlg.PrinterSettings.ToPage = cantidad_registros;
                printDlg.PrinterSettings.MinimumPage = 1;
                printDlg.PrinterSettings.MaximumPage = cantidad_registros;

                DialogResult result = printDlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // The selected range is copied into pgSettings because PrintPage reads
                    // FromPage and ToPage from there, not from the document.
                    this.pgSettings.PrinterSettings.FromPage = printDlg.PrinterSettings.FromPage;
                    this.pgSettings.PrinterSettings.ToPage = printDlg.PrinterSettings.ToPage;
                    this.pgSettings.PrinterSettings.PrinterName = printDlg.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = printDlg.PrinterSettings.DefaultPageSettings;
                    // If the driver's default paper is shorter than 1100 hundredths of an inch,
                    // the letter size is put back so the layout fits.
                    if(printDoc.DefaultPageSettings.PaperSize.Height < this.papel.Height)
                        printDoc.DefaultPageSettings.PaperSize = this.pgSettings.PaperSize;
                    printDoc.PrinterSettings = printDlg.PrinterSettings;
                    printDoc.DocumentName = "Informe de Preparación " + DateTime.Parse(productos.Rows[0]["Fecha Producción"].ToString()).ToShortDateString();

                    printDoc.Print();
                }
            }
            catch (Exception e2)
            {
                Exception e = new Exception("Ocurrió un problema al intentar imprimir", e2);
                throw e;
            }
        }

        //Evento que dibuja la página
        private void printDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            //Las hojas anteriores a la primera pedida se dibujan en una imagen que no se imprime, para pasar sus productos
            while (nro_hoja < this.pgSettings.PrinterSettings.FromPage && !saltandoHoja && productos.Rows.Count > nro_producto)
                using (Bitmap hoja = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(hoja))
                {
                    // The flag set here keeps the nested call from entering this skip loop again
                    // and lets it pass the range check below. Each nested call advances
                    // nro_producto and nro_hoja as a real page would, so that when FromPage is 3,
                    // pages 1 and 2 are drawn to the bitmap and this call then draws page 3.
                    saltandoHoja = true;
                    printDoc_PrintPage(sender, new PrintPageEventArgs(g, e.MarginBounds, e.PageBounds, e.PageSettings));
                    saltandoHoja = false;
                }

            // A page is only drawn when it is inside the requested range, or when it is being
            // skipped. A page past ToPage draws nothing and leaves HasMorePages false, which ends
            // the job.
            if ((saltandoHoja || nro_hoja >= this.pgSettings.PrinterSettings.FromPage) & nro_hoja <= this.pgSettings.PrinterSettings.ToPage)
            {
                S_PrinterBounds printerBounds = new S_PrinterBounds(e);
                int hardMarginLeft = printerBounds.HardMarginLeft;
                int hardMarginTop = printerBounds.HardMarginTop;
                int posDerecha = hardMarginLeft + 700;
                int posAbajo = e.MarginBounds.Bottom;

                // The printer's hard margin is subtracted so the content starts 62 units from the
                // left edge of the paper whatever the printer, and the right limit is 700 units
                // beyond that.
                hardMarginLeft = 62 - printerBounds.HardMarginLeft;
                posDerecha = hardMarginLeft + 700;
                // These two steps cancel out, so the top always ends at 30; for a hard margin of
                // 20, the value goes 10 and then back to 30.
                hardMarginTop = 30 - printerBounds.HardMarginTop;
                hardMarginTop += printerBounds.HardMarginTop;

                // With the 9-point font this gives 1.509114 × 9 + 2 ≈ 15.58 units per line.
                altoLetra = altoArial * fuente9.Size + 2;
                PosicionY = hardMarginTop;
                PosicionY += altoLetra;
             
                int posIngrediente1 = hardMarginLeft;
                int posCantidad1 = posIngrediente1 + 130;
                int posMedida1 = posCantidad1 + 90;

                cantIngredientesActual = 0;

                Brush brocha = Brushes.Black;
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;

                #region Título
                // The logo is fitted into a 100-unit box: for an image 400 wide and 200 tall,
                // scale starts at 0.5, but 400 × 0.5 is over 100, so it becomes 0.25 and the logo
                // is drawn at 100 by 50.
                float maxWidthImage = 100;
                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                Image image = Produccion.Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
                float scale = maxWidthImage / image.Height;
                if (image.Width * scale > maxWidthImage)
                    scale = maxWidthImage / image.Width;
                e.Graphics.DrawImage(image, hardMarginLeft, (int)PosicionY, image.Width * scale, image.Height * scale);
                
                PosicionY += altoLetra;
                Rectangle rectangle = new Rectangle(hardMarginLeft, (int)PosicionY, posDerecha - hardMarginLeft, (int)altoLetra * 2);
                // With centered alignment, the x given is the middle of the span from the left
                // margin to posDerecha, so the title is centered on the content width.
                e.Graphics.DrawString("Informe de Preparación", fuente18B, Brushes.Black, rectangle.Left + (rectangle.Right - rectangle.Left) / 2, PosicionY, stringFormat);
                
                PosicionY += altoLetra * 1.5f;
                PosicionY += altoLetra;
                #endregion

                #region Productos en impresión
                //Recorre los distintos productos  de la impresión
                 bool seguirImprimiendo = true;
                // The second block's left edge is posEquipo2 + posIngrediente1, which is always
                // 410, while each block is 140+50+40+55+50 = 335 wide. With a left offset of 62,
                // the first block ends at 397 and the second starts at 410.
                int posEquipo2 = 390 + 20 - hardMarginLeft;
                // Page budget in layout units; a pair of products counts its larger ingredient
                // count plus ampliador.
                int maximoIngredientes = 44;
                int ampliador = 4;//un encabezado de producto = 4 ingredientes
                bool dos_productos;

                // Each pass prints one product, or two side by side, and then decides from a
                // look-ahead whether the next group also fits on this page.
                while (seguirImprimiendo)
                {
                    seguirImprimiendo = false;//automáticamente ya no se imprimirá
                    dos_productos = false;
                    string linea = string.Empty;
                    string linea2 = string.Empty;
                    string linea_siguiente = string.Empty;

                    // Two consecutive rows are paired only when their "Linea Producción" values
                    // are equal; the last row is never paired.
                    linea = productos.Rows[nro_producto]["Linea Producción"].ToString();
                    //Verifica si son dos productos por página
                    if(productos.Rows.Count > nro_producto+1)
                    {
                        linea2 = productos.Rows[nro_producto + 1]["Linea Producción"].ToString();
                        if(linea ==linea2)
                        dos_productos = true;
                    }
                    
                    PosicionY += altoLetra;
                    int posIngrediente2 = hardMarginLeft;
                    int posCantidad2a = posIngrediente2 + 140;
                    int posUnidad2 = posCantidad2a + 50;
                    int posTotal2 = posUnidad2 + 40;
                    int posInterno2 = posTotal2 + 55;
                    int posFin2 = posInterno2 + 50;

                    int num_ing = 0;
                    int num_ing2 = 0;
                    decimal bolsas = 0;
                    decimal bolsas2 = 0;

                    // A recipe row belongs to a product when the product, equipment and format
                    // codes all match. num_ing sizes the ingredient box, and bolsas takes "Total
                    // Equipo" from the last matching row whose equipment type is Jet or Horno,
                    // staying 0 if there is none.
                    foreach (DataRow row in recetas.Rows)
                        if (row["Código Producto"].ToString() == productos.Rows[nro_producto]["Código Producto"].ToString() &
                            row["Código Equipo"].ToString() == productos.Rows[nro_producto]["Código Equipo"].ToString() &
                            row["Código Formato"].ToString() == productos.Rows[nro_producto]["Código Formato"].ToString())
                    {
                        num_ing++;
                        if (row["Tipo Equipo"].ToString() == Listados.TipoEquipos.Jet.ToString() |
                            row["Tipo Equipo"].ToString() == Listados.TipoEquipos.Horno.ToString())
                            bolsas = decimal.Parse(row["Total Equipo"].ToString());
                    }

                    if (dos_productos)
                        foreach (DataRow row in recetas.Rows)
                            if (row["Código Producto"].ToString() == productos.Rows[nro_producto + 1]["Código Producto"].ToString() &
                                row["Código Equipo"].ToString() == productos.Rows[nro_producto + 1]["Código Equipo"].ToString() &
                                row["Código Formato"].ToString() == productos.Rows[nro_producto + 1]["Código Formato"].ToString())
                        {
                            num_ing2++;
                            if (row["Tipo Equipo"].ToString() == Listados.TipoEquipos.Jet.ToString() |
                            row["Tipo Equipo"].ToString() == Listados.TipoEquipos.Horno.ToString())
                                bolsas2 = decimal.Parse(row["Total Equipo"].ToString());
                        }
                    

                    //Dibuja el recuadro del producto, 4 lineas de encabezado y un alto de recetas más indefinido
                    Rectangle rectanguloGrande = new Rectangle(hardMarginLeft, (int)PosicionY, posFin2 - posIngrediente2, (int)(altoLetra * 4));
                    // The header box is 4 lines tall: product name, equipment and date, then
                    // quantity data, plus one spare line.
                    e.Graphics.DrawRectangle(Pens.Black, rectanguloGrande);

                    // Product names go through ToCapital before they are drawn; the second
                    // product's header is drawn at the same height, shifted right by posEquipo2.
                    e.Graphics.DrawString("Producto: " + new S_Convertir().ToCapital(productos.Rows[nro_producto]["Producto"].ToString()), fuente9B, brocha, posIngrediente1, PosicionY);
                    if (dos_productos)
                    {
                        Rectangle rectanguloGrande2 = new Rectangle(posEquipo2 + posIngrediente1, (int)PosicionY, posFin2 - posIngrediente2, (int)(altoLetra * 4));
                        e.Graphics.DrawRectangle(Pens.Black, rectanguloGrande2);

                        e.Graphics.DrawString("Producto: " + new S_Convertir().ToCapital(productos.Rows[nro_producto + 1]["Producto"].ToString()), fuente9B, brocha, posEquipo2 + posIngrediente1, PosicionY);
                    }
                    PosicionY += altoLetra;
                    e.Graphics.DrawString("Equipo: " + productos.Rows[nro_producto]["Equipo"].ToString(), fuente8, brocha, posIngrediente1, PosicionY);
                    e.Graphics.DrawString("Fecha de Producción: " +
                        DateTime.Parse(productos.Rows[nro_producto]["Fecha Producción"].ToString())
                        .ToShortDateString(), fuente8, brocha, posCantidad1, PosicionY);
                    
                    if (dos_productos)
                    {
                        e.Graphics.DrawString("Equipo: " + productos.Rows[nro_producto + 1]["Equipo"].ToString(), fuente8, brocha, posEquipo2 + posIngrediente1, PosicionY);
                        e.Graphics.DrawString("Fecha de Producción: " +
                            DateTime.Parse(productos.Rows[nro_producto + 1]["Fecha Producción"].ToString())
                            .ToShortDateString(), fuente8, brocha, posEquipo2 + posCantidad1, PosicionY);
                    }

                    PosicionY += altoLetra;
                    // TurboJet and Horno products show their format and bag count; every other
                    // type shows kilos, batches and kilos per batch.
                    if (productos.Rows[nro_producto]["Tipo Equipo"].ToString() == "TurboJet" |
                        productos.Rows[nro_producto]["Tipo Equipo"].ToString() == "Horno")
                    {
                        e.Graphics.DrawString("Formato: " +
                            productos.Rows[nro_producto]["Tamaño"].ToString() + " " +
                            productos.Rows[nro_producto]["Medida"].ToString(), fuente8, brocha, posIngrediente1, PosicionY);

                        e.Graphics.DrawString("Cantidad de Bolsas: " +
                            decimal.Round(bolsas, 0).ToString()
                            , fuente8, brocha, posCantidad1, PosicionY);
                    }
                    else
                    {
                        e.Graphics.DrawString("Total Kilos: " +
                            decimal.Round(decimal.Parse(productos.Rows[nro_producto]["Kilos a producir"].ToString()), 0).ToString(),
                            fuente8, brocha, posIngrediente1, PosicionY);
                        e.Graphics.DrawString("Batchs: " +
                            decimal.Round(decimal.Parse(productos.Rows[nro_producto]["Total Batchs"].ToString()), 0).ToString(),
                            fuente8B, brocha, posCantidad1, PosicionY);
                        // Kilos per batch is kilos divided by batches, rounded to one decimal: 500
                        // kilos and 4 batches show "125.0 Kg.". A zero batch count makes the
                        // division throw.
                        e.Graphics.DrawString("Kg x Batch: " +
                            decimal.Round(decimal.Parse(productos.Rows[nro_producto]["Kilos a producir"].ToString()) / decimal.Parse(productos.Rows[nro_producto]["Total Batchs"].ToString()), 1).ToString() + " Kg.",
                            fuente8, brocha, posMedida1, PosicionY);
                    } 
                    
                    if(dos_productos)
                    if (productos.Rows[nro_producto+1]["Tipo Equipo"].ToString() == "TurboJet" |
                        productos.Rows[nro_producto+1]["Tipo Equipo"].ToString() == "Horno")
                    {
                        e.Graphics.DrawString("Formato: " +
                            productos.Rows[nro_producto+1]["Tamaño"].ToString() + " " +
                            productos.Rows[nro_producto+1]["Medida"].ToString(), fuente8, brocha, posEquipo2 + posIngrediente1, PosicionY);

                        e.Graphics.DrawString("Cantidad de Bolsas: " +
                            decimal.Round(bolsas2, 0).ToString()
                            , fuente8, brocha, posEquipo2 + posCantidad1, PosicionY);
                    }
                    else
                    {
                        e.Graphics.DrawString("Total Kilos: " +
                            decimal.Round(decimal.Parse(productos.Rows[nro_producto+1]["Kilos a producir"].ToString()), 0).ToString(),
                            fuente8, brocha, posEquipo2 + posIngrediente1, PosicionY);
                        e.Graphics.DrawString("Batchs: " +
                            decimal.Round(decimal.Parse(productos.Rows[nro_producto+1]["Total Batchs"].ToString()), 0).ToString(),
                            fuente8B, brocha, posEquipo2 + posCantidad1, PosicionY);
                        e.Graphics.DrawString("Kg x Batch: " +
                            decimal.Round(decimal.Parse(productos.Rows[nro_producto+1]["Kilos a producir"].ToString()) / decimal.Parse(productos.Rows[nro_producto+1]["Total Batchs"].ToString()), 1).ToString() + " Kg.",
                            fuente8, brocha, posEquipo2 + posMedida1, PosicionY);
                    }
                    PosicionY += altoLetra;

                    //Si no es Jet u + horna > saca cuantas unidades de medida x Batch -> El tipo de cálculo no afecta la impresión, pero da el dato en unidades
                    if (!(productos.Rows[nro_producto]["Tipo Equipo"].ToString() == "TurboJet" |
                        productos.Rows[nro_producto]["Tipo Equipo"].ToString() == "Horno"))
                    {
                        decimal unidades =
                        decimal.Round(
                        decimal.Parse(productos.Rows[nro_producto]["Kilos a producir"].ToString()) / decimal.Parse(productos.Rows[nro_producto]["Total Batchs"].ToString())
                        / BD_UnidadMedida.convertirUnidadMedida(productos.Rows[nro_producto]["Tamaño"].ToString(),
                        productos.Rows[nro_producto]["Medida"].ToString(), "Kg"), 0);
                    }

                    if (dos_productos)
                    if (!(productos.Rows[nro_producto+1]["Tipo Equipo"].ToString() == "TurboJet" |
                        productos.Rows[nro_producto+1]["Tipo Equipo"].ToString() == "Horno"))
                    {
                        decimal unidades =
                        decimal.Round(
                        decimal.Parse(productos.Rows[nro_producto+1]["Kilos a producir"].ToString()) / decimal.Parse(productos.Rows[nro_producto+1]["Total Batchs"].ToString())
                        / BD_UnidadMedida.convertirUnidadMedida(productos.Rows[nro_producto+1]["Tamaño"].ToString(),
                        productos.Rows[nro_producto+1]["Medida"].ToString(), "Kg"), 0);
                    }

                    PosicionY += altoLetra;

                    // The ingredient box is two lines taller than the ingredient count, to fit the
                    // two-line column titles drawn below.
                    Rectangle rectangle4e = new Rectangle(hardMarginLeft, (int)PosicionY, posFin2 - posIngrediente2, (int)(altoLetra * (num_ing + 2)));
                    e.Graphics.DrawRectangle(Pens.Black, rectangle4e);

                    Rectangle rectangle5e = new Rectangle();

                    if (dos_productos)
                    {
                        rectangle5e = new Rectangle(posEquipo2 + posIngrediente1, (int)PosicionY, posFin2 - posIngrediente2, (int)(altoLetra * (num_ing2 + 2)));
                        e.Graphics.DrawRectangle(Pens.Black, rectangle5e);
                    }

                    // PosicionY already equals this top edge, so the column titles start exactly
                    // at the box's upper border.
                    PosicionY = rectangle4e.Top;

                    e.Graphics.DrawString("Insumo", fuente8B, brocha, posIngrediente2, PosicionY);
                    e.Graphics.DrawString("Cantidad\nx batch", fuente8B, brocha, posCantidad2a, PosicionY);
                    e.Graphics.DrawString("Unidad", fuente8B, brocha, posUnidad2, PosicionY);
                   
                    // The Total column title shows the batch count for batch products, or the bag
                    // count computed earlier for TurboJet and Horno.
                    if(!(productos.Rows[nro_producto]["Tipo Equipo"].ToString() == "TurboJet" | productos.Rows[nro_producto]["Tipo Equipo"].ToString()=="Horno"))
                    e.Graphics.DrawString("Total " +
                        decimal.Round(decimal.Parse(productos.Rows[nro_producto]["Total Batchs"].ToString()), 0).ToString() +
                        "\nbatchs",
                        fuente8B, brocha, posTotal2, PosicionY);
                    else
                    e.Graphics.DrawString("Total " +
                        decimal.Round(bolsas, 0).ToString() + "\nbolsas",
                        fuente8B, brocha, posTotal2, PosicionY);
                    e.Graphics.DrawString("Código\nInterno", fuente8B, brocha, posInterno2, PosicionY);

                    if (dos_productos)
                    {
                        e.Graphics.DrawString("Insumo", fuente8B, brocha, posEquipo2 + posIngrediente2, PosicionY);
                        e.Graphics.DrawString("Cantidad\nx batch", fuente8B, brocha, posEquipo2 + posCantidad2a, PosicionY);
                        e.Graphics.DrawString("Unidad", fuente8B, brocha, posEquipo2 + posUnidad2, PosicionY);
                       
                        if (!(productos.Rows[nro_producto+1]["Tipo Equipo"].ToString() == "TurboJet" | productos.Rows[nro_producto+1]["Tipo Equipo"].ToString() == "Horno"))
                        e.Graphics.DrawString("Total " +
                            decimal.Round(decimal.Parse(productos.Rows[nro_producto+1]["Total Batchs"].ToString()), 0).ToString() + "\nbatchs",
                            fuente8B, brocha, posEquipo2 + posTotal2, PosicionY);
                        else
                        e.Graphics.DrawString("Total " +
                            decimal.Round(bolsas2, 0).ToString() + "\nbolsas",
                            fuente8B, brocha, posEquipo2 + posTotal2, PosicionY);
                        e.Graphics.DrawString("Código\nInterno", fuente8B, brocha, posEquipo2 + posInterno2, PosicionY);
                    }

                    // The titles use two lines ("Cantidad\nx batch"), so the rule under them and
                    // the first ingredient row start two lines lower.
                    PosicionY += altoLetra * 2;
                    //Dibuja las líneas de los encabezados
                    e.Graphics.DrawLine(Pens.Black, rectangle4e.Left, PosicionY, rectangle4e.Right, PosicionY);
                    // Vertical lines run the full height of the box and separate the five columns;
                    // the first of them falls on the box's left edge.
                    e.Graphics.DrawLine(Pens.Black, posIngrediente2, rectangle4e.Top, posIngrediente2, rectangle4e.Bottom);
                    e.Graphics.DrawLine(Pens.Black, posCantidad2a, rectangle4e.Top, posCantidad2a, rectangle4e.Bottom);
                    e.Graphics.DrawLine(Pens.Black, posUnidad2, rectangle4e.Top, posUnidad2, rectangle4e.Bottom);
                    e.Graphics.DrawLine(Pens.Black, posTotal2, rectangle4e.Top, posTotal2, rectangle4e.Bottom);
                    e.Graphics.DrawLine(Pens.Black, posInterno2, rectangle4e.Top, posInterno2, rectangle4e.Bottom);


                    if (dos_productos)
                    {
                        e.Graphics.DrawLine(Pens.Black, rectangle5e.Left, PosicionY, rectangle5e.Right, PosicionY);
                        e.Graphics.DrawLine(Pens.Black, posEquipo2 + posIngrediente2, rectangle5e.Top, posEquipo2 + posIngrediente2, rectangle5e.Bottom);
                        e.Graphics.DrawLine(Pens.Black, posEquipo2 + posCantidad2a, rectangle5e.Top, posEquipo2 + posCantidad2a, rectangle5e.Bottom);
                        e.Graphics.DrawLine(Pens.Black, posEquipo2 + posUnidad2, rectangle5e.Top, posEquipo2 + posUnidad2, rectangle5e.Bottom);
                        e.Graphics.DrawLine(Pens.Black, posEquipo2 + posTotal2, rectangle5e.Top, posEquipo2 + posTotal2, rectangle5e.Bottom);
                        e.Graphics.DrawLine(Pens.Black, posEquipo2 + posInterno2, rectangle5e.Top, posEquipo2 + posInterno2, rectangle5e.Bottom);
                    }

                    // Start of the ingredient rows, kept so the second product's rows can begin at
                    // the same height.
                    float posA1 = PosicionY;

                    // Ingredient rows are printed in the order they appear in the recipes table,
                    // filtered by the same three codes used for counting.
                    foreach (DataRow row in recetas.Rows)
                        {
                            if (row["Código Producto"].ToString() == productos.Rows[nro_producto]["Código Producto"].ToString()  &
                            row["Código Equipo"].ToString() == productos.Rows[nro_producto]["Código Equipo"].ToString() &
                            row["Código Formato"].ToString() == productos.Rows[nro_producto]["Código Formato"].ToString())
                        {
                            // The ingredient name uses the 7-point font and is drawn inside a
                            // rectangle the width of its column and one line tall, so long names
                            // are cut off instead of running into the quantity column.
                            e.Graphics.DrawString(row["Insumo"].ToString(), fuente7, brocha, getRectangleF(posIngrediente2, PosicionY, posCantidad2a - posIngrediente2, altoLetra));
                            e.Graphics.DrawString(row["Medida"].ToString(), fuente8, brocha, posUnidad2, PosicionY);

                            //cambio todos los valores de cantidad y total
                            if (row["Código Formato"].ToString() == productos.Rows[nro_producto]["Código Formato"].ToString() &
                            (productos.Rows[nro_producto]["Tipo Equipo"].ToString() == "TurboJet" | productos.Rows[nro_producto]["Tipo Equipo"].ToString() == "Horno"))
                            {
                                //Muestro gramos, no kilos
                                e.Graphics.DrawString(decimal.Round(decimal.Parse(row["Cantidad Insumo"].ToString()),0).ToString(), fuente8, brocha, posCantidad2a, PosicionY);
                                // Gram and cubic-centimetre quantities are totalled in kilos and
                                // litres; any other unit is labelled "Un", though it is still
                                // divided by 1000.
                                string medida_corta = "Un";
                                if (row["Medida"].ToString().Equals("Gr")) medida_corta = "Kg";
                                else if (row["Medida"].ToString().Equals("Cc")) medida_corta = "Lt";
                                // The total is bags times the per-bag quantity rounded to a whole
                                // number, divided by 1000; with 120 bags and 12.4 Gr per bag, this
                                // gives 120 × 12 / 1000 = 1.44 Kg.
                                decimal total = bolsas * decimal.Round(decimal.Parse(row["Cantidad Insumo"].ToString()), 0, MidpointRounding.AwayFromZero) / 1000;
                                //cambio Gr a Kl enseguida
                                e.Graphics.DrawString(decimal.Round(total, 2, MidpointRounding.AwayFromZero).ToString() + " " + medida_corta, fuente8, brocha, posTotal2, PosicionY);
                            }
                            else
                            {
                                // For batch products, the quantity and total are printed as
                                // stored, with no rounding or unit change.
                                e.Graphics.DrawString(row["Cantidad Insumo"].ToString(), fuente9, brocha, posCantidad2a, PosicionY);
                                e.Graphics.DrawString(row["Total Equipo"].ToString(), fuente9, brocha, posTotal2, PosicionY);
                            }
                            // Each row's separator is drawn at its top edge before the cursor
                            // moves down one line.
                            e.Graphics.DrawLine(Pens.Black, rectangle4e.Left, PosicionY, rectangle4e.Right, PosicionY);
                            PosicionY += altoLetra;
                             
                        }
                        }
                        // Where the first product's rows ended, compared below with the second
                        // product's end.
                        float posA2 = PosicionY;
                    
                    //Recorre el producto 2 si es necesario
                    if (dos_productos)
                    {
                        // The second product's rows start at the same height as the first
                        // product's rows, next to them.
                        PosicionY = posA1;
                        foreach (DataRow row in recetas.Rows)
                        {
                            if (row["Código Producto"].ToString() == productos.Rows[nro_producto+1]["Código Producto"].ToString() &
                            row["Código Equipo"].ToString() == productos.Rows[nro_producto+1]["Código Equipo"].ToString() &
                            row["Código Formato"].ToString() == productos.Rows[nro_producto+1]["Código Formato"].ToString())
                            {
                                e.Graphics.DrawString(row["Insumo"].ToString(), fuente7, brocha, getRectangleF(posEquipo2 + posIngrediente2, PosicionY, posCantidad2a - posIngrediente2, altoLetra));
                                e.Graphics.DrawString(row["Medida"].ToString(), fuente8, brocha, posEquipo2 + posUnidad2, PosicionY);

                                //cambio todos los valores de cantidad y total
                                if (row["Código Formato"].ToString() == productos.Rows[nro_producto+1]["Código Formato"].ToString() &
                                (productos.Rows[nro_producto+1]["Tipo Equipo"].ToString() == "TurboJet" | productos.Rows[nro_producto+1]["Tipo Equipo"].ToString() == "Horno"))
                                {
                                    //Muestro gramos, no kilos
                                    e.Graphics.DrawString(decimal.Round(decimal.Parse(row["Cantidad Insumo"].ToString()), 0).ToString(), fuente8, brocha, posEquipo2 + posCantidad2a, PosicionY);
                                    string medida_corta = "Un";
                                    if (row["Medida"].ToString().Equals("Gr")) medida_corta = "Kg";
                                    else if (row["Medida"].ToString().Equals("Cc")) medida_corta = "Lt";
                                    decimal total = bolsas2 * decimal.Round(decimal.Parse(row["Cantidad Insumo"].ToString()), 0, MidpointRounding.AwayFromZero) / 1000;
                                    //cambio Gr a Kl enseguida
                                    e.Graphics.DrawString(decimal.Round(total, 2, MidpointRounding.AwayFromZero).ToString() + " " + medida_corta, fuente8, brocha, posEquipo2 + posTotal2, PosicionY);
                                }
                                else
                                {
                                    e.Graphics.DrawString(row["Cantidad Insumo"].ToString(), fuente9, brocha, posEquipo2 + posCantidad2a, PosicionY);
                                    e.Graphics.DrawString(row["Total Equipo"].ToString(), fuente9, brocha, posEquipo2 + posTotal2, PosicionY);
                                }
                                e.Graphics.DrawLine(Pens.Black, rectangle5e.Left, PosicionY, rectangle5e.Right, PosicionY);
                                PosicionY += altoLetra;
                            }


                        }
                        float posA3 =PosicionY;

                        // The cursor continues below whichever column of rows is longer.
                        if (posA2 > posA3)
                            PosicionY = posA2;


                    }
                   

                    // Skips past both rows when a pair was printed, so the next pass or page
                    // starts at the following unprinted product.
                    nro_producto++;
                    if (dos_productos)
                        nro_producto++;

                    int cantIngredientesFuturo = 0;

                    // The page load grows by the larger of the two ingredient counts plus 4 for
                    // the header.
                    if (num_ing > num_ing2)
                        cantIngredientesActual += num_ing + ampliador;
                    else cantIngredientesActual += num_ing2 + ampliador;

                    num_ing = 0;
                    num_ing2 = 0;

                    // Look-ahead: count ingredients for the next row and, if there is one, the row
                    // after it, and read the next production line. The second count is taken
                    // whether or not those two rows would pair.
                    if (productos.Rows.Count >= nro_producto + 1)
                    {
                        foreach (DataRow row in recetas.Rows)
                            if (row["Código Producto"].ToString().Equals(productos.Rows[nro_producto]["Código Producto"].ToString())
                                && row["Código Equipo"].ToString().Equals(productos.Rows[nro_producto]["Código Equipo"].ToString())
                                && row["Código Formato"].ToString() == productos.Rows[nro_producto]["Código Formato"].ToString())
                                num_ing++;
                        linea_siguiente = productos.Rows[nro_producto]["Linea Producción"].ToString();
                    }

                    // This is true only when at least two rows remain after nro_producto, so index
                    // nro_producto + 1 exists.
                    if (productos.Rows.Count >= nro_producto + 2)
                        foreach (DataRow row in recetas.Rows)
                            if (row["Código Producto"].ToString() == productos.Rows[nro_producto + 1]["Código Producto"].ToString() &
                                row["Código Equipo"].ToString() == productos.Rows[nro_producto + 1]["Código Equipo"].ToString()
                               & row["Código Formato"].ToString() == productos.Rows[nro_producto + 1]["Código Formato"].ToString()
                               )
                                num_ing2++;

                    // The look-ahead cost is the larger of the two counts plus 4; for example, 14
                    // units used plus 16 expected is 30, which fits within 44.
                    if (num_ing > num_ing2)
                        cantIngredientesFuturo = num_ing + ampliador;
                    else cantIngredientesFuturo = num_ing2 + ampliador;

                    // Printing continues on this page only if the budget holds, a row remains and
                    // it belongs to the same production line; a change of line always starts a new
                    // page.
                    if (cantIngredientesActual + cantIngredientesFuturo <= maximoIngredientes &
                        productos.Rows.Count >= nro_producto + 1
                        & linea == linea_siguiente)
                    {
                        seguirImprimiendo = true;
                        PosicionY += altoLetra;
                    }
                }
                #endregion
               
                // The footer shows the moment of printing, not the production date.
                PosicionY += altoLetra * 2;
                e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente8, brocha, posIngrediente1, PosicionY);

                //fin de la página
                if (productos.Rows.Count >= nro_producto + 1)
                {
                    // More pages are requested only while rows remain and the next page number is
                    // within ToPage; otherwise HasMorePages stays false and the job ends.
                    nro_hoja++;
                    if (nro_hoja <= this.pgSettings.PrinterSettings.ToPage)
                    e.HasMorePages = true;
                }
                else e.HasMorePages = false;
            }
        }

        /// <summary>
        /// Builds the clipping rectangle used for ingredient names.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
        }

        /// <summary>
        /// Empty products table with the column names PrintPage reads. Columns added by name hold
        /// strings, so dates and numbers are parsed while printing.
        /// </summary>
        internal DataTable getDTProductos()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Código Equipo");
            dt.Columns.Add("Código Producto");
            dt.Columns.Add("Código Formato");
            dt.Columns.Add("Fecha Producción");
            dt.Columns.Add("Equipo");
            dt.Columns.Add("Tipo Equipo");
            dt.Columns.Add("Producto");
            dt.Columns.Add("Tamaño");
            dt.Columns.Add("Medida");
            dt.Columns.Add("Kilos a producir");
            dt.Columns.Add("Total Batchs");
            dt.Columns.Add("Linea Producción");
            return dt;
        }

        /// <summary>
        /// Empty recipes table; each of its rows is tied to a product by "Código Producto", "Código
        /// Equipo" and "Código Formato", and its "Tipo Equipo" and "Total Equipo" give the bag
        /// count.
        /// </summary>
        internal DataTable getDTReceta()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Código Equipo");
            dt.Columns.Add("Código Producto");
            dt.Columns.Add("Código Formato");
            dt.Columns.Add("Insumo");
            dt.Columns.Add("Cantidad Insumo");
            dt.Columns.Add("Medida");
            dt.Columns.Add("Total Equipo");
            dt.Columns.Add("Tipo Equipo");
            return dt;
        }
    }
}
