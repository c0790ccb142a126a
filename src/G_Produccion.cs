/*
 * Plans one ISO week of production in two editable grids, one by kilos and one by units, next to
 * customer orders, composite-product detail and totals. cargarSemana builds ti from the picked
 * date, rebinds both grids, the detail and the orders through GH_Produccion, and ends with
 * validar. Adding, splitting, combining, removing and editing rows all change the bound DataTables
 * in memory and then call validar. Nothing reaches the database until Guardar writes both tables
 * under one production code. The siguiendo flag suspends the cross-grid selection following while
 * grids are filled or selected from code. Handlers check the loaded week with semanaCargada,
 * ignore S_Excepcion and show other errors through Mensaje.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Util;
using Obj_Produccion;

namespace Produccion
{
    public partial class G_Produccion : Form
    {
        /// <summary>
        /// Week being shown, with its ISO number and year. It stays null until a load succeeds, and
        /// semanaCargada treats null as no week loaded.
        /// </summary>
        private Obj_Tiempo ti;
        /// <summary>
        /// Helper that fills, totals and plans the grids. The form keeps a single instance for its
        /// whole life.
        /// </summary>
        private GH_Produccion ghp = new GH_Produccion();
        /// <summary>
        /// Equipment and production-line tables read once in the constructor. They serve lookups in
        /// equipo, the add methods and calcularProduccion, and are not re-read when the week
        /// changes.
        /// </summary>
        private DataTable equipos, lineas;
        /// <summary>
        /// Value of a kilos-grid cell when its edit began, written back when that edit fails.
        /// </summary>
        private object valorAnterior;
        /// <summary>
        /// True while grids are loaded, totalized or selected from code. buscarProducto,
        /// seguirEquipo and the totals part of seguirProduccion do nothing then, so a selection
        /// made by code does not start another search across grids.
        /// </summary>
        private bool siguiendo;
        /// <summary>
        /// Splitter position as a fraction of the split container's height, e.g. a splitter at 300
        /// in a 600-pixel container gives 0.5.
        /// </summary>
        private double proporcion;
        /// <summary>
        /// WindowState seen at the last Resize, used to detect maximize and restore.
        /// </summary>
        private FormWindowState estadoAnterior;

        /// <summary>
        /// Order matters here. Equipment and lines must exist before the grid handlers can look
        /// them up, and the grid windows are created before the week is bound. A failure is
        /// reported and leaves the form open with nothing loaded.
        /// </summary>
        public G_Produccion()
        {
            InitializeComponent();
            // Taken from the designer layout before any resize. The cast to double avoids integer
            // division, which would always give 0 here.
            proporcion = (double)splitContainer1.SplitterDistance / splitContainer1.Height;
            estadoAnterior = WindowState;
            // Default planning view. button_calcularPlanificacion_Click compares against this
            // exact text.
            comboBox_filtroColumna.Text = "Ver por batch";
            // Sum labels stay empty until the user first selects cells.
            label_suma.Text = label_sumaPedido.Text = label_sumaPlanificacionUn.Text = label_sumaProduccion.Text = string.Empty;
            try
            {
                // Equipment ordered by Descripción. The first row therefore becomes the default
                // equipment for rows added without a matching product.
                equipos = new BD_Equipo().getEquipos(string.Empty, "Cualquiera", false, string.Empty, "order by [Descripción]");
                lineas = new BD_Producccion().getLineaProduccion();
                // Both combo columns share one equipos table, so Descripción is displayed and
                // Código Equipo is stored from the same source.
                foreach (DataGridViewComboBoxColumn c in new[] { DGVEquipo, DGVUEquipo })
                {
                    c.DataSource = equipos;
                    c.DisplayMember = "Descripción";
                    c.ValueMember = "Código Equipo";
                }
                // Mono: la celda combo no muestra la descripción del equipo ni convierte el equipo elegido a su código
                foreach (DataGridView grilla in new[] { dataGridView_produccion, dataGridView_produccionUnidades })
                {
                    grilla.CellFormatting += (s, e) =>
                    {
                        // Only combo columns whose value is not already text are looked up, and
                        // e.ColumnIndex >= 0 excludes row headers. A code with no matching
                        // equipment keeps its raw value.
                        DataRow eq = e.ColumnIndex >= 0 && grilla.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn && !(e.Value is string) ? equipo(e.Value) : null;
                        if (eq != null) { e.Value = eq["Descripción"]; e.FormattingApplied = true; }
                    };
                    grilla.DataError += (s, e) =>
                    {
                        // The editing combo's SelectedValue is the equipment code. Without an
                        // editing combo or a selection, the error is reported as a format error
                        // and nothing is written.
                        ComboBox cb = grilla.EditingControl as ComboBox;
                        if (cb == null || cb.SelectedValue == null)
                        {
                            new Mensaje(TipoMensaje.ERROR, "El valor ingresado no tiene el formato correcto.", e.Exception, this);
                            return;
                        }
                        // Writes the code straight into the bound DataRow column named by
                        // DataPropertyName, bypassing the value the grid rejected.
                        filaDe(grilla.Rows[e.RowIndex])[grilla.Columns[e.ColumnIndex].DataPropertyName] = cb.SelectedValue;
                        // BeginInvoke runs the grid's own CellEndEdit handler after the error
                        // event has returned. Equipment name, capacity, batches and totals are
                        // then recalculated as if the edit had ended normally.
                        BeginInvoke((Action)(() => (grilla == dataGridView_produccion ? (DataGridViewCellEventHandler)dataGridView_produccion_CellEndEdit
                            : dataGridView_produccionUnidades_CellEndEdit)(grilla, new DataGridViewCellEventArgs(e.ColumnIndex, e.RowIndex))));
                    };
                }
                // Mono genera de nuevo las columnas de una grilla enlazada al crear su ventana (pestañas aún no vistas): se crean antes
                foreach (TabControl t in new[] { tabControl1, tabControl2 })
                    foreach (TabPage p in t.TabPages)
                        crearVentanas(p);
                // First load, for the date the picker shows when the form opens.
                cargarSemana();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al cargar la producción", ex, this);
            }
        }

        #region carga y validación

        /// <summary>
        /// CARGA LA SEMANA DEL DÍA SELECCIONADO: PRODUCCIÓN POR KILOS Y UNIDADES, PEDIDOS, COMPUESTOS Y TOTALIZADOS.
        /// </summary>
        private void cargarSemana()
        {
            // Only the date part is kept, so the time of day never changes the computed week.
            DateTime fecha = dateTimePicker_numeroSemana.Value.Date;
            ti = new Obj_Tiempo();
            // Week and year both use the ISO rules. A day in early January can belong to the last
            // week of the previous ISO year, so the year is not taken from fecha.Year.
            ti.NumeroSemana = Utilidades.getNumeroSemanaIso8601(fecha);
            ti.Anio = Utilidades.getAnioIso8601(fecha);
            label_semana.Text = "Semana " + ti.NumeroSemana + " del " + ti.Anio + ": del " + Utilidades.getPrimerDiaSemana(fecha).ToShortDateString()
                + " al " + Utilidades.getUltimoDiaSemana(fecha).ToShortDateString();
            BD_Producccion bd = new BD_Producccion();
            // Suspends selection following while grids are rebound. The finally restores it even
            // when a load throws.
            siguiendo = true;
            try
            {
                // Both grids are unbound first. If a load throws before a grid is bound again, its
                // DataSource stays null and semanaCargada blocks later actions until a reload
                // succeeds.
                dataGridView_produccion.DataSource = null;
                dataGridView_produccionUnidades.DataSource = null;
                ghp.agregaProduccion(dataGridView_produccion, bd.getProducccion(ti, null, string.Empty), 0, DGVEquipo);
                // Unit rows are requested ordered by production date, product and dispatch date.
                ghp.agregaProduccionFormato(dataGridView_produccionUnidades,
                    bd.getProducccionFormato(ti, null, string.Empty, "order by [Fecha Producción], Producto, [Fecha Despacho]"), 0, DGVUEquipo);
                // Planning grids are only cleared, not recalculated. The user has to press
                // Calcular again for the new week.
                dataGridView_planificacionSemanal.DataSource = null;
                dataGridView_planificacionSemanalUN.DataSource = null;
                ghp.GetDetalleDescompuesto(ti, dataGridView_detalleDescompuesto);
                // Orders come last, after the composite-product detail.
                cargarPedidos();
            }
            finally { siguiendo = false; }
            // Runs after siguiendo has been reset in the finally, and sets the guard again itself.
            validar();
        }

        /// <summary>
        /// PEDIDOS DE LA SEMANA; SE PUEDEN CORREGIR LA CANTIDAD Y LAS FECHAS DE DESPACHO Y PRODUCCIÓN.
        /// </summary>
        private void cargarPedidos()
        {
            // Once the helper fills the order grid, it is made editable but limited to three
            // columns.
            ghp.GetPedidosClientes(ti, dataGridView_pedidosClientes);
            dataGridView_pedidosClientes.ReadOnly = false;
            foreach (DataGridViewColumn c in dataGridView_pedidosClientes.Columns)
                c.ReadOnly = c.Name != "Cantidad" && c.Name != "Fecha Despacho" && c.Name != "Fecha Est. Producción";
        }

        /// <summary>
        /// TOTALIZA PRODUCTOS Y EQUIPOS Y MARCA LAS DIFERENCIAS.
        /// </summary>
        private void validar()
        {
            // Same guard pattern as cargarSemana: selection following stays off while the totals
            // grids are refilled.
            siguiendo = true;
            try
            {
                // Receives both production grids, the three totals grids, the two difference
                // labels and the two equipment lists. Validar and Guardar afterwards read the
                // labels' Visible and the totals cells' colors.
                ghp.ValidarYTotalizarProduccion(ti, null, dataGridView_produccion, dataGridView_produccionUnidades, dataGridView_totalProduccion,
                    dataGridView_totalEquipos, dataGridView_totalizadoEquiposUnidades, label_diferencia, label_diferenciaEquipos, listBox_equiposKg, listBox_equiposUn);
            }
            finally { siguiendo = false; }
        }

        /// <summary>
        /// Precondition for many actions: throws S_Excepcion when ti is null or either production
        /// grid is unbound.
        /// </summary>
        private void semanaCargada()
        {
            if (ti == null || dataGridView_produccion.DataSource == null || dataGridView_produccionUnidades.DataSource == null)
                throw new S_Excepcion("E", "No hay producción cargada: seleccione un día de la semana y presione Continuar.");
        }

        /// <summary>
        /// Recalculates the week's production in the database from its orders. Each production line
        /// is passed as an Obj_Produccion with only CodLinea set. The reload that follows replaces
        /// the grids, so unsaved edits are lost.
        /// </summary>
        private void calcularProduccion()
        {
            semanaCargada();
            // Refuses to calculate when the week has no order summary rows.
            if (new BD_Pedido().getPedidosResumen(ti, null).Rows.Count == 0)
                throw new S_Excepcion("E", "No hay pedidos para la semana " + ti.NumeroSemana + " del " + ti.Anio + ".");
            List<Obj_Produccion.Obj_Produccion> l = new List<Obj_Produccion.Obj_Produccion>();
            foreach (DataRow r in lineas.Rows)
            {
                Obj_Produccion.Obj_Produccion p = new Obj_Produccion.Obj_Produccion();
                p.CodLinea = r["Código Linea"].ToString();
                l.Add(p);
            }
            new BD_Producccion().calcularProduccion(ti, l);
            // Reloads so the grids show what the database now holds.
            cargarSemana();
        }

        #endregion

        #region utilidades de grillas

        /// <summary>
        /// Reading Handle makes each DataGridView create its window now. The recursion reaches
        /// grids nested in panels and tab pages.
        /// </summary>
        private static void crearVentanas(Control c)
        {
            if (c is DataGridView) { _ = c.Handle; }
            foreach (Control hijo in c.Controls) crearVentanas(hijo);
        }

        private DataGridView grillaProduccion()
        {
            // Returns the units grid only while the units tab is selected. Any other tab counts as
            // the kilos grid.
            return tabControl1.SelectedTab == tabPage_produccionUnidades ? dataGridView_produccionUnidades : dataGridView_produccion;
        }

        private static DataRow filaDe(DataGridViewRow f)
        {
            // Null for a null row and for rows not backed by a DataRowView, such as unbound grids
            // or the new-row placeholder.
            return f == null ? null : (f.DataBoundItem as DataRowView)?.Row;
        }

        private static List<DataRow> filasSeleccionadas(DataGridView dgv)
        {
            // Takes the rows of all selected cells, or the current row when no cell is selected,
            // as DataRows. Rows with several selected cells appear once, and the list is ordered
            // by position in the table. E.g. cells in rows 5, 2 and 5 give rows 2 and 5. Rows that
            // map to null are dropped, so the list can be empty.
            return dgv.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).DefaultIfEmpty(dgv.CurrentRow).Select(filaDe).Where(r => r != null)
                .Distinct().OrderBy(r => r.Table.Rows.IndexOf(r)).ToList();
        }

        /// <summary>
        /// Valor de la fila: de su DataRow si la grilla está enlazada, si no de la celda de esa columna.
        /// </summary>
        private static string dato(DataGridViewRow f, string columna)
        {
            DataRow r = filaDe(f);
            // Bound rows are read by DataRow column name, and unbound grids such as the totals by
            // grid column Name. A bound row without that column gives an empty string.
            return r != null ? (r.Table.Columns.Contains(columna) ? r[columna].ToString() : string.Empty) : f.Cells[columna].Value?.ToString();
        }

        private DataRow equipo(object codigo)
        {
            // Matches codes as text, so a number and its string form find the same equipment.
            // Returns null when no code matches; DBNull converts to an empty string.
            return equipos.AsEnumerable().FirstOrDefault(r => r["Código Equipo"].ToString() == Convert.ToString(codigo));
        }

        /// <summary>
        /// SELECCIONA LAS FILAS QUE CUMPLEN LA CONDICIÓN Y MUESTRA LA PRIMERA.
        /// </summary>
        private bool marcar(DataGridView dgv, Func<DataGridViewRow, bool> condicion)
        {
            // Saves and restores siguiendo rather than resetting it to false, so marcar can run
            // inside an already guarded section without ending it early.
            bool encontrado = false, antes = siguiendo;
            siguiendo = true;
            try
            {
                // Clears the whole selection first, even when no row will match.
                dgv.ClearSelection();
                foreach (DataGridViewRow f in dgv.Rows)
                    if (condicion(f))
                    {
                        f.Selected = true;
                        // Scrolls only to the first match, and only while the grid shows at least
                        // one row.
                        if (!encontrado && dgv.DisplayedRowCount(false) > 0)
                            dgv.FirstDisplayedScrollingRowIndex = f.Index;
                        encontrado = true;
                    }
            }
            finally { siguiendo = antes; }
            // True when at least one row matched. Callers switch tabs only in that case.
            return encontrado;
        }

        /// <summary>
        /// BUSCA EL PRODUCTO EN LA PRODUCCIÓN POR KILOS, Y SI NO ESTÁ, EN LA DE UNIDADES.
        /// </summary>
        private void buscarProducto(string codProducto)
        {
            // Does nothing while following is suspended, for an empty code, or before the kilos
            // grid is bound.
            if (siguiendo || string.IsNullOrEmpty(codProducto) || dataGridView_produccion.DataSource == null) return;
            // Searches kilos first. Units are searched only when no kilos row matched, so a
            // product found in both grids always lands on the kilos tab.
            if (marcar(dataGridView_produccion, f => dato(f, "Código Producto") == codProducto))
                tabControl1.SelectedTab = tabPage_produccionKilos;
            else if (marcar(dataGridView_produccionUnidades, f => dato(f, "Código Producto") == codProducto))
                tabControl1.SelectedTab = tabPage_produccionUnidades;
        }

        private void seguirProduccion(DataGridView dgv)
        {
            // Updates the sum label only for the grid on the visible tab, so selecting in the
            // hidden grid does not overwrite it.
            if (dgv == grillaProduccion())
                label_sumaProduccion.Text = "Suma: " + Utilidades.SumarCeldasDataGridView(dgv.SelectedCells, 2)[0];
            DataRow r = filaDe(dgv.CurrentRow);
            // Follows the current product into the totals grid. That grid is unbound, so it is
            // matched by the DGVTPCodProducto column Name.
            if (!siguiendo && r != null)
                marcar(dataGridView_totalProduccion, f => dato(f, "DGVTPCodProducto") == r["Código Producto"].ToString());
        }

        /// <summary>
        /// SELECCIONA LA PRODUCCIÓN DEL EQUIPO (Y DEL DÍA, SI LA CELDA ES DE UN DÍA) ELEGIDO EN EL TOTALIZADO.
        /// </summary>
        private void seguirEquipo(DataGridView totales, DataGridView produccion, TabPage pagina)
        {
            // Ignored while following is suspended, without a current totals cell, or before the
            // target grid is bound.
            if (siguiendo || totales.CurrentCell == null || produccion.DataSource == null) return;
            string equipo = dato(totales.CurrentRow, "Equipo");
            // The clicked column decides the filter. Equipo and Total Batches select every row of
            // that equipment, and any other column Name is taken as a day name compared with
            // nombreDia of each row's production date.
            string dia = totales.Columns[totales.CurrentCell.ColumnIndex].Name;
            bool porDia = dia != "Equipo" && dia != "Total Batches";
            if (marcar(produccion, f => dato(f, "Equipo") == equipo && (!porDia || nombreDia(dato(f, "Fecha Producción")) == dia)))
                tabControl1.SelectedTab = pagina;
        }

        private static string nombreDia(string fecha)
        {
            DateTime d;
            // Day name in the current culture, capitalized by ConvertirACapital so it can equal
            // the totals column Name. A date that cannot be parsed gives an empty string and
            // matches no day column.
            return DateTime.TryParse(fecha, out d) ? Utilidades.ConvertirACapital(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(d.DayOfWeek)) : string.Empty;
        }

        private static string equiposSeleccionados(ListBox lb, string comillas, string separador)
        {
            // Joins the selected items' texts, doubling single quotes and wrapping each text in
            // comillas. E.g. items A and B's with "'" and "," give 'A','B''s'.
            return string.Join(separador, lb.SelectedItems.Cast<object>().Select(o => comillas + lb.GetItemText(o).Replace("'", "''") + comillas));
        }

        /// <summary>
        /// BATCHS DEL EQUIPO PARA LOS KILOS: ENTEROS HACIA ARRIBA, SALVO TURBOJET Y HORNO.
        /// </summary>
        private void calcularBatchs(DataRow r)
        {
            decimal kilos, capacidad;
            // Leaves Total Batchs unchanged when kilos or capacity is not a number, or capacity is
            // zero or negative. This also keeps the division below from dividing by zero.
            if (!decimal.TryParse(r["Kilos a producir"].ToString(), out kilos) || !decimal.TryParse(r["Kilos x Batch"].ToString(), out capacidad) || capacidad <= 0)
                return;
            DataRow eq = equipo(r["Código Equipo"]);
            // Unknown equipment gets an empty type, so it follows the round-up rule.
            string tipo = eq == null ? string.Empty : eq["Tipo Equipo"].ToString();
            decimal batch = kilos / capacidad;
            // Except for TurboJet and Horno, a fraction of 0.01 or more rounds up to the next
            // whole batch. E.g. 250 kg at 100 kg per batch gives 2.5, then 3, while TurboJet keeps
            // 2.5. A fraction below 0.01, as in 200.5/100 = 2.005, is not rounded up and becomes
            // 2.01 in the next step.
            if (tipo != "TurboJet" & tipo != "Horno") if (batch % 1 >= 0.01m) batch = (int)batch + 1;
            batch = decimal.Round(batch, 2, MidpointRounding.AwayFromZero);
            // Never below 0.01 batches, so a row with 0 kilos still gets 0.01.
            if (batch < 0.01m) batch = 0.01m;
            r["Total Batchs"] = batch;
        }

        /// <summary>
        /// Next batch number for one equipment and day: the highest Batch Número among non-deleted
        /// rows with the same code and same date text, plus one. E.g. batches 1, 2 and 4 give 5,
        /// and none gives 1. Dates are compared as text, so both values must format the same way.
        /// </summary>
        private static int siguienteBatch(DataTable dt, object codEquipo, object fecha)
        {
            return dt.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && r["Código Equipo"].ToString() == codEquipo.ToString()
                && r["Fecha Producción"].ToString() == fecha.ToString() && r["Batch Número"] != DBNull.Value)
                .Select(r => Convert.ToInt32(r["Batch Número"])).DefaultIfEmpty(0).Max() + 1;
        }

        private static bool bit(object valor)
        {
            bool b;
            // Accepts a bool, or text that parses as true. DBNull, null and any other text count
            // as false.
            return valor is bool ? (bool)valor : bool.TryParse(Convert.ToString(valor), out b) && b;
        }

        private static object nulo(object valor)
        {
            // Turns DBNull into null for the Obj_Produccion fields that may be empty.
            return valor == DBNull.Value ? null : valor;
        }

        /// <summary>
        /// LISTA PARA ELEGIR LA FILA A AGREGAR (DOBLE CLIC O ACEPTAR).
        /// </summary>
        private DataRow elegir(DataTable dt, string titulo, string sinDatos, params string[] columnas)
        {
            semanaCargada();
            // Both checks throw S_Excepcion before any dialog is built. A null table counts as
            // empty and shows the sinDatos message.
            if (dt == null || dt.Rows.Count == 0) throw new S_Excepcion("E", sinDatos);
            // The using block disposes the dialog and its grid once the chosen row has been read.
            using (Form f = new Form { Text = titulo, Size = new Size(760, 420), StartPosition = FormStartPosition.CenterParent, ShowIcon = false, ShowInTaskbar = false, MinimizeBox = false })
            {
                DataGridView dgv = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, ReadOnly = true, AllowUserToAddRows = false, MultiSelect = false,
                    SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersWidth = 15, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
                foreach (string c in columnas)
                    dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = c, HeaderText = c, Name = c });
                dgv.DataSource = dt;
                Button aceptar = new Button { Text = "Aceptar", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                // Double-clicking a cell sets DialogResult, which closes the modal dialog as OK
                // just like the Aceptar button.
                dgv.CellDoubleClick += (s, e) => f.DialogResult = DialogResult.OK;
                f.Controls.Add(dgv);
                f.Controls.Add(aceptar);
                f.AcceptButton = aceptar;
                if (f.ShowDialog(this) != DialogResult.OK) return null;
                // When the current row does not map to a DataRow, the table's first row is
                // returned instead.
                return filaDe(dgv.CurrentRow) ?? dt.Rows[0];
            }
        }

        /// <summary>
        /// AGREGA UNA FILA A LA PRODUCCIÓN POR KILOS, EN EL EQUIPO DEL MISMO PRODUCTO (O EL PRIMERO).
        /// </summary>
        private void agregarKilos(object codProducto, object producto, decimal kilos, object fecha, object codLinea)
        {
            DataTable dt = (DataTable)dataGridView_produccion.DataSource;
            // The first non-deleted row of the same product supplies the equipment and Batch x
            // Turno. Without one, the first equipment in the list is used and Batch x Turno stays
            // null.
            DataRow igual = dt.AsEnumerable().FirstOrDefault(r => r.RowState != DataRowState.Deleted && r["Código Producto"].ToString() == codProducto.ToString());
            DataRow eq = igual != null ? equipo(igual["Código Equipo"]) : equipos.Rows.Cast<DataRow>().FirstOrDefault();
            // Line name looked up by code. An unknown line leaves the name as DBNull.
            DataRow l = lineas.AsEnumerable().FirstOrDefault(r => r["Código Linea"].ToString() == codLinea.ToString());
            DataTable nuevo = ghp.getDTProduccion();
            // Values are positional and must follow the column order of the table from
            // ghp.getDTProduccion(). Kilos are rounded to 2 decimals.
            nuevo.Rows.Add(DBNull.Value, codProducto, producto, decimal.Round(kilos, 2), fecha, eq == null ? DBNull.Value : eq["Código Equipo"],
                eq == null ? DBNull.Value : eq["Descripción"], eq == null ? DBNull.Value : eq["Capacidad Máxima"], igual == null ? DBNull.Value : igual["Batch x Turno"],
                0, true, codLinea, l == null ? DBNull.Value : l["Linea Producción"]);
            ghp.agregaProduccion(dataGridView_produccion, nuevo, dataGridView_produccion.Rows.Count + 1, DGVEquipo);
            // Treats the bound table's last row as the row just added and computes its batches
            // from kilos and the equipment's capacity.
            calcularBatchs(dt.Rows[dt.Rows.Count - 1]);
            tabControl1.SelectedTab = tabPage_produccionKilos;
            // The totals are refreshed after the new row and its batches are in place.
            validar();
        }

        /// <summary>
        /// AGREGA UN FORMATO DE UN PEDIDO A LA PRODUCCIÓN POR UNIDADES, CON EL SIGUIENTE BATCH DEL EQUIPO Y DÍA.
        /// </summary>
        private void agregarUnidades(DataRow pedido, object codFormato, object tamano, object unidad, object cantidad, object fechaProduccion, object fechaDespacho)
        {
            DataTable dt = (DataTable)dataGridView_produccionUnidades.DataSource;
            DataRow igual = dt.AsEnumerable().FirstOrDefault(r => r.RowState != DataRowState.Deleted && r["Código Producto"].ToString() == pedido["Código Producto"].ToString());
            // Equipment, cooking temperature, cooking time and Merma are copied from the first
            // non-deleted row of the same product. Without one, the first equipment in the list is
            // used and the others stay null.
            DataRow eq = igual != null ? equipo(igual["Código Equipo"]) : equipos.Rows.Cast<DataRow>().FirstOrDefault();
            DataRow linea = lineas.AsEnumerable().FirstOrDefault(r => r["Código Linea"].ToString() == pedido["Código Linea"].ToString());
            object codEquipo = eq == null ? DBNull.Value : eq["Código Equipo"];
            DataTable nuevo = ghp.getDTProduccionFormato();
            // Positional values matching ghp.getDTProduccionFormato(). The size label uses up to
            // three decimals, so 1.5 with kg gives "1.5 kg". The quantity is rounded to whole
            // units with decimal.Round's default to-even rule, so 2.5 gives 2 and 3.5 gives 4. The
            // batch number is computed before the row is added, from the rows already in the grid.
            nuevo.Rows.Add(pedido["Código Pedido"], DBNull.Value, ti.NumeroSemana, ti.Anio, pedido["Código Producto"], codFormato, pedido["Producto"], tamano, string.Format("{0:0.###} {1}", tamano, unidad),
                decimal.ToInt32(decimal.Round(Convert.ToDecimal(cantidad))), igual == null ? DBNull.Value : igual["Temperatura Cocción"],
                igual == null ? DBNull.Value : igual["Tiempo Cocción"], fechaProduccion, fechaDespacho, DBNull.Value, codEquipo,
                eq == null ? DBNull.Value : eq["Descripción"], eq == null ? DBNull.Value : eq["Cantidad Bolsas"], siguienteBatch(dt, codEquipo, fechaProduccion),
                true, false, false, pedido["Código Linea"], linea == null ? DBNull.Value : linea["Linea Producción"]);
            ghp.agregaProduccionFormato(dataGridView_produccionUnidades, nuevo, dataGridView_produccionUnidades.Rows.Count + 1, DGVUEquipo);
            DataRow agregada = dt.Rows[dt.Rows.Count - 1];
            // Unidad Medida and Merma are set afterwards on the bound table's last row, taken as
            // the row just added.
            agregada["Unidad Medida"] = unidad;
            agregada["Merma"] = igual == null ? DBNull.Value : igual["Merma"];
            tabControl1.SelectedTab = tabPage_produccionUnidades;
            validar();
        }

        #endregion

        #region semana, cálculo y guardado

        /// <summary>
        /// AL ELEGIR OTRO DÍA SE MUESTRA SU SEMANA, Y SI CAMBIA LA SEMANA SE CARGA SU PRODUCCIÓN.
        /// </summary>
        private void dateTimePicker_numeroSemana_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DateTime f = dateTimePicker_numeroSemana.Value;
                // Reloads only when the ISO week or year differs from the loaded one, so moving
                // inside the same week keeps unsaved edits.
                if (ti == null || !ti.NumeroSemana.Equals(Utilidades.getNumeroSemanaIso8601(f)) || !ti.Anio.Equals(Utilidades.getAnioIso8601(f)))
                    cargarSemana();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al cargar la producción de la semana", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// CARGA LA SEMANA ELEGIDA Y PASA A LA PRODUCCIÓN POR KILOS.
        /// </summary>
        private void button_continuar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Unlike the date picker, Continuar always reloads, which discards unsaved edits
                // of the same week.
                cargarSemana();
                tabControl1.SelectedTab = tabPage_produccionKilos;
                dataGridView_produccion.Focus();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al cargar la producción de la semana", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// CALCULA LA PRODUCCIÓN DE LA SEMANA DESDE SUS PEDIDOS, EN TODAS LAS LINEAS.
        /// </summary>
        private void linkLabel_calcularProduccion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                calcularProduccion();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al calcular la producción", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// DESCOMPONE LOS PRODUCTOS COMPUESTOS PEDIDOS Y RECALCULA LA PRODUCCIÓN.
        /// </summary>
        private void linkLabel_calcularProductosCompuestos_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                semanaCargada();
                // Composite products are computed in the database first, so the production
                // calculated next includes their parts.
                new BD_Producccion().calcularProductosCompuestos(ti);
                calcularProduccion();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, ex.Message, ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void button_validar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                semanaCargada();
                // EndEdit commits any cell still being edited in either grid, so the totals
                // include it.
                dataGridView_produccion.EndEdit();
                dataGridView_produccionUnidades.EndEdit();
                validar();
                string detalle = string.Empty;
                // Lists the equipment-total cells colored LightCoral with their column header.
                // Below, it also lists the product-total rows whose Diferencia cell is not
                // LightGreen. These checks depend on the colors the totalizing step leaves.
                foreach (DataGridViewRow f in dataGridView_totalEquipos.Rows)
                    foreach (DataGridViewCell c in f.Cells)
                        if (c.Style.BackColor == Color.LightCoral)
                            detalle += "• " + f.Cells["Equipo"].Value + ", " + c.OwningColumn.HeaderText + ": " + c.Value + " batchs.\n";
                foreach (DataGridViewRow f in dataGridView_totalProduccion.Rows)
                    if (f.Cells[DGVTPDiferencia.Name].Style.BackColor != Color.LightGreen)
                        detalle += "• " + f.Cells[DGVTPProducto.Name].Value + ": diferencia de " + f.Cells[DGVTPDiferencia.Name].Value + " kilos.\n";
                if (detalle.Length == 0)
                    new Mensaje(TipoMensaje.INFORMACION, "La producción de la semana no tiene diferencias con los pedidos ni equipos con sobreproducción.", this);
                else
                    new Mensaje(TipoMensaje.Advertencia, ((label_diferenciaEquipos.Visible ? label_diferenciaEquipos.Text + ".\n" : string.Empty)
                        + (label_diferencia.Visible ? label_diferencia.Text + "." : string.Empty)).Trim(), new Exception(detalle), this);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al validar la producción", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// GUARDA LA PRODUCCIÓN DE LA SEMANA, POR KILOS Y POR UNIDADES.
        /// </summary>
        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                semanaCargada();
                dataGridView_produccion.EndEdit();
                dataGridView_produccionUnidades.EndEdit();
                validar();
                // With differences present, any answer other than Yes cancels the save.
                if ((label_diferencia.Visible || label_diferenciaEquipos.Visible) && new S_Excepcion().Pregunta(
                    "La producción tiene diferencias con los pedidos o equipos con sobreproducción (vea Validar).\n¿Desea guardarla de todas formas?", "Guardar producción") != DialogResult.Yes)
                    return;
                // Select() without a filter leaves out deleted rows, so a week where every row was
                // removed counts as empty and is not saved.
                if (((DataTable)dataGridView_produccion.DataSource).Select().Length + ((DataTable)dataGridView_produccionUnidades.DataSource).Select().Length == 0)
                    throw new S_Excepcion("E", "No hay producción para guardar en la semana " + ti.NumeroSemana + " del " + ti.Anio + ".");
                BD_Producccion bd = new BD_Producccion();
                // One production code is created and shared by the kilos and units rows of this
                // save.
                string cod = bd.crearCodigoProduccion(ti);
                List<Obj_Produccion.Obj_Produccion> kilos = new List<Obj_Produccion.Obj_Produccion>(), unidades = new List<Obj_Produccion.Obj_Produccion>();
                foreach (DataRow r in ((DataTable)dataGridView_produccion.DataSource).Rows)
                {
                    // Deleted rows are skipped because reading their fields throws. Rows removed
                    // in the grid are simply not sent.
                    if (r.RowState == DataRowState.Deleted) continue;
                    Obj_Produccion.Obj_Produccion p = new Obj_Produccion.Obj_Produccion();
                    p.NumeroSemana = ti.NumeroSemana;
                    p.Anio = ti.Anio;
                    p.CodProduccion = cod;
                    p.CodProducto = r["Código Producto"];
                    p.CodEquipo = nulo(r["Código Equipo"]);
                    p.CantidadKilos = r["Kilos a producir"];
                    p.FechaProduccion = r["Fecha Producción"];
                    p.Batch = r["Total Batchs"];
                    // Checkbox values may arrive as bool or text, and bit reads both.
                    p.CalculoManual = bit(r["Cálculo Manual"]);
                    p.Extra = bit(r["Extra"]);
                    kilos.Add(p);
                }
                foreach (DataRow r in ((DataTable)dataGridView_produccionUnidades.DataSource).Rows)
                {
                    if (r.RowState == DataRowState.Deleted) continue;
                    Obj_Produccion.Obj_Produccion p = new Obj_Produccion.Obj_Produccion();
                    p.NumeroSemana = ti.NumeroSemana;
                    p.Anio = ti.Anio;
                    p.CodProduccion = cod;
                    p.CodLinea = r["Código Linea"];
                    p.CodFormato = r["Código Formato"];
                    p.CodEquipo = nulo(r["Código Equipo"]);
                    p.CodPedido = r["Código Pedido"];
                    p.CantidadUnidades = r["Cantidad"];
                    p.TemperaturaCoccion = r["Temperatura Cocción"];
                    p.TiempoCoccion = r["Tiempo Cocción"];
                    p.CalculoManual = bit(r["Cálculo Manual"]);
                    p.Contramuestra = bit(r["Contramuestra"]);
                    p.FechaProduccion = r["Fecha Producción"];
                    // An empty dispatch date is sent as null.
                    p.FechaDespacho = nulo(r["Fecha Despacho"]);
                    p.BatchNumero = r["Batch Número"];
                    unidades.Add(p);
                }
                // Kilos are written before units, and the week is then reloaded from the database.
                bd.setProduccion(kilos);
                bd.setProduccionFormato(unidades);
                new Mensaje("Producción de la semana " + ti.NumeroSemana + " guardada con éxito.", this);
                cargarSemana();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al guardar la producción", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        #endregion

        #region edición de la producción

        private void dataGridView_produccion_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Only the kilos grid stores the old value here. The units grid reads it from the
            // DataRow instead.
            valorAnterior = dataGridView_produccion.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }

        /// <summary>
        /// VALIDA LO EDITADO, RECALCULA LOS BATCHS Y LOS TOTALIZADOS.
        /// </summary>
        private void dataGridView_produccion_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell celda = dataGridView_produccion.Rows[e.RowIndex].Cells[e.ColumnIndex];
            try
            {
                DataRow r = filaDe(celda.OwningRow);
                Obj_Produccion.Obj_Produccion p = new Obj_Produccion.Obj_Produccion();
                string columna = celda.OwningColumn.Name;
                // Editing kilos or total batches marks the row as manual. Kilos and equipment
                // changes recompute Total Batchs, but a batch count typed by hand is kept. An
                // S_Excepcion anywhere in this block restores valorAnterior without a message.
                if (columna == DGVKilos.Name)
                {
                    p.CantidadKilos = celda.Value;
                    r["Cálculo Manual"] = true;
                    calcularBatchs(r);
                }
                else if (columna == DGVTotalBatchs.Name)
                {
                    p.Batch = celda.Value;
                    r["Cálculo Manual"] = true;
                }
                else if (columna == DGVFechaProduccion.Name)
                    p.FechaProduccion = celda.Value;
                else if (columna == DGVEquipo.Name)
                {
                    // A new equipment copies its Descripción and Capacidad Máxima into the row
                    // before batches are recalculated with the new capacity.
                    DataRow eq = equipo(celda.Value);
                    r["Equipo"] = eq["Descripción"];
                    r["Kilos x Batch"] = eq["Capacidad Máxima"];
                    calcularBatchs(r);
                }
                validar();
            }
            catch (S_Excepcion) { celda.Value = valorAnterior; }
            catch (Exception ex)
            {
                celda.Value = valorAnterior;
                new Mensaje(TipoMensaje.ERROR, ex.Message, ex, this);
            }
        }

        private void dataGridView_produccionUnidades_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell celda = dataGridView_produccionUnidades.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DataRow r = filaDe(celda.OwningRow);
            string campo = celda.OwningColumn.DataPropertyName;
            // Reads the Current version, which holds the committed value while the grid's change
            // is still proposed. Unbound rows and columns missing from the table fall back to the
            // cell value.
            object anterior = r != null && r.HasVersion(DataRowVersion.Current) && r.Table.Columns.Contains(campo) ? r[campo, DataRowVersion.Current] : celda.Value;
            try
            {
                Obj_Produccion.Obj_Produccion p = new Obj_Produccion.Obj_Produccion();
                string columna = celda.OwningColumn.Name;
                if (columna == DGVUCantidad.Name)
                {
                    p.CantidadUnidades = celda.Value;
                    // Quantity and batch-number edits mark the row as manual. No batch is
                    // recalculated in the units grid.
                    r["Cálculo Manual"] = true;
                }
                else if (columna == DGVUBatchNumero.Name)
                {
                    p.BatchNumero = celda.Value;
                    r["Cálculo Manual"] = true;
                }
                else if (columna == DGVUFechaProduccion.Name)
                    p.FechaProduccion = celda.Value;
                else if (columna == DGVUFechaDespacho.Name)
                    p.FechaDespacho = nulo(celda.Value);
                else if (columna == DGVUEquipo.Name)
                {
                    DataRow eq = equipo(celda.Value);
                    r["Equipo"] = eq["Descripción"];
                    // A new equipment copies its Descripción and Cantidad Bolsas into the row.
                    r["Máximo Bolsas"] = eq["Cantidad Bolsas"];
                }
                validar();
            }
            catch (S_Excepcion) { celda.Value = anterior; }
            catch (Exception ex)
            {
                celda.Value = anterior;
                new Mensaje(TipoMensaje.ERROR, ex.Message, ex, this);
            }
        }

        private void button_agregarProducto_Click(object sender, EventArgs e)
        {
            (tabControl1.SelectedTab == tabPage_produccionUnidades ? contextMenuStrip2 : contextMenuStrip1).Show(button_agregarProducto, 0, button_agregarProducto.Height);
        }

        /// <summary>
        /// AGREGA UN PRODUCTO PEDIDO EN LA SEMANA CON LOS KILOS QUE LE FALTAN.
        /// </summary>
        private void agregarProductoPedidoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable pedidos = new BD_Pedido().getPedidosResumen(ti, null);
                // Iterates the array from Select(), so rows can be removed from pedidos inside the
                // loop. Only orders whose line has Tipo Kilos remain.
                foreach (DataRow p in pedidos.Select())
                    if (!lineas.AsEnumerable().Any(l => l["Código Linea"].ToString() == p["Código Linea"].ToString() && l["Tipo"].ToString() == "Kilos")) pedidos.Rows.Remove(p);
                DataRow r = elegir(pedidos, "Agregar producto pedido", "No hay pedidos para la semana.",
                    "Código Producto", "Producto", "Cantidad");
                if (r == null) return;
                // Kilos already planned for the product in non-deleted rows, with DBNull counted
                // as 0.
                decimal planificado = ((DataTable)dataGridView_produccion.DataSource).AsEnumerable()
                    .Where(x => x.RowState != DataRowState.Deleted && x["Código Producto"].ToString() == r["Código Producto"].ToString())
                    .Sum(x => x["Kilos a producir"] == DBNull.Value ? 0 : Convert.ToDecimal(x["Kilos a producir"]));
                // Missing kilos are the ordered amount minus the planned kilos, floored at zero.
                // E.g. 120 ordered and 150 planned add a row with 0 kilos.
                decimal falta = Convert.ToDecimal(r["Cantidad"]) - planificado;
                // The new row gets the picker's date as its production date.
                agregarKilos(r["Código Producto"], r["Producto"], falta > 0 ? falta : 0, dateTimePicker_numeroSemana.Value.Date, r["Código Linea"]);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al agregar el producto", ex, this);
            }
        }

        /// <summary>
        /// AGREGA UN SUBPRODUCTO DE LOS PRODUCTOS COMPUESTOS DE LA SEMANA, CON SUS KILOS Y FECHA.
        /// </summary>
        private void agregarProductoCompuestoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow r = elegir(ti == null ? null : new BD_Producccion().GetDetalleDescompuesto(ti), "Agregar producto compuesto",
                    "No hay productos compuestos calculados para la semana.", "Producto Compuesto", "Producto", "SubFormato", "Cantidad Pedida", "Kilos", "Fecha Producción");
                if (r == null) return;
                // Kilos and production date come from the composite detail row rather than the
                // picker.
                agregarKilos(r["Código Producto"], r["Producto"], Convert.ToDecimal(r["Kilos"]), r["Fecha Producción"], r["Código Linea"]);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al agregar el producto", ex, this);
            }
        }

        /// <summary>
        /// AGREGA UN PRODUCTO DE LA MINUTA DE LA SEMANA (SIN KILOS: SE INGRESAN EN LA GRILLA).
        /// </summary>
        private void agregarProductoDesdeMinutaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The week filter is built into the query text from ti's number and year.
                DataRow r = elegir(ti == null ? null : new BD_Minuta().getDetalleMinutas(string.Empty, "Cualquiera", " and Semana=" + ti.NumeroSemana + " and Año=" + ti.Anio, false,
                    "order by [Fecha Consumo], Producto"), "Agregar producto desde minuta", "No hay minuta para la semana.", "Fecha Consumo", "Tipo Plato", "Producto");
                if (r == null) return;
                // Added with 0 kilos and the picker's date. Batches are then computed from zero,
                // giving the 0.01 minimum.
                agregarKilos(r["Código Producto"], r["Producto"], 0, dateTimePicker_numeroSemana.Value.Date, r["Código Linea"]);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al agregar el producto", ex, this);
            }
        }

        /// <summary>
        /// AGREGA CUALQUIER PRODUCTO TERMINADO VIGENTE (SIN KILOS: SE INGRESAN EN LA GRILLA).
        /// </summary>
        private void agregarCualquierProductoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow r = elegir(ti == null ? null : new BD_Producto().getProductoTerminado(string.Empty, "Cualquiera", true, string.Empty, "Descripción", false, false),
                    "Agregar cualquier producto", "No hay productos vigentes.", "Código Producto", "Descripción");
                if (r == null) return;
                agregarKilos(r["Código Producto"], r["Descripción"], 0, dateTimePicker_numeroSemana.Value.Date, r["Código Linea"]);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al agregar el producto", ex, this);
            }
        }

        /// <summary>
        /// AGREGA A LA PRODUCCIÓN POR UNIDADES UN FORMATO PEDIDO EN LA SEMANA.
        /// </summary>
        private void agregarCódigoDesdePedidosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow r = elegir(ti == null ? null : new BD_Pedido().getPedidos(string.Empty, "Cualquiera", true, " and [Semana Producción]=" + ti.NumeroSemana
                    + " and [Año Producción]=" + ti.Anio, " order by [Producto]", false), "Agregar código desde pedidos", "No hay pedidos para la semana.",
                    "Punto Consumo", "Producto", "Formato", "Tamaño", "Unidad Medida", "Cantidad", "Fecha Est. Producción", "Fecha Despacho");
                if (r == null) return;
                // The whole order row is passed because agregarUnidades also reads Código Pedido,
                // Código Producto, Producto and Código Linea from it.
                agregarUnidades(r, r["Código Formato"], r["Tamaño"], r["Unidad Medida"], r["Cantidad"], r["Fecha Est. Producción"], r["Fecha Despacho"]);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al agregar el formato", ex, this);
            }
        }

        /// <summary>
        /// AGREGA A LA PRODUCCIÓN POR UNIDADES UN SUBFORMATO DE LOS PRODUCTOS COMPUESTOS DE LA SEMANA.
        /// </summary>
        private void agregarCódigoDesdeProductoCompuestosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow r = elegir(ti == null ? null : new BD_Producccion().GetDetalleDescompuesto(ti), "Agregar código desde productos compuestos",
                    "No hay productos compuestos calculados para la semana.", "Producto Compuesto", "Producto", "SubFormato", "Cantidad Pedida", "Fecha Producción");
                if (r == null) return;
                // The composite detail row is passed in place of an order row, so it must carry
                // the same columns that agregarUnidades reads from an order.
                agregarUnidades(r, r["Código SubFormato"], r["SubTamaño"], r["SubMedida"], r["Cantidad Pedida"], r["Fecha Producción"], r["Fecha Despacho"]);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al agregar el formato", ex, this);
            }
        }

        private void button_quitarProducto_Click(object sender, EventArgs e)
        {
            try
            {
                semanaCargada();
                // Rows come from the grid on the active tab.
                List<DataRow> filas = filasSeleccionadas(grillaProduccion());
                if (filas.Count == 0) throw new S_Excepcion("E", "Seleccione el producto a quitar.");
                // Delete removes rows that were added and not yet saved. Other rows stay marked
                // Deleted, and the later loops skip them.
                foreach (DataRow r in filas) r.Delete();
                validar();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al quitar el producto", ex, this);
            }
        }

        /// <summary>
        /// SEPARA LA FILA EN DOS MITADES (KILOS O UNIDADES), PARA PRODUCIRLAS EN OTRO DÍA O EQUIPO.
        /// </summary>
        private void button_separar_Click(object sender, EventArgs e)
        {
            try
            {
                semanaCargada();
                DataGridView dgv = grillaProduccion();
                DataRow r = filaDe(dgv.CurrentRow);
                if (r == null) throw new S_Excepcion("E", "Seleccione el producto a separar.");
                DataRow n = r.Table.NewRow();
                // The copy takes every value of the original, including equipment, date and manual
                // flag.
                n.ItemArray = r.ItemArray;
                if (dgv == dataGridView_produccion)
                {
                    decimal k = Convert.ToDecimal(r["Kilos a producir"]);
                    // The first half is rounded to 2 decimals and the second takes the rest, so
                    // the total is kept. E.g. 10.01 kg gives 5.00 and 5.01, since decimal.Round
                    // rounds 5.005 to even.
                    r["Kilos a producir"] = decimal.Round(k / 2, 2);
                    n["Kilos a producir"] = k - decimal.Round(k / 2, 2);
                    calcularBatchs(r);
                    calcularBatchs(n);
                }
                else
                {
                    int c = Convert.ToInt32(r["Cantidad"]);
                    // Fewer than 2 units cannot be split.
                    if (c < 2) throw new S_Excepcion("E", "No se puede separar una cantidad menor a 2 unidades.");
                    // Integer division gives the smaller half to the original row, e.g. 5 gives 2
                    // and 3.
                    r["Cantidad"] = c / 2;
                    n["Cantidad"] = c - c / 2;
                    // The new half gets the next batch number of the same equipment and day,
                    // computed before it is inserted.
                    n["Batch Número"] = siguienteBatch(r.Table, r["Código Equipo"], r["Fecha Producción"]);
                }
                r["Cálculo Manual"] = n["Cálculo Manual"] = true;
                // Inserted right after the original, so both halves are shown next to each other.
                r.Table.Rows.InsertAt(n, r.Table.Rows.IndexOf(r) + 1);
                validar();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al separar el producto", ex, this);
            }
        }

        /// <summary>
        /// COMBINA EN LA PRIMERA LAS FILAS SELECCIONADAS DEL MISMO PRODUCTO (O DEL MISMO FORMATO Y PEDIDO).
        /// </summary>
        private void button_combinar_Click(object sender, EventArgs e)
        {
            try
            {
                semanaCargada();
                DataGridView dgv = grillaProduccion();
                bool porKilos = dgv == dataGridView_produccion;
                List<DataRow> filas = filasSeleccionadas(dgv);
                if (filas.Count < 2) throw new S_Excepcion("E", "Seleccione dos o más filas del mismo producto para combinarlas.");
                // Each row's key is its product code in kilos, or formato/pedido in units. More
                // than one distinct key rejects the combination.
                if (filas.Select(r => porKilos ? r["Código Producto"].ToString() : r["Código Formato"] + "/" + r["Código Pedido"]).Distinct().Count() > 1)
                    throw new S_Excepcion("E", porKilos ? "Sólo se pueden combinar filas del mismo producto." : "Sólo se pueden combinar filas del mismo formato y pedido.");
                string columna = porKilos ? "Kilos a producir" : "Cantidad";
                DataRow primera = filas[0];
                // Sums into the first selected row in table order and deletes the rest.
                primera[columna] = filas.Sum(r => Convert.ToDecimal(r[columna]));
                primera["Cálculo Manual"] = true;
                foreach (DataRow r in filas.Skip(1)) r.Delete();
                // Batches are recomputed only in the kilos grid, for the summed kilos.
                if (porKilos) calcularBatchs(primera);
                validar();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al combinar los productos", ex, this);
            }
        }

        /// <summary>
        /// MARCA (O DESMARCA) COMO CONTRAMUESTRA LAS UNIDADES SELECCIONADAS: NO SE CUENTAN EN LOS TOTALES.
        /// </summary>
        private void button_contramuestra_Click(object sender, EventArgs e)
        {
            try
            {
                semanaCargada();
                if (tabControl1.SelectedTab != tabPage_produccionUnidades)
                    throw new S_Excepcion("E", "La contramuestra se marca en la producción por unidades: seleccione las filas en esa pestaña.");
                List<DataRow> filas = filasSeleccionadas(dataGridView_produccionUnidades);
                if (filas.Count == 0) throw new S_Excepcion("E", "Seleccione las unidades de contramuestra.");
                // Flips each row on its own, so a mixed selection swaps each row's flag rather
                // than setting them all alike.
                foreach (DataRow r in filas) r["Contramuestra"] = !bit(r["Contramuestra"]);
                validar();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al marcar la contramuestra", ex, this);
            }
        }

        #endregion

        #region selección, totalizados, pedidos y compuestos

        private void dataGridView_produccion_SelectionChanged(object sender, EventArgs e)
        {
            seguirProduccion(dataGridView_produccion);
        }

        private void dataGridView_produccionUnidades_SelectionChanged(object sender, EventArgs e)
        {
            seguirProduccion(dataGridView_produccionUnidades);
        }

        /// <summary>
        /// Switching tabs refreshes the sum label for the grid now shown.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            seguirProduccion(grillaProduccion());
        }

        private void dataGridView_totalProduccion_SelectionChanged(object sender, EventArgs e)
        {
            if (dataGridView_totalProduccion.CurrentRow != null)
                buscarProducto(dato(dataGridView_totalProduccion.CurrentRow, DGVTPCodProducto.Name));
        }

        /// <summary>
        /// CLIC: BUSCA EL PRODUCTO EN LA PRODUCCIÓN; CLIC DERECHO: MENÚ PARA AGREGAR PRODUCTOS.
        /// </summary>
        private void dataGridView_totalProduccion_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                contextMenuStrip1.Show(dataGridView_totalProduccion, e.Location);
            else
                dataGridView_totalProduccion_SelectionChanged(sender, e);
        }

        private void dataGridView_totalEquipos_SelectionChanged(object sender, EventArgs e)
        {
            seguirEquipo(dataGridView_totalEquipos, dataGridView_produccion, tabPage_produccionKilos);
        }

        private void dataGridView_totalizadoEquiposUnidades_SelectionChanged(object sender, EventArgs e)
        {
            seguirEquipo(dataGridView_totalizadoEquiposUnidades, dataGridView_produccionUnidades, tabPage_produccionUnidades);
        }

        private void dataGridView_pedidosClientes_SelectionChanged(object sender, EventArgs e)
        {
            label_sumaPedido.Text = "Suma: " + Utilidades.SumarCeldasDataGridView(dataGridView_pedidosClientes.SelectedCells, 2)[0];
            // Searches for the order's product only while auto-search is checked.
            if (checkBox_autoBuscarPedido.Checked && dataGridView_pedidosClientes.CurrentRow != null)
                buscarProducto(dato(dataGridView_pedidosClientes.CurrentRow, "Código Producto"));
        }

        private void dataGridView_detalleDescompuesto_SelectionChanged(object sender, EventArgs e)
        {
            if (checkBox_autoBuscarComuesto.Checked && dataGridView_detalleDescompuesto.CurrentRow != null)
                buscarProducto(dato(dataGridView_detalleDescompuesto.CurrentRow, "Código Producto"));
        }

        private void button_actualizarPedido_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                semanaCargada();
                // Reloading the orders replaces unsaved corrections in the order grid. Validation
                // runs again because the totals compare against the orders.
                cargarPedidos();
                validar();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al actualizar los pedidos", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void button_actualizarDetDescomp_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                semanaCargada();
                // Refreshes only the composite detail, without touching the production grids.
                ghp.GetDetalleDescompuesto(ti, dataGridView_detalleDescompuesto);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al actualizar los productos compuestos", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// GUARDA EL PEDIDO SELECCIONADO CON LA CANTIDAD Y FECHAS CORREGIDAS EN LA GRILLA (SUS DEMÁS LÍNEAS QUEDAN IGUAL).
        /// </summary>
        private void button_corregirPedido_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                semanaCargada();
                // Commits the cell being edited so the correction includes it.
                dataGridView_pedidosClientes.EndEdit();
                DataRow f = filaDe(dataGridView_pedidosClientes.CurrentRow);
                if (f == null) throw new S_Excepcion("E", "Seleccione el pedido a corregir.");
                DataTable grilla = (DataTable)dataGridView_pedidosClientes.DataSource;
                Obj_Pedido pe = new Obj_Pedido();
                pe.CodPedido = f["Código Pedido"].ToString();
                pe.Vigente = f["Vigente"];
                pe.DetallePedido = pe.getDTDetallePedido();
                // The two extra columns let each Rows.Add below take ten values.
                pe.DetallePedido.Columns.Add("Adicional Número");
                pe.DetallePedido.Columns.Add("Orden Compra");
                // Rebuilds the order's full detail from the database. A stored line is replaced by
                // the grid row with the same pedido, formato and Fecha Consumo, compared as text,
                // when one is present.
                foreach (DataRow r in new BD_Pedido().getPedidos(pe.CodPedido.ToString(), "Código Pedido", false, string.Empty, string.Empty, false).Rows)
                {
                    DataRow g = grilla.AsEnumerable().FirstOrDefault(x => x.RowState != DataRowState.Deleted && x["Código Pedido"].ToString() == r["Código Pedido"].ToString()
                        && x["Código Formato"].ToString() == r["Código Formato"].ToString() && x["Fecha Consumo"].ToString() == r["Fecha Consumo"].ToString()) ?? r;
                    pe.DetallePedido.Rows.Add(g["Código Formato"], g["Código Pedido"], DBNull.Value, g["Cantidad"], g["Fecha Consumo"], g["Fecha Despacho"],
                        g["Fecha Est. Producción"], g["Precio Cotizado"], g["Adicional Número"], g["Orden Compra"]);
                }
                Obj_Tiempo t = new Obj_Tiempo();
                // Week and year are taken from the order row, not from ti.
                t.NumeroSemana = f["Semana"];
                t.Anio = f["Año"];
                Obj_Cliente cl = new Obj_Cliente();
                cl.RazonSocial = f["Razón Social Cliente"];
                Obj_PuntoConsumo pc = new Obj_PuntoConsumo();
                // A missing Punto Consumo is passed as the text "null", not as DBNull.
                pc.NombrePunto = f["Punto Consumo"] == DBNull.Value ? "null" : f["Punto Consumo"];
                new BD_Pedido().setPedido(t, cl, pc, pe, Listados.Opciones.modifica);
                new Mensaje("Pedido " + pe.CodPedido + " corregido.", this);
                // Orders are reloaded and validated again so the totals reflect the corrected
                // quantities.
                cargarPedidos();
                validar();
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al corregir el pedido", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void linkLabel_detallesProducto_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                semanaCargada();
                // Uses the current row of the grid on the active tab.
                DataRow r = filaDe(grillaProduccion().CurrentRow);
                if (r == null) throw new S_Excepcion("E", "Seleccione un producto de la producción.");
                Obj_Producto p = new Obj_Producto();
                p.CodProducto = r["Código Producto"].ToString();
                new GH_Detalle().detalleProducto(this, p);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al mostrar el detalle del producto", ex, this);
            }
        }

        /// <summary>
        /// RESUMEN DE LOS PEDIDOS DE LA SEMANA: KILOS PEDIDOS (CON MERMA) POR PRODUCTO.
        /// </summary>
        private void linkLabel_resumenPedidos_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                semanaCargada();
                DataTable resumen = new BD_Pedido().getPedidosResumen(ti, null);
                if (resumen.Rows.Count == 0) throw new S_Excepcion("E", "No hay pedidos para la semana " + ti.NumeroSemana + " del " + ti.Anio + ".");
                DataTable dt = new DataTable();
                // The header table has a single row: week, year, first and last day, number of
                // products and total kilos ordered.
                foreach (string c in new[] { "Semana", "Año", "Desde", "Hasta", "Productos", "Kilos pedidos c/merma" }) dt.Columns.Add(c);
                dt.Rows.Add(ti.NumeroSemana, ti.Anio, Utilidades.getPrimerDiaSemana(ti.Anio, ti.NumeroSemana).ToShortDateString(),
                    Utilidades.getUltimoDiaSemana(ti.Anio, ti.NumeroSemana).ToShortDateString(), resumen.Rows.Count, resumen.AsEnumerable().Sum(r => Convert.ToDecimal(r["Cantidad"])));
                // These columns are removed after the total is computed, just before the table is
                // shown.
                resumen.Columns.Remove("Semana");
                resumen.Columns.Remove("Año");
                resumen.Columns.Remove("Código Linea");
                DataGridView dgv = new DataGridView { DataSource = resumen, ReadOnly = true, AllowUserToAddRows = false, RowHeadersWidth = 15 };
                // Opened without blocking, owned by this form.
                new G_Detalle(dt, "Resumen de pedidos", "Pedidos de la semana " + ti.NumeroSemana + " del " + ti.Anio, dgv, "Kilos por producto", true, null, null, false, 0).Show(this);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, "Error al mostrar el resumen de pedidos", ex, this);
            }
        }

        #endregion

        #region planificación semanal

        private void button_calcularPlanificacion_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                semanaCargada();
                // Only the designer's columns are shown. Setting DataSource to null first forces
                // the new table to bind.
                dataGridView_planificacionSemanal.AutoGenerateColumns = false;
                dataGridView_planificacionSemanal.DataSource = null;
                // Kilos planning receives the selected equipment joined with " , " and no quotes,
                // while units planning uses quotes and ",".
                dataGridView_planificacionSemanal.DataSource = ghp.calcularPlanificacionKG((DataTable)dataGridView_produccion.DataSource, equiposSeleccionados(listBox_equiposKg, string.Empty, " , "));
                // Any text other than "Ver por batch" shows the kilos columns instead of the batch
                // columns.
                bool porBatch = comboBox_filtroColumna.Text == "Ver por batch";
                foreach (DataGridViewColumn c in new[] { DGVPSBatchLunes, DGVPSBatchMartes, DGVPSBatchMiercoles, DGVPSBatchJueves, DGVPSBatchViernes, DGVPSBatchSabado })
                    c.Visible = porBatch;
                foreach (DataGridViewColumn c in new[] { DGVPSKilosLunes, DGVPSKilosMartes, DGVPSKilosMiercoles, DGVPSKilosJueves, DGVPSKilosViernes, DGVPSKilosSabado })
                    c.Visible = !porBatch;
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al calcular la planificación", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void button_imprimirPlanificacion_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = dataGridView_planificacionSemanal.DataSource as DataTable;
                // Printing uses the table from the last Calcular, so it fails until planning has
                // been calculated.
                if (dt == null || dt.Rows.Count == 0) throw new S_Excepcion("E", "No hay planificación para imprimir: presione Calcular.");
                new P_InfoPlanificacion().Preliminar(dt, equiposSeleccionados(listBox_equiposKg, string.Empty, " , "), comboBox_filtroColumna.Text, this);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al imprimir la planificación", ex, this);
            }
        }

        private void button_calcularPlanificacionUN_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                semanaCargada();
                dataGridView_planificacionSemanalUN.DataSource = null;
                // Unlike kilos planning, the columns come from the returned table. Cells are then
                // filled by FillAllCells.
                dataGridView_planificacionSemanalUN.DataSource = ghp.calcularPlanificacionUN((DataTable)dataGridView_produccionUnidades.DataSource, equiposSeleccionados(listBox_equiposUn, "'", ","));
                Utilidades.FillAllCells(dataGridView_planificacionSemanalUN, false);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al calcular la planificación", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void button_imprimirPlanificacionUn_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = dataGridView_planificacionSemanalUN.DataSource as DataTable;
                if (dt == null || dt.Rows.Count == 0) throw new S_Excepcion("E", "No hay planificación para imprimir: presione Calcular.");
                // The printed equipment list uses " , " without quotes, unlike the list passed to
                // the calculation.
                new P_InfoPlanificacionUn().Preliminar(dt, equiposSeleccionados(listBox_equiposUn, string.Empty, " , "), string.Empty, this, ti);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al imprimir la planificación", ex, this);
            }
        }

        private void dataGridView_planificacionSemanal_SelectionChanged(object sender, EventArgs e)
        {
            label_suma.Text = "Suma: " + Utilidades.SumarCeldasDataGridView(dataGridView_planificacionSemanal.SelectedCells, 2)[0];
        }

        private void dataGridView_planificacionSemanalUN_SelectionChanged(object sender, EventArgs e)
        {
            // Units sums pass 0 to SumarCeldasDataGridView, while the other sum labels pass 2.
            label_sumaPlanificacionUn.Text = "Suma: " + Utilidades.SumarCeldasDataGridView(dataGridView_planificacionSemanalUN.SelectedCells, 0)[0];
        }

        #endregion

        #region tamaño de la ventana

        /// <summary>
        /// AL MAXIMIZAR O RESTAURAR (QUE NO LANZAN ResizeEnd) SE REPARTE EL ALTO IGUAL QUE AL TERMINAR DE REDIMENSIONAR.
        /// </summary>
        private void G_Produccion_Resize(object sender, EventArgs e)
        {
            // Resize fires often, so the split is recalculated only when WindowState has changed.
            if (WindowState != estadoAnterior)
            {
                estadoAnterior = WindowState;
                G_Produccion_ResizeEnd(sender, e);
            }
        }

        /// <summary>
        /// MANTIENE LA PROPORCIÓN ENTRE LA PRODUCCIÓN Y LOS TOTALIZADOS.
        /// </summary>
        private void G_Produccion_ResizeEnd(object sender, EventArgs e)
        {
            // Skipped while minimized or when the container is 100 pixels or less. E.g. height 800
            // with proporcion 0.4 puts the splitter at 320.
            if (WindowState != FormWindowState.Minimized && splitContainer1.Height > 100)
                splitContainer1.SplitterDistance = (int)(splitContainer1.Height * proporcion);
        }

        #endregion

        /// <summary>
        /// Component container released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private Button button_actualizarDetDescomp, button_actualizarPedido, button_agregarProducto, button_calcularPlanificacion, button_calcularPlanificacionUN,
            button_combinar, button_continuar, button_contramuestra, button_corregirPedido, button_guardar, button_imprimirPlanificacion,
            button_imprimirPlanificacionUn, button_quitarProducto, button_separar, button_validar;
        private CalendarColumn DGVFechaProduccion, DGVUFechaDespacho, DGVUFechaProduccion, calendarColumn1, calendarColumn2, calendarColumn3, calendarColumn4;
        private CheckBox checkBox_autoBuscarComuesto, checkBox_autoBuscarPedido;
        private ComboBox comboBox_filtroColumna;
        private ContextMenuStrip contextMenuStrip1, contextMenuStrip2;
        private DataGridView dataGridView_detalleDescompuesto, dataGridView_pedidosClientes, dataGridView_planificacionSemanal, dataGridView_planificacionSemanalUN,
            dataGridView_produccion, dataGridView_produccionUnidades, dataGridView_totalEquipos, dataGridView_totalProduccion, dataGridView_totalizadoEquiposUnidades;
        private DataGridViewCheckBoxColumn DGVCalculoManual, DGVUCalculoManual, DGVUContramuestra;
        private DataGridViewComboBoxColumn DGVEquipo, DGVUEquipo;
        /// <summary>
        /// The Names of the DGV* columns are compared in the CellEndEdit handlers and used as keys
        /// when reading the unbound totals grid through dato.
        /// </summary>
        private DataGridViewTextBoxColumn DGVBatchTurno, DGVCodLinea, DGVCodProduccion, DGVCodProductoProduccion, DGVKilos, DGVKilosBatch, DGVLinea,
            DGVPSBatchJueves, DGVPSBatchLunes, DGVPSBatchMartes, DGVPSBatchMiercoles, DGVPSBatchSabado, DGVPSBatchViernes, DGVPSKilosJueves, DGVPSKilosLunes,
            DGVPSKilosMartes, DGVPSKilosMiercoles, DGVPSKilosSabado, DGVPSKilosViernes, DGVPSPrimerDia, DGVPSProductoJueves, DGVPSProductoLunes,
            DGVPSProductoMartes, DGVPSProductoMiercoles, DGVPSProductoSabado, DGVPSProductoViernes, DGVPSUltimoDia, DGVProductoProduccion,
            DGVTPCantidadActual, DGVTPCantidadTotalizada, DGVTPCodProducto, DGVTPDiferencia, DGVTPProducto, DGVTotalBatchs, DGVUBatchNumero, DGVUCantidad,
            DGVUCodFormato, DGVUCodLinea, DGVUCodPedido, DGVUCodProduccion, DGVUCodProducto, DGVULinea, DGVUMaxBolsas, DGVUMedida, DGVUMerma, DGVUProducto,
            DGVUTamano, DGVUTemperatura, DGVUTiempo, dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3,
            dataGridViewTextBoxColumn4, dataGridViewTextBoxColumn5, dataGridViewTextBoxColumn6, dataGridViewTextBoxColumn7, dataGridViewTextBoxColumn8,
            dataGridViewTextBoxColumn9, dataGridViewTextBoxColumn10, dataGridViewTextBoxColumn11, dataGridViewTextBoxColumn12, dataGridViewTextBoxColumn13,
            dataGridViewTextBoxColumn14, dataGridViewTextBoxColumn15, dataGridViewTextBoxColumn16, dataGridViewTextBoxColumn17, dataGridViewTextBoxColumn18;
        private DateTimePicker dateTimePicker_numeroSemana;
        private GroupBox groupBox1;
        private Label label1, label3, label4, label_diferencia, label_diferenciaEquipos, label_semana, label_suma, label_sumaPedido, label_sumaPlanificacionUn,
            label_sumaProduccion;
        private LinkLabel linkLabel_calcularProduccion, linkLabel_calcularProductosCompuestos, linkLabel_detallesProducto, linkLabel_resumenPedidos;
        private ListBox listBox_equiposKg, listBox_equiposUn;
        private SplitContainer splitContainer1;
        private TabControl tabControl1, tabControl2;
        private TabPage tabPage_detalleDescompuesto, tabPage_pedidosCliente, tabPage_planificacionSemanal, tabPage_planificacionSemanalUN, tabPage_produccionKilos,
            tabPage_produccionUnidades, tabPage_totalizadoEquipos, tabPage_totalizadoEquiposUnidades, tabPage_totalizadoProductos;
        private TableLayoutPanel tableLayoutPanel1, tableLayoutPanel2, tableLayoutPanel3, tableLayoutPanel4, tableLayoutPanel5, tableLayoutPanel6, tableLayoutPanel7,
            tableLayoutPanel8, tableLayoutPanel9, tableLayoutPanel10, tableLayoutPanel11, tableLayoutPanel12, tableLayoutPanel13, tableLayoutPanel14,
            tableLayoutPanel15, tableLayoutPanel16, tableLayoutPanel17, tableLayoutPanel18;
        private ToolStripMenuItem agregarCualquierProductoToolStripMenuItem, agregarCódigoDesdePedidosToolStripMenuItem,
            agregarCódigoDesdeProductoCompuestosToolStripMenuItem, agregarProductoCompuestoToolStripMenuItem, agregarProductoDesdeMinutaToolStripMenuItem,
            agregarProductoPedidoToolStripMenuItem;
    }
}
