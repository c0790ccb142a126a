/*
 * Fills client-related grids: one method copies a client product-code table row by row into a grid
 * with hand-built cells, another supplies the empty six-column table that method reads, and a
 * third loads a client's commercial conditions for one consumption point into an assigned grid
 * next to a grid of all available conditions.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    public class GH_Cliente
    {
        /// <summary>
        /// Appends one row per table row without clearing the grid. The five cells are matched to
        /// the grid's existing columns by position, so the grid must define at least five columns
        /// in this order.
        /// </summary>
        internal void SetDetalleListaCodCliente(DataTable detalleListaCodCliente, DataGridView dataGridView_detalleListacodCliente)
        {
            foreach (DataRow row in detalleListaCodCliente.Rows)
            {
                DataGridViewRow rowGrid = new DataGridViewRow();
                DataGridViewCell cell = new DataGridViewTextBoxCell();

                cell.Value = row["Código Formato"].ToString();
                rowGrid.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = row["Producto"].ToString();
                rowGrid.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                // Size and unit share one cell: 500 and ml give "500 ml", and two empty values
                // give a single space.
                cell.Value = row["Tamaño"].ToString() + " " + row["Unidad Medida"].ToString();
                rowGrid.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = row["Código Producto Cliente"].ToString();
                rowGrid.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = row["Nombre Producto Cliente"].ToString();
                rowGrid.Cells.Add(cell);

                dataGridView_detalleListacodCliente.Rows.Add(rowGrid);
            }
        }

        /// <summary>
        /// The columns are untyped, so they hold strings; their names must match the keys
        /// SetDetalleListaCodCliente reads.
        /// </summary>
        internal DataTable GetTablaDetalleCodCliente()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Código Formato");
            table.Columns.Add("Producto");
            table.Columns.Add("Tamaño");
            table.Columns.Add("Unidad Medida");
            table.Columns.Add("Código Producto Cliente");
            table.Columns.Add("Nombre Producto Cliente");

            return table;
        }

        internal void CargarCondicionesCliente(object codCliente, object codPunto, DataGridView dgvAsignadas, DataGridView dgvDisponibles, Form parent)
        {
            // With no client nothing is loaded, and both grids keep their current contents.
            if (codCliente == null || codCliente == DBNull.Value) return;

            try
            {
                BD_Cliente _cliente = new BD_Cliente();

                string where = string.Empty;
                long punto;
                // A missing, blank or non-numeric point limits the query to global conditions.
                // Otherwise the parsed number selects that point's conditions plus the global
                // ones, so " 42 " becomes 42.
                if (codPunto == null || codPunto == DBNull.Value || string.IsNullOrWhiteSpace(codPunto.ToString()) || !long.TryParse(codPunto.ToString().Trim(), out punto))
                    where += " and [Código Punto] is null";
                else
                    where += string.Format(" and ([Código Punto] = {0} or [Código Punto] is null) ", punto);

                DataTable asignadas = _cliente.GetCondicionesCliente(codCliente.ToString(), "Código Cliente", true, where, " order by Concepto");
                // EsGlobal is added only when the query did not return it. Rows without a point
                // are flagged and their Punto Consumo text is replaced, so that column must exist.
                if (!asignadas.Columns.Contains("EsGlobal"))
                {
                    asignadas.Columns.Add("EsGlobal", typeof(bool));
                    foreach (DataRow r in asignadas.Rows)
                    {
                        bool eg = (r["Código Punto"] == DBNull.Value || r["Código Punto"] == null || string.IsNullOrWhiteSpace(r["Código Punto"].ToString()));
                        r["EsGlobal"] = eg;
                        if (eg)
                        {
                            r["Punto Consumo"] = "TODOS LOS PUNTOS (GLOBAL)";
                        }
                    }
                }
                // Only columns already defined on the grid are shown.
                dgvAsignadas.AutoGenerateColumns = false;
                dgvAsignadas.DataSource = asignadas;

                DataTable disponibles = _cliente.GetCondicionesComerciales(string.Empty, "Cualquiera", true, string.Empty, " order by [Concepto]");
                dgvDisponibles.DataSource = disponibles;

                Utilidades.FillAllCells(dgvDisponibles, false);
            }
            catch (Exception ex)
            {
                // Failures are shown to the user in a message owned by the parent form and are not
                // rethrown.
                new Mensaje(TipoMensaje.ERROR, "Error al cargar las condiciones del cliente: " + ex.Message, null, parent);
            }
        }
    }
}
