using System.Data;
using System.Linq;

namespace Util
{
    public enum AggregateFunction
    {
        Count
    }

    /// <summary>
    /// Tabla dinámica: una fila por cada combinación de las columnas de categoría y una columna por cada valor
    /// de las columnas pivote, con el agregado de la columna de valores.
    /// </summary>
    public class Pivot
    {
        private DataTable _Fuente;

        public Pivot(DataTable fuente)
        {
            _Fuente = fuente;
        }

        /// <param name="columnToSum">columna de valores que se agregan</param>
        /// <param name="aggFunction">Count: cantidad de valores no nulos</param>
        /// <param name="categoryColumns">columnas que forman cada fila</param>
        /// <param name="columnstoSkip">columnas que no forman las filas: sus valores pasan a ser columnas</param>
        public DataTable PivotData(string columnToSum, AggregateFunction aggFunction, string[] categoryColumns, string[] columnstoSkip)
        {
            DataTable dt = new DataTable();
            foreach (string c in categoryColumns)
                dt.Columns.Add(c, _Fuente.Columns[c].DataType);
            // These are the distinct combinations of the pivot columns, sorted, so the new columns
            // appear in ascending order.
            DataView orden = new DataView(_Fuente, string.Empty, string.Join(",", columnstoSkip.Select(c => "[" + c + "]")), DataViewRowState.CurrentRows);
            // Adding a column named "" makes the DataTable generate a name for it, so the real
            // name is kept here for the cells.
            string vacia = null;
            foreach (DataRow r in orden.ToTable(true, columnstoSkip).Rows)
                if (clave(r, columnstoSkip).Length == 0)
                    vacia = vacia ?? dt.Columns.Add(string.Empty, typeof(int)).ColumnName;
                else if (!dt.Columns.Contains(clave(r, columnstoSkip)))
                    dt.Columns.Add(clave(r, columnstoSkip), typeof(int));
            // There is one row per distinct combination of the category columns, in order of first
            // appearance. Combinations without data stay DBNull.
            foreach (var fila in _Fuente.Rows.Cast<DataRow>().GroupBy(r => clave(r, categoryColumns)))
            {
                DataRow nueva = dt.NewRow();
                foreach (string c in categoryColumns)
                    nueva[c] = fila.First()[c];
                foreach (var celda in fila.GroupBy(r => clave(r, columnstoSkip)))
                    nueva[celda.Key.Length == 0 ? vacia : celda.Key] = celda.Count(r => r[columnToSum] != System.DBNull.Value);
                dt.Rows.Add(nueva);
            }
            return dt;
        }

        private static string clave(DataRow r, string[] columnas)
        {
            // Values are joined with ".": the values "A" and "1" give the key "A.1".
            return string.Join(".", columnas.Select(c => r[c].ToString()));
        }
    }
}
