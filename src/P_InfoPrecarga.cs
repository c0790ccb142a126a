/*
 * Prints loading sheets for orders. Imprimir splits each summary row's detail lines into sheets of
 * at most lineasPorHoja rows and records them in hojas, then starts the PrintDocument once the
 * user picks a printer. The print engine then calls BeginPrint, which resets the sheet counter,
 * and then PrintPage once per sheet. Each PrintPage call reads the hojas entry for nro_hoja and
 * draws the order header, its slice of lines as a table with a box to tick, and signature lines,
 * then advances the counter. The detail table is kept in a field so PrintPage can find each
 * order's lines again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    /// <summary>
    /// Hoja de precarga: una hoja por pedido a despachar con los productos a cargar.
    /// </summary>
    public class P_InfoPrecarga
    {
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Letter paper, 850 by 1100 hundredths of an inch; the constructor puts it into pgSettings
        /// with zero margins, and Imprimir applies that as the document's default.
        /// </summary>
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        private PageSettings pgSettings = new PageSettings();
        private Font fuente8 = new Font("Arial", 8);
        private Font fuente9 = new Font("Arial", 9);
        private Font fuente9B = new Font("Arial", 9, FontStyle.Bold);
        private Font fuente10 = new Font("Arial", 10);
        private Font fuente10B = new Font("Arial", 10, FontStyle.Bold);
        private Font fuente18B = new Font("Arial", 18, FontStyle.Bold);
        /// <summary>
        /// Multiplied by a font size to get a row height: with fuente10 in PrintPage, 1.509114 × 10
        /// + 2 gives about 17.09 per row.
        /// </summary>
        private readonly float altoArial = 1.509114f;
        /// <summary>
        /// Both Imprimir's splitting and PrintPage's row loop use this limit, so the sheet count
        /// and the rows drawn stay in step.
        /// </summary>
        private readonly int lineasPorHoja = 35;
        private DataTable detalle;
        // CADA HOJA: EL PEDIDO Y LA PRIMERA LINEA DE SU DETALLE QUE VA EN ELLA
        private List<KeyValuePair<DataRow, int>> hojas = new List<KeyValuePair<DataRow, int>>();
        /// <summary>
        /// 1-based position in hojas of the sheet being drawn.
        /// </summary>
        private int nro_hoja;

        public P_InfoPrecarga()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            pgSettings.PaperSize = papel;
            pgSettings.Margins = new Margins(0, 0, 0, 0);
        }

        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Reset on every print run, so a later Imprimir call starts again at the first sheet
            // instead of indexing past the end of hojas.
            nro_hoja = 1;
        }

        /// <summary>
        /// Imprime las hojas de precarga en la impresora elegida en el diálogo de impresión.
        /// </summary>
        /// <param name="resumen">Una fila por pedido (Código Pedido, Cliente, Punto Consumo, Dirección, Fecha Despacho, Orden Compra, Retiro, Total Kilos)</param>
        /// <param name="detalle">Los productos de los pedidos (Código Pedido, Código Formato, Producto, Tamaño, Unidad Medida, Cantidad, Kilos ...)</param>
        public void Imprimir(DataTable resumen, DataTable detalle)
        {
            // An empty summary only shows a message; hojas keeps whatever a previous call left.
            if (resumen == null || resumen.Rows.Count == 0)
            {
                new Mensaje(TipoMensaje.INFORMACION, "No hay información para imprimir.", null, null);
                return;
            }
            this.detalle = detalle;
            hojas.Clear();
            foreach (DataRow pedido in resumen.Rows)
            {
                int lineas = lineasPedido(pedido).Count;
                // The inicio == 0 test gives an order with no lines one sheet with its header and
                // an empty table. Worked counts: 35 lines give one sheet (start 0); 36 give two (0
                // and 35); 71 give three (0, 35, 70).
                for (int inicio = 0; inicio == 0 || inicio < lineas; inicio += lineasPorHoja)
                    hojas.Add(new KeyValuePair<DataRow, int>(pedido, inicio));
            }
            printDoc.DefaultPageSettings = pgSettings;
            // Only the first summary row's date goes into the job name, even when orders differ.
            printDoc.DocumentName = "Hoja de Precarga " + resumen.Rows[0]["Fecha Despacho"];
            PrintDialog print = new PrintDialog();
            print.UseEXDialog = true;
            print.AllowPrintToFile = false;
            // On cancel nothing prints, and hojas and detalle stay as just filled.
            if (print.ShowDialog() != DialogResult.OK) return;
            printDoc.PrinterSettings = print.PrinterSettings;
            printDoc.Print();
        }

        /// <summary>
        /// Matches order codes as text and keeps detalle's row order. Imprimir counts with it and
        /// PrintPage draws with it, so both see the same sequence. detalle must already be set.
        /// </summary>
        private List<DataRow> lineasPedido(DataRow pedido)
        {
            List<DataRow> lineas = new List<DataRow>();
            foreach (DataRow dr in detalle.Rows)
                if (dr["Código Pedido"].ToString() == pedido["Código Pedido"].ToString()) lineas.Add(dr);
            return lineas;
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            DataRow pedido = hojas[nro_hoja - 1].Key;
            int inicio = hojas[nro_hoja - 1].Value;
            List<DataRow> lineas = lineasPedido(pedido);
            float altoLetra = altoArial * fuente10.Size + 2;
            int izquierda = 40, derecha = e.PageBounds.Width - 40;
            float y = 40;
            StringFormat centro = new StringFormat() { Alignment = StringAlignment.Center };
            StringFormat derechaF = new StringFormat() { Alignment = StringAlignment.Far };

            e.Graphics.DrawString("Hoja de Precarga", fuente18B, Brushes.Black, new RectangleF(izquierda, y, derecha - izquierda, altoLetra * 2), centro);
            // Drawn at the same y as the title but right-aligned, so the two share the top line.
            e.Graphics.DrawString("Hoja " + nro_hoja + " de " + hojas.Count, fuente8, Brushes.Black, new RectangleF(izquierda, y, derecha - izquierda, altoLetra), derechaF);
            y += altoLetra * 2.5f;
            // Retiro prints Sí only when the column holds a boolean true; DBNull or any other type
            // prints No.
            string[,] encabezado = {
                { "Pedido N°:", pedido["Código Pedido"].ToString(), "Fecha Despacho:", pedido["Fecha Despacho"].ToString() },
                { "Cliente:", pedido["Cliente"].ToString(), "Orden Compra:", pedido["Orden Compra"].ToString() },
                { "Punto Consumo:", pedido["Punto Consumo"].ToString(), "Retiro:", pedido["Retiro"] is bool && (bool)pedido["Retiro"] ? "Sí" : "No" },
                { "Dirección:", pedido["Dirección"].ToString(), "Total Kilos:", pedido["Total Kilos"].ToString() } };
            for (int f = 0; f < encabezado.GetLength(0); f++)
            {
                e.Graphics.DrawString(encabezado[f, 0], fuente10B, Brushes.Black, izquierda, y);
                // The value sits in a 400-wide, one-row rectangle, so long text wraps and is cut
                // off before the right-hand label at +530.
                e.Graphics.DrawString(encabezado[f, 1], fuente10, Brushes.Black, new RectangleF(izquierda + 110, y, 400, altoLetra));
                e.Graphics.DrawString(encabezado[f, 2], fuente10B, Brushes.Black, izquierda + 530, y);
                e.Graphics.DrawString(encabezado[f, 3], fuente10, Brushes.Black, izquierda + 650, y);
                y += altoLetra;
            }
            y += altoLetra;

            // COLUMNAS: CÓDIGO, SKU CLIENTE, PRODUCTO, FORMATO, CANTIDAD, KILOS, FECHA PROD., CARGADO
            int[] x = { izquierda, izquierda + 55, izquierda + 130, izquierda + 400, izquierda + 480, izquierda + 550, izquierda + 620, izquierda + 700, derecha };
            // x holds nine boundaries for these eight columns, with derecha last; column c spans
            // x[c] to x[c+1].
            string[] titulos = { "Código", "SKU Cliente", "Producto", "Formato", "Cantidad", "Kilos", "Fecha Prod.", "Cargado" };
            float inicioTabla = y;
            e.Graphics.FillRectangle(Brushes.LightGray, izquierda, y, derecha - izquierda, altoLetra);
            for (int c = 0; c < titulos.Length; c++)
                e.Graphics.DrawString(titulos[c], fuente9B, Brushes.Black, x[c] + 2, y);
            y += altoLetra;
            for (int i = inicio; i < lineas.Count && i < inicio + lineasPorHoja; i++)
            {
                DataRow dr = lineas[i];
                e.Graphics.DrawLine(Pens.Black, izquierda, y, derecha, y);
                string[] valores = { dr["Código Formato"].ToString(), dr["Código SKU Cliente"].ToString(), dr["Producto"].ToString(), string.Format("{0:0.###} {1}", dr["Tamaño"], dr["Unidad Medida"]),
                    dr["Cantidad"].ToString(), dr["Kilos"].ToString(), dr["Fecha Est. Producción"].ToString() };
                // There are only seven values; the eighth column, Cargado, gets the empty 12 by 12
                // box below. Columns 4 and 5, Cantidad and Kilos, are right-aligned.
                for (int c = 0; c < valores.Length; c++)
                    e.Graphics.DrawString(valores[c], fuente9, Brushes.Black, new RectangleF(x[c] + 2, y + 1, x[c + 1] - x[c] - 4, altoLetra), c == 4 || c == 5 ? derechaF : StringFormat.GenericDefault);
                e.Graphics.DrawRectangle(Pens.Black, x[7] + 30, y + 3, 12, 12);
                y += altoLetra;
            }
            // The outer border and column dividers come after the rows, because the table's height
            // is known only once y has advanced.
            e.Graphics.DrawRectangle(Pens.Black, izquierda, inicioTabla, derecha - izquierda, y - inicioTabla);
            for (int c = 1; c < x.Length - 1; c++)
                e.Graphics.DrawLine(Pens.Black, x[c], inicioTabla, x[c], y);

            // FIRMAS
            float yFirma = e.PageBounds.Height - 120;
            // Signature lines are placed from the page bottom, 120 above it, whatever the number
            // of rows drawn.
            e.Graphics.DrawLine(Pens.Black, izquierda, yFirma, izquierda + 200, yFirma);
            e.Graphics.DrawLine(Pens.Black, derecha - 200, yFirma, derecha, yFirma);
            e.Graphics.DrawString("Preparado por", fuente8, Brushes.Black, new RectangleF(izquierda, yFirma, 200, altoLetra), centro);
            e.Graphics.DrawString("Cargado por", fuente8, Brushes.Black, new RectangleF(derecha - 200, yFirma, 200, altoLetra), centro);
            e.Graphics.DrawString("Fecha Informe: " + DateTime.Now.ToString(), fuente8, Brushes.Black, izquierda, e.PageBounds.Height - 40);

            // The counter advances only while sheets remain, so the last sheet ends the job.
            if (nro_hoja < hojas.Count)
            {
                nro_hoja++;
                e.HasMorePages = true;
            }
            else e.HasMorePages = false;
        }
    }
}
