using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Utilidades de fechas (semana ISO 8601), textos, montos, unidades de medida y grillas.
    /// </summary>
    public static class Utilidades
    {
        /// <summary>
        /// Jueves de la semana ISO de la fecha: define el número de semana y el año ISO.
        /// </summary>
        private static DateTime jueves(DateTime fecha)
        {
            return fecha.Date.AddDays(3 - ((int)fecha.DayOfWeek + 6) % 7);
        }

        public static int getNumeroSemanaIso8601(DateTime fecha)
        {
            return (jueves(fecha).DayOfYear - 1) / 7 + 1;
        }

        public static int getAnioIso8601(DateTime fecha)
        {
            return jueves(fecha).Year;
        }

        /// <summary>
        /// Lunes de la semana de la fecha.
        /// </summary>
        public static DateTime getPrimerDiaSemana(DateTime fecha)
        {
            return fecha.Date.AddDays(-(((int)fecha.DayOfWeek + 6) % 7));
        }

        /// <summary>
        /// Domingo de la semana de la fecha.
        /// </summary>
        public static DateTime getUltimoDiaSemana(DateTime fecha)
        {
            return getPrimerDiaSemana(fecha).AddDays(6);
        }

        /// <summary>
        /// Lunes de la semana ISO indicada (la semana 1 es la que contiene el 4 de enero).
        /// </summary>
        public static DateTime getPrimerDiaSemana(object anio, object semana)
        {
            return getPrimerDiaSemana(new DateTime(Convert.ToInt32(anio), 1, 4)).AddDays(7 * (Convert.ToInt32(semana) - 1));
        }

        public static DateTime getUltimoDiaSemana(object anio, object semana)
        {
            return getPrimerDiaSemana(anio, semana).AddDays(6);
        }

        /// <summary>
        /// Separa con un espacio las palabras de un texto escrito con letras capitales ("NotaCredito": "Nota Credito").
        /// </summary>
        /// <param name="conservarSiglas">separa también una sigla de la palabra que la sigue ("DTEFactura": "DTE Factura")</param>
        public static string AgregarEspaciosEnLetraCapital(this string texto, bool conservarSiglas)
        {
            if (string.IsNullOrWhiteSpace(texto)) return string.Empty;
            StringBuilder sb = new StringBuilder(texto.Length * 2);
            sb.Append(texto[0]);
            for (int i = 1; i < texto.Length; i++)
            {
                char anterior = texto[i - 1];
                if (char.IsUpper(texto[i]) && anterior != ' ' &&
                    (!char.IsUpper(anterior) || (conservarSiglas && i + 1 < texto.Length && !char.IsUpper(texto[i + 1]))))
                    sb.Append(' ');
                sb.Append(texto[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Cada palabra con su primera letra en mayúscula ("LUNES": "Lunes").
        /// </summary>
        public static string ConvertirACapital(string texto)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase((texto ?? string.Empty).ToLower());
        }

        /// <summary>
        /// Monto con separador de miles, sin decimales si no los tiene (peso chileno: "1.234.567").
        /// Un texto que no es número se devuelve igual.
        /// </summary>
        public static string ConvertirAMoneda(string valor)
        {
            decimal monto;
            if (!decimal.TryParse(valor, NumberStyles.Number, CultureInfo.CurrentCulture, out monto)) return valor;
            return monto.ToString("#,##0.##", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Filas de la grilla en una tabla: una columna por columna de la grilla (su DataPropertyName, o su nombre).
        /// </summary>
        public static DataTable ConvertirADataTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            foreach (DataGridViewColumn c in dgv.Columns)
                dt.Columns.Add(string.IsNullOrEmpty(c.DataPropertyName) ? c.Name : c.DataPropertyName, c.ValueType ?? typeof(object));
            foreach (DataGridViewRow r in dgv.Rows)
            {
                if (r.IsNewRow) continue;
                DataRow dr = dt.NewRow();
                foreach (DataGridViewColumn c in dgv.Columns)
                    dr[c.Index] = r.Cells[c.Index].Value ?? DBNull.Value;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Ajusta el ancho de las columnas a su contenido; con llenar, la última columna visible ocupa el espacio que sobra.
        /// </summary>
        public static void FillAllCells(DataGridView dgv, bool llenar)
        {
            dgv.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            DataGridViewColumn ultima = dgv.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            if (llenar && ultima != null)
                ultima.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>
        /// Suma, promedio y cantidad de las celdas numéricas, redondeados a los decimales indicados.
        /// </summary>
        public static decimal[] SumarCeldasDataGridView(DataGridViewSelectedCellCollection celdas, int decimales)
        {
            decimal suma = 0, valor;
            int cantidad = 0;
            foreach (DataGridViewCell c in celdas)
                if (c.Value != null && decimal.TryParse(c.Value.ToString(), out valor))
                {
                    suma += valor;
                    cantidad++;
                }
            return new decimal[] { decimal.Round(suma, decimales), cantidad == 0 ? 0 : decimal.Round(suma / cantidad, decimales), cantidad };
        }

        /// <summary>
        /// Tamaño expresado a granel (Kg o Lt) según la conversión de su unidad de medida:
        /// tamaño [Operando] [Factor] de la fila de conversiones con esa [Unidad Medida]; sin conversión, el tamaño igual.
        /// </summary>
        public static decimal GetTamanoGranel(DataTable conversiones, string tamano, string unidadMedida)
        {
            decimal valor = decimal.Parse(tamano);
            DataRow conv = getConversion(conversiones, unidadMedida);
            if (conv == null) return valor;
            decimal factor = Convert.ToDecimal(conv["Factor"]);
            return conv["Operando"].ToString().Trim() == "/" ? valor / factor : valor * factor;
        }

        internal static DataRow getConversion(DataTable conversiones, string unidadMedida)
        {
            foreach (DataRow dr in conversiones.Rows)
                if (string.Equals(dr["Unidad Medida"].ToString().Trim(), unidadMedida.Trim(), StringComparison.OrdinalIgnoreCase))
                    return dr;
            return null;
        }

        public static byte[] GetBytesDesdeArchivo(string ruta)
        {
            return File.ReadAllBytes(ruta);
        }
    }
}
