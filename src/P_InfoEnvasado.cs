/*
 * Prints a weekly packing report through System.Drawing printing. Imprimir sorts a copy of the
 * rows by estimated production date, product and format, and works out the page count at 50 rows
 * per page. After the user confirms the print dialog, it starts printing. BeginPrint resets the
 * page counter, and PrintPage draws one sheet per call, advancing nro_hoja until the last page.
 * The handlers rely on the table, the grouping flag and the counters that Imprimir sets before
 * Print.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    /// <summary>
    /// Informe de envasado semanal: los formatos a envasar por fecha estimada de producción, con sus puntos de consumo y fechas de despacho.
    /// </summary>
    public class P_InfoEnvasado
    {
        private PrintDocument printDoc = new PrintDocument();
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        private PageSettings pgSettings = new PageSettings();
        private Font fuente8 = new Font("Arial", 8);
        private Font fuente9 = new Font("Arial", 9);
        private Font fuente9B = new Font("Arial", 9, FontStyle.Bold);
        private Font fuente10 = new Font("Arial", 10);
        private Font fuente18B = new Font("Arial", 18, FontStyle.Bold);
        /// <summary>
        /// Converts font size to line height for Arial: the 10-point font gives 1.509114 × 10 + 2 ≈
        /// 17.09 units per row.
        /// </summary>
        private readonly float altoArial = 1.509114f;
        /// <summary>
        /// Rows per page. It sets both the page count and the slice of rows each page draws.
        /// </summary>
        private readonly int lineasPorHoja = 50;
        private DataTable envasado;
        private bool agrupado;
        private int nro_hoja, total_hojas;

        public P_InfoEnvasado()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            pgSettings.PaperSize = papel;
            pgSettings.Margins = new Margins(0, 0, 0, 0);
        }

        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Reset on every print job, so a second call to Imprimir starts again from page 1.
            nro_hoja = 1;
        }

        /// <summary>
        /// Imprime el informe en la impresora elegida en el diálogo de impresión.
        /// </summary>
        /// <param name="envasado">Filas del envasado con la columna Filtro (linea de producción elegida)</param>
        /// <param name="agrupado">true si las filas vienen totalizadas por formato y fecha de producción</param>
        public void Imprimir(DataTable envasado, bool agrupado)
        {
            // Empty or null input shows a message and prints nothing, so PrintPage never reads row
            // 0 of an empty table.
            if (envasado == null || envasado.Rows.Count == 0)
            {
                new Mensaje(TipoMensaje.INFORMACION, "No hay información para imprimir.", null, null);
                return;
            }
            envasado.DefaultView.Sort = "[Fecha Est Produccion], Producto, Formato";
            // ToTable copies the rows in sort order, so PrintPage can index them by position.
            // Setting Sort also changes the caller's DefaultView.
            this.envasado = envasado.DefaultView.ToTable();
            this.agrupado = agrupado;
            // Ceiling division: 101 rows give (101 + 49) / 50 = 3 pages.
            total_hojas = (envasado.Rows.Count + lineasPorHoja - 1) / lineasPorHoja;
            printDoc.DefaultPageSettings = pgSettings;
            printDoc.DocumentName = "Informe de Envasado";
            PrintDialog print = new PrintDialog();
            print.UseEXDialog = true;
            print.AllowPrintToFile = false;
            if (print.ShowDialog() != DialogResult.OK) return;
            printDoc.PrinterSettings = print.PrinterSettings;
            printDoc.Print();
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            float altoLetra = altoArial * fuente10.Size + 2;
            int izquierda = 40, derecha = e.PageBounds.Width - 40;
            float y = 40;
            StringFormat centro = new StringFormat() { Alignment = StringAlignment.Center };
            StringFormat derechaF = new StringFormat() { Alignment = StringAlignment.Far };

            e.Graphics.DrawString("Informe de Envasado" + (agrupado ? " (totalizado por formato)" : string.Empty), fuente18B, Brushes.Black, new RectangleF(izquierda, y, derecha - izquierda, altoLetra * 2), centro);
            y += altoLetra * 2;
            DateTime fecha;
            string semana = string.Empty;
            // The week heading and line come from the table's first row, so every page shows the
            // same week. An unparsable date leaves the week blank.
            if (DateTime.TryParse(envasado.Rows[0]["Fecha Est Produccion"].ToString(), out fecha))
                semana = "Semana " + Utilidades.getNumeroSemanaIso8601(fecha) + ": del " + Utilidades.getPrimerDiaSemana(fecha).ToShortDateString() + " al " + Utilidades.getUltimoDiaSemana(fecha).ToShortDateString();
            e.Graphics.DrawString("Linea: " + envasado.Rows[0]["Filtro"] + "     " + semana, fuente10, Brushes.Black, izquierda, y);
            e.Graphics.DrawString("Hoja " + nro_hoja + " de " + total_hojas, fuente9, Brushes.Black, new RectangleF(izquierda, y, derecha - izquierda, altoLetra), derechaF);
            y += altoLetra * 1.5f;

            // COLUMNAS: FECHA PRODUCCIÓN, PRODUCTO, FORMATO, CANTIDAD, PUNTOS DE CONSUMO, FECHA DESPACHO, ENVASADO
            int[] x = { izquierda, izquierda + 75, izquierda + 275, izquierda + 385, izquierda + 450, izquierda + 625, izquierda + 700, derecha };
            // x holds eight column edges for seven titles. Title c is drawn at x[c], and the last
            // edge is the right border.
            string[] titulos = { "Fecha Prod.", "Producto", "Formato", "Cantidad", "Punto Consumo", "Despacho", "Envasado" };
            e.Graphics.FillRectangle(Brushes.LightGray, izquierda, y, derecha - izquierda, altoLetra);
            for (int c = 0; c < titulos.Length; c++)
                e.Graphics.DrawString(titulos[c], fuente9B, Brushes.Black, x[c] + 2, y);
            y += altoLetra;

            // On later pages the previous date comes from the last row of the prior page, so a
            // date continuing across a page break is not printed again. On page 3 that is row 99.
            string fechaAnterior = nro_hoja > 1 ? fechaCorta(envasado.Rows[(nro_hoja - 1) * lineasPorHoja - 1]["Fecha Est Produccion"]) : string.Empty;
            float inicioTabla = y - altoLetra;
            // Draws rows (nro_hoja − 1) × 50 through nro_hoja × 50 − 1, stopping early on the last
            // page.
            for (int i = (nro_hoja - 1) * lineasPorHoja; i < envasado.Rows.Count && i < nro_hoja * lineasPorHoja; i++)
            {
                DataRow dr = envasado.Rows[i];
                string fechaProd = fechaCorta(dr["Fecha Est Produccion"]);
                // A new date draws a black line across the full width and prints the date in the
                // first column. A repeated date gets only a light line starting at the product
                // column.
                if (fechaProd != fechaAnterior)
                {
                    e.Graphics.DrawLine(Pens.Black, izquierda, y, derecha, y);
                    e.Graphics.DrawString(fechaProd, fuente9B, Brushes.Black, x[0] + 2, y + 1);
                    fechaAnterior = fechaProd;
                }
                else
                    e.Graphics.DrawLine(Pens.LightGray, x[1], y, derecha, y);
                string[] valores = { dr["Producto"].ToString(), dr["Formato"].ToString(), dr["Cantidad Pedida"].ToString(), dr["Punto Consumo"].ToString(), fechaCorta(dr["Fecha Despacho"]) };
                // Value c goes in column c + 1, between x[c + 1] and x[c + 2]. The quantity (c ==
                // 2) is right-aligned, and the consumption point (c == 3) uses the 8-point font.
                for (int c = 0; c < valores.Length; c++)
                    e.Graphics.DrawString(valores[c], c == 3 ? fuente8 : fuente9, Brushes.Black, new RectangleF(x[c + 1] + 2, y + 1, x[c + 2] - x[c + 1] - 4, altoLetra), c == 2 ? derechaF : StringFormat.GenericDefault);
                e.Graphics.DrawRectangle(Pens.Black, x[6] + 28, y + 3, 12, 12);
                y += altoLetra;
            }
            // The frame and vertical rules are drawn after the rows because their height depends
            // on how many rows this page held.
            e.Graphics.DrawRectangle(Pens.Black, izquierda, inicioTabla, derecha - izquierda, y - inicioTabla);
            for (int c = 1; c < x.Length - 1; c++)
                e.Graphics.DrawLine(Pens.Black, x[c], inicioTabla, x[c], y);
            e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente8, Brushes.Black, izquierda, e.PageBounds.Height - 40);

            // Advancing nro_hoja here is what makes the next PrintPage call draw the following
            // slice.
            if (nro_hoja < total_hojas)
            {
                nro_hoja++;
                e.HasMorePages = true;
            }
            else e.HasMorePages = false;
        }

        private string fechaCorta(object valor)
        {
            DateTime f;
            // An unparsable value comes back as its own text, so DBNull yields an empty string.
            return DateTime.TryParse(valor.ToString(), out f) ? f.ToShortDateString() : valor.ToString();
        }
    }
}
