/*
 * Builds the production and dispatch report screens from database queries and from the rows
 * already loaded in the dispatch detail grid. On load it fills the line and equipment selectors,
 * and it keeps a description-to-code list so that checked equipment can later be turned into a
 * code filter. The continue button uses that filter to query the day's production summary and
 * recipe. The two order builders read the dispatch grid directly: one groups rows per order and
 * the other copies them one by one. Both compute kilos through the conversion table, which is
 * loaded on first use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;
using Obj_Produccion;

namespace Produccion
{
    public partial class G_Informes : Form
    {
        /// <summary>
        /// conv is the unit conversion table that kilos needs; it stays null until one of the order
        /// builders loads it.
        /// </summary>
        DataTable conv, equipos, produccionKG, produccionUN, productosDescompuestos;
        /// <summary>
        /// Pairs each equipment code with its description, because the checked list box holds only
        /// descriptions.
        /// </summary>
        List<Obj_Equipo> equiposDisponibles = new List<Obj_Equipo>();
        GH_Produccion ghp = new GH_Produccion();
        /// <summary>
        /// Holds the ISO week and ISO year of the production date as it was when the form loaded.
        /// </summary>
        Obj_Tiempo ti;
        /// <summary>
        /// When true, getResumenPedidos returns its rows sorted by client, consumption point and
        /// order, not in grid order.
        /// </summary>
        bool hasBeenSorted;

        public G_Informes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CARGA LAS LINEAS DE PRODUCCIÓN, LOS EQUIPOS, LA SEMANA EN CURSO Y LOS PUNTOS DE CONSUMO DE LA FECHA DE DESPACHO
        /// </summary>
        void G_Informes_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ti = new Obj_Tiempo();
                // The ISO 8601 week and year are taken together because early-January dates can
                // fall in the previous year's last week.
                ti.NumeroSemana = Utilidades.getNumeroSemanaIso8601(dateTimePicker_fechaProduccion.Value);
                ti.Anio = Utilidades.getAnioIso8601(dateTimePicker_fechaProduccion.Value);

                // Only this combo gets the extra "Todas" entry at index 0, so its line names start
                // at index 1.
                comboBox_lineaProduccionES.Items.Add("Todas");
                foreach (DataRow dr in new BD_Producccion().getLineaProduccion().Rows)
                {
                    comboBox_lineaProduccion.Items.Add(dr["Linea Producción"].ToString());
                    comboBox_lineaProduccionES.Items.Add(dr["Linea Producción"].ToString());
                    listBox_lineasProdPrepComp.Items.Add(dr["Linea Producción"].ToString());
                }
                // Index 0 is always valid here because "Todas" was just added, while the other
                // combo is checked for items first.
                comboBox_lineaProduccionES.SelectedIndex = 0;
                if (comboBox_lineaProduccion.Items.Count > 0) comboBox_lineaProduccion.SelectedIndex = 0;

                equipos = new BD_Equipo().getEquipos(string.Empty, "Cualquiera", true, string.Empty, "order by [Descripción]");
                foreach (DataRow dr in equipos.Rows)
                {
                    equiposDisponibles.Add(new Obj_Equipo() { CodEquipo = dr["Código Equipo"].ToString(), Descripcion = dr["Descripción"].ToString() });
                    // Every equipment starts checked, so continuing without changes queries all of
                    // them.
                    checkedListBox_equipos.Items.Add(dr["Descripción"].ToString(), true);
                    comboBox_equipoAgregaPreparacion.Items.Add(dr["Descripción"].ToString());
                }
                if (comboBox_equipoAgregaPreparacion.Items.Count > 0) comboBox_equipoAgregaPreparacion.SelectedIndex = 0;
                // Runs the dispatch-date handler once so whatever it fills reflects the initial
                // date.
                dateTimePicker_fechaDespacho_ValueChanged(dateTimePicker_fechaDespacho, EventArgs.Empty);
            }
            catch (S_Excepcion) { }
            catch (Exception ex) { new Mensaje(TipoMensaje.ERROR, "Error al cargar las lineas de producción y los equipos", ex, this); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// LLENA EL RESUMEN Y LA RECETA DE LA PRODUCCIÓN DEL DÍA EN LOS EQUIPOS SELECCIONADOS
        /// </summary>
        void button_continuarIP_Click(object sender, EventArgs e)
        {
            // An S_Excepcion, such as the one thrown when no equipment is checked, is caught
            // without further handling here, and other exceptions are shown as an error.
            try
            {
                Cursor = Cursors.WaitCursor;
                string filtroEquipo = string.Empty;
                // Maps each checked description back to its code, so checking codes 3 and 7 builds
                // "3,7,". A description shared by several equipments adds each of their codes.
                foreach (object equipo in checkedListBox_equipos.CheckedItems)
                    foreach (Obj_Equipo item in equiposDisponibles)
                        if (equipo.ToString() == item.Descripcion.ToString()) filtroEquipo += item.CodEquipo.ToString() + ",";
                if (filtroEquipo == string.Empty) throw new S_Excepcion("E", "Debe seleccionar al menos un equipo.");
                // The filter starts with " and " so the query can append it to its own condition.
                // The date is written in the current culture's short format, and the trailing
                // comma is trimmed, which gives "in (3,7)".
                string filtro = " and [Fecha Producción]='" + dateTimePicker_fechaProduccion.Value.ToShortDateString() + "' and [Código Equipo] in (" + filtroEquipo.TrimEnd(',') + ") ";

                // Clears calculated rows from any earlier run so they are not mixed with the new
                // recipe.
                dataGridView_recetaCalculada.Rows.Clear();
                dataGridView_resumen.DataSource = new BD_Producccion().getProducccionResumen(string.Empty, "Cualquiera", filtro, false);
                dataGridView_receta.DataSource = new BD_Producccion().getProducccionReceta(string.Empty, "Cualquiera", filtro,
                    "order by Producto, Equipo, [Kilos a producir], [Tamaño Formato], [Posición Insumo], Insumo", false);

                // The week is taken again from the picker because the date may have changed since
                // load, which set ti.
                Obj_Tiempo semana = new Obj_Tiempo();
                semana.NumeroSemana = Utilidades.getNumeroSemanaIso8601(dateTimePicker_fechaProduccion.Value);
                semana.Anio = Utilidades.getAnioIso8601(dateTimePicker_fechaProduccion.Value);
                productosDescompuestos = new BD_Producccion().GetDetalleDescompuesto(semana);

                // Code columns are hidden only when the query returned them, so a missing column
                // does not throw.
                foreach (string col in new[] { "Código Producción", "Código Producto", "Código Linea", "Código Equipo" })
                    if (dataGridView_resumen.Columns.Contains(col)) dataGridView_resumen.Columns[col].Visible = false;
                foreach (string col in new[] { "Código Producción", "Código Linea", "Código Producto", "Código Formato", "Código Equipo", "Código Material", "Código Derivado", "Código Insumo" })
                    if (dataGridView_receta.Columns.Contains(col)) dataGridView_receta.Columns[col].Visible = false;
                Utilidades.FillAllCells(dataGridView_resumen, false);
                Utilidades.FillAllCells(dataGridView_receta, false);

                if (dataGridView_resumen.Rows.Count == 0)
                    new Mensaje(TipoMensaje.INFORMACION, "No hay producción para el día y los equipos seleccionados.", null, this);
            }
            catch (S_Excepcion) { }
            catch (Exception ex) { new Mensaje(TipoMensaje.ERROR, "Error al obtener la receta de la producción", ex, this); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// UNA FILA POR PEDIDO DEL DETALLE DE DESPACHO (TODOS O EL PEDIDO INDICADO)
        /// </summary>
        DataTable getResumenPedidos(string codigoPedido)
        {
            // Retiro and Total Kilos are typed columns so that the sum and the flag keep their
            // types; the rest are left as default string columns.
            DataTable dt = new DataTable();
            foreach (string col in new[] { "Código Pedido", "Cliente", "Punto Consumo", "Dirección", "Fecha Despacho", "Orden Compra" }) dt.Columns.Add(col);
            dt.Columns.Add("Retiro", typeof(bool));
            dt.Columns.Add("Total Kilos", typeof(decimal));
            // kilos reads conv, so it must be loaded before the loop.
            if (conv == null) conv = new BD_UnidadMedida().getConversiones();
            foreach (DataGridViewRow dgvr in dataGridView_detalleDespacho.Rows)
            {
                // An empty codigoPedido takes every row; otherwise only rows of that order are
                // used.
                string cod = dgvr.Cells["DGVDCodPedido"].Value.ToString();
                if (codigoPedido != string.Empty && cod != codigoPedido) continue;
                // Single quotes are doubled so that an order code containing a quote stays a valid
                // Select expression.
                DataRow[] existe = dt.Select("[Código Pedido]='" + cod.Replace("'", "''") + "'");
                DataRow dr = existe.Length > 0 ? existe[0] : null;
                // The first grid row of an order supplies its header fields, and later rows of the
                // same order only add kilos.
                if (dr == null)
                {
                    dr = dt.NewRow();
                    dr["Código Pedido"] = cod;
                    dr["Cliente"] = dgvr.Cells["DGVDCliente"].Value;
                    dr["Punto Consumo"] = dgvr.Cells["DGVDPuntoConsumo"].Value;
                    dr["Dirección"] = dgvr.Cells["DGVDDireccion"].Value;
                    // This cast requires the cell to hold a DateTime.
                    dr["Fecha Despacho"] = ((DateTime)dgvr.Cells["DGVDFechaDespacho"].Value).ToShortDateString();
                    dr["Orden Compra"] = dgvr.Cells["DGVDOrdenCompra"].Value;
                    dr["Retiro"] = dgvr.Cells["DGVDRetiro"].Value;
                    dr["Total Kilos"] = 0m;
                    dt.Rows.Add(dr);
                }
                // For example, two rows of one order with 12.50 and 7.50 kilos give a single row
                // with 20.00.
                dr["Total Kilos"] = (decimal)dr["Total Kilos"] + kilos(dgvr);
            }
            // SI EL USUARIO ORDENÓ LA GRILLA, EL RESUMEN VUELVE AL ORDEN POR CLIENTE Y PUNTO
            if (hasBeenSorted)
            {
                dt.DefaultView.Sort = "Cliente, [Punto Consumo], [Código Pedido]";
                // ToTable copies the rows in the view's sort order, because setting Sort alone
                // does not reorder the Rows collection.
                dt = dt.DefaultView.ToTable();
            }
            return dt;
        }

        /// <summary>
        /// LOS PRODUCTOS DEL DETALLE DE DESPACHO (TODOS O LOS DEL PEDIDO INDICADO)
        /// </summary>
        DataTable getDetallePedidos(string codigoPedido)
        {
            // Builds one row per grid row with no grouping, so an order with three products gives
            // three rows.
            DataTable dt = new DataTable();
            foreach (string col in new[] { "Código Pedido", "Código Formato", "Código SKU Cliente", "Producto", "Unidad Medida", "Fecha Est. Producción", "Número Producto" }) dt.Columns.Add(col);
            foreach (string col in new[] { "Tamaño", "Cantidad", "Total", "Kilos" }) dt.Columns.Add(col, typeof(decimal));
            // Loaded here as well, because this method can run before getResumenPedidos has loaded
            // it.
            if (conv == null) conv = new BD_UnidadMedida().getConversiones();
            foreach (DataGridViewRow dgvr in dataGridView_detalleDespacho.Rows)
            {
                if (codigoPedido != string.Empty && dgvr.Cells["DGVDCodPedido"].Value.ToString() != codigoPedido) continue;
                DataRow dr = dt.NewRow();
                dr["Código Pedido"] = dgvr.Cells["DGVDCodPedido"].Value;
                dr["Código Formato"] = dgvr.Cells["DGVDCodFormato"].Value;
                dr["Código SKU Cliente"] = dgvr.Cells["DGVDCodSKU"].Value;
                dr["Producto"] = dgvr.Cells["DGVDProducto"].Value;
                dr["Unidad Medida"] = dgvr.Cells["DGVDUnidadMedida"].Value;
                object fp = dgvr.Cells["DGVDFechaProduccion"].Value;
                // A production date that is not a DateTime, such as an empty cell, becomes an
                // empty string.
                dr["Fecha Est. Producción"] = fp is DateTime ? ((DateTime)fp).ToShortDateString() : string.Empty;
                dr["Número Producto"] = dgvr.Cells["DGVDNumeroProducto"].Value;
                dr["Tamaño"] = dgvr.Cells["DGVDTamano"].Value;
                dr["Cantidad"] = dgvr.Cells["DGVDCantidad"].Value;
                dr["Total"] = dgvr.Cells["DGVDTotal"].Value;
                dr["Kilos"] = kilos(dgvr);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        // KILOS (O LITROS) DE UNA FILA DEL DETALLE DE DESPACHO: CANTIDAD POR EL TAMAÑO A GRANEL DEL FORMATO
        decimal kilos(DataGridViewRow dgvr)
        {
            // The quantity cell must hold a decimal. The result is rounded to two decimals with
            // decimal.Round's default to-even rule, so 2.5 × 0.005 = 0.0125 gives 0.01. conv must
            // already be loaded.
            return decimal.Round((decimal)dgvr.Cells["DGVDCantidad"].Value * Utilidades.GetTamanoGranel(conv, dgvr.Cells["DGVDTamano"].Value.ToString(), dgvr.Cells["DGVDUnidadMedida"].Value.ToString()), 2);
        }
    }
}
