/*
 * Builds the weekly packaging report, the composite-product recipe report, the weekly plans by
 * kilos and by units, and the dispatch preload detail for this form. Most handlers read filter
 * controls, put their values into SQL fragments for the BD_ classes, show the results in grids,
 * and later turn those grids into DataTables for the P_Info printers. State is shared across
 * handlers: ghp is created again on each tab selection, produccionKG and produccionUN are loaded
 * once and kept, and checkBox_totalizarPor decides between grouped and ungrouped dispatch data.
 * Order matters: select a planning tab before calculating, refresh recipes before printing them,
 * and press Continue before the preload print button is enabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;

using Util;
using Obj_Produccion;

namespace Produccion
{
    public partial class G_Informes : System.Windows.Forms.Form
    {
        /// <summary>
        /// Imprimir informe de envasado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void button_informeEnvasado_Click(object sender, EventArgs e)
        {
            // Works on the rows now shown in dataGridView_envasado2, not on a new query, so the
            // printout matches whatever the grid was last filled with.
            try
            {
                Cursor = Cursors.WaitCursor;
                DataTable dt = Utilidades.ConvertirADataTable(dataGridView_envasado2);

                // A missing table and an empty one are treated the same: the user gets a message
                // and nothing is printed; the finally block still puts the cursor back.
                if (dt == null || dt.Rows.Count == 0)
                {
                    _ = new Mensaje(TipoMensaje.INFORMACION, "No hay información para imprimir.", null, this);
                    return;
                }

                // Clone copies only the columns and none of the rows; the extra Filtro column
                // carries the production-line text so the report can print it on every row.
                DataTable nuevaTabla = dt.Clone();
                nuevaTabla.Columns.Add("Filtro");

                // The same flag goes to the printer at the end, so the report layout follows the
                // choice made here.
                bool agrupar = checkBox_totalizarEnvSem.Checked;

                string filtro = comboBox_lineaProduccionES.Text;

                // In totalized mode, rows that share format code and estimated production date
                // become one row. Example: rows with quantities "10" and "5.5" and points "A",
                // "B", "A" give 15.5 and "A - B".
                if (agrupar)
                {
                    // Agrupar por Código Formato y Fecha Est Produccion
                    var grupos = dt.AsEnumerable().GroupBy(r =>
                        new
                        {
                            CodigoFormato = r["Código Formato"]?.ToString(),
                            FechaProduccion = r["Fecha Est Produccion"]?.ToString()
                        });

                    foreach (var grupo in grupos)
                    {
                        // Product, size, unit, line and composite fields come from the first row
                        // of the group only, so rows with other values in those columns are not
                        // shown separately.
                        var primera = grupo.First();
                        var nueva = nuevaTabla.NewRow();

                        nueva["Fecha Est Produccion"] = primera["Fecha Est Produccion"];
                        nueva["Código Producto"] = primera["Código Producto"];
                        nueva["Producto"] = primera["Producto"];
                        nueva["Código Formato"] = primera["Código Formato"];
                        nueva["Formato"] = primera["Formato"];
                        nueva["Tamaño"] = primera["Tamaño"];
                        nueva["Unidad Medida"] = primera["Unidad Medida"];
                        nueva["Linea Producción"] = primera["Linea Producción"];
                        nueva["Producto Compuesto"] = primera["Producto Compuesto"];
                        nueva["Filtro"] = filtro;

                        // Each quantity is parsed with the current culture; text that does not
                        // parse counts as 0 instead of stopping the report.
                        nueva["Cantidad Pedida"] = grupo.Sum(r =>
                            decimal.TryParse(r["Cantidad Pedida"]?.ToString(), out decimal val) ? val : 0);

                        // Blank points are dropped and repeats are removed before joining, so the
                        // cell never starts or ends with a separator.
                        var puntos = grupo.Select(r => r["Punto Consumo"]?.ToString().Trim())
                                         .Where(p => !string.IsNullOrEmpty(p)).Distinct();

                        nueva["Punto Consumo"] = string.Join(" - ", puntos);

                        // A date that does not parse becomes DateTime.MaxValue, so it can never be
                        // the minimum while any real date exists in the group.
                        DateTime fechaMenor = grupo.Select(r =>
                            DateTime.TryParse(r["Fecha Despacho"]?.ToString(), out DateTime f) ? f : DateTime.MaxValue).Min();

                        // If no dispatch date in the group parsed, the minimum stays MaxValue and
                        // the first row's raw text is kept; otherwise the earliest date is written
                        // as dd-MM-yyyy.
                        nueva["Fecha Despacho"] = fechaMenor != DateTime.MaxValue ? fechaMenor.ToString("dd-MM-yyyy") : primera["Fecha Despacho"]?.ToString();

                        nuevaTabla.Rows.Add(nueva);
                    }
                }
                else
                {
                    // Copiar filas tal como están, agregando el filtro cada una
                    foreach (DataRow fila in dt.Rows)
                    {
                        // Without totalizing, each grid row is copied one for one, matched by
                        // column position, and then the filter text is added.
                        var nueva = nuevaTabla.NewRow();

                        // Copiar los valores directamente
                        nueva.ItemArray = fila.ItemArray.Clone() as object[];

                        // Agregar el filtro a la columna adicional
                        nueva["Filtro"] = filtro;

                        nuevaTabla.Rows.Add(nueva);
                    }
                }

                // Enviar a imprimir
                new P_InfoEnvasado().Imprimir(nuevaTabla, agrupar);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                // Any failure other than S_Excepcion is shown to the user as one generic message,
                // with the exception attached.
                _ = new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al imprimir el informe de envasado.", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Actualiza el  informe de preparación para productos compuestos
        /// </summary>
        /// <param name="sender"> MenuStip 'Actualizar DGV Prep Prod Comp' </param>
        /// <param name="e"></param>
        void button_actualizarRecetaPC_Click(object sender, EventArgs e)
        {
            // Fills dataGridView_recetaPC by expanding each composite product packed in the chosen
            // ISO week into the subproducts of its recipe.
            try
            {
                Cursor = Cursors.WaitCursor;
                // OBJETOS
                Obj_Produccion.Obj_Produccion op = new Obj_Produccion.Obj_Produccion();
                // The short date string depends on the current culture and is placed directly
                // inside the SQL text below.
                op.FechaProduccion = dateTimePicker_fechaProduccion.Value.ToShortDateString();

                // DATEPART(ISOWK) by itself repeats every year, so rows must also agree on
                // dbo.getISOwkYear with the chosen date to fall in the same week.
                string filtro = " and (DATEPART(ISOWK, [Fecha Est Produccion]) = DATEPART(ISOWK, '" + op.FechaProduccion + "')) AND (dbo.getISOwkYear([Fecha Est Produccion]) = dbo.getISOwkYear('" + op.FechaProduccion + "')) ";

                string filtroFormato = string.Empty;
                // filtroFormato stays empty and filtroLinea_1 stays "Cualquiera"; line filtering
                // is done only through the IN clause added to filtro.
                string filtroLinea_1 = "Cualquiera";
                string filtroLinea_2 = string.Empty;

                // filtro por líneas
                if (listBox_lineasProdPrepComp.SelectedItems.Count > 0)
                {
                    // Selected lines become an IN list, and each name has its apostrophes doubled
                    // so it stays one quoted SQL literal.
                    filtroLinea_2 = " and [Linea Producción] in (";
                    foreach(object obj in listBox_lineasProdPrepComp.SelectedItems)
                        filtroLinea_2 += "'" + obj.ToString().Replace("'", "''") + "',";

                    // The trailing comma is removed before closing the bracket. Example:
                    // 'L1','L2', becomes ('L1','L2'). At least one item is selected here, so the
                    // list is never empty.
                    filtroLinea_2 = filtroLinea_2.Remove(filtroLinea_2.Length - 1, 1) + ") ";

                    filtro += filtroLinea_2;
                }

                // Limits the packing rows to composite products, since only those have recipes to
                // expand.
                filtro += " and [Producto Compuesto]=1 ";

                // precargas
                DataTable dt = new BD_Producccion().getEnvasadoSemanal(filtroFormato, filtroLinea_1, filtro, false);
                // Each Código Formato becomes a quoted entry in a comma list used to fetch all
                // needed recipes in one query; repeated formats just repeat in the IN list.
                string lista_formatos = string.Empty;

                // If the week has no composite packing, the recipe grid is left as it was and is
                // not cleared.
                if (dt.Rows.Count > 0)
                { 
                    // creacion del string con los formatos.
                    foreach (DataRow dr in dt.Rows) 
                        lista_formatos += "'" + dr["Código Formato"].ToString().Replace("'", "''") + "',";

                    // Because there is at least one row, the string has at least one trailing
                    // comma to remove.
                    lista_formatos = lista_formatos.Remove(lista_formatos.Length - 1, 1);

                    DataTable dt_receta = new BD_Receta().getRecetaProductoCompuesto(string.Empty, "Cualquiera", " and [Código Formato] in (" +
                        lista_formatos + ")", "Producto", false);

                    // The recipe schema is copied, then three columns are added for packing data
                    // that the recipe query does not return.
                    DataTable dt_receta_2 = dt_receta.Clone();
                    dt_receta_2.Columns.Add("Cantidad Producto");
                    dt_receta_2.Columns.Add("Fecha Despacho");
                    dt_receta_2.Columns.Add("Fecha Est Produccion");

                    // Nested loop: each packing row is paired with every recipe row of the same
                    // format. A format with three subproducts that is packed on two dates gives
                    // six rows.
                    foreach(DataRow dr in dt.Rows)
                    {
                        foreach (DataRow drr in dt_receta.Rows)
                        {
                            if (dr["Código Formato"].ToString() == drr["Código Formato"].ToString())
                            {
                                DataRow dr_receta = dt_receta_2.NewRow();

                                dr_receta["Código Producto"] = drr["Código Producto"];
                                dr_receta["Producto"] = drr["Producto"];
                                dr_receta["Código Formato"] = drr["Código Formato"];
                                dr_receta["Formato"] = drr["Formato"];
                                dr_receta["Tamaño Formato"] = drr["Tamaño Formato"];
                                dr_receta["Unidad Medida Formato"] = drr["Unidad Medida Formato"];
                                dr_receta["Código SubProducto"] = drr["Código SubProducto"];
                                dr_receta["SubProducto"] = drr["SubProducto"];
                                dr_receta["Cantidad SubProducto"] = drr["Cantidad SubProducto"];
                                dr_receta["Unidad Medida"] = drr["Unidad Medida"];
                                dr_receta["Tiempo"] = drr["Tiempo"];
                                dr_receta["Observación"] = drr["Observación"];

                                // SE AGREGAN CANTIDAD, FECHA ENVASADO Y FECHA DESPACHO (ENVASADO) AL DT 
                                dr_receta["Cantidad Producto"] = dr["Cantidad Pedida"];
                                // A dispatch date that parses is shortened to a date; any other
                                // value is copied as it is rather than failing.
                                if (DateTime.TryParse(dr["Fecha Despacho"].ToString(), out DateTime fechaDespacho))
                                    dr_receta["Fecha Despacho"] = fechaDespacho.ToShortDateString();
                                else dr_receta["Fecha Despacho"] = dr["Fecha Despacho"];

                                // Convert.ToDateTime throws on an unparseable production date; the
                                // generic catch then shows the recipe error message.
                                dr_receta["Fecha Est Produccion"] = Convert.ToDateTime(dr["Fecha Est Produccion"].ToString()).ToShortDateString();

                                dt_receta_2.Rows.Add(dr_receta);
                            }
                        }
                    }
                    // visualización del datagridview
                    dataGridView_recetaPC.DataSource = dt_receta_2;
                    // Columns exist only after DataSource is set, so hiding and formatting must
                    // come after the binding.
                    dataGridView_recetaPC.Columns["Código Producto"].Visible = false;
                    dataGridView_recetaPC.Columns["Código Formato"].Visible = false;
                    dataGridView_recetaPC.Columns["Formato"].Visible = false;
                    dataGridView_recetaPC.Columns["Tiempo"].Visible = false;
                    dataGridView_recetaPC.Columns["Observación"].Visible = false;
                    dataGridView_recetaPC.Columns["Fecha Despacho"].DefaultCellStyle.Format = "dd-MM-yyyy";
                    dataGridView_recetaPC.Columns["Fecha Est Produccion"].DefaultCellStyle.Format = "dd-MM-yyyy";
                    // DisplayIndex 0 moves the production date to the first visible position
                    // without changing the table's column order.
                    dataGridView_recetaPC.Columns["Fecha Est Produccion"].DisplayIndex = 0;

                    Utilidades.FillAllCells(dataGridView_recetaPC, false);
                }
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al obtener las recetas para productos compuestos", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// ABRE EL INFORME QUE CONTIENE LA RECETA PARA PRODUCTOS COMPUESTOS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void button_informeRecetaPC_Click(object sender, EventArgs e)
        {
            // Prints the recipe grid as it stands, so the refresh handler above must have filled
            // it first; the line text comes from comboBox_lineaProduccion, not from the line list
            // used by the refresh.
            try
            {
                Cursor = Cursors.WaitCursor;
                Obj_Produccion.Obj_Produccion op = new Obj_Produccion.Obj_Produccion();
                op.FechaProduccion = dateTimePicker_fechaProduccion.Value.ToShortDateString();
                op.LineaProduccion = comboBox_lineaProduccion.Text;

                // Converts the grid to a table so the printer gets plain data rather than the
                // control.
                DataTable dt = Utilidades.ConvertirADataTable(dataGridView_recetaPC);

                new P_InfoPreparacionPC().Imprimir(dt, op);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al imprimir el informe de preparación de productos compuestos", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// SOLO PERMITE EJECUTAR EL CÓDIGO CUANDO SE SELECCIONA UNA PESTAÑA.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tabControl2_Selected(object sender, TabControlEventArgs e)
        {
            // Runs on every tab change but loads data only when one of the two planning tabs is
            // chosen and its grid is still empty.
            try
            {
                Cursor = Cursors.WaitCursor;
                // ghp is replaced on every selection; calcularPlanificacion uses it, so a planning
                // tab must have been selected before a Calculate button is used.
                ghp = new GH_Produccion();

                if (e.TabPage == tabPage_planificacionKG)
                {
                    // An empty weekly grid means the equipment list has not been built yet; once
                    // rows exist, switching back keeps the user's selections.
                    if (dataGridView_planificacionSemanal.Rows.Count == 0)
                    {
                        // produccionKG is fetched only once and then reused by later tab visits
                        // and by calcularPlanificacion.
                        if (produccionKG == null)
                            produccionKG = new BD_Producccion().getProducccion(ti, null, "");

                        // A temporary grid that is never placed on the form is only a container
                        // for ghp, which reads the data through a DataGridView.
                        DataGridView dgv = new DataGridView();
                        dgv.DataSource = produccionKG;

                        List<string> list_equipos = ghp.getTotalizadoEquipos(dgv);

                        // Sorting gives the list box alphabetical order whatever order ghp
                        // returns.
                        list_equipos.Sort();

                        listBox_equiposPlanKG.Items.Clear();

                        foreach (string equipo in list_equipos)
                            listBox_equiposPlanKG.Items.Add(equipo);

                        // Sets the default view to batch columns; the Calculate handler reads this
                        // text to choose which day columns to show.
                        comboBox_filtroColumnaKG.Text = "Ver por batch";

                    }
                }
                else if (e.TabPage == tabPage_planificacionUN)
                    if(dataGridView_planificacionSemanalUN.DataSource == null)
                    {
                        // The units data is cached in the same way as the kilos data, ordered by
                        // production date, product and dispatch date.
                        if (produccionUN == null)
                            produccionUN = new BD_Producccion().getProducccionFormato(ti, null, string.Empty, "order by [Fecha Producción],Producto,[Fecha Despacho]");

                        DataGridView dgv = new DataGridView();
                        dgv.DataSource = produccionUN;

                        List<string> list_equipos = ghp.getTotalizadoEquiposUnidades(dgv);

                        list_equipos.Sort();

                        listBox_equiposPlanUN.Items.Clear();

                        foreach (string equipo in list_equipos)
                            listBox_equiposPlanUN.Items.Add(equipo);
                    }
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, ex.Message, ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// CALCULA LA PLANIFICACIÓN SEMANAL
        /// </summary>
        /// <param name="opcion">Puede ser 'Kilos' o 'Unidades'</param>
        /// <param name="ListaEquipos">Lista de los equipos, separados por ,</param>
        void calcularPlanificacion(string opcion, string ListaEquipos)
        {
            // Any value other than "Kilos" or "Unidades" leaves both grids unchanged.
            if (opcion == "Kilos")
            {
                // The kilos grid uses its designer columns (the DGVPS ones), which the handlers
                // below show or hide by name, so columns must not be generated automatically.
                dataGridView_planificacionSemanal.AutoGenerateColumns = false;

                // ESTO ES PARA PODER ACTUALIZAR LAS COLUMNAS
                dataGridView_planificacionSemanal.DataSource = null;
                // Clearing DataSource before setting it again makes the grid rebind even if ghp
                // returns the same object.
                dataGridView_planificacionSemanal.DataSource = ghp.calcularPlanificacionKG(produccionKG, ListaEquipos);
            }
            else if (opcion == "Unidades")
            {
                dataGridView_planificacionSemanalUN.DataSource = null;
                // The units grid does generate its columns, so it is rebound and then the cell
                // fill helper is run over it.
                dataGridView_planificacionSemanalUN.DataSource = ghp.calcularPlanificacionUN(produccionUN, ListaEquipos);
                Utilidades.FillAllCells(dataGridView_planificacionSemanalUN, false);
            }
        }

        /// <summary>
        /// ACCIÓN AL APLICAR EN LA PESTAÑA PANEL DE CONTROL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void button_calcularPlanificacionKG_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                string nombreEquipos = string.Empty;

                // Equipment names are joined with " , " and a trailing separator is left in place;
                // the units version below uses quoted names instead, so each ghp method expects
                // its own list format.
                foreach (object selecteditem in listBox_equiposPlanKG.SelectedItems)
                    nombreEquipos = nombreEquipos + listBox_equiposPlanKG.GetItemText(selecteditem) + " , ";

                calcularPlanificacion("Kilos", nombreEquipos);

                // Only two views exist: "Ver por batch" shows the six batch day columns and hides
                // the kilo ones; any other text does the reverse.
                if (comboBox_filtroColumnaKG.Text == "Ver por batch")
                {
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchLunes.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchMartes.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchMiercoles.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchJueves.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchViernes.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchSabado.Name].Visible = true;

                    dataGridView_planificacionSemanal.Columns[DGVPSKilosLunes.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosMartes.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosMiercoles.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosJueves.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosViernes.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosSabado.Name].Visible = false;
                }
                else
                {
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchLunes.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchMartes.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchMiercoles.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchJueves.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchViernes.Name].Visible = false;
                    dataGridView_planificacionSemanal.Columns[DGVPSBatchSabado.Name].Visible = false;

                    dataGridView_planificacionSemanal.Columns[DGVPSKilosLunes.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosMartes.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosMiercoles.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosJueves.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosViernes.Name].Visible = true;
                    dataGridView_planificacionSemanal.Columns[DGVPSKilosSabado.Name].Visible = true;
                }
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al calcular la planificación", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// IMPRIMIR PLANIFICACIÓN KG
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void button_imprimirPlanificacionKG_Click(object sender, EventArgs e)
        {
            // Prints the grid as currently calculated, together with the same equipment list
            // format and the chosen view so the report can show which columns it contains.
            try
            {
                Cursor = Cursors.WaitCursor;
                string nombreEquipos = string.Empty;

                foreach (object selecteditem in listBox_equiposPlanKG.SelectedItems)
                    nombreEquipos = nombreEquipos + listBox_equiposPlanKG.GetItemText(selecteditem) + " , ";

                DataTable dt_impresion = Utilidades.ConvertirADataTable(dataGridView_planificacionSemanal);

                new P_InfoPlanificacion().Imprimir(dt_impresion, nombreEquipos, comboBox_filtroColumnaKG.Text);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, "Error al imprimir la planificación", ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// CALCULAR PLANIFICACIÓN POR UNIDADES
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void button_calcularPlanificacionUN_Click(object sender, EventArgs e)
        {
            // Builds a comma list of quoted equipment names with apostrophes doubled. Example: A
            // and B give 'A','B'.
            try
            {
                Cursor = Cursors.WaitCursor;
                string nombreEquipos = string.Empty;

                foreach (object selecteditem in listBox_equiposPlanUN.SelectedItems)
                    nombreEquipos = nombreEquipos + "'" + listBox_equiposPlanUN.GetItemText(selecteditem).Replace("'", "''") + "',";

                // With nothing selected the string is empty and Remove(-1, 1) throws, so the
                // message is shown and the grid stays as before.
                nombreEquipos = nombreEquipos.Remove(nombreEquipos.Length - 1, 1);

                calcularPlanificacion("Unidades", nombreEquipos);
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, ex.Message, ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// IMPRIMIR PLANIFICACIÓN REALIZADA
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void button_imprimirPlanificacionUn_Click(object sender, EventArgs e)
        {
            // Prints what the units grid now holds, together with ti.
            try
            {
                Cursor = Cursors.WaitCursor;
                DataTable dt_impresion = Utilidades.ConvertirADataTable(dataGridView_planificacionSemanalUN);
                new P_InfoPlanificacionUn().Imprimir(dt_impresion, ti);

            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, ex.Message, ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// MUESTRA DETALLE DE DESPACHOS Y DETALLE DE DESPACHOS DIFERIDOS.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dateTimePicker_fechaDespacho_ValueChanged(object sender, EventArgs e)
        {
            // Clears both detail grids and turns off printing, because any earlier detail belongs
            // to the old date, then rebuilds the consumption point choices for the new date.
            try
            {
                dataGridView_detalleDespacho.Rows.Clear();
                dataGridView_detalleNOdespacho.Rows.Clear();
                button_imprimirID.Enabled = false;

                // The filter ends with an opening apostrophe followed by the date, and the order
                // argument starts with the closing apostrophe, so the two arguments together make
                // one quoted date literal.
                DataTable dt = new BD_Pedido().getPedidos("", "Cualquiera", true, " and [Fecha Despacho]='" +
                    dateTimePicker_fechaDespacho.Value.ToShortDateString(), "' order by [Nombre Fantasía Cliente], [Punto Consumo] ", false);

                checkBoxComboBox_puntosConsumo.Clear();

                bool yaEsta;
                foreach (DataRow dr in dt.Rows)
                {
                    yaEsta = false;

                    // An empty point is relabelled "Entrega a Empresa" so it can be chosen;
                    // button_continuarID_Click turns that label back into null.
                    if (dr["Punto Consumo"].ToString().Equals(""))
                        dr["Punto Consumo"] = "Entrega a Empresa";

                    // Linear search removes duplicates, so each point is listed once even when
                    // several orders share it.
                    foreach (Object item in checkBoxComboBox_puntosConsumo.Items)
                        if (item.ToString().Equals(dr["Punto Consumo"].ToString()))
                            yaEsta = true;

                    if (!yaEsta)
                        checkBoxComboBox_puntosConsumo.Items.Add(dr["Punto Consumo"].ToString());                  
                }
            }
            catch { }
        }

        /// <summary>
        /// HABILITAR EL COMBOX DE 'PUNTOS DE CONSUMO'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void checkBox_totalizarPor_CheckedChanged(object sender, EventArgs e)
        {
            // Changing the grouping mode invalidates the shown detail, so the grids are cleared,
            // printing is disabled and the point selection is reset.
            try
            {
                Cursor = Cursors.WaitCursor;
                dataGridView_detalleDespacho.Rows.Clear();
                dataGridView_detalleNOdespacho.Rows.Clear();
                button_imprimirID.Enabled = false;
                checkBoxComboBox_puntosConsumo.Text = "";

                if (checkBox_totalizarPor.Checked)
                    checkBoxComboBox_puntosConsumo.Enabled = true;
                else
                {
                    checkBoxComboBox_puntosConsumo.Enabled = false;
                }
            }
            catch { }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// LLENA LAS TABLAS DEL DETALLE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void button_continuarID_Click(object sender, EventArgs e)
        {
            // Loads the dispatch detail for the chosen date into the first grid and, into the
            // second grid, other dispatch dates of the same orders.
            try
            {
                Cursor = Cursors.WaitCursor;
                // hoja_despacho is set only in the grouped branch; the diferido step below reads
                // it only under the same checkbox condition.
                DataTable despacho, hoja_despacho = null;

                if (checkBox_totalizarPor.Checked)
                {
                    string listaPuntoConsumo = "";
                    // The combo text is split on commas to get the chosen points; the "Entrega a
                    // Empresa" label becomes an unquoted null in the IN list and all other points
                    // are quoted with apostrophes doubled.
                    foreach(string part in checkBoxComboBox_puntosConsumo.Text.Split (','))
                    {
                        if (part.Trim().Equals("Entrega a Empresa"))
                            listaPuntoConsumo += "null,";
                        else
                            listaPuntoConsumo += "'" + part.Trim().Replace("'", "''") + "',";
                    }

                    // Removes the last comma. With no point chosen, the split still gives one
                    // empty part, so the list is '' rather than empty.
                    listaPuntoConsumo = listaPuntoConsumo.Remove(listaPuntoConsumo.Length - 1, 1);

                    // PEDIDOS AGRUPADOS POR CLIENTE Y PRODUCTO.
                    despacho = new BD_Pedido().getPedidosTotalizado(string.Empty, "Cualquiera", " and [Punto Consumo] in (" + listaPuntoConsumo + ") and [Fecha Despacho]='" + dateTimePicker_fechaDespacho.Value.ToShortDateString() + "'",
                        " order by [Nombre Fantasía Cliente], [Producto] ", false);

                    hoja_despacho = new BD_Pedido().getPedidos("", "Cualquiera", true, " and [Punto Consumo] in (" + listaPuntoConsumo + ") and [Fecha Despacho]='" +
                        dateTimePicker_fechaDespacho.Value.ToShortDateString(), "' order by [Nombre Fantasía Cliente], [Punto Consumo],[Producto] ", false);

                    foreach (DataRow dr in despacho.Rows)
                    {
                        // The totalized code is written into Código Pedido because
                        // setDetalleDespacho and the print-by-order menu read that column.
                        dr["Código Pedido"] = dr["Código Totalizado"];

                        // For each totalized row, collects the chosen points of the same client
                        // found among the ungrouped orders, without repeats.
                        string puntos = "";
                        foreach (DataRow dr2 in hoja_despacho.Rows)
                        {
                            if (dr2["Punto Consumo"].ToString().Equals(""))
                                dr2["Punto Consumo"] = "Entrega a Empresa";

                            foreach (string part in checkBoxComboBox_puntosConsumo.Text.Split(','))
                                if (part.Trim().Equals(dr2["Punto Consumo"].ToString()) & dr["Nombre Fantasía Cliente"].ToString().Equals(dr2["Nombre Fantasía Cliente"].ToString()))
                                    if (!puntos.Contains(part.Trim()))
                                        puntos += part.Trim() + ", ";

                        }

                        // Removes the comma of the final ", ". Example: "A, B, " becomes "A, B "
                        // with the trailing space kept.
                        if (puntos.Length > 0)
                            dr["Punto Consumo"] = puntos.Remove(puntos.Length - 2, 1);
                    }

                }
                else
                {
                    // PEDIDOS SIN AGRUPAR
                    despacho = new BD_Pedido().getPedidos("", "Cualquiera", true, " and [Fecha Despacho]='" +
                        dateTimePicker_fechaDespacho.Value.ToShortDateString(), "' order by [Nombre Fantasía Cliente], [Punto Consumo], [Código Pedido], [Producto] ", false);

                    // setDetalleDespacho reads Número Producto, so the ungrouped table gets the
                    // column, left empty; the cell then shows no value.
                    despacho.Columns.Add("Número Producto");
                }

                // Option 1 fills dataGridView_detalleDespacho; option 2 below fills the diferido
                // grid.
                setDetalleDespacho(despacho, 1);
                Utilidades.FillAllCells(dataGridView_detalleDespacho, false);


                // DESPACHO DIFERIDO
                DataTable resumenPedido = getResumenPedidos(string.Empty);
                string lista_codigoDi = "";

                if (checkBox_totalizarPor.Checked)
                {
                    foreach (DataRow dr in hoja_despacho.Rows)
                        lista_codigoDi += "'" + dr["Código Pedido"].ToString().Replace("'", "''") + "',";
                }
                else
                {
                    foreach (DataRow dr in resumenPedido.Rows) 
                        if(!dr["Código Pedido"].ToString().StartsWith("T"))
                            lista_codigoDi += "'" + dr["Código Pedido"].ToString().Replace("'", "''") + "',";
                }

                // A list of only "" or only a single character is treated as empty and replaced by
                // "0", so the IN clause always has at least one value.
                if (lista_codigoDi.Length > 1)
                    lista_codigoDi = lista_codigoDi.Remove(lista_codigoDi.Length - 1, 1);
                else
                    lista_codigoDi = "0";

                // Finds rows of the same orders whose dispatch date differs from the chosen one;
                // the date literal is again split across the two arguments.
                DataTable despachoDiferido = new BD_Pedido().getPedidos("", "Cualquiera", true, " and [Código Pedido] in (" + lista_codigoDi + ") " +
                    "and [Fecha Despacho]<>'" + dateTimePicker_fechaDespacho.Value.ToShortDateString(), "' order by [Nombre Fantasía Cliente], [Punto Consumo] ", false);

                despachoDiferido.Columns.Add("Número Producto");
                setDetalleDespacho(despachoDiferido, 2);
                Utilidades.FillAllCells(dataGridView_detalleNOdespacho, false);

                // Printing is enabled only after both grids are filled, and the sort flag is reset
                // because the new rows are in query order.
                button_imprimirID.Enabled = true;
                hasBeenSorted = false;
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Records that the user sorted the detail grid; button_continuarID_Click sets the flag
        /// back to false after each reload.
        /// </summary>
        void dataGridView_detalleDespacho_Sorted(object sender, EventArgs e)
        {
            hasBeenSorted = true;
        }

        /// <summary>
        /// SUMAR CELDAS SELECIONADAS , WORKS!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dataGridView_detalleDespacho_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The helper returns an array and its first element is shown; any error is
                // swallowed, so the label keeps its last text.
                label_sumaPrecarga.Text = "Suma: "+ Utilidades.SumarCeldasDataGridView(dataGridView_detalleDespacho.SelectedCells,1)[0];
            }
            catch { }
        }

        /// <summary>
        /// MENÚ QUE CONTIENE LAS OPCIONES DE IMPRESIÓN DE PRECARGA
        /// </summary>
        void button_imprimirID_Click(object sender, EventArgs e)
        {
            // Opens the print options menu below the button, starting from its horizontal middle.
            contextMenuStrip_infoPrecarga.Show(button_imprimirID, (int)(button_imprimirID.Width * 0.5), button_imprimirID.Height);
        }
        /// <summary>
        /// Passes an empty code to both summary and detail queries, the same call the diferido step
        /// uses, whereas the per-order item passes one order's code.
        /// </summary>
        void imprimirTODOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new P_InfoPrecarga().Imprimir(getResumenPedidos(string.Empty), getDetallePedidos(string.Empty));
        }

        /// <summary>
        /// Al realizar click en un ROW del DataGridView detalleDespacho, se imprime la carga especificada
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void imprimirPedidoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Takes the order code from the row of the first selected cell; with no selection
                // or an empty cell an exception is raised and shown in the message.
                string codigoPedido = dataGridView_detalleDespacho.SelectedCells[0].OwningRow.Cells[DGVDCodPedido.Name].Value.ToString();
                new P_InfoPrecarga().Imprimir(getResumenPedidos(codigoPedido), getDetallePedidos(codigoPedido));
            }
            catch (S_Excepcion) { /* SE CAPTURA POR LA SUPERCLASE */ }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR_USUARIO, ex.Message, ex, this);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// LLENA LOS DATAGRIDVIEW DE DETALLE DESPACHO Y DETALLE DESPACHO DIFERIDOS
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="opcion"></param>
        void setDetalleDespacho(DataTable dt, int opcion)
        {
            // Only the grid that is being refilled is cleared; any other option value clears
            // nothing and adds no rows.
            if (opcion == 1)
                dataGridView_detalleDespacho.Rows.Clear();
            else if (opcion == 2)
                dataGridView_detalleNOdespacho.Rows.Clear();

            foreach (DataRow dr in dt.Rows)
            {
                // Cells are added in a fixed order that must match the grid's column order: order,
                // client, point, address, dispatch date, format, SKU, product, size, unit,
                // production date, quantity, total, product number, purchase order, pickup.
                DataGridViewRow row = new DataGridViewRow();

                DataGridViewCell cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Código Pedido"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Nombre Fantasía Cliente"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                if (dr["Punto Consumo"].ToString().Equals(""))
                    cell.Value = "Entrega a Empresa";
                else
                    cell.Value = dr["Punto Consumo"].ToString();

                row.Cells.Add(cell);

                // In grouped mode one row may cover several points, so the address is left blank.
                cell = new DataGridViewTextBoxCell();
                if (checkBox_totalizarPor.Checked)
                    cell.Value = string.Empty;
                else
                    cell.Value = dr["Dirección Punto"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                // DateTime.Parse throws if the dispatch date cannot be read, which stops filling
                // the grid at that row.
                cell.Value = DateTime.Parse(dr["Fecha Despacho"].ToString());
                cell.ValueType = typeof(DateTime);
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Código Formato"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Código SKU Cliente"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Producto"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.ValueType = typeof(decimal);
                cell.Value = decimal.Parse(dr["Tamaño"].ToString());
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Unidad Medida"].ToString();
                row.Cells.Add(cell);

                DateTime parseFecha = DateTime.Now;

                cell = new DataGridViewTextBoxCell();
                cell.ValueType = typeof(DateTime);
                // An unreadable estimated production date becomes DBNull instead of an error, and
                // the cell is formatted dd-MM-yyyy.
                if (DateTime.TryParse(dr["Fecha Est. Producción"].ToString(), out parseFecha))
                    cell.Value = DateTime.Parse(dr["Fecha Est. Producción"].ToString());
                else
                    cell.Value = DBNull.Value;
                cell.Style.Format = "dd-MM-yyyy";
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.ValueType = typeof(decimal);
                cell.Value = decimal.Parse(dr["Cantidad"].ToString());
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.ValueType = typeof(decimal);
                // Total equals size times quantity, rounded to one decimal with decimal.Round's
                // default to-even rule. Example: 0.75 × 3 = 2.25 becomes 2.2.
                cell.Value = decimal.Round(decimal.Parse(dr["Tamaño"].ToString()) * decimal.Parse(dr["Cantidad"].ToString()),1);
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.ValueType = typeof(decimal);
                // An empty product number becomes DBNull so the numeric cell shows nothing instead
                // of failing to parse.
                if (dr["Número Producto"].ToString().Equals(""))
                    cell.Value = DBNull.Value;
                else
                    cell.Value = decimal.Parse(dr["Número Producto"].ToString());
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                if (dr["Orden Compra"].ToString().Equals(""))
                    cell.Value = DBNull.Value;
                else
                    cell.Value = dr["Orden Compra"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewCheckBoxCell();
                cell.ValueType = typeof(bool);
                // Retiro must read as "True" or "False", otherwise bool.Parse throws.
                cell.Value = bool.Parse(dr["Retiro"].ToString());
                row.Cells.Add(cell);

                if (opcion == 1)
                    dataGridView_detalleDespacho.Rows.Add(row);
                else if (opcion == 2)
                    dataGridView_detalleNOdespacho.Rows.Add(row);
            }
        }
    }
}
