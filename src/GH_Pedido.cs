/*
 * Loads one client's orders into a grid and then checks the dates shown there. getPedido clears
 * the grid, queries BD_Pedido for the client and consumption point, and passes the resulting table
 * to agregarPedidos, which builds one grid row per data row with cells in a fixed order.
 * getDTPedidos returns an empty table whose column names agregarPedidos can read. validar marks
 * despatch and production cells that fall on non-working days and then always calls
 * ValidarReglasVidaUtil, which checks date order, picking days and shelf life row by row. Both
 * validators look cells up by grid column name, so the grid must define those DGV columns.
 */
using Obj_Produccion;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Util;

namespace Produccion
    {
    /// <summary>
    /// Holds no fields, so every method works only on the grid and tables passed in and on the data
    /// classes it creates.
    /// </summary>
    class GH_Pedido
        {

        /// <summary>
        /// Returns the "Código Pedido" of the first returned row; with no rows the grid is left
        /// empty and the code of a freshly built Obj_Pedido is returned.
        /// </summary>
        internal object getPedido(DataGridView dataGridView_pedidos, string razonSocialCliente, string puntoConsumo, Obj_Tiempo ti)
            {
            Obj_Pedido o = new Obj_Pedido();

            dataGridView_pedidos.Rows.Clear();
            Obj_Cliente c = new Obj_Cliente();
            c.RazonSocial = razonSocialCliente;
            Obj_PuntoConsumo pc = new Obj_PuntoConsumo();
            // The display label "Entrega a Empresa" is sent to the query as the literal text
            // "null"; agregarPedidos maps an empty "Punto Consumo" back to the same label.
            if (puntoConsumo.Equals("Entrega a Empresa"))
                pc.NombrePunto = "null";
            else
                pc.NombrePunto = puntoConsumo;
            DataTable pedidos = (new BD_Pedido()).getPedidoCliente(c, pc, ti);
            if (pedidos.Rows.Count > 0)
                {
                o.CodPedido = (pedidos.Rows[0]["Código Pedido"].ToString());
                // Index 0 makes agregarPedidos append rows at the end of the grid.
                agregarPedidos(dataGridView_pedidos, pedidos, 0);
                Utilidades.FillAllCells(dataGridView_pedidos, true);
                }
            return o.CodPedido;
            }
        /// <summary>
        /// Builds 17 cells per row, and their order must match the grid's column order: ISO week,
        /// point, format code, product with format, size with unit, size, unit, quantity, the three
        /// dates, price, additional number, purchase order, production week, shelf life and
        /// conservation. Returns true only when the table had no rows. With a non-zero index each
        /// row is inserted at that same index, so rows end up in reverse order: A then B at index 3
        /// leaves B at 3 and A at 4.
        /// </summary>
        internal bool agregarPedidos(DataGridView dataGridView_pedidos, DataTable pedidos, int insertarIndex) // Parámetro con el número de la fila a insertar arriba del pedido
            {
            bool inicio = true;
            foreach (DataRow row in pedidos.Rows)
                {
                DataGridViewRow r = new DataGridViewRow();
                DataGridViewCell tmpCell = new CalendarCell();
                // The first cell holds the ISO 8601 week number of the consumption date, stored as
                // text although its ValueType is int.
                tmpCell.Value = Utilidades.getNumeroSemanaIso8601(DateTime.Parse(row["Fecha Consumo"].ToString())).ToString();
                tmpCell.ValueType = typeof(int);
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                if (row["Punto Consumo"].ToString().Equals(""))
                    tmpCell.Value = "Entrega a Empresa";
                else
                    tmpCell.Value = row["Punto Consumo"].ToString();
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                tmpCell.Value = row["Código Formato"].ToString();
                tmpCell.ValueType = typeof(long);
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                tmpCell.Value = row["Producto"].ToString() + " " + row["Formato"].ToString();
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                tmpCell.Value = row["Tamaño"].ToString() + " " + row["Unidad Medida"].ToString();
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                // decimal.Parse uses the current culture and throws on an empty or non-numeric
                // size, which stops the whole load.
                tmpCell.Value = decimal.Parse(row["Tamaño"].ToString());
                tmpCell.ValueType = typeof(decimal);
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                tmpCell.Value = row["Unidad Medida"].ToString();
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                // An empty quantity becomes DBNull so the cell shows blank instead of zero.
                if (row["Cantidad"].ToString() == string.Empty)
                    tmpCell.Value = DBNull.Value;
                else
                    tmpCell.Value = decimal.Parse(row["Cantidad"].ToString());
                tmpCell.ValueType = typeof(decimal);
                r.Cells.Add(tmpCell);
                tmpCell = new CalendarCell();
                tmpCell.Value = DateTime.Parse(row["Fecha Consumo"].ToString());
                r.Cells.Add(tmpCell);
                tmpCell = new CalendarCell();
                tmpCell.Value = DateTime.Parse(row["Fecha Despacho"].ToString());
                r.Cells.Add(tmpCell);
                DateTime fechaProduccion = DateTime.Parse(row["Fecha Est. Producción"].ToString());
                tmpCell = new CalendarCell();
                tmpCell.Value = fechaProduccion;
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                // The value is compared as an object, so only a real empty string is replaced; a
                // DBNull price is copied through unchanged.
                if (row["Precio Cotizado"].Equals(""))
                    tmpCell.Value = string.Empty;
                else
                    tmpCell.Value = row["Precio Cotizado"];
                tmpCell.ValueType = typeof(decimal);
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                if (row["Adicional Número"].ToString() == string.Empty)
                    tmpCell.Value = string.Empty;
                else
                    tmpCell.Value = row["Adicional Número"];
                tmpCell.ValueType = typeof(string);
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell(); // Orden Compra
                // "Orden Compra" may be absent from the source table, in which case the cell is
                // left empty.
                if (!pedidos.Columns.Contains("Orden Compra") || row["Orden Compra"].ToString() == string.Empty)
                    tmpCell.Value = string.Empty;
                else
                    tmpCell.Value = row["Orden Compra"];
                tmpCell.ValueType = typeof(string);
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                // Semana Producción (se calcula desde Fecha Est. Producción)
                tmpCell.Value = Utilidades.getNumeroSemanaIso8601(fechaProduccion);
                tmpCell.ValueType = typeof(int);
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell();
                // Vida Útil
                if (pedidos.Columns.Contains("Vida Útil") && row["Vida Útil"] != DBNull.Value)
                    tmpCell.Value = Convert.ToInt32(row["Vida Útil"]);
                else
                    tmpCell.Value = 0; 
                tmpCell.ValueType = typeof(int);
                r.Cells.Add(tmpCell);
                tmpCell = new DataGridViewTextBoxCell(); // Conservación
                if (pedidos.Columns.Contains("Conservación") && row["Conservación"] != DBNull.Value)
                    tmpCell.Value = row["Conservación"];
                else
                    tmpCell.Value = DBNull.Value;
                tmpCell.ValueType = typeof(string);
                r.Cells.Add(tmpCell);
                // Insert places the row above the one currently at insertarIndex.
                if (insertarIndex == 0)
                    dataGridView_pedidos.Rows.Add(r);
                else
                    dataGridView_pedidos.Rows.Insert(insertarIndex, r);
                // Cleared after the first row, so the return value only tells whether anything was
                // added.
                inicio = false;
                }
            Utilidades.FillAllCells(dataGridView_pedidos, true);
            return inicio;
            }

        /// <summary>
        /// All columns are untyped and therefore string. "Vida Útil" and "Conservación" are not
        /// defined, and agregarPedidos fills defaults for them because it checks for those columns.
        /// </summary>
        internal DataTable getDTPedidos()
            {
            DataTable dt = new DataTable();
            dt.Columns.Add("Punto Consumo");
            dt.Columns.Add("Código Formato");
            dt.Columns.Add("Producto");
            dt.Columns.Add("Formato");
            dt.Columns.Add("Tamaño");
            dt.Columns.Add("Unidad Medida");
            dt.Columns.Add("Cantidad");
            dt.Columns.Add("Fecha Consumo");
            dt.Columns.Add("Fecha Despacho");
            dt.Columns.Add("Fecha Est. Producción");
            dt.Columns.Add("Precio Cotizado");
            dt.Columns.Add("Adicional Número");
            dt.Columns.Add("Orden Compra");
            return dt;
            }
        /// <summary>
        /// Passing null for fechasInhabiles makes the method load non-working days itself;
        /// otherwise the given table is used as is.
        /// </summary>
        internal void validar(DataTable fechasInhabiles, DataGridView dataGridView_pedidos, DateTime fechaNumeroSemana, string razonSocialCliente, Form padre)
            {
            bool error = false;
            string importantes = string.Empty;
            // The range is three months on each side of fechaNumeroSemana, with the date written
            // into the SQL fragment in the machine's short date format.
            if (fechasInhabiles == null)
                fechasInhabiles = (new BD_Calendario()).getFechasInhabiles("", "Cualquiera", " and [Fecha Inhábil] between DATEADD(MONTH,-3,'" + fechaNumeroSemana.ToShortDateString() + "') and DATEADD(MONTH,3,'" + fechaNumeroSemana.ToShortDateString() +"')");
            foreach (DataGridViewRow r in dataGridView_pedidos.Rows)
                {
                // Resetting both cells to white first clears marks left by an earlier run before
                // the new ones are applied.
                r.Cells["DGVFechaDespachoPedido"].Style.BackColor = System.Drawing.Color.White;
                r.Cells["DGVFechaProduccionPedido"].Style.BackColor = System.Drawing.Color.White;
                foreach (DataRow row in fechasInhabiles.Rows)
                    {
                    // Matching compares the cell value and the non-working date as text, so a date
                    // counts only when both produce identical strings, time part included.
                    if (r.Cells["DGVFechaDespachoPedido"].Value.ToString() == row["Fecha Inhábil"].ToString())
                        if (row["Importante"].ToString() == "True")
                            {
                            r.Cells["DGVFechaDespachoPedido"].Style.BackColor = System.Drawing.Color.Yellow;
                            importantes += row["Fecha Inhábil"].ToString() + ": " + row["Descripción"].ToString() + "\n";
                            }
                        else
                            {
                            r.Cells["DGVFechaDespachoPedido"].Style.BackColor = System.Drawing.Color.Red;
                            error = true;
                            }
                    if (r.Cells["DGVFechaProduccionPedido"].Value.ToString() == row["Fecha Inhábil"].ToString())
                        if (row["Importante"].ToString() == "True")
                            {
                            r.Cells["DGVFechaProduccionPedido"].Style.BackColor = System.Drawing.Color.Yellow;
                            importantes += row["Fecha Inhábil"].ToString() + ": " + row["Descripción"].ToString() + "\n";
                            }
                        else
                            {
                            r.Cells["DGVFechaProduccionPedido"].Style.BackColor = System.Drawing.Color.Red;
                            error = true;
                            }
                    }
                }
            // The collected descriptions travel as the Exception text so Mensaje can show them as
            // detail.
            if (importantes != string.Empty)
                new Mensaje(TipoMensaje.INFORMACION, "Hay fechas marcadas como importantes, revise el detalle.", new Exception(importantes), padre);
            if (error)
                new Mensaje(TipoMensaje.ERROR, "Hay una o más fechas de despacho o producción que están en un día inhábil.", padre);

            // Validación de reglas de vida útil
            ValidarReglasVidaUtil(dataGridView_pedidos, razonSocialCliente, padre);
            }

        /// <summary>
        /// Each row reports at most one problem, because every failed check colors the row, adds a
        /// line and moves on to the next row. Parameters that are zero or negative fall back to
        /// 0.33, 1 and 2.
        /// </summary>
        internal void ValidarReglasVidaUtil(DataGridView dataGridView_pedidos, string razonSocialCliente, Form padre)
            {
            decimal factorVidaUtil = Obj_Parametros.FactorVidaUtil > 0 ? Obj_Parametros.FactorVidaUtil : 0.33m;
            decimal diaPickingRefrigerado = Obj_Parametros.DiaPickingRefrigerado > 0 ? Obj_Parametros.DiaPickingRefrigerado : 1m;
            decimal diaPickingCongelado = Obj_Parametros.DiaPickingCongelado > 0 ? Obj_Parametros.DiaPickingCongelado : 2m;

            // Obtener margen de días del punto de consumo (primera fila)
            string nombrePuntoConsumo = null;
            string mensaje = string.Empty;
            // The consumption point is read from the first row only, and its margin is applied to
            // every row.
            if (dataGridView_pedidos.Rows.Count > 0 && !dataGridView_pedidos.Rows[0].IsNewRow)
                nombrePuntoConsumo = dataGridView_pedidos.Rows[0].Cells["DGVPuntoConsumoPedido"].Value?.ToString();

            int? margenDiasConsumo = null;
            if (!string.IsNullOrEmpty(nombrePuntoConsumo) && !nombrePuntoConsumo.Equals("Entrega a Empresa"))
                {
                BD_Cliente bdCliente = new BD_Cliente();
                // Single quotes in the client name are doubled so it stays a valid SQL string
                // literal.
                DataTable pc = bdCliente.getPuntosConsumo(nombrePuntoConsumo, "Punto Consumo", true,
                    " and [Razón Social Cliente] = '" + razonSocialCliente.Replace("'", "''") + "'", "");
                // The margin is used only when the column exists and holds a value; otherwise the
                // shelf-life factor rule applies further down.
                if (pc != null && pc.Rows.Count > 0 && pc.Columns.Contains("Días Margen Consumo") && pc.Rows[0]["Días Margen Consumo"] != DBNull.Value)
                    {
                    margenDiasConsumo = Convert.ToInt32(pc.Rows[0]["Días Margen Consumo"]);
                    }
                }

            foreach (DataGridViewRow row in dataGridView_pedidos.Rows)
                {
                if (row.IsNewRow) continue;

                string nombreProducto = row.Cells["DGVProductoPedido"].Value?.ToString();

                // Parsear fechas de la fila
                DateTime fProd, fDesp, fCons;
                // A row with any unparseable date is skipped entirely and keeps whatever color it
                // had before.
                if (!DateTime.TryParse(row.Cells["DGVFechaProduccionPedido"].Value?.ToString(), out fProd) ||
                    !DateTime.TryParse(row.Cells["DGVFechaDespachoPedido"].Value?.ToString(), out fDesp) ||
                    !DateTime.TryParse(row.Cells["DGVFechaConsumoPedido"].Value?.ToString(), out fCons))
                    continue;

                // Producción ≤ Despacho ≤ Consumo
                if (fProd > fDesp)
                    {
                    // Per-cell colors set by validar take precedence over this row color, so those
                    // two date cells keep white, yellow or red.
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.LightCoral;
                    mensaje += string.Format("• {0}: Producción ({1:dd/MM/yyyy}) posterior a Despacho ({2:dd/MM/yyyy}).\n", nombreProducto, fProd, fDesp);
                    continue;
                    }
                if (fDesp > fCons)
                    {
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.LightCoral;
                    mensaje += string.Format("• {0}: Despacho ({1:dd/MM/yyyy}) posterior a Consumo ({2:dd/MM/yyyy}).\n", nombreProducto, fDesp, fCons);
                    continue;
                    }

                // Días disponibles prod→desp
                decimal diasDisponibles = (decimal)(fDesp - fProd).TotalDays;

                // Picking mínimo
                string conservacion = row.Cells["DGVConservacion"]?.Value?.ToString() ?? "";
                // A conservation text containing "Congelado", in any case, uses the frozen picking
                // days. Example with defaults: production on the 10th and despatch on the 11th
                // give 1 day, which passes for refrigerated (1) but fails for frozen (2).
                decimal diaPicking = conservacion.IndexOf("Congelado", StringComparison.OrdinalIgnoreCase) >= 0
                    ? diaPickingCongelado
                    : diaPickingRefrigerado;
                if (diasDisponibles < diaPicking)
                    {
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.LightCoral;
                    mensaje += string.Format("• {0}: Requiere mín. {1:F0} día(s) de picking (prod. {2:dd/MM/yyyy} a desp. {3:dd/MM/yyyy} sólo tiene {4:F0} día(s)).\n",
                        nombreProducto, diaPicking, fProd, fDesp, diasDisponibles);
                    continue;
                    }

                // Vida útil
                int vidaUtilDias;
                // Without a shelf life, or with 0, the row is painted white and the expiry checks
                // are skipped.
                if (row.Cells["DGVVidaUtil"].Value == null || !int.TryParse(row.Cells["DGVVidaUtil"].Value.ToString(), out vidaUtilDias) || vidaUtilDias == 0)
                    {
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                    continue;
                    }

                DateTime fechaVencimiento = fProd.AddDays(vidaUtilDias);

                // Fecha vencimiento vs margen del punto de consumo
                if (margenDiasConsumo.HasValue)
                    {
                    // Example: consumption on the 20th with a 5-day margin requires expiry on or
                    // after the 25th; production on the 1st with 20 days of shelf life expires on
                    // the 21st and is flagged.
                    DateTime fechaMinGracia = fCons.AddDays(margenDiasConsumo.Value);
                    if (fechaVencimiento < fechaMinGracia)
                        {
                        row.DefaultCellStyle.BackColor = System.Drawing.Color.LightCoral;
                        mensaje += string.Format("• {0}: Vence el {1:dd/MM/yyyy} (Punto '{2}' exige mín. {3:dd/MM/yyyy}, {4} días post-consumo).\n",
                            nombreProducto, fechaVencimiento, nombrePuntoConsumo, fechaMinGracia, margenDiasConsumo.Value);
                        continue;
                        }
                    }
                else
                    {
                    // Sin margen del punto de consumo: validar con factor de vida útil
                    double diasDesdeProd = (fDesp - fProd).TotalDays;
                    // Example: 30 days of shelf life with factor 0.33 allow at most 9.9 days, so
                    // despatch 10 days after production is flagged.
                    double maxCalidad = vidaUtilDias * (double)factorVidaUtil;
                    if (diasDesdeProd > maxCalidad)
                        {
                        row.DefaultCellStyle.BackColor = System.Drawing.Color.LightCoral;
                        mensaje += string.Format("• {0}: Despacho a los {1:F0} días de producido (Máx. {2:F0} días / {3:F0}% vida útil).\n",
                            nombreProducto, diasDesdeProd, maxCalidad, factorVidaUtil * 100);
                        continue;
                        }
                    }

                // Reached only when every check passed, which clears a color left from an earlier
                // run.
                row.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                }

            if (!string.IsNullOrEmpty(mensaje))
                {
                // All row problems are shown together in one information message, with the bullet
                // list as detail.
                new Mensaje(TipoMensaje.INFORMACION, "Revise las fechas de los productos marcados en rojo:", new Exception(mensaje), padre);
                }
            }
        }
    }
