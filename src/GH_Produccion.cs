/*
 * Builds the weekly production planning views for a Windows Forms screen, working on DataTables
 * bound to DataGridViews. Kilo-based rows are loaded into their grid through agregaProduccion, and
 * unit-based (format) rows through agregaProduccionFormato. The empty table shapes for each come
 * from getDTProduccion and getDTProduccionFormato. ValidarYTotalizarProduccion then reads those
 * same bound tables to compare kilos in production against order totals per product. It also
 * builds a per-equipment, per-weekday batch matrix with overload highlighting. Other methods
 * reshape the tables into a weekday layout for the kilo plan, pivot the unit plan, list distinct
 * equipment, and fill order and breakdown grids from database classes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Produccion
{
    /// <summary>
    /// Holds no fields; every method works only on the grids, tables and labels passed to it, so
    /// calls share state only through the DataSource tables of those grids.
    /// </summary>
    class GH_Produccion
    {
        /// <summary>
        /// Returns the distinct Equipo values from the grid's bound DataTable in the order first
        /// seen, skipping rows marked Deleted, so rows A, B, A yield [A, B]. The DataSource must be
        /// a DataTable, because the as-cast result is dereferenced directly. A DBNull Equipo
        /// becomes an empty-string entry, since DBNull renders as empty text.
        /// </summary>
        internal List<string> getTotalizadoEquipos(DataGridView dataGridView_produccion)
        {
            DataTable dt = dataGridView_produccion.DataSource as DataTable;
            List<string> equipos = new List<string>();
            bool existe = false;

            foreach (DataRow row in dt.Rows)
            {
                // Deleted rows still sit in Rows but throw if their current values are read, so
                // they are skipped before the Equipo lookup.
                if (row.RowState == DataRowState.Deleted)
                    continue;

                // Reset for each row; the inner loop sets it when this Equipo is already in the
                // list.
                existe = false;
                foreach (string equipo in equipos)
                    if (equipo == row["Equipo"].ToString())
                        existe = true;

                if (!existe)
                    equipos.Add(row["Equipo"].ToString());
            }

            return equipos;
        }

        /// <summary>
        /// Same distinct-Equipo scan as getTotalizadoEquipos, applied to the unit-based production
        /// grid; the result keeps the order of first occurrence in the table.
        /// </summary>
        internal List<string> getTotalizadoEquiposUnidades(DataGridView datagridview_produccionUnidades)
        {
            DataTable dt = datagridview_produccionUnidades.DataSource as DataTable;
            List<string> equipos = new List<string>();
            bool existe = false;

            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;

                existe = false;
                foreach (string equipo in equipos)
                    if (equipo == row["Equipo"].ToString())
                        existe = true;

                if (!existe)
                    equipos.Add(row["Equipo"].ToString());
            }

            return equipos;
        }

        /// <summary>
        /// Turns the kilo production rows into a weekly grid where each weekday from Monday to
        /// Saturday gets three side-by-side columns (batches, kilos, product). The i-th output row
        /// holds the i-th item of every day. The week is taken from the first non-deleted row's
        /// Fecha Producción, and filtroEquipos optionally restricts which Equipo values are
        /// included. A null or empty input, or a first row without a date, returns the table with
        /// its columns but no rows.
        /// </summary>
        internal System.Data.DataTable calcularPlanificacionKG(System.Data.DataTable dtProduccion, string filtroEquipos)
        {
            System.Data.DataTable dt = new System.Data.DataTable("PlanificacionSemanalKG");

            // --- ESTRUCTURA: 20 COLUMNAS EXPLÍCITAS ---
            dt.Columns.Add("Batchs Lunes", typeof(object));
            // Batch and kilo columns are typed object, so a cell can hold either a decimal or the
            // empty string written when that day has fewer items than the row index.
            dt.Columns.Add("Kilos Lunes", typeof(object));
            dt.Columns.Add("Productos Lunes", typeof(string));

            dt.Columns.Add("Batchs Martes", typeof(object));
            dt.Columns.Add("Kilos Martes", typeof(object));
            dt.Columns.Add("Productos Martes", typeof(string));

            dt.Columns.Add("Batchs Miercoles", typeof(object));
            dt.Columns.Add("Kilos Miercoles", typeof(object));
            dt.Columns.Add("Productos Miercoles", typeof(string));

            dt.Columns.Add("Batchs Jueves", typeof(object));
            dt.Columns.Add("Kilos Jueves", typeof(object));
            dt.Columns.Add("Productos Jueves", typeof(string));

            dt.Columns.Add("Batchs Viernes", typeof(object));
            dt.Columns.Add("Kilos Viernes", typeof(object));
            dt.Columns.Add("Productos Viernes", typeof(string));

            dt.Columns.Add("Batchs Sabado", typeof(object));
            dt.Columns.Add("Kilos Sabado", typeof(object));
            dt.Columns.Add("Productos Sabado", typeof(string));

            // The first 18 columns are the six day triples and these two date columns come after
            // them; the loop that blanks columns 0 to 17 relies on this order.
            dt.Columns.Add("Fecha Desde", typeof(DateTime));
            dt.Columns.Add("Fecha Hasta", typeof(DateTime));

            if (dtProduccion == null || dtProduccion.Rows.Count == 0)
                return dt;

            // Only the first non-deleted row chooses the week; later rows are not checked against
            // it.
            DataRow primeraFila = dtProduccion.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            if (primeraFila == null || primeraFila["Fecha Producción"] == DBNull.Value)
                return dt;

            DateTime semanaFiltro = Convert.ToDateTime(primeraFila["Fecha Producción"]);
            // dtDesde is the lower cut-off for rows and, together with dtHasta, is written into
            // every output row.
            DateTime dtDesde = Util.Utilidades.getPrimerDiaSemana(semanaFiltro);
            DateTime dtHasta = Util.Utilidades.getUltimoDiaSemana(semanaFiltro);

            // 2. PARSEO DE FILTROS
            List<string> listaFiltroEquipos = new List<string>();
            // Parses a comma list such as 'EQ1', "eq2" ,, into EQ1 and EQ2: empty parts are
            // dropped, spaces and surrounding quotes are trimmed, and values are upper-cased so
            // the match against Equipo ignores case.
            if (!string.IsNullOrWhiteSpace(filtroEquipos))
            {
                string[] partes = filtroEquipos.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string p in partes)
                {
                    string limpio = p.Trim().Trim('\'', '"');
                    if (!string.IsNullOrEmpty(limpio))
                        listaFiltroEquipos.Add(limpio.ToUpperInvariant());
                }
            }

            // 3. CLASIFICACIÓN
            var mapaProduccion = new Dictionary<DayOfWeek, List<ItemProduccionPlanif>>
            {
                { DayOfWeek.Monday, new List<ItemProduccionPlanif>() },
                { DayOfWeek.Tuesday, new List<ItemProduccionPlanif>() },
                { DayOfWeek.Wednesday, new List<ItemProduccionPlanif>() },
                { DayOfWeek.Thursday, new List<ItemProduccionPlanif>() },
                { DayOfWeek.Friday, new List<ItemProduccionPlanif>() },
                { DayOfWeek.Saturday, new List<ItemProduccionPlanif>() }
            };

            // Each kept row is appended to its weekday list in table order, and that order becomes
            // the vertical order in the output. Sunday has no key, so Sunday rows are dropped by
            // the ContainsKey test below.
            foreach (DataRow row in dtProduccion.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;

                string eq = Convert.ToString(row["Equipo"]).Trim();
                // An empty filter list means no filter; otherwise Equipo is trimmed and
                // upper-cased before the lookup.
                if (listaFiltroEquipos.Count > 0 && !listaFiltroEquipos.Contains(eq.ToUpperInvariant()))
                    continue;

                if (row["Fecha Producción"] == DBNull.Value) continue;

                DateTime fechaItem = Convert.ToDateTime(row["Fecha Producción"]);
                // Only the lower bound is checked; a row dated on or after dtDesde is placed by
                // its weekday alone.
                if (fechaItem < dtDesde) continue;

                // Capturamos datos clave
                string producto = Convert.ToString(row["Producto"]).Trim();
                // Kilos are rounded to one decimal with the default to-even rounding, so 12.46
                // becomes 12.5 and 12.45 becomes 12.4. Convert.ToDecimal throws on a DBNull or
                // non-numeric Kilos a producir or Total Batchs value.
                decimal kilos = Math.Round(Convert.ToDecimal(row["Kilos a producir"]), 1);
                decimal batchs = Convert.ToDecimal(row["Total Batchs"]);

                if (mapaProduccion.ContainsKey(fechaItem.DayOfWeek))
                {
                    mapaProduccion[fechaItem.DayOfWeek].Add(new ItemProduccionPlanif
                    {
                        Producto = producto,
                        Kilos = kilos,
                        Batches = batchs
                    });
                }
            }

            // 4. CALCULAR FILAS MÁXIMAS
            int filasMax = 0;
            // The longest weekday list sets the row count. With 3 Monday items and 5 Wednesday
            // items, 5 rows are built, and Monday is blank in the last two of them.
            foreach (var lista in mapaProduccion.Values)
                if (lista.Count > filasMax) filasMax = lista.Count;

            // 5. CONSTRUIR TABLA FINAL
            for (int i = 0; i < filasMax; i++)
            {
                // NewRow gives a detached row with column defaults; it only joins the table at
                // Rows.Add at the end of the iteration.
                DataRow fila = dt.NewRow();

                // Inicializamos columnas para evitar nulos
                for (int c = 0; c < 18; c++)
                    fila[c] = string.Empty;

                // Every row repeats the same week bounds, so any row can be read to get them.
                fila["Fecha Desde"] = dtDesde;
                fila["Fecha Hasta"] = dtHasta;

                // LUNES
                if (i < mapaProduccion[DayOfWeek.Monday].Count)
                {
                    // Reached only while i is below this day's count; past that, this day's cells
                    // keep the empty strings set above.
                    var item = mapaProduccion[DayOfWeek.Monday][i];
                    fila["Batchs Lunes"] = item.Batches;
                    fila["Kilos Lunes"] = item.Kilos;
                    fila["Productos Lunes"] = item.Producto;
                }

                // MARTES
                if (i < mapaProduccion[DayOfWeek.Tuesday].Count)
                {
                    var item = mapaProduccion[DayOfWeek.Tuesday][i];
                    fila["Batchs Martes"] = item.Batches;
                    fila["Kilos Martes"] = item.Kilos;
                    fila["Productos Martes"] = item.Producto;
                }

                // MIERCOLES
                if (i < mapaProduccion[DayOfWeek.Wednesday].Count)
                {
                    var item = mapaProduccion[DayOfWeek.Wednesday][i];
                    fila["Batchs Miercoles"] = item.Batches;
                    fila["Kilos Miercoles"] = item.Kilos;
                    fila["Productos Miercoles"] = item.Producto;
                }

                // JUEVES
                if (i < mapaProduccion[DayOfWeek.Thursday].Count)
                {
                    var item = mapaProduccion[DayOfWeek.Thursday][i];
                    fila["Batchs Jueves"] = item.Batches;
                    fila["Kilos Jueves"] = item.Kilos;
                    fila["Productos Jueves"] = item.Producto;
                }

                // VIERNES
                if (i < mapaProduccion[DayOfWeek.Friday].Count)
                {
                    var item = mapaProduccion[DayOfWeek.Friday][i];
                    fila["Batchs Viernes"] = item.Batches;
                    fila["Kilos Viernes"] = item.Kilos;
                    fila["Productos Viernes"] = item.Producto;
                }

                // SABADO
                if (i < mapaProduccion[DayOfWeek.Saturday].Count)
                {
                    var item = mapaProduccion[DayOfWeek.Saturday][i];
                    fila["Batchs Sabado"] = item.Batches;
                    fila["Kilos Sabado"] = item.Kilos;
                    fila["Productos Sabado"] = item.Producto;
                }

                dt.Rows.Add(fila);
            }
            return dt;
        }

        /// <summary>
        /// Pivots unit-based production rows, optionally filtered by equipment, into one row per
        /// Equipo, batch number, product and format, with a column per production date. It then
        /// renames the date columns to Spanish weekday names and appends a Total. Returns an empty
        /// table with no columns when the input is null or empty or the filter leaves nothing.
        /// </summary>
        internal System.Data.DataTable calcularPlanificacionUN(System.Data.DataTable produccionUN, string ListaEquipos)
        {
            if (produccionUN == null || produccionUN.Rows.Count == 0) return new System.Data.DataTable();
            // Works on a copy so the renames below do not change the caller's table or the grid
            // bound to it.
            System.Data.DataTable dtOriginal = produccionUN.Copy();
            // Renamed to the names passed to PivotData as category and skip columns; BatchNumero
            // is renamed back in the result afterwards.
            if (dtOriginal.Columns.Contains("Batch Número")) dtOriginal.Columns["Batch Número"].ColumnName = "BatchNumero";
            if (dtOriginal.Columns.Contains("Fecha Producción")) dtOriginal.Columns["Fecha Producción"].ColumnName = "FechaProduccion";
            System.Data.DataView dv = new System.Data.DataView(dtOriginal);
            // ListaEquipos is inserted verbatim into a DataView filter expression, so it must
            // already be a list of quoted literals such as 'EQ1','EQ2'. A blank value applies no
            // filter.
            if (!string.IsNullOrWhiteSpace(ListaEquipos)) dv.RowFilter = "Equipo IN (" + ListaEquipos + ")";
            System.Data.DataTable filteredTable = dv.ToTable();
            if (filteredTable.Rows.Count == 0) return new System.Data.DataTable();
            // PivotData is given Cantidad with the Count aggregate, the four category columns, and
            // FechaProduccion as the column to skip.
            Util.Pivot pivot1 = new Util.Pivot(filteredTable);
            System.Data.DataTable dt = pivot1.PivotData(
                columnToSum: "Cantidad", aggFunction: Util.AggregateFunction.Count,
                categoryColumns: new[] { "Equipo", "BatchNumero", "Producto", "Medida" }, columnstoSkip: new[] { "FechaProduccion" });
            // es-CL gives Spanish day names, which are passed through ConvertirACapital before
            // they become column names.
            System.Globalization.CultureInfo esClCulture = new System.Globalization.CultureInfo("es-CL");
            foreach (System.Data.DataColumn col in dt.Columns)
            {
                if (col.ColumnName == "BatchNumero") col.ColumnName = "Batch Número";
                else if (col.ColumnName == "Medida") col.ColumnName = "Formato";
                else if (col.ColumnName != "Equipo" && col.ColumnName != "Producto")
                {
                    // Any other column whose name parses as a date under the current culture is
                    // renamed to its weekday; names that do not parse keep their text.
                    if (System.DateTime.TryParse(col.ColumnName, out System.DateTime fecha))
                    {
                        string dayName = esClCulture.DateTimeFormat.GetDayName(fecha.DayOfWeek);
                        col.ColumnName = Util.Utilidades.ConvertirACapital(dayName);
                    }
                }
            }
            // Total is added only if the pivot did not already produce a column with that name.
            if (!dt.Columns.Contains("Total")) dt.Columns.Add("Total", typeof(decimal));
            foreach (System.Data.DataRow row in dt.Rows)
            {
                decimal rowTotal = 0;
                foreach (System.Data.DataColumn col in dt.Columns)
                {
                    // Every column except the four key columns and Total is summed, and cells that
                    // are DBNull or do not parse as decimal add nothing. A row with Lunes 3 and
                    // Martes 2 gets a Total of 5.
                    if (col.ColumnName != "Equipo" && col.ColumnName != "Batch Número" && col.ColumnName != "Producto" && col.ColumnName != "Formato" && col.ColumnName != "Total")
                    {
                        if (row[col] != System.DBNull.Value && decimal.TryParse(row[col].ToString(), out decimal val)) rowTotal += val;
                    }
                }
                row["Total"] = rowTotal;
            }
            return dt;
        }

        /// <summary>
        /// Rebinds the grid to the orders for the week and year in ti, sorted by product, and hides
        /// the code and detail columns. Each column name hidden below must exist in the returned
        /// table.
        /// </summary>
        internal void GetPedidosClientes(Obj_Produccion.Obj_Tiempo ti, DataGridView pedidosClientes)
        {
            // Clearing DataSource first detaches the previous table before the new one is bound.
            pedidosClientes.DataSource = null;
            // The week and year from ti are appended as text to an extra filter clause passed to
            // getPedidos, along with an order-by clause on Producto.
            pedidosClientes.DataSource = new BD_Pedido().getPedidos(string.Empty, "Cualquiera", true,
                " and [Semana Producción]=" + ti.NumeroSemana?.ToString() + " and [Año Producción]=" + ti.Anio?.ToString(), " order by [Producto]", false);
            pedidosClientes.Columns["Código Pedido"].Visible = false;
            pedidosClientes.Columns["Semana"].Visible = false;
            pedidosClientes.Columns["Año"].Visible = false;
            pedidosClientes.Columns["Código Producto"].Visible = false;
            pedidosClientes.Columns["Código Formato"].Visible = false;
            pedidosClientes.Columns["Código SKU Cliente"].Visible = false;
            pedidosClientes.Columns["Código Punto"].Visible = false;
            pedidosClientes.Columns["Tamaño"].Visible = false;
            pedidosClientes.Columns["Unidad Medida"].Visible = false;
            pedidosClientes.Columns["Semana Producción"].Visible = false;
            pedidosClientes.Columns["Año Producción"].Visible = false;
            pedidosClientes.Columns["Precio Cotizado"].Visible = false;
            pedidosClientes.Columns["Código Cliente"].Visible = false;
            pedidosClientes.Columns["Razón Social Cliente"].Visible = false;
            pedidosClientes.Columns["Rut"].Visible = false;
            pedidosClientes.Columns["Peso Bruto"].Visible = false;
            pedidosClientes.Columns["Batch x Turno"].Visible = false;
            pedidosClientes.Columns["Precio Lista"].Visible = false;
            pedidosClientes.Columns["Impuesto"].Visible = false;
            pedidosClientes.Columns["Código Linea"].Visible = false;
            pedidosClientes.Columns["Linea Producción"].Visible = false;
            pedidosClientes.Columns["Tipo Linea"].Visible = false;
            pedidosClientes.Columns["Vigente"].Visible = false;
            pedidosClientes.Columns["Retiro"].Visible = false;
            pedidosClientes.Columns["Dirección Punto"].Visible = false;
        }

        /// <summary>
        /// Binds the grid to the breakdown returned for ti by the database class, hides the code
        /// and sub-format columns, and relabels the production date header. Every column named
        /// below must be present in the result.
        /// </summary>
        internal void GetDetalleDescompuesto(Obj_Produccion.Obj_Tiempo ti, DataGridView detalleDescompuesto)
        {
            detalleDescompuesto.DataSource = new BD_Producccion().GetDetalleDescompuesto(ti);
            detalleDescompuesto.Columns["Código Producto"].Visible = false;
            detalleDescompuesto.Columns["SubTamaño"].Visible = false;
            detalleDescompuesto.Columns["SubMedida"].Visible = false;
            detalleDescompuesto.Columns["Código Pedido"].Visible = false;
            detalleDescompuesto.Columns["Semana Producción"].Visible = false;
            detalleDescompuesto.Columns["Año Producción"].Visible = false;
            detalleDescompuesto.Columns["Código SubFormato"].Visible = false;
            detalleDescompuesto.Columns["Fecha Producción"].HeaderText = "Fecha Calculada Prod.";
        }

        /// <summary>
        /// Paints each weekday cell whose numeric value exceeds limiteBatches light coral, with
        /// black text and a tooltip; with the default of 8, a value of 9 is flagged and 8 is not.
        /// Columns absent from the grid and cells that are null or non-numeric are skipped. Cells
        /// at or below the limit are not touched, so any earlier styling on them stays.
        /// </summary>
        private void ResaltarSobrecargaEquipos(DataGridView dgvEquipos, decimal limiteBatches = 8)
        {
            // These names match the day columns created by CalcularMatrizEquiposBatches, accents
            // included.
            string[] dias = { "Lunes", "Martes", "Miércoles", "Jueves", "Viernes", "Sábado", "Domingo" };
            foreach (DataGridViewRow row in dgvEquipos.Rows)
            {
                foreach (string dia in dias)
                {
                    if (dgvEquipos.Columns.Contains(dia))
                    {
                        if (row.Cells[dia].Value != null)
                        {
                            if (decimal.TryParse(row.Cells[dia].Value.ToString(), out decimal valor))
                            {
                                if (valor > limiteBatches)
                                {
                                    row.Cells[dia].Style.BackColor = System.Drawing.Color.LightCoral;
                                    row.Cells[dia].Style.ForeColor = System.Drawing.Color.Black;
                                    row.Cells[dia].ToolTipText = $"Sobrecarga: {valor} batches (máximo recomendado {limiteBatches}).";
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the counter-sample flag from the first of three candidate column names that exists
        /// and is not DBNull. It accepts boolean text, or an integer where only 1 means true. A
        /// value that parses as neither moves on to the next name, and with no usable value the row
        /// counts as not a counter-sample.
        /// </summary>
        private bool EsContramuestra(DataRow r)
        {
            // DGVUContramuestra matches the grid column name, while Contramuestra matches the data
            // property and the table column name.
            string[] possible = new[] { "DGVUContramuestra", "Contramuestra", "CONTRAMUESTRA" };
            foreach (var p in possible)
            {
                if (r.Table.Columns.Contains(p) && r[p] != DBNull.Value)
                {
                    if (bool.TryParse(r[p].ToString(), out bool b)) return b;
                    if (int.TryParse(r[p].ToString(), out int i)) return i == 1;
                }
            }
            return false;
        }

        /// <summary>
        /// Converts a unit row to kilos as Cantidad times size times a unit factor, divided by one
        /// minus the waste fraction, and rounds the result to two decimals. For 200 units of size
        /// 250 in GR with Merma 0.05: 200*250*0.001 = 50, and 50/0.95 = 52.63. A DBNull Cantidad
        /// gives 0.
        /// </summary>
        private decimal ObtenerKilosDeUnidades(DataRow r)
        {
            if (r["Cantidad"] == DBNull.Value) return 0m;
            decimal cantidad = Convert.ToDecimal(r["Cantidad"]);

            // Each attribute tries the grid-style column name first, then the table name. If
            // neither column exists or holds a value, the default is kept: size 1, no unit, no
            // waste.
            decimal tamano = 1m;
            if (r.Table.Columns.Contains("DGVUTamano") && r["DGVUTamano"] != DBNull.Value)
                tamano = Convert.ToDecimal(r["DGVUTamano"]);
            else if (r.Table.Columns.Contains("Tamaño") && r["Tamaño"] != DBNull.Value)
                tamano = Convert.ToDecimal(r["Tamaño"]);

            string medida = "";
            if (r.Table.Columns.Contains("DGVUUnidadMedida") && r["DGVUUnidadMedida"] != DBNull.Value)
                medida = r["DGVUUnidadMedida"].ToString().ToUpper().Trim();
            else if (r.Table.Columns.Contains("Unidad Medida") && r["Unidad Medida"] != DBNull.Value)
                medida = r["Unidad Medida"].ToString().ToUpper().Trim();

            // Gram and cc units are scaled by 0.001; any other unit, including an empty one, is
            // taken as already in kilos.
            decimal factor = 1.0m;
            if (medida == "G" || medida == "GR" || medida == "GRAMO" || medida == "GRAMOS" || medida == "CC")
            {
                factor = 0.001m;
            }

            decimal merma = 0m;
            if (r.Table.Columns.Contains("DGVUMerma") && r["DGVUMerma"] != DBNull.Value)
                merma = Convert.ToDecimal(r["DGVUMerma"]);
            else if (r.Table.Columns.Contains("Merma") && r["Merma"] != DBNull.Value)
                merma = Convert.ToDecimal(r["Merma"]);

            // A Merma of 1 or more would make the divisor zero or negative, so it falls back to 1
            // and the quantity is used without a waste adjustment.
            decimal denominador = 1m - merma;
            if (denominador <= 0m) denominador = 1m;

            return Math.Round((cantidad * tamano * factor) / denominador, 2);
        }

        /// <summary>
        /// Fills the unbound total grid with one row per product from the planned order summary,
        /// comparing the ordered quantity against the kilos currently in production across both
        /// grids. It then adds rows for products in production that have no order. Differences
        /// outside the tolerance color the cell and show labelDiferencia. Both grids' DataSource
        /// must be DataTables with Código Producto and Producto columns.
        /// </summary>
        internal void ValidarTotalizadoProduccion(Obj_Produccion.Obj_Tiempo ti, Obj_Produccion.Obj_Produccion linea, DataGridView dgvKilos, DataGridView dgvUnidades, DataGridView dgvTotalProduccion, Label labelDiferencia)
        {
            // Rows.Clear works here because this grid is filled with Rows.Add rather than a
            // DataSource; the label is shown again only if some row is off.
            dgvTotalProduccion.Rows.Clear();
            labelDiferencia.Visible = false;

            DataTable dtPlanificado = new BD_Pedido().getPedidosResumen(ti, linea);
            DataTable itemsKG = dgvKilos.DataSource as DataTable;
            DataTable itemsUN = dgvUnidades.DataSource as DataTable;

            // Sums kilos per product code from the kilo grid, ignoring deleted rows and blank
            // codes; a DBNull Kilos a producir counts as 0.
            var kilosPlanificados = itemsKG.AsEnumerable()
                .Where(r => r.RowState != DataRowState.Deleted && r["Código Producto"] != DBNull.Value && !string.IsNullOrWhiteSpace(r["Código Producto"].ToString()))
                .GroupBy(r => r["Código Producto"].ToString())
                .ToDictionary(g => g.Key, g => g.Sum(r => r["Kilos a producir"] == DBNull.Value ? 0m : Convert.ToDecimal(r["Kilos a producir"] ?? 0)));

            // Unit rows are converted to kilos by ObtenerKilosDeUnidades and summed per product.
            // Rows flagged by EsContramuestra are excluded, so counter-samples do not count toward
            // the order.
            var unidadesPlanificadas = itemsUN.AsEnumerable()
                .Where(r => r.RowState != DataRowState.Deleted && r["Código Producto"] != DBNull.Value && !string.IsNullOrWhiteSpace(r["Código Producto"].ToString()) && !EsContramuestra(r))
                .GroupBy(r => r["Código Producto"].ToString())
                .ToDictionary(g => g.Key, g => g.Sum(r => ObtenerKilosDeUnidades(r)));

            // Holds the codes already written from the order summary; it is used afterwards to
            // find products that appear only in production.
            HashSet<string> procesados = new HashSet<string>();

            foreach (DataRow rowPed in dtPlanificado.Rows)
            {
                string codProducto = rowPed["Código Producto"].ToString();
                string producto = rowPed["Producto"].ToString();
                decimal cantidadPedido = rowPed["Cantidad"] == DBNull.Value ? 0m : Convert.ToDecimal(rowPed["Cantidad"] ?? 0);

                // A product may appear in both grids, so both sums are added before rounding.
                decimal kilosEnProduccion = 0;
                if (kilosPlanificados.ContainsKey(codProducto)) kilosEnProduccion += kilosPlanificados[codProducto];
                if (unidadesPlanificadas.ContainsKey(codProducto)) kilosEnProduccion += unidadesPlanificadas[codProducto];

                kilosEnProduccion = Math.Round(kilosEnProduccion, 2);
                // A positive difference means more is in production than was ordered.
                decimal diferencia = Math.Round(kilosEnProduccion - cantidadPedido, 2);

                int idx = dgvTotalProduccion.Rows.Add();
                DataGridViewRow tp_row = dgvTotalProduccion.Rows[idx];
                tp_row.Cells["DGVTPCodProducto"].Value = codProducto;
                tp_row.Cells["DGVTPProducto"].Value = producto;
                tp_row.Cells["DGVTPCantidadTotalizada"].Value = Math.Round(cantidadPedido, 2);
                tp_row.Cells["DGVTPCantidadActual"].Value = kilosEnProduccion;
                tp_row.Cells["DGVTPDiferencia"].Value = diferencia;

                // The tolerance is asymmetric. With 100 ordered, 99.4 in production gives -0.6 and
                // is coral (short), 101.2 gives 1.2 and is khaki (over), and anything from -0.5 to
                // 1.0 is green.
                if (diferencia < -0.5m)
                {
                    tp_row.Cells["DGVTPDiferencia"].Style.BackColor = System.Drawing.Color.LightCoral;
                    labelDiferencia.Visible = true;
                }
                else if (diferencia > 1.0m)
                {
                    tp_row.Cells["DGVTPDiferencia"].Style.BackColor = System.Drawing.Color.Khaki;
                    labelDiferencia.Visible = true;
                }
                else
                {
                    tp_row.Cells["DGVTPDiferencia"].Style.BackColor = System.Drawing.Color.LightGreen;
                }
                procesados.Add(codProducto);
            }

            // Codes present in either production grid but not in the order summary.
            var productosExtra = kilosPlanificados.Keys.Union(unidadesPlanificadas.Keys).Except(procesados);
            foreach (var codProducto in productosExtra)
            {
                decimal kilosEnProduccion = 0;
                if (kilosPlanificados.ContainsKey(codProducto)) kilosEnProduccion += kilosPlanificados[codProducto];
                if (unidadesPlanificadas.ContainsKey(codProducto)) kilosEnProduccion += unidadesPlanificadas[codProducto];

                kilosEnProduccion = Math.Round(kilosEnProduccion, 2);
                // Products whose production totals 0 or less get no extra row.
                if (kilosEnProduccion <= 0) continue;

                // The display name comes from the first non-deleted kilo row with this code, then
                // from the unit rows, and finally from a fixed fallback text.
                string nombreProducto = itemsKG.AsEnumerable()
                    .FirstOrDefault(r => r.RowState != DataRowState.Deleted && r["Código Producto"]?.ToString() == codProducto)?["Producto"]?.ToString();

                if (nombreProducto == null)
                {
                    nombreProducto = itemsUN.AsEnumerable()
                        .FirstOrDefault(r => r.RowState != DataRowState.Deleted && r["Código Producto"]?.ToString() == codProducto)?["Producto"]?.ToString() ?? "Producto Sin Pedido";
                }

                int idx = dgvTotalProduccion.Rows.Add();
                DataGridViewRow tp_row = dgvTotalProduccion.Rows[idx];
                tp_row.Cells["DGVTPCodProducto"].Value = codProducto;
                tp_row.Cells["DGVTPProducto"].Value = nombreProducto;
                tp_row.Cells["DGVTPCantidadTotalizada"].Value = 0.00m;
                tp_row.Cells["DGVTPCantidadActual"].Value = kilosEnProduccion;
                // With nothing ordered, the difference equals the kilos in production, and the row
                // is always colored as a mismatch.
                tp_row.Cells["DGVTPDiferencia"].Value = kilosEnProduccion;
                tp_row.Cells["DGVTPDiferencia"].Style.BackColor = System.Drawing.Color.LightCoral;

                labelDiferencia.Visible = true;
            }
        }

        /// <summary>
        /// Builds one row per Equipo, with a decimal column for each weekday and a total. Each row
        /// sums either the batch column (esConteo false) or a count of rows (esConteo true),
        /// grouped by the weekday of colFecha. haySobrecarga becomes true in batch mode when any
        /// equipment's running total for a day passes 8. Rows that are deleted, have a blank
        /// Equipo, are counter-samples, or have an unparseable date are not counted.
        /// </summary>
        internal DataTable CalcularMatrizEquiposBatches(DataGridView dgvSource, string colEquipo, string colFecha, string colBatch, bool esConteo, out bool haySobrecarga)
        {
            haySobrecarga = false;
            DataTable source = dgvSource.DataSource as DataTable;
            DataTable pivot = new DataTable();

            // Day column names are the capitalized es-CL day names; a computed name that does not
            // match one of them exactly is not counted.
            pivot.Columns.Add("Equipo", typeof(string));
            pivot.Columns.Add("Lunes", typeof(decimal));
            pivot.Columns.Add("Martes", typeof(decimal));
            pivot.Columns.Add("Miércoles", typeof(decimal));
            pivot.Columns.Add("Jueves", typeof(decimal));
            pivot.Columns.Add("Viernes", typeof(decimal));
            pivot.Columns.Add("Sábado", typeof(decimal));
            pivot.Columns.Add("Domingo", typeof(decimal));
            pivot.Columns.Add("Total Batches", typeof(decimal));

            // An empty source returns the column layout with no rows, so callers can still bind
            // it.
            if (source.Rows.Count == 0) return pivot;

            var grouping = source.AsEnumerable()
                .Where(r => r.RowState != DataRowState.Deleted && r[colEquipo] != DBNull.Value && !string.IsNullOrWhiteSpace(r[colEquipo].ToString()))
                .GroupBy(r => r[colEquipo].ToString());

            System.Globalization.CultureInfo esClCulture = new System.Globalization.CultureInfo("es-CL");
            foreach (var g in grouping)
            {
                DataRow row = pivot.NewRow();
                row["Equipo"] = g.Key;
                decimal totalTabla = 0m;
                // All days start at 0, so the running sums below never read DBNull.
                string[] dias = { "Lunes", "Martes", "Miércoles", "Jueves", "Viernes", "Sábado", "Domingo" };
                foreach (string d in dias) row[d] = 0m;

                foreach (var dataRow in g)
                {
                    if (EsContramuestra(dataRow)) continue;

                    // Dates are parsed from the cell's text under the current culture; a failed
                    // parse skips the row entirely.
                    if (DateTime.TryParse(dataRow[colFecha]?.ToString(), out DateTime fecha))
                    {
                        decimal valorCalculo = 0m;

                        if (esConteo)
                        {
                            valorCalculo = 1m;
                        }
                        else
                        {
                            // A DBNull or unparseable batch value leaves valorCalculo at 0, since
                            // TryParse sets its out argument to 0 on failure.
                            if (dataRow[colBatch] != DBNull.Value)
                                decimal.TryParse(dataRow[colBatch].ToString(), out valorCalculo);
                        }

                        string diaSemana = esClCulture.DateTimeFormat.GetDayName(fecha.DayOfWeek);
                        diaSemana = Util.Utilidades.ConvertirACapital(diaSemana);

                        if (pivot.Columns.Contains(diaSemana))
                        {
                            decimal acumuladoDia = Convert.ToDecimal(row[diaSemana]);
                            row[diaSemana] = acumuladoDia + valorCalculo;

                            totalTabla += valorCalculo;

                            // The check uses the running sum, so the flag is raised as soon as a
                            // day passes 8; for example, 5 and then 4 batches on Monday gives 9.
                            // Count mode never raises it.
                            if (!esConteo && (acumuladoDia + valorCalculo) > 8)
                            {
                                haySobrecarga = true;
                            }
                        }
                    }
                }

                // Redondear decimales a 0 antes de agregar
                foreach (string d in dias)
                {
                    // Rounding is to-even and per cell, while Total Batches rounds the unrounded
                    // sum. So days of 2.5 and 2.5 show 2 and 2 with a total of 5.
                    row[d] = Math.Round(Convert.ToDecimal(row[d]), 0);
                }
                row["Total Batches"] = Math.Round(totalTabla, 0);

                pivot.Rows.Add(row);
            }

            return pivot;
        }

        /// <summary>
        /// Runs the product check, then builds the equipment matrices for the kilo grid (summing
        /// Total Batchs) and the unit grid (counting rows). Batch Número is passed for the unit
        /// grid, but count mode does not read it. The matrices are bound and their equipment names
        /// listed. Only the kilo matrix is highlighted and drives labelDiferenciaEquipos.
        /// </summary>
        internal void ValidarYTotalizarProduccion(Obj_Produccion.Obj_Tiempo ti, Obj_Produccion.Obj_Produccion linea, DataGridView dgvKilos, DataGridView dgvUnidades, DataGridView dgvTotalProduccion, DataGridView dgvTotalEquiposKilos, DataGridView dgvTotalEquiposUnidades, Label labelDiferencia, Label labelDiferenciaEquipos, ListBox listBoxEquiposKg, ListBox listBoxEquiposUn)
        {
            ValidarTotalizadoProduccion(ti, linea, dgvKilos, dgvUnidades, dgvTotalProduccion, labelDiferencia);

            bool haySobrecargaKG;
            DataTable pivotKg = CalcularMatrizEquiposBatches(dgvKilos, "Equipo", "Fecha Producción", "Total Batchs", false, out haySobrecargaKG);
            dgvTotalEquiposKilos.DataSource = pivotKg;
            Util.Utilidades.FillAllCells(dgvTotalEquiposKilos, true);
            // Highlighting runs after binding, once the grid rows exist, and uses the same limit
            // of 8 as the overload flag.
            ResaltarSobrecargaEquipos(dgvTotalEquiposKilos);

            bool haySobrecargaUN;
            DataTable pivotUn = CalcularMatrizEquiposBatches(dgvUnidades, "Equipo", "Fecha Producción", "Batch Número", true, out haySobrecargaUN);
            dgvTotalEquiposUnidades.DataSource = pivotUn;
            Util.Utilidades.FillAllCells(dgvTotalEquiposUnidades, true);

            labelDiferenciaEquipos.Visible = haySobrecargaKG;

            // The list boxes are cleared and refilled in matrix row order, which is the order in
            // which each equipment first appears in the grid's table.
            listBoxEquiposKg.Items.Clear();
            foreach (DataRow r in pivotKg.Rows) listBoxEquiposKg.Items.Add(r["Equipo"].ToString());

            listBoxEquiposUn.Items.Clear();
            foreach (DataRow r in pivotUn.Rows) listBoxEquiposUn.Items.Add(r["Equipo"].ToString());
        }

        /// <summary>
        /// Binds the kilo production grid to dtProduccion, or appends its rows to the grid's
        /// existing table. Column mappings are set first, so each designer column reads the
        /// matching field of getDTProduccion. insertarIndex only chooses between replacing (0) and
        /// appending; it is not used as a row position. Returns false on every path.
        /// </summary>
        internal bool agregaProduccion(DataGridView dgv, System.Data.DataTable dtProduccion, int insertarIndex, DataGridViewComboBoxColumn DGVEquipo)
        {
            dgv.SuspendLayout();
            // With auto-generation off, only designer columns are shown, so the DataPropertyName
            // mappings below decide what each column displays.
            dgv.AutoGenerateColumns = false;

            if (dgv.Columns.Contains("DGVCodProduccion")) dgv.Columns["DGVCodProduccion"].DataPropertyName = "Código Producción";
            if (dgv.Columns.Contains("DGVCodProductoProduccion")) dgv.Columns["DGVCodProductoProduccion"].DataPropertyName = "Código Producto";
            if (dgv.Columns.Contains("DGVProductoProduccion")) dgv.Columns["DGVProductoProduccion"].DataPropertyName = "Producto";
            if (dgv.Columns.Contains("DGVKilos")) dgv.Columns["DGVKilos"].DataPropertyName = "Kilos a producir";
            if (dgv.Columns.Contains("DGVFechaProduccion")) dgv.Columns["DGVFechaProduccion"].DataPropertyName = "Fecha Producción";
            if (dgv.Columns.Contains("DGVEquipo")) dgv.Columns["DGVEquipo"].DataPropertyName = "Código Equipo";
            if (dgv.Columns.Contains("DGVKilosBatch")) dgv.Columns["DGVKilosBatch"].DataPropertyName = "Kilos x Batch";
            if (dgv.Columns.Contains("DGVBatchTurno")) dgv.Columns["DGVBatchTurno"].DataPropertyName = "Batch x Turno";
            if (dgv.Columns.Contains("DGVTotalBatchs")) dgv.Columns["DGVTotalBatchs"].DataPropertyName = "Total Batchs";
            if (dgv.Columns.Contains("DGVCalculoManual")) dgv.Columns["DGVCalculoManual"].DataPropertyName = "Cálculo Manual";
            if (dgv.Columns.Contains("DGVCodLinea")) dgv.Columns["DGVCodLinea"].DataPropertyName = "Código Linea";
            if (dgv.Columns.Contains("DGVLinea")) dgv.Columns["DGVLinea"].DataPropertyName = "Linea Producción";

            if (dgv.DataSource == null || insertarIndex == 0)
            {
                dgv.DataSource = dtProduccion;
            }
            else
            {
                // ImportRow copies each row into the existing table, keeping its values for
                // columns that share a name and keeping its RowState. If the current DataSource is
                // not a DataTable, nothing is added.
                DataTable dtExistente = dgv.DataSource as DataTable;
                if (dtExistente != null)
                {
                    foreach (DataRow row in dtProduccion.Rows)
                    {
                        dtExistente.ImportRow(row);
                    }
                }
            }

            dgv.ResumeLayout();
            return false;
        }
        /// <summary>
        /// Creates the empty kilo production table. With no type given, every column is string, so
        /// numeric and date cells are parsed by the Convert calls where they are read. Equipo has
        /// no grid mapping but is read by the planning and matrix methods.
        /// </summary>
        internal System.Data.DataTable getDTProduccion()
        {
            System.Data.DataTable dtProduccion = new System.Data.DataTable();
            dtProduccion.Columns.Add("Código Producción");
            dtProduccion.Columns.Add("Código Producto");
            dtProduccion.Columns.Add("Producto");
            dtProduccion.Columns.Add("Kilos a producir");
            dtProduccion.Columns.Add("Fecha Producción");
            dtProduccion.Columns.Add("Código Equipo");
            dtProduccion.Columns.Add("Equipo");
            dtProduccion.Columns.Add("Kilos x Batch");
            dtProduccion.Columns.Add("Batch x Turno");
            dtProduccion.Columns.Add("Total Batchs");
            dtProduccion.Columns.Add("Cálculo Manual");
            dtProduccion.Columns.Add("Código Linea");
            dtProduccion.Columns.Add("Linea Producción");

            return dtProduccion;
        }

        /// <summary>
        /// Same bind-or-append logic as agregaProduccion, applied to the unit production grid, with
        /// mappings matching getDTProduccionFormato; Linea maps to Linea and Merma to a Merma
        /// field. Returns false on every path.
        /// </summary>
        internal bool agregaProduccionFormato(DataGridView dgv, System.Data.DataTable dtProduccionFormato, int insertarIndex, DataGridViewComboBoxColumn DGVEquipo)
        {
            dgv.SuspendLayout();
            dgv.AutoGenerateColumns = false;

            if (dgv.Columns.Contains("DGVUCodProduccion")) dgv.Columns["DGVUCodProduccion"].DataPropertyName = "Código Producción";
            if (dgv.Columns.Contains("DGVUCodPedido")) dgv.Columns["DGVUCodPedido"].DataPropertyName = "Código Pedido";
            if (dgv.Columns.Contains("DGVUCodProducto")) dgv.Columns["DGVUCodProducto"].DataPropertyName = "Código Producto";
            if (dgv.Columns.Contains("DGVUCodFormato")) dgv.Columns["DGVUCodFormato"].DataPropertyName = "Código Formato";
            if (dgv.Columns.Contains("DGVUProducto")) dgv.Columns["DGVUProducto"].DataPropertyName = "Producto";
            if (dgv.Columns.Contains("DGVUTamano")) dgv.Columns["DGVUTamano"].DataPropertyName = "Tamaño";
            if (dgv.Columns.Contains("DGVUMedida")) dgv.Columns["DGVUMedida"].DataPropertyName = "Medida";
            if (dgv.Columns.Contains("DGVUCantidad")) dgv.Columns["DGVUCantidad"].DataPropertyName = "Cantidad";
            if (dgv.Columns.Contains("DGVUTemperatura")) dgv.Columns["DGVUTemperatura"].DataPropertyName = "Temperatura Cocción";
            if (dgv.Columns.Contains("DGVUTiempo")) dgv.Columns["DGVUTiempo"].DataPropertyName = "Tiempo Cocción";
            if (dgv.Columns.Contains("DGVUFechaProduccion")) dgv.Columns["DGVUFechaProduccion"].DataPropertyName = "Fecha Producción";
            if (dgv.Columns.Contains("DGVUFechaDespacho")) dgv.Columns["DGVUFechaDespacho"].DataPropertyName = "Fecha Despacho";
            if (dgv.Columns.Contains("DGVUEquipo")) dgv.Columns["DGVUEquipo"].DataPropertyName = "Código Equipo";
            if (dgv.Columns.Contains("DGVUMaxBolsas")) dgv.Columns["DGVUMaxBolsas"].DataPropertyName = "Máximo Bolsas";
            if (dgv.Columns.Contains("DGVUBatchNumero")) dgv.Columns["DGVUBatchNumero"].DataPropertyName = "Batch Número";
            if (dgv.Columns.Contains("DGVUCalculoManual")) dgv.Columns["DGVUCalculoManual"].DataPropertyName = "Cálculo Manual";
            if (dgv.Columns.Contains("DGVUContramuestra")) dgv.Columns["DGVUContramuestra"].DataPropertyName = "Contramuestra";
            if (dgv.Columns.Contains("DGVUCodLinea")) dgv.Columns["DGVUCodLinea"].DataPropertyName = "Código Linea";
            if (dgv.Columns.Contains("DGVULinea")) dgv.Columns["DGVULinea"].DataPropertyName = "Linea";

            if (dgv.Columns.Contains("DGVUMerma")) dgv.Columns["DGVUMerma"].DataPropertyName = "Merma";

            if (dgv.DataSource == null || insertarIndex == 0)
            {
                dgv.DataSource = dtProduccionFormato;
            }
            else
            {
                DataTable dtExistente = dgv.DataSource as DataTable;
                if (dtExistente != null)
                {
                    foreach (DataRow row in dtProduccionFormato.Rows)
                    {
                        dtExistente.ImportRow(row);
                    }
                }
            }

            dgv.ResumeLayout();
            return false;
        }
        /// <summary>
        /// Creates the empty unit production table with string columns; its Tamaño, Cantidad and
        /// Contramuestra names are among those read by ObtenerKilosDeUnidades and EsContramuestra.
        /// </summary>
        internal System.Data.DataTable getDTProduccionFormato()
        {
            System.Data.DataTable dtProduccionFormato = new System.Data.DataTable();
            dtProduccionFormato.Columns.Add("Código Pedido");
            dtProduccionFormato.Columns.Add("Código Producción");
            dtProduccionFormato.Columns.Add("Semana");
            dtProduccionFormato.Columns.Add("Año");
            dtProduccionFormato.Columns.Add("Código Producto");
            dtProduccionFormato.Columns.Add("Código Formato");
            dtProduccionFormato.Columns.Add("Producto");
            dtProduccionFormato.Columns.Add("Tamaño");
            dtProduccionFormato.Columns.Add("Medida");
            dtProduccionFormato.Columns.Add("Cantidad");
            dtProduccionFormato.Columns.Add("Temperatura Cocción");
            dtProduccionFormato.Columns.Add("Tiempo Cocción");
            dtProduccionFormato.Columns.Add("Fecha Producción");
            dtProduccionFormato.Columns.Add("Fecha Despacho");
            dtProduccionFormato.Columns.Add("Fecha Consumo");
            dtProduccionFormato.Columns.Add("Código Equipo");
            dtProduccionFormato.Columns.Add("Equipo");
            dtProduccionFormato.Columns.Add("Máximo Bolsas");
            dtProduccionFormato.Columns.Add("Batch Número");
            dtProduccionFormato.Columns.Add("Cálculo Manual");
            dtProduccionFormato.Columns.Add("Contramuestra");
            dtProduccionFormato.Columns.Add("Extra");
            dtProduccionFormato.Columns.Add("Código Linea");
            dtProduccionFormato.Columns.Add("Linea");

            return dtProduccionFormato;
        }

        /// <summary>
        /// One product entry placed in a weekday cell of the calcularPlanificacionKG output.
        /// </summary>
        private class ItemProduccionPlanif
        {
            public string Producto { get; set; }
            public decimal Kilos { get; set; }
            public decimal Batches { get; set; }
        }
    }
}
