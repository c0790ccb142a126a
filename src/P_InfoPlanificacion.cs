/*
 * Prints or previews a weekly production-planning report from a DataTable, laid out as a
 * Monday-to-Saturday grid on landscape letter paper with up to 17 table rows per page. Preliminar
 * and Imprimir both store the table, the equipment text and the column filter in fields, set the
 * page range from TotalHojas, and pass the shared PrintDocument to a preview or print dialog. The
 * PrintDocument then raises BeginPrint, which resets the page counter, and then PrintPage once per
 * page. Each PrintPage call draws the header, the grid and the rows for page nro_hoja, then
 * advances nro_hoja and decides whether another page follows. PrintPage reads the page range from
 * pgSettings, so both entry points must fill it before printing starts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing.Printing;
using Util;

namespace Produccion
{
  public class P_InfoPlanificacion
  {
    /// <summary>
    /// One document serves both preview and print; its handlers are wired once in the constructor,
    /// so every run shares the field state below.
    /// </summary>
    PrintDocument printDoc = new PrintDocument();
    /// <summary>
    /// Letter size in hundredths of an inch (850 x 1100, that is 8.5 x 11 in); Imprimir also uses
    /// its height as the minimum acceptable paper height.
    /// </summary>
    System.Drawing.Printing.PaperSize papel;
    /// <summary>
    /// Holds the page layout and, through its PrinterSettings, the FromPage/ToPage range that
    /// printDoc_PrintPage checks on every page.
    /// </summary>
    System.Drawing.Printing.PageSettings pgSettings = new System.Drawing.Printing.PageSettings();
    Font fuente6 = new Font("Arial", 6);
    Font fuente7 = new Font("Arial", 7);
    Font fuente8 = new Font("Arial", 8);
    Font fuente8B = new Font("Arial", 8, FontStyle.Bold);
    Font fuente9 = new Font("Arial", 9);
    Font fuente9B = new Font("Arial", 9, FontStyle.Bold);
    Font fuente10 = new Font("Arial", 10);
    Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
    Font fuente12 = new Font("Arial", 12);
    Font fuente12B = new Font("Arial", 12, FontStyle.Bold);
    Font fuente14B = new Font("Arial", 14, FontStyle.Bold);
    Font fuente18B = new Font("Arial", 18, FontStyle.Bold);
    /// <summary>
    /// altoArial turns a font's point size into a line height in page units, e.g. 1.509114 x 10 + 4
    /// = about 19.09 for the 10-point row step. PosicionY is the vertical drawing cursor, reset at
    /// the top of each page; detalle is the table set by Preliminar or Imprimir.
    /// </summary>
    readonly float altoArial = 1.509114f; float PosicionY; float altoLetra; DataTable detalle;
    /// <summary>
    /// nro_hoja is the 1-based page being drawn; it persists between PrintPage calls and is reset
    /// to 1 by BeginPrint.
    /// </summary>
    int cantidad_registros = 0; int nro_hoja = 0; int maxProductosHoja; string filtroColumna; string equipos;

    public P_InfoPlanificacion()
    {
      printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
      printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
      maxProductosHoja = 17; // las filas que caben en una hoja carta horizontal
      papel = new PaperSize("Carta", 850, 1100);
      pgSettings.PaperSize = papel;
      // Landscape turns the 850 x 1100 sheet so drawing uses the 1100-wide side, which matches the
      // fixed 1020 right edge chosen in printDoc_PrintPage.
      pgSettings.Landscape = true;
      pgSettings.Margins.Top = 0;
      pgSettings.Margins.Left = 0;
      pgSettings.Margins.Right = 0;
      pgSettings.Margins.Bottom = 0;
    }
    void printDoc_BeginPrint(object sender, PrintEventArgs e)
    {
      // Reset so each preview render or print job counts from page 1; without it a second run
      // would continue from the last page of the previous one.
      nro_hoja = 1;
    }
    /// <summary>
    /// Ceiling of rows / maxProductosHoja with a floor of 1: 34 rows gives 34/17 = 2.0 and stops at
    /// 2, 35 rows gives 2.06 and climbs to 3, and an empty table still yields 1 page.
    /// </summary>
    int TotalHojas()
    {
      int cantidadHojas = 1;
      while (cantidadHojas < ((float)cantidad_registros / (float)maxProductosHoja))
        cantidadHojas++;
      return cantidadHojas;
    }
    /// <summary>
    /// Shows an on-screen preview owned by win. Any exception raised while configuring or showing
    /// the dialog is caught here and reported only through a message box.
    /// </summary>
    public void Preliminar(DataTable detalle, string equipos, string filtroColumna, IWin32Window win)
    {
      this.detalle = detalle;
      cantidad_registros = detalle.Rows.Count;
      this.equipos = equipos;
      this.filtroColumna = filtroColumna;
      try
      {
        printDoc.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
        printDoc.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
        printDoc.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
        // The range is reset to all pages because PrintPage reads FromPage/ToPage from pgSettings,
        // and an earlier Imprimir call may have narrowed it to the user's selection.
        pgSettings.PrinterSettings.FromPage = 1;
        pgSettings.PrinterSettings.ToPage = TotalHojas();
        pgSettings.PrinterSettings.MinimumPage = 1;
        pgSettings.PrinterSettings.MaximumPage = TotalHojas();
        printDoc.DefaultPageSettings = pgSettings;
        PrintPreviewDialog ppd = new PrintPreviewDialog();
        ppd.ClientSize = new Size(800, 600);
        ppd.ShowIcon = false;
        ppd.MainMenuStrip = null;
        ppd.Document = printDoc;
        ppd.ShowDialog(win);
      }
      catch
      {
        MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    /// <summary>
    /// Asks the user for a printer and page range, then prints directly. The document name reads
    /// detalle.Rows[0], so the table needs at least one row or an exception leaves this method.
    /// </summary>
    public void Imprimir(DataTable detalle, string equipos, string filtroColumna)
    {
      this.detalle = detalle;
      cantidad_registros = detalle.Rows.Count;
      this.equipos = equipos;
      this.filtroColumna = filtroColumna;
      PrintDialog pd = new PrintDialog();
      pd.UseEXDialog = true;
      pd.AllowPrintToFile = false;
      pd.AllowCurrentPage = false;
      pd.AllowSelection = false;
      // Only a page range may be chosen; current page and selection are disabled, and the minimum
      // and maximum pages limit the range to 1..TotalHojas.
      pd.AllowSomePages = true;
      pd.PrinterSettings.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
      pd.PrinterSettings.DefaultPageSettings.Landscape = pgSettings.Landscape;
      pd.PrinterSettings.DefaultPageSettings.Margins = pgSettings.Margins;
      pd.PrinterSettings.FromPage = 1;
      pd.PrinterSettings.ToPage = TotalHojas();
      pd.PrinterSettings.MinimumPage = 1;
      pd.PrinterSettings.MaximumPage = TotalHojas();
      if (pd.ShowDialog() == DialogResult.OK)
      {
        // The chosen range is copied into pgSettings because printDoc_PrintPage reads it there,
        // not from printDoc.
        pgSettings.PrinterSettings.FromPage = pd.PrinterSettings.FromPage;
        pgSettings.PrinterSettings.ToPage = pd.PrinterSettings.ToPage;
        pgSettings.PrinterSettings.PrinterName = pd.PrinterSettings.PrinterName;
        printDoc.DefaultPageSettings = pd.PrinterSettings.DefaultPageSettings;
        // If the selected printer's paper is shorter than 1100 hundredths of an inch, letter size
        // is forced back so the fixed layout coordinates still fit.
        if (printDoc.DefaultPageSettings.PaperSize.Height < papel.Height) printDoc.DefaultPageSettings.PaperSize = pgSettings.PaperSize;
        printDoc.PrinterSettings = pd.PrinterSettings;
        printDoc.DocumentName = "Informe de Planificación Semana " +
          Utilidades.getNumeroSemanaIso8601((DateTime)detalle.Rows[0]["Fecha Desde"]).ToString() + " v ";
        printDoc.Print();
      }
    }
    /// <summary>
    /// Draws one page: a header with logo, title, page number and equipment text, then the day grid
    /// with the rows for page nro_hoja starting at row (nro_hoja - 1) x 17, then a timestamp. Pages
    /// before FromPage are skipped by moving the counter forward, so with FromPage = 3 the first
    /// call draws page 3 from row 34 onward.
    /// </summary>
    private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
    {
      while (nro_hoja < pgSettings.PrinterSettings.FromPage) nro_hoja++;
      if (nro_hoja >= pgSettings.PrinterSettings.FromPage &&
        nro_hoja <= pgSettings.PrinterSettings.ToPage)
      {
        // The left and top offsets subtract the printer's hard margin, so with no margin the
        // content starts 81 units from the left edge and 31 from the top.
        int PosicionHMin = 80 - (int)e.PageSettings.PrintableArea.Left + 1;
        int PosicionVMin = 30 - (int)e.PageSettings.PrintableArea.Top + 1;
        int PosicionHMax = (int)e.PageSettings.PrintableArea.Right - (int)e.PageSettings.PrintableArea.Left - 4;
        int PosicionVMax = (int)e.PageSettings.PrintableArea.Bottom;
        // Replaces the right edge computed above with a fixed width: 1020 in landscape, 770 in
        // portrait.
        if (pgSettings.Landscape) PosicionHMax = 1020; else PosicionHMax = 770;
        altoLetra = (altoArial * fuente10.Size) + 4;
        // altoCelda is the extra height per data row: 1.509114 x 8 = about 12.07, so each row
        // moves down altoLetra + altoCelda, about 31.16 units.
        float altoCelda = (altoArial * fuente8.Size);
        PosicionY = PosicionVMin;
        PosicionY += altoLetra;
        Brush brocha = Brushes.Black;
        System.Drawing.StringFormat formato_texto = new System.Drawing.StringFormat();
        formato_texto.Alignment = StringAlignment.Center;
 
        float tamañoImagen = 100;
        e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
        e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic; e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        Image logo = Produccion.Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
        // Scales the logo to fit a 100 x 100 box and keeps its aspect ratio: first by height, then
        // by width if the result is still too wide. A 512 x 256 image gives 100/256, then 100/512,
        // and is drawn at 100 x 50.
        float Rimagen = tamañoImagen / logo.Height;
        if ((logo.Width * Rimagen) > tamañoImagen)
          Rimagen = tamañoImagen / logo.Width;
        e.Graphics.DrawImage(logo, PosicionHMin,
          (int)PosicionY,
          logo.Width * Rimagen, logo.Height * Rimagen);
        PosicionY += altoLetra;
        // recHeader is used only for its horizontal centre; the title is drawn centred on that x
        // with formato_texto.
        Rectangle recHeader = new Rectangle(PosicionHMin, (int)PosicionY, PosicionHMax - PosicionHMin, (int)altoLetra * 2);
        e.Graphics.DrawString("Informe de Planificación Semanal" + "\n"
          + "del " + ((DateTime)detalle.Rows[0]["Fecha Desde"]).ToShortDateString() + " al " + ((DateTime)detalle.Rows[0]["Fecha Hasta"]).ToShortDateString(),
          fuente18B, Brushes.Black, recHeader.Left + ((recHeader.Right - recHeader.Left) / 2), PosicionY, formato_texto);
        e.Graphics.DrawString("Página: " + nro_hoja.ToString(), fuente8, brocha, PosicionHMax - 100, PosicionY);
        PosicionY += altoLetra * 4;
        e.Graphics.DrawString("Equipos: " + equipos, fuente10, brocha, PosicionHMin, PosicionY);
        PosicionY += altoLetra * 2;
        // Column edges alternate a 40-unit quantity column and a 115-unit product column, and each
        // day spans one pair of 155 units. With PrintableArea.Left = 0, Monday runs 81-236,
        // Tuesday 236-391, Wednesday 391-546, Thursday 546-701, Friday 701-856, and Saturday 856
        // to the right edge at 1020.
        int colM1H1 = PosicionHMin;
        int colM1H2 = colM1H1 + 40;
        int colM1H3 = colM1H2 + 115;
        int colM2H1 = colM1H3 + 40;
        int colM2H2 = colM2H1 + 115;
        int colM2H3 = colM2H2 + 40;
        int colM3H1 = colM2H3 + 115;
        int colM3H2 = colM3H1 + 40;
        int colM3H3 = colM3H2 + 115;
        int colM4H1 = colM3H3 + 40;
        int colM4H2 = colM4H1 + 115;
        int colM4H3 = colM4H2 + 40;
        // This row count is used only for the table's height: the rows left from this page's
        // offset, capped at maxProductosHoja, sized as altoLetra x (rows + 3) plus (rows + 1) x
        // altoCelda.
        int detalle_restante = (cantidad_registros - 1) - ((nro_hoja - 1) * maxProductosHoja);
        if (detalle_restante > maxProductosHoja) detalle_restante = maxProductosHoja;
        Rectangle recTabla = new Rectangle(PosicionHMin, (int)PosicionY, PosicionHMax - PosicionHMin,
          (int)(altoLetra * (detalle_restante + 3) + ((detalle_restante + 1) * altoCelda)));
        e.Graphics.DrawRectangle(Pens.Black, recTabla);
        // Lines at day boundaries (colM1H3, colM2H2, colM3H1, colM3H3, colM4H2) run from the table
        // top. Lines inside a day start below the day-name band at Top + altoLetra, so each day
        // name sits over its two columns.
        e.Graphics.DrawLine(Pens.Black, colM1H1, recTabla.Top + altoLetra, colM1H1, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM1H2, recTabla.Top + altoLetra, colM1H2, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM1H3, recTabla.Top, colM1H3, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM2H1, recTabla.Top + altoLetra, colM2H1, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM2H2, recTabla.Top, colM2H2, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM2H3, recTabla.Top + altoLetra, colM2H3, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM3H1, recTabla.Top, colM3H1, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM3H2, recTabla.Top + altoLetra, colM3H2, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM3H3, recTabla.Top, colM3H3, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM4H1, recTabla.Top + altoLetra, colM4H1, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM4H2, recTabla.Top, colM4H2, recTabla.Bottom);
        e.Graphics.DrawLine(Pens.Black, colM4H3, recTabla.Top + altoLetra, colM4H3, recTabla.Bottom);
        PosicionY = recTabla.Top;
        // Each day name is centred across its pair of columns; Saturday's span ends at the table's
        // right edge.
        e.Graphics.DrawString("Lunes", fuente9B, brocha, getRectangleF(colM1H1, PosicionY, colM1H3 - colM1H1, altoLetra), formato_texto);
        e.Graphics.DrawString("Martes", fuente9B, brocha, getRectangleF(colM1H3, PosicionY, colM2H2 - colM1H3, altoLetra), formato_texto);
        e.Graphics.DrawString("Miércoles", fuente9B, brocha, getRectangleF(colM2H2, PosicionY, colM3H1 - colM2H2, altoLetra), formato_texto);
        e.Graphics.DrawString("Jueves", fuente9B, brocha, getRectangleF(colM3H1, PosicionY, colM3H3 - colM3H1, altoLetra), formato_texto);
        e.Graphics.DrawString("Viernes", fuente9B, brocha, getRectangleF(colM3H3, PosicionY, colM4H2 - colM3H3, altoLetra), formato_texto);
        e.Graphics.DrawString("Sabado", fuente9B, brocha, getRectangleF(colM4H2, PosicionY, recTabla.Right - colM4H2, altoLetra), formato_texto);
        PosicionY += altoLetra;
        e.Graphics.DrawLine(Pens.Black, recTabla.Left, PosicionY, recTabla.Right, PosicionY);
        // The filter text picks which quantity columns are shown; any value other than exactly
        // "Ver por batch" falls back to kilos.
        if (filtroColumna == "Ver por batch")
        {
          e.Graphics.DrawString("Batchs", fuente8B, brocha, colM1H1, PosicionY);
          e.Graphics.DrawString("Batchs", fuente8B, brocha, colM1H3, PosicionY);
          e.Graphics.DrawString("Batchs", fuente8B, brocha, colM2H2, PosicionY);
          e.Graphics.DrawString("Batchs", fuente8B, brocha, colM3H1, PosicionY);
          e.Graphics.DrawString("Batchs", fuente8B, brocha, colM3H3, PosicionY);
          e.Graphics.DrawString("Batchs", fuente8B, brocha, colM4H2, PosicionY);
        }
        else
        {
          e.Graphics.DrawString("Kilos", fuente8B, brocha, colM1H1, PosicionY);
          e.Graphics.DrawString("Kilos", fuente8B, brocha, colM1H3, PosicionY);
          e.Graphics.DrawString("Kilos", fuente8B, brocha, colM2H2, PosicionY);
          e.Graphics.DrawString("Kilos", fuente8B, brocha, colM3H1, PosicionY);
          e.Graphics.DrawString("Kilos", fuente8B, brocha, colM3H3, PosicionY);
          e.Graphics.DrawString("Kilos", fuente8B, brocha, colM4H2, PosicionY);
        }
        e.Graphics.DrawString("Producto", fuente8B, brocha, colM1H2, PosicionY);
        e.Graphics.DrawString("Producto", fuente8B, brocha, colM2H1, PosicionY);
        e.Graphics.DrawString("Producto", fuente8B, brocha, colM2H3, PosicionY);
        e.Graphics.DrawString("Producto", fuente8B, brocha, colM3H2, PosicionY);
        e.Graphics.DrawString("Producto", fuente8B, brocha, colM4H1, PosicionY);
        e.Graphics.DrawString("Producto", fuente8B, brocha, colM4H3, PosicionY);
        PosicionY += altoLetra;
        // Draws at most maxProductosHoja rows and stops early at the end of the table; with 35
        // rows, page 3 draws only row index 34.
        for (int pruebaCol = 0; pruebaCol < maxProductosHoja & ((nro_hoja - 1) * maxProductosHoja) + pruebaCol < cantidad_registros; pruebaCol++)
        {
          e.Graphics.DrawLine(Pens.Black, recTabla.Left, PosicionY, recTabla.Right, PosicionY);
          if (filtroColumna == "Ver por batch")
          {
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Batchs Lunes"].ToString(), fuente7,
              brocha, colM1H1, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Batchs Martes"].ToString(), fuente7,
              brocha, colM1H3, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Batchs Miercoles"].ToString(), fuente7,
              brocha, colM2H2, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Batchs Jueves"].ToString(), fuente7,
              brocha, colM3H1, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Batchs Viernes"].ToString(), fuente7,
              brocha, colM3H3, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Batchs Sabado"].ToString(), fuente7,
              brocha, colM4H2, PosicionY);
          }
          else
          {
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Kilos Lunes"].ToString(), fuente7,
              brocha, colM1H1, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Kilos Martes"].ToString(), fuente7,
              brocha, colM1H3, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Kilos Miercoles"].ToString(), fuente7,
              brocha, colM2H2, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Kilos Jueves"].ToString(), fuente7,
              brocha, colM3H1, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Kilos Viernes"].ToString(), fuente7,
              brocha, colM3H3, PosicionY);
            e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Kilos Sabado"].ToString(), fuente7,
              brocha, colM4H2, PosicionY);
          }
          // Product names use the 6-point font inside a box the width of the product column, so
          // long names wrap within the cell and don't run into the next day.
          e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Productos Lunes"].ToString(), fuente6,
            brocha, getRectangleF(colM1H2, PosicionY, colM1H3 - colM1H2, altoLetra));
          e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Productos Martes"].ToString(), fuente6,
            brocha, getRectangleF(colM2H1, PosicionY, colM2H2 - colM2H1, altoLetra));
          e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Productos Miercoles"].ToString(), fuente6,
            brocha, getRectangleF(colM2H3, PosicionY, colM3H1 - colM2H3, altoLetra));
          e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Productos Jueves"].ToString(), fuente6,
            brocha, getRectangleF(colM3H2, PosicionY, colM3H3 - colM3H2, altoLetra));
          e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Productos Viernes"].ToString(), fuente6,
            brocha, getRectangleF(colM4H1, PosicionY, colM4H2 - colM4H1, altoLetra));
          e.Graphics.DrawString(detalle.Rows[((nro_hoja - 1) * maxProductosHoja) + pruebaCol]["Productos Sabado"].ToString(), fuente6,
            brocha, getRectangleF(colM4H3, PosicionY, recTabla.Right - colM4H3, altoLetra));
          PosicionY += altoLetra + altoCelda;
        }
        PosicionY += altoLetra * 2;
        // Timestamp from the local clock at the moment the page is rendered, in the current
        // culture's default format.
        e.Graphics.DrawString("Fecha Informe: " + System.DateTime.Now.ToString(), fuente8, brocha, PosicionHMin, PosicionY);
        // After the table's last page, HasMorePages is false. Otherwise the counter advances, and
        // another page is requested only while it stays within ToPage, so a range of 2-3 in a
        // 5-page report stops after page 3.
        if (nro_hoja < TotalHojas())
        {
          nro_hoja++;
          if (nro_hoja <= pgSettings.PrinterSettings.ToPage)
            e.HasMorePages = true;
        }
        else
          e.HasMorePages = false;
      }
    }
    /// <summary>
    /// Wraps the RectangleF constructor; it gives DrawString a layout box for centring and
    /// wrapping.
    /// </summary>
    RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
    {
      return new RectangleF(PosicionH, PosicionV, Ancho, Alto);
    }
  }
}
