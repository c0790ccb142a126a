/*
 * Builds the warehouse selection grid and computes reconciled purchase needs. agregarDTbodega
 * turns warehouse rows into unchecked, selectable grid rows. calcularConciliacion takes the
 * required quantity for each material and derivative, subtracts the bulk balance in every matching
 * inventory row, and binds the result table to a grid.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    public class GH_Conciliacion
    {
        /// <summary>
        /// Each grid row starts with an unchecked box followed by four text cells placed by
        /// position, so the grid's first column must be a checkbox column.
        /// </summary>
        internal void agregarDTbodega(DataTable datos, DataGridView datagridBodegas)
        {
            foreach (DataRow row in datos.Rows)
            {
                DataGridViewRow rowGrid = new DataGridViewRow();
                DataGridViewCell cell = new DataGridViewCheckBoxCell();
                cell.Value = false;

                rowGrid.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = row["Código Bodega"].ToString();
                rowGrid.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = row["Empresa"].ToString();
                rowGrid.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = row["Dirección"].ToString();
                rowGrid.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = row["Bodega"].ToString();
                rowGrid.Cells.Add(cell);

                datagridBodegas.Rows.Add(rowGrid);

            }

            // Applied once, after all rows are added.
            Utilidades.FillAllCells(datagridBodegas, true);
        }

        /// <summary>
        /// datosConciliacion must already contain the fixed columns written here plus one column
        /// per warehouse name. Rows are appended to it, not replaced.
        /// </summary>
        internal void calcularConciliacion(DataTable periodoObjetivo, DataTable inventarios, DataTable datosConciliacion, DataGridView dataGridView_conciliacion)
        {
            try
            {
                //calcular necesidad conciliada
                // Obtenemos para cada material la cantidad requerida en el periodo objetivo
                // Para cada material obtenemos la cantidad de cada bodega
                // restamos la cantidad de las bodegas y agregamos esta resta al valor de necesidad conciliada
                foreach (DataRow necesidades in periodoObjetivo.Rows)
                {
                    decimal necesidadSO = 0;
                    decimal necesidadOC = 0;
                    decimal total = 0;
                    DataRow dtr = datosConciliacion.NewRow();
                    dtr["Código Material"] = necesidades["Código Material"].ToString();
                    dtr["Código Derivado"] = necesidades["Código Derivado"].ToString();
                    dtr["Producto"] = necesidades["Insumo"].ToString();
                    dtr["Necesidad S.O."] = necesidades["Cantidad Insumo Kg o Lt"].ToString();
                    necesidadSO = decimal.Parse(necesidades["Cantidad Insumo Kg o Lt"].ToString());
                    // Inventory rows are matched on both the material code and the derivative
                    // code.
                    foreach (DataRow inventario in inventarios.Rows)
                    {
                        if (necesidades["Código Material"].ToString() == inventario["Código Material"].ToString() & necesidades["Código Derivado"].ToString() == inventario["Código Derivado"].ToString())
                        {
                            foreach (DataColumn dc in datosConciliacion.Columns)
                            {
                                // The balance is shown only when a column named after the
                                // warehouse exists, but it is added to the total either way.
                                if (dc.ColumnName == inventario["Bodega"].ToString())
                                    dtr[dc.ColumnName] = inventario["Saldo Granel"].ToString();
                            }
                            total += decimal.Parse(inventario["Saldo Granel"].ToString());
                        }

                    }
                    // necesidadOC stays zero, so the result is need minus stock. A need of 100
                    // with balances of 30 and 50 gives 20, and stock above the need gives a
                    // negative value.
                    decimal conci = necesidadSO + necesidadOC - total;
                    dtr["Necesidad Conciliada"] = conci;
                    datosConciliacion.Rows.Add(dtr);

                }
                dataGridView_conciliacion.DataSource = datosConciliacion;
            }
            catch (Exception e)
            {
                // An empty or non-numeric quantity makes decimal.Parse throw. Rows added before
                // that point stay in datosConciliacion, and the grid is not rebound.
                throw new Exception("Error al calcular la conciliación de necesidades de compra", e);
            }
        }

    }
}
