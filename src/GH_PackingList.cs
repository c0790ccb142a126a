/*
 * Binds dispatch, order, guide and packing-list data to WinForms grids and combos, then checks and
 * edits the packing-list detail rows in memory before they are saved. Query results from the BD_*
 * classes arrive as DataTables, get extra columns (Factor, Precargas) and become a grid's
 * DataSource, with designer columns mapped to source column names by DataPropertyName. Edit
 * methods such as splitting, combining, lot lookup and quantity checks change the bound DataRows
 * directly, so the grid updates at once. Save paths attach one Obj_PackingList to the
 * Obj_Despacho, pass it to BD_Despacho.SetDespacho, then reload the grids. The detail grid must be
 * bound through SetDetallePackingList first, because later methods expect its "Factor" column.
 */
using Obj_Produccion;
using static Obj_Produccion.Listados;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Produccion
{
    /// <summary>
    /// Declares no fields. Each method works only on its arguments, the grids passed in and fresh
    /// BD_* instances, so one instance can serve many calls and nothing carries over between them.
    /// Most methods look up grid cells by fixed designer names such as "DGVPLCodPacking" and
    /// DataRow columns by fixed source names such as "Cantidad Unidades". Renaming a column on
    /// either side breaks these lookups.
    /// </summary>
    internal class GH_PackingList
    {
        /// <summary>
        /// Fills the driver, plate and carrier combos from the transport history and sets the
        /// display format of the two date pickers. Each list starts with three fixed entries:
        /// blank, "Diferido" and "Sin Dato". Database values follow, with duplicates dropped
        /// regardless of letter case. The driver combo is bound to a two-column table, so it shows
        /// a name and its SelectedValue is the matching RUT. Any exception, including a null
        /// history table, is only written to debug output, and the controls keep whatever they held
        /// before.
        /// </summary>
        internal void CargarDatosTransporte(
            System.Windows.Forms.ComboBox cbChofer,
            System.Windows.Forms.ComboBox cbPatente,
            System.Windows.Forms.ComboBox cbRutTrans,
            System.Windows.Forms.DateTimePicker dtpSalida,
            System.Windows.Forms.DateTimePicker dtpLlegada)
        {
            try
            {
                // Consultamos el historial de transportes del sistema
                var dt = new BD_GuiaDespacho().GetDatosTransporte();

                // 1. PREPARACIÓN DEL CHOFER (DataTable de 2 Columnas: nombre y Rut)
                DataTable dtChoferes = new DataTable();
                // These column names must match the DisplayMember and ValueMember strings set
                // further down, or binding the driver combo fails.
                dtChoferes.Columns.Add("Chofer", typeof(string));
                dtChoferes.Columns.Add("Rut Chofer", typeof(string));

                // Valores fijos iniciales
                dtChoferes.Rows.Add(string.Empty, string.Empty);
                // The blank pair goes in first so that binding picks it as the first item and the
                // combo starts empty. The two fixed markers use the same text as name and RUT, so
                // choosing one stores that marker as the driver's RUT.
                dtChoferes.Rows.Add("Diferido", "Diferido");
                dtChoferes.Rows.Add("Sin Dato", "Sin Dato");

                // 2. PREPARACIÓN DE LISTAS PARA EL PATENTE Y TRANSPORTISTA (HashSet de 1 Columna)
                HashSet<string> patentesSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { string.Empty, "Diferido", "Sin Dato" };
                // Seeding each set with the fixed entries means a database value equal to one of
                // them, in any letter case, is not added a second time.
                HashSet<string> rutTransSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { string.Empty, "Diferido", "Sin Dato" };

                // Control de duplicidad para no repetir los valores fijos si ya existen en la base de datos
                HashSet<string> choferesControl = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { string.Empty, "Diferido", "Sin Dato" };

                // A null history table throws here and ends in the catch block, so the combos are
                // never rebound.
                foreach (DataRow r in dt.Rows)
                {
                    // A DBNull field turns into an empty string through ToString, and the
                    // empty-string checks below skip it, so blank database fields never become
                    // combo items.
                    string chofer = r["Chofer"]?.ToString().Trim();
                    string rutChofer = r["Rut Chofer"]?.ToString().Trim();
                    string patente = r["Patente"]?.ToString().Trim();
                    string rutTrans = r["Rut Transportista"]?.ToString().Trim();

                    // Pareja Nombre - Rut del chofer
                    if (!string.IsNullOrEmpty(chofer) && !choferesControl.Contains(chofer))
                    {
                        // Only the first row seen for a driver name is kept, together with its
                        // RUT. For example, if "Juan" appears first with RUT A and later with RUT
                        // B, the combo offers only "Juan" with value A.
                        choferesControl.Add(chofer);
                        dtChoferes.Rows.Add(chofer, rutChofer);
                    }

                    // Individuales limpios
                    if (!string.IsNullOrEmpty(patente)) patentesSet.Add(patente);
                    // Plates and carrier RUTs are separate lists with no pairing, unlike drivers,
                    // so choosing a plate does not choose a carrier.
                    if (!string.IsNullOrEmpty(rutTrans)) rutTransSet.Add(rutTrans);
                }

                // --- ENLACE CON COMBOBOX ---

                // El Chofer muestra el nombre y usa el Rut como valor
                cbChofer.DisplayMember = "Chofer";
                // With ValueMember set, cbChofer.SelectedValue returns the "Rut Chofer" text of
                // the chosen row, not the displayed name.
                cbChofer.ValueMember = "Rut Chofer";
                cbChofer.DataSource = dtChoferes;

                // Conversión a List<string> para enlazar los combos
                cbPatente.DataSource = patentesSet.ToList();
                // ToList takes a snapshot, so the combos list exactly the values gathered above,
                // and later changes to the sets do not reach them.
                cbRutTrans.DataSource = rutTransSet.ToList();

                // --- TIPO DATES ---
                dtpSalida.CustomFormat = "dd-MM-yyyy HH:mm";
                // The pattern shows day, month and four-digit year, then 24-hour hours and
                // minutes. It only takes effect when the picker's Format is Custom, and this
                // method does not set that.
                dtpLlegada.CustomFormat = "dd-MM-yyyy HH:mm";
            }
            catch (Exception ex)
            {
                // Load errors are not shown to the user. A failed query leaves the combos as they
                // were, with no message.
                System.Diagnostics.Debug.WriteLine("Error al cargar transportes: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the available dispatches in the grid. Five designer columns are mapped to the
        /// source column names returned by the dispatch query. A mapped column missing from the
        /// grid is skipped without error. Any exception during binding is shown in an error box and
        /// not rethrown.
        /// </summary>
        internal void SetDespacho(
            System.Data.DataTable despachoOrigen,
            System.Windows.Forms.DataGridView dgvDespachoDestino)
        {
            try
            {
                // Must be set before DataSource. Otherwise the grid would add a column for every
                // DataTable column next to the designer columns.
                dgvDespachoDestino.AutoGenerateColumns = false;

                // Mapeo de columnas (nombres exactos del BD_Despacho.GetDespachos)
                if (dgvDespachoDestino.Columns.Contains("DGVDECodDespacho"))
                    dgvDespachoDestino.Columns["DGVDECodDespacho"].DataPropertyName = "Código Despacho";
                if (dgvDespachoDestino.Columns.Contains("DGVDECodPunto"))
                    dgvDespachoDestino.Columns["DGVDECodPunto"].DataPropertyName = "Código Punto";
                if (dgvDespachoDestino.Columns.Contains("DGVDEPuntoConsumo"))
                    dgvDespachoDestino.Columns["DGVDEPuntoConsumo"].DataPropertyName = "Punto Consumo";
                if (dgvDespachoDestino.Columns.Contains("DGVDEFechaDespacho"))
                    dgvDespachoDestino.Columns["DGVDEFechaDespacho"].DataPropertyName = "Fecha Despacho";
                if (dgvDespachoDestino.Columns.Contains("DGVDETipoDespacho"))
                    dgvDespachoDestino.Columns["DGVDETipoDespacho"].DataPropertyName = "Tipo Despacho";

                // Asignación del origen de datos
                dgvDespachoDestino.DataSource = despachoOrigen;
            }
            catch (Exception ex)
            {
                // The message box is the only error path. The caller gets no return value, so it
                // cannot tell whether binding worked.
                System.Windows.Forms.MessageBox.Show(
                    "Error al estructurar los despachos disponibles: " + ex.Message,
                    "Error de Interfaz",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clears the lot, manufacture date and expiry date cells of one detail row, using the
        /// fixed designer names, not the column-name parameters other methods receive.
        /// ProcesarEdicionLote calls it when a typed lot is rejected. A grid without these columns
        /// throws from the Cells indexer.
        /// </summary>
        internal void LimpiarCeldasLote(System.Windows.Forms.DataGridViewRow row)
        {
            row.Cells["DGVDLote"].Value = DBNull.Value;
            row.Cells["DGVDFechaElab"].Value = DBNull.Value;
            row.Cells["DGVDFechaVenc"].Value = DBNull.Value;
        }

        /// <summary>
        /// Binds packing-list detail rows to the grid and first adds and fills a computed "Factor"
        /// column, the units per full box. A null grid returns at once. A null table skips the
        /// Factor step and still maps columns, then sets DataSource to null. The caller's table is
        /// changed in place, so SepararDetalle, EjecutarCombinacionDetalle and the factor checks in
        /// Validar can read "Factor" from the same DataRows afterwards.
        /// </summary>
        public void SetDetallePackingList(DataTable dt, DataGridView dgv)
        {
            if (dgv == null) return;

            dgv.AutoGenerateColumns = false;

            if (dt != null)
            {
                if (!dt.Columns.Contains("Factor"))
                {
                    // Adding the column changes the schema of the caller's table. Every existing
                    // row starts with DBNull until the loop below fills it.
                    dt.Columns.Add("Factor", typeof(decimal));
                }

                // Rows marked Deleted are skipped because reading their current values would throw
                // DeletedRowInaccessibleException.
                foreach (DataRow dr in dt.Rows)
                {
                    // Ignorar filas marcadas para eliminar
                    if (dr.RowState == DataRowState.Deleted) continue;

                    // A DBNull in any of the three quantity columns counts as zero.
                    decimal cantUnidades = dr["Cantidad Unidades"] != DBNull.Value ? Convert.ToDecimal(dr["Cantidad Unidades"]) : 0m;
                    decimal cajas = dr["Cajas"] != DBNull.Value ? Convert.ToDecimal(dr["Cajas"]) : 0m;
                    decimal sueltas = dr["Unidades Sueltas"] != DBNull.Value ? Convert.ToDecimal(dr["Unidades Sueltas"]) : 0m;

                    // Rows with no boxes or no units keep their previous Factor, which is DBNull
                    // for a column just added. Loose-only rows therefore get no factor here.
                    if (cajas > 0m && cantUnidades > 0m)
                    {
                        // Loose units are removed before dividing, so only full boxes set the
                        // factor. For example, 100 units, 8 boxes and 4 loose give (100 − 4) / 8 =
                        // 12. The division is decimal, so 50 units in 3 boxes with no loose give
                        // about 16.67, a fractional factor.
                        dr["Factor"] = (cantUnidades - sueltas) / cajas;
                    }
                }
            }

            // Mapeo de columnas (nombres exactos del BD_Despacho.GetDetallePackingList)
            if (dgv.Columns.Contains("DGVDID_PL_DETALLE"))
                dgv.Columns["DGVDID_PL_DETALLE"].DataPropertyName = "ID Detalle Packing List";
            if (dgv.Columns.Contains("DGVDCodPacking"))
                dgv.Columns["DGVDCodPacking"].DataPropertyName = "Código Packing List";
            if (dgv.Columns.Contains("DGVDCodFormato"))
                dgv.Columns["DGVDCodFormato"].DataPropertyName = "Código Formato";
            if (dgv.Columns.Contains("DGVDProducto"))
                dgv.Columns["DGVDProducto"].DataPropertyName = "Producto";
            if (dgv.Columns.Contains("DGVDFormato"))
                dgv.Columns["DGVDFormato"].DataPropertyName = "Formato";
            // The lot column shows the numeric intake code ("Código Ingreso"). ProcesarEdicionLote
            // later parses what is typed here as a long.
            if (dgv.Columns.Contains("DGVDLote"))
                dgv.Columns["DGVDLote"].DataPropertyName = "Código Ingreso";
            if (dgv.Columns.Contains("DGVDLoteExterno"))
                dgv.Columns["DGVDLoteExterno"].DataPropertyName = "Lote Manual";
            if (dgv.Columns.Contains("DGVDUnidades"))
                dgv.Columns["DGVDUnidades"].DataPropertyName = "Cantidad Unidades";
            if (dgv.Columns.Contains("DGVDCajas"))
                dgv.Columns["DGVDCajas"].DataPropertyName = "Cajas";
            if (dgv.Columns.Contains("DGVDSueltas"))
                dgv.Columns["DGVDSueltas"].DataPropertyName = "Unidades Sueltas";
            if (dgv.Columns.Contains("DGVDNumeroPallet"))
                dgv.Columns["DGVDNumeroPallet"].DataPropertyName = "Número Pallet";
            if (dgv.Columns.Contains("DGVDFechaElab"))
                dgv.Columns["DGVDFechaElab"].DataPropertyName = "Fecha Elaboración";
            if (dgv.Columns.Contains("DGVDFechaVenc"))
                dgv.Columns["DGVDFechaVenc"].DataPropertyName = "Fecha Vencimiento";

            // Mapear columna computada Factor
            if (dgv.Columns.Contains("DGVDFactor"))
                dgv.Columns["DGVDFactor"].DataPropertyName = "Factor";

            // Asignación del origen de datos
            dgv.DataSource = dt;
        }

        /// <summary>
        /// Shows the packing lists of a dispatch and fills a display column "Precargas" for each
        /// row. The column is added to the source table if it is missing. A row linked to a
        /// positive order code shows that code. Other rows keep any text already in "Precargas", or
        /// get "Consolidado" when it is blank. A null table or grid returns without change. Errors,
        /// such as a non-numeric order code, are shown in an error box.
        /// </summary>
        internal void SetPackingList(
            System.Data.DataTable packingListOrigen,
            System.Windows.Forms.DataGridView dgvPackingListDestino)
        {
            try
            {
                if (packingListOrigen == null || dgvPackingListDestino == null) return;

                // 1. Generar columna dinámica 'Precargas'
                if (!packingListOrigen.Columns.Contains("Precargas"))
                {
                    // The column is created empty, so for a table without it the loop below fills
                    // every row from the order code or the "Consolidado" default.
                    packingListOrigen.Columns.Add("Precargas", typeof(string));
                }

                foreach (DataRow row in packingListOrigen.Rows)
                {
                    object codPedidoObj = row["Código Pedido"];
                    // For example, an order code of 101 shows "101". A code of 0, a negative code
                    // or DBNull falls to the else branch. A value that cannot be converted to
                    // Int64 throws and ends in the error box.
                    if (codPedidoObj != null && codPedidoObj != DBNull.Value && Convert.ToInt64(codPedidoObj) > 0)
                    {
                        row["Precargas"] = codPedidoObj.ToString();
                    }
                    else
                    {
                        // A value that came with the query, such as an order list like "101, 102"
                        // on a row with no single order, is kept instead of being replaced by the
                        // default.
                        if(!string.IsNullOrEmpty(row["Precargas"]?.ToString()))
                            continue;
                        // The default marks a packing list not tied to one order. It changes only
                        // the displayed table, not the database.
                        row["Precargas"] = "Consolidado";
                    }
                }

                // 2. Mapeo estructural
                dgvPackingListDestino.AutoGenerateColumns = false;

                if (dgvPackingListDestino.Columns.Contains("DGVPLCodPacking"))
                    dgvPackingListDestino.Columns["DGVPLCodPacking"].DataPropertyName = "Código Packing List";
                if (dgvPackingListDestino.Columns.Contains("DGVPLCodPedido"))
                    dgvPackingListDestino.Columns["DGVPLCodPedido"].DataPropertyName = "Código Pedido";
                if (dgvPackingListDestino.Columns.Contains("DGVPLCodGuia"))
                    dgvPackingListDestino.Columns["DGVPLCodGuia"].DataPropertyName = "Código Guía";
                if (dgvPackingListDestino.Columns.Contains("DGVPLOrdenCompra"))
                    dgvPackingListDestino.Columns["DGVPLOrdenCompra"].DataPropertyName = "Orden Compra";
                if (dgvPackingListDestino.Columns.Contains("DGVPLNumeroCamion"))
                    dgvPackingListDestino.Columns["DGVPLNumeroCamion"].DataPropertyName = "Número Camión";
                if (dgvPackingListDestino.Columns.Contains("DGVPLTemperaturaCamion"))
                    dgvPackingListDestino.Columns["DGVPLTemperaturaCamion"].DataPropertyName = "Temperatura Camión";
                if (dgvPackingListDestino.Columns.Contains("DGVPLTotalPallets"))
                    dgvPackingListDestino.Columns["DGVPLTotalPallets"].DataPropertyName = "Total Pallets";
                if (dgvPackingListDestino.Columns.Contains("DGVPLFechaCreacion"))
                    dgvPackingListDestino.Columns["DGVPLFechaCreacion"].DataPropertyName = "Fecha Creación";
                if (dgvPackingListDestino.Columns.Contains("DGVPLEstado"))
                    dgvPackingListDestino.Columns["DGVPLEstado"].DataPropertyName = "Estado";
                if (dgvPackingListDestino.Columns.Contains("DGVPLCodPrecarga"))
                    dgvPackingListDestino.Columns["DGVPLCodPrecarga"].DataPropertyName = "Precargas";
                if (dgvPackingListDestino.Columns.Contains("DGVPLRutTransportista"))
                    dgvPackingListDestino.Columns["DGVPLRutTransportista"].DataPropertyName = "Rut Transportista";
                if (dgvPackingListDestino.Columns.Contains("DGVPLNombreChofer"))
                    dgvPackingListDestino.Columns["DGVPLNombreChofer"].DataPropertyName = "Nombre Chofer";
                if (dgvPackingListDestino.Columns.Contains("DGVPLRutChofer"))
                    dgvPackingListDestino.Columns["DGVPLRutChofer"].DataPropertyName = "Rut Chofer";
                if (dgvPackingListDestino.Columns.Contains("DGVPLPatente"))
                    dgvPackingListDestino.Columns["DGVPLPatente"].DataPropertyName = "Patente";
                if (dgvPackingListDestino.Columns.Contains("DGVPLPatenteCarro"))
                    dgvPackingListDestino.Columns["DGVPLPatenteCarro"].DataPropertyName = "Patente Carro";
                if (dgvPackingListDestino.Columns.Contains("DGVPLFechaSalida"))
                    dgvPackingListDestino.Columns["DGVPLFechaSalida"].DataPropertyName = "Fecha Salida";
                if (dgvPackingListDestino.Columns.Contains("DGVPLFechaLlegada"))
                    dgvPackingListDestino.Columns["DGVPLFechaLlegada"].DataPropertyName = "Fecha Llegada";
                if (dgvPackingListDestino.Columns.Contains("DGVPLCodPrecarga"))
                    dgvPackingListDestino.Columns["DGVPLCodPrecarga"].DataPropertyName = "Precargas";

                // 3. Asignación del origen de datos
                dgvPackingListDestino.DataSource = packingListOrigen;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(
                    "Error al estructurar los Packing Lists disponibles: " + ex.Message,
                    "Error de Interfaz",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

       /// <summary>
       /// Shows the orders available for association in the grid. Four designer columns are mapped,
       /// then the four needed source columns are copied into a new typed table that becomes the
       /// DataSource. The source table itself is never bound. The "DGVPEDSeleccionar" checkbox
       /// column that AsociarPedidosAPackingList reads is not mapped here, so its ticks live only
       /// in the grid cells. A null source or a value that cannot be stored in a typed column
       /// throws and ends in the error box.
       /// </summary>
       internal void SetPedidosDisponibles(System.Data.DataTable pedidosOrigen, System.Windows.Forms.DataGridView dgvPedidosDestino)
        {
            try
            {
                dgvPedidosDestino.AutoGenerateColumns = false;

                // Mapeo de columnas 'DGVPED'
                if (dgvPedidosDestino.Columns.Contains("DGVPEDCodPedido"))
                    dgvPedidosDestino.Columns["DGVPEDCodPedido"].DataPropertyName = "Código Pedido";
                if (dgvPedidosDestino.Columns.Contains("DGVPEDConsumoDesde"))
                    dgvPedidosDestino.Columns["DGVPEDConsumoDesde"].DataPropertyName = "Consumo Desde";
                if (dgvPedidosDestino.Columns.Contains("DGVPEDConsumoHasta"))
                    dgvPedidosDestino.Columns["DGVPEDConsumoHasta"].DataPropertyName = "Consumo Hasta";
                if (dgvPedidosDestino.Columns.Contains("DGVPEDOrdenCompra"))
                    dgvPedidosDestino.Columns["DGVPEDOrdenCompra"].DataPropertyName = "Orden Compra";

                // Copia de las columnas necesarias
                DataTable dtCopia = new DataTable();
                // The order code is stored as decimal, and later readers convert it with
                // Convert.ToInt64, so only whole-number codes work downstream.
                dtCopia.Columns.Add("Código Pedido", typeof(decimal));
                dtCopia.Columns.Add("Consumo Desde", typeof(DateTime));
                dtCopia.Columns.Add("Consumo Hasta", typeof(DateTime));
                dtCopia.Columns.Add("Orden Compra", typeof(string));

                foreach (DataRow row in pedidosOrigen.Rows)
                {
                    // Each source row becomes a new row with only these four fields. The source
                    // table must have all four columns or the indexer throws.
                    DataRow nuevaFila = dtCopia.NewRow();
                    nuevaFila["Código Pedido"] = row["Código Pedido"];
                    nuevaFila["Consumo Desde"] = row["Consumo Desde"];
                    nuevaFila["Consumo Hasta"] = row["Consumo Hasta"];
                    nuevaFila["Orden Compra"] = row["Orden Compra"];
                    dtCopia.Rows.Add(nuevaFila);
                }

                // Asignación del origen de datos
                dgvPedidosDestino.DataSource = dtCopia;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(
                    "Error al estructurar las precargas disponibles: " + ex.Message,
                    "Error de Interfaz",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the available dispatch guides. Unlike the order grid, the source table is bound
        /// directly without copying, so edits in the grid reach the caller's table. The guide code
        /// and order code mapped here are read back by AsociarPedidosAPackingList from the current
        /// row.
        /// </summary>
        internal void SetGuiasDisponibles(System.Data.DataTable guiasOrigen, System.Windows.Forms.DataGridView dgvGuiasDestino)
        {
            try
            {
                dgvGuiasDestino.AutoGenerateColumns = false;

                // Mapeo de columnas de guías
                if (dgvGuiasDestino.Columns.Contains("DGVGDCodGuia"))
                    dgvGuiasDestino.Columns["DGVGDCodGuia"].DataPropertyName = "Código Guía";
                if (dgvGuiasDestino.Columns.Contains("DGVGDCodPedido"))
                    dgvGuiasDestino.Columns["DGVGDCodPedido"].DataPropertyName = "Código Pedido";
                if (dgvGuiasDestino.Columns.Contains("DGVGDNumeroGuia"))
                    dgvGuiasDestino.Columns["DGVGDNumeroGuia"].DataPropertyName = "Número Guía";
                if (dgvGuiasDestino.Columns.Contains("DGVGDFechaGuia"))
                    dgvGuiasDestino.Columns["DGVGDFechaGuia"].DataPropertyName = "Fecha Guía";
                if (dgvGuiasDestino.Columns.Contains("DGVGDOrdenCompra"))
                    dgvGuiasDestino.Columns["DGVGDOrdenCompra"].DataPropertyName = "Orden Compra";

                // Asignación del origen de datos
                dgvGuiasDestino.DataSource = guiasOrigen;
            }
            catch (Exception ex)
            {
                // Binding errors are reported only through this box, and the caller keeps going.
                System.Windows.Forms.MessageBox.Show(
                    "Error al estructurar las guías disponibles: " + ex.Message,
                    "Error de Interfaz",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks whether to discard unsaved changes, but only when the caller says there are some.
        /// It returns true when there is nothing pending or when the user answers Yes, and false
        /// for No. Callers can therefore proceed on true without checking the flag again.
        /// </summary>
        internal bool ValidarDescarteCambios(bool tieneCambios)
        {
            if (tieneCambios)
            {
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(
                    "Hay cambios pendientes en la planificación o en el palletizado que no se han guardado. ¿Deseas descartar estos cambios?",
                    "Advertencia de Seguridad",
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Warning);

                // Retornará True si el usuario decide Descartar (Yes)
                return result == System.Windows.Forms.DialogResult.Yes;
            }

            // Si no hay cambios pendientes, la operación avanza con normalidad
            return true;
        }

        // --- ACTUALIZACIÓN VISUAL DEL DETALLE SEGÚN LA NUEVA CABECERA ---
        internal static bool RecargarDetalleReconfigurado(
            DataRow drPL,
            bool deConsolidadoAPedido,
            long? nuevoCodPedido,
            Obj_Despacho de,
            DataGridView dgvDetalle)
        {
            // Rechecks the on-screen detail after the packing-list header changes scope, either
            // from consolidated to one order or to the whole point and date. Allowed units per
            // format come from the orders in the new scope, minus what other live packing lists
            // already hold. Lines whose format is outside the scope or over the balance are listed
            // in one alert. Formats with open balance and no line on screen get a new row. It
            // returns false only when the grid is not bound to a DataTable, and true otherwise,
            // even when it reports differences. The date is put into the query filters as
            // day-month-year text, the same form the other queries in this class use.
            string fechaFmt = Convert.ToDateTime(de.FechaDespacho).ToString("dd-MM-yyyy");
            long codPL = Convert.ToInt64(drPL["Código Packing List"]);

            // 1. OBTENER DIMENSIONAMIENTO TOTAL PERMITIDO POR EL DESPACHO
            DataTable dtPedidosTotales;
            // The single-order query is used only when switching to an order and a code is given.
            // In every other case the scope is all orders of the dispatch's point on that date.
            if (deConsolidadoAPedido && nuevoCodPedido.HasValue)
            {
                dtPedidosTotales = new BD_Pedido().getPedidos(nuevoCodPedido.Value.ToString(), "[Código Pedido]", true, "and [Fecha Despacho] = '" + fechaFmt + "'", string.Empty, false);
            }
            else
            {
                dtPedidosTotales = new BD_Pedido().getPedidos(string.Empty, "Ninguna", true, string.Format("and [Código Punto] = {0} and [Fecha Despacho] = '{1}'", de.CodPunto, fechaFmt), string.Empty, false);
            }

            // Orders are summed per format. For example, two order lines for format 7 with 30 and
            // 20 units allow 50, and a DBNull quantity adds 0. A format absent from this
            // dictionary is treated as outside the scope below.
            var totalesPermitidos = dtPedidosTotales.AsEnumerable()
                .GroupBy(r => Convert.ToInt64(r["Código Formato"]))
                .ToDictionary(g => g.Key, g => g.Sum(r => r["Cantidad"] != DBNull.Value ? Convert.ToDecimal(r["Cantidad"]) : 0m));

            // 2. OBTENER LO YA ASIGNADO EN OTROS PACKING LISTS
            string condicionDespacho = (nuevoCodPedido.HasValue && nuevoCodPedido.Value > 0) ?
                $"(pl.COD_PEDIDO = {nuevoCodPedido.Value} OR (pl.COD_PEDIDO IS NULL AND d.COD_PUNTO = {de.CodPunto} AND d.FECHA_DESPACHO = '{fechaFmt}'))" :
                $"(d.COD_PUNTO = {de.CodPunto} AND d.FECHA_DESPACHO = '{fechaFmt}')";

            // Selects the other live packing lists (VIGENTE = 1, code different from this one)
            // that compete for the same units. With an order code, these are lists of that order
            // plus consolidated lists (no order) on the same point and date. Without one, they are
            // all lists on the point and date. The current list is excluded so its own lines are
            // counted only from the screen.
            string condAsignadoOtrosPL = $@" and [Código Packing List] IN (
                SELECT pl.COD_PACKING_LIST 
                FROM PACKING_LIST pl WITH (NOLOCK) 
                INNER JOIN DESPACHO d WITH (NOLOCK) ON pl.COD_DESPACHO = d.COD_DESPACHO 
                WHERE pl.VIGENTE = 1 AND pl.COD_PACKING_LIST <> {codPL} 
                  AND {condicionDespacho})";

            // The detail of those other packing lists is summed per format below as "already
            // taken".
            DataTable dtDetallesOtros = new BD_Despacho().GetDetallePackingList(string.Empty, "Ninguna", condAsignadoOtrosPL, false);

            var asignadoOtrosPL = dtDetallesOtros.AsEnumerable()
                .GroupBy(r => Convert.ToInt64(r["Código Formato"]))
                .ToDictionary(g => g.Key, g => g.Sum(r => r["Cantidad Unidades"] != DBNull.Value ? Convert.ToDecimal(r["Cantidad Unidades"]) : 0m));

            // 3. USAR EL DETALLE ACTUAL EN PANTALLA Y CONTROLAR COINCIDENCIAS
            DataTable dtActualEnPantalla = dgvDetalle.DataSource as DataTable;
            // Nothing is changed when the grid is not bound to a DataTable, for example when it
            // was filled row by row.
            if (dtActualEnPantalla == null) return false;

            // Deleted rows are left out because they can no longer be read and no longer count
            // toward any total.
            var detallesActivosVisibles = dtActualEnPantalla.AsEnumerable()
                .Where(r => r.RowState != DataRowState.Deleted)
                .ToList();

            var erroresDetalle = new List<string>();

            // Each visible line is checked against its format's balance. The check uses the sum of
            // all lines of that format, so two lines of an over-assigned format add the same
            // message twice.
            foreach (DataRow r in detallesActivosVisibles)
            {
                long codFmt = Convert.ToInt64(r["Código Formato"]);
                string nombreProd = r["Producto"] != DBNull.Value ? r["Producto"].ToString() : "Producto";

                // Validar que el formato pertenezca exactamente al nuevo alcance
                if (!totalesPermitidos.ContainsKey(codFmt))
                {
                    // The continue skips the balance check for this line, since there is no total
                    // to compare it with.
                    erroresDetalle.Add($"• [Cód: {codFmt}] {nombreProd}: No pertenece al nuevo alcance.");
                    continue;
                }

                decimal totalCategoria = totalesPermitidos[codFmt];
                decimal asignadoOtros = asignadoOtrosPL.ContainsKey(codFmt) ? asignadoOtrosPL[codFmt] : 0m;
                // For example, a total of 120 units with 50 in other packing lists leaves 70. Two
                // screen lines of 40 each sum to 80, which is over 70, so the line is reported.
                decimal saldoHastaEstaFila = totalCategoria - asignadoOtros;

                // Sumar las unidades ingresadas en pantalla para este formato
                decimal unidadesIngresadasAqui = detallesActivosVisibles.Where(x => Convert.ToInt64(x["Código Formato"]) == codFmt).Sum(x => x["Cantidad Unidades"] != DBNull.Value ? Convert.ToDecimal(x["Cantidad Unidades"]) : 0m);

                // Comprobar que no supere el saldo disponible
                if (unidadesIngresadasAqui > saldoHastaEstaFila)
                {
                    erroresDetalle.Add($"• [Cód: {codFmt}] {nombreProd}: Lo ingresado ({unidadesIngresadasAqui} un) supera el saldo ({saldoHastaEstaFila} un).");
                }
            }

            // 4. VERIFICAR QUE NO FALTE MATERIAL SIN ASIGNAR
            foreach (var kv in totalesPermitidos)
            {
                long codFmt = kv.Key;
                decimal totalCat = kv.Value;
                decimal asignadoEnOtros = asignadoOtrosPL.ContainsKey(codFmt) ? asignadoOtrosPL[codFmt] : 0m;
                decimal asignadoEnActivo = detallesActivosVisibles.Where(r => Convert.ToInt64(r["Código Formato"]) == codFmt).Sum(r => r["Cantidad Unidades"] != DBNull.Value ? Convert.ToDecimal(r["Cantidad Unidades"]) : 0m);

                decimal faltante = totalCat - asignadoEnOtros - asignadoEnActivo;
                // Rows are added only for formats with open balance and nothing on screen. A
                // format partly on screen, say 30 of an open 70, is not topped up. For example, a
                // total of 100 with 30 elsewhere and nothing here adds one row of 70 units.
                if (faltante > 0 && asignadoEnActivo == 0)
                {
                    // Agregar automáticamente el faltante de un producto que no está en pantalla
                    var drCab = dtPedidosTotales.AsEnumerable().FirstOrDefault(cab => Convert.ToInt64(cab["Código Formato"]) == codFmt);
                    // The new row has no ID and belongs to this packing list, so saving treats it
                    // as a new line. It is added to the bound table and shows in the grid at once.
                    DataRow newRow = dtActualEnPantalla.NewRow();
                    newRow["ID Detalle Packing List"] = DBNull.Value;
                    newRow["Código Packing List"] = codPL;
                    newRow["Código Formato"] = codFmt;
                    newRow["Producto"] = drCab != null ? drCab["Producto"] : "Producto";
                    newRow["Formato"] = drCab != null ? drCab["Formato"] : "Formato";
                    newRow["Cantidad Unidades"] = faltante;
                    // Boxes and loose are set to 0, not DBNull, and no Factor or pallet is filled.
                    // The user still has to pack the line before Validar accepts it.
                    newRow["Cajas"] = 0;
                    newRow["Unidades Sueltas"] = 0;
                    dtActualEnPantalla.Rows.Add(newRow);
                }
            }

            if (erroresDetalle.Count > 0)
            {
                // The alert comes after any rows are added, and the method still returns true, so
                // the caller cannot tell from the result that differences were found.
                new Util.Mensaje(Util.TipoMensaje.Alerta, "Diferencias detectadas:\n\n" + string.Join("\n", erroresDetalle));
            }

            return true;
        }

        /// <summary>
        /// Adds lines to an existing packing list from one of two sources, chosen by the selected
        /// tab. From orders, it adds the unassigned balance per format of the ticked orders. From a
        /// guide, it copies all of the guide's lines, refusing a guide that is already linked.
        /// Header values come from the packing-list grid row, and transport data from the
        /// arguments. The result is saved through BD_Despacho.SetDespacho. Afterwards both grids
        /// are reloaded, the packing-list row is selected again and the order ticks are cleared. It
        /// returns false after showing an alert when a check fails.
        /// </summary>
        internal bool AsociarPedidosAPackingList(
            Obj_Produccion.Obj_Despacho de,
            long codPackingList,
            System.Windows.Forms.TabControl tabControl2,
            System.Windows.Forms.TabPage tabPage_pedidosDisponibles,
            System.Windows.Forms.DataGridView dgvPedidos,
            System.Windows.Forms.DataGridView dgvGuias,
            System.Windows.Forms.DataGridView dgvPackingList,
            System.Windows.Forms.DataGridView dgvDetallePackingList,
            string rutTransportista,
            string chofer,
            string rutChofer,
            string patente,
            string patenteCarro,
            DateTime? fechaSalida,
            DateTime? fechaLlegada)
        {
            // A dispatch object with no code cannot be saved, so the method stops before reading
            // any grid.
            if (de == null || de.CodDespacho == null || de.CodDespacho == DBNull.Value)
            {
                new Util.Mensaje(Util.TipoMensaje.Alerta, "Por favor, seleccione un despacho activo.");
                return false;
            }

            // The target row is found by code instead of by selection, so the caller's
            // codPackingList wins even if another row is highlighted. The grid's new-row
            // placeholder is skipped.
            var targetPLRow = dgvPackingList.Rows.Cast<System.Windows.Forms.DataGridViewRow>()
                .FirstOrDefault(r => !r.IsNewRow && r.Cells["DGVPLCodPacking"].Value != null && Convert.ToInt64(r.Cells["DGVPLCodPacking"].Value) == codPackingList);

            if (targetPLRow == null)
            {
                new Util.Mensaje(Util.TipoMensaje.Alerta, "Por favor, seleccione un Packing List válido en la tabla.");
                return false;
            }

            // The selected tab decides the source: the orders tab uses ticked orders, and any
            // other tab uses the current guide row.
            bool esPedidosTab = (tabControl2.SelectedTab == tabPage_pedidosDisponibles);
            var detallesAInsertar = new List<Obj_DetallePackingList>();

            // Variables por defecto tomadas de la fila supervisor activa (dgvPackingList)
            object numeroOC = targetPLRow.Cells["DGVPLOrdenCompra"].Value;
            // These header values are the defaults. Each branch below may replace them, and any
            // not replaced are saved unchanged.
            object codPedido = targetPLRow.Cells["DGVPLCodPedido"].Value;
            object codGuia = targetPLRow.Cells["DGVPLCodGuia"].Value;
            object estado = targetPLRow.Cells["DGVPLEstado"].Value; // <-- Se busca en la cabecera supervisora

            // Stays empty on the guide path, so a list filled from a guide is saved with a blank
            // "Precargas".
            string precarga = string.Empty;

            if (esPedidosTab)
            {
                // Only rows with the checkbox ticked count. A blank or DBNull tick counts as not
                // selected.
                var selectedPedidoRows = dgvPedidos.Rows.Cast<System.Windows.Forms.DataGridViewRow>()
                                    .Where(r => !r.IsNewRow && r.Cells["DGVPEDSeleccionar"].Value != null &&
                                                r.Cells["DGVPEDSeleccionar"].Value != DBNull.Value &&
                                                Convert.ToBoolean(r.Cells["DGVPEDSeleccionar"].Value))
                                    .ToList();

                // With nothing ticked, the highlighted order row is used instead, so one order can
                // be linked without ticking.
                if (selectedPedidoRows.Count == 0 && dgvPedidos.CurrentRow != null && !dgvPedidos.CurrentRow.IsNewRow)
                {
                    selectedPedidoRows.Add(dgvPedidos.CurrentRow);
                }

                if (selectedPedidoRows.Count == 0)
                {
                    new Util.Mensaje(Util.TipoMensaje.Alerta, "Por favor, seleccione las casillas de los pedidos que desea asociar.");
                    return false;
                }

                // VALIDACIÓN: Todos los pedidos seleccionados deben pertenecer a una única Orden de Compra
                var ordenesEnSeleccion = selectedPedidoRows
                    .Select(r => r.Cells["DGVPEDOrdenCompra"].Value?.ToString()?.Trim())
                    .Where(oc => !string.IsNullOrEmpty(oc))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToList();

                // Blank purchase orders are ignored, so one purchase order mixed with blank ones
                // passes. Two different non-blank ones, compared without regard to case, are
                // rejected.
                if (ordenesEnSeleccion.Count > 1)
                {
                    string ocs = string.Join(", ", ordenesEnSeleccion);
                    new Util.Mensaje(Util.TipoMensaje.Alerta, $"Los pedidos seleccionados contienen distintas Órdenes de Compra ({ocs}).\n\nPor normativa tributaria legal del SII, una Guía/Factura solo admite una única OC.");
                    return false;
                }

                // VALIDACIÓN: La OC de los pedidos debe coincidir con la del packing list
                string ocPLActual = targetPLRow.Cells["DGVPLOrdenCompra"].Value?.ToString()?.Trim();
                string ocPedidos = ordenesEnSeleccion.Count > 0 ? ordenesEnSeleccion[0] : null;

                // A blank purchase order on either side passes. Only two different non-blank
                // values block the link.
                if (!string.IsNullOrEmpty(ocPLActual) && !string.IsNullOrEmpty(ocPedidos) && !string.Equals(ocPLActual, ocPedidos, StringComparison.OrdinalIgnoreCase))
                {
                    new Util.Mensaje(Util.TipoMensaje.Alerta, $"El Packing List N° {codPackingList} ya tiene asignada la OC '{ocPLActual}', y los pedidos seleccionados pertenecen a la OC '{ocPedidos}'.\n\n" +
                                   "Por normativa tributaria legal del SII, no se pueden mezclar distintas OC en un mismo Packing List.");
                    return false;
                }
                
                // The packing list's own purchase order wins. Otherwise the orders' purchase order
                // is used, and with neither the field is saved as DBNull.
                numeroOC = string.IsNullOrEmpty(ocPLActual) ? (string.IsNullOrEmpty(ocPedidos) ? (object)DBNull.Value : ocPedidos) : ocPLActual;

                // Precargar Pedidos
                List<string> preCodes = selectedPedidoRows
                    .Select(r => r.Cells["DGVPEDCodPedido"].Value?.ToString())
                    .Where(v => !string.IsNullOrEmpty(v))
                    .ToList();

                // Joins the selected order codes into text such as "101, 102". This is saved as
                // Precargas and also used as the SQL IN list in the filter below.
                precarga = string.Join(", ", preCodes);

                var cellPedidoActual = targetPLRow.Cells["DGVPLCodPedido"].Value;
                // Sets the single-order link. For example, a header without an order plus one
                // selected order 101 links 101. A header already on 101 with 101 selected keeps
                // 101. Several orders, or one different from the header's, clear the link to
                // DBNull, which makes the list consolidated.
                if ((cellPedidoActual == null || cellPedidoActual == DBNull.Value || Convert.ToInt64(cellPedidoActual) <= 0) && selectedPedidoRows.Count == 1)
                {
                    codPedido = selectedPedidoRows[0].Cells["DGVPEDCodPedido"].Value;
                }
                else if (selectedPedidoRows.Count == 1 && cellPedidoActual != null && cellPedidoActual != DBNull.Value && Convert.ToInt64(cellPedidoActual) == Convert.ToInt64(selectedPedidoRows[0].Cells["DGVPEDCodPedido"].Value))
                {
                    codPedido = cellPedidoActual;
                }
                else
                {
                    codPedido = DBNull.Value; // Consolidado
                }

                // A packing list with no state yet starts as Pendiente. An existing state is kept
                // on this path.
                if (estado == null || estado == DBNull.Value)
                    estado = EstadoPackingList.Pendiente;

                // The zero fallback drops the dispatch condition from the filter below. The guard
                // at the top of the method has already rejected a null or DBNull code.
                long codDespacho = (de.CodDespacho != null && de.CodDespacho != DBNull.Value) ? Convert.ToInt64(de.CodDespacho) : 0;
                string fechaFmt = Convert.ToDateTime(de.FechaDespacho).ToString("dd-MM-yyyy");

                // Lo ya asignado a los pedidos seleccionados: sus packing list y los consolidados, como en CargarProductosNoIncluidos
                string condAsignadoOtrosPL = " and [Código Packing List] IN (SELECT pl.COD_PACKING_LIST FROM PACKING_LIST pl WITH (NOLOCK) INNER JOIN DESPACHO d WITH (NOLOCK) ON pl.COD_DESPACHO = d.COD_DESPACHO WHERE pl.VIGENTE = 1  " + (codDespacho > 0 ? $"AND d.COD_DESPACHO = {codDespacho} " : "") + $"AND (pl.COD_PEDIDO IN ({precarga}) OR pl.COD_PEDIDO IS NULL))";
                // Counts units in every live packing list of this dispatch that belongs to the
                // selected orders or is consolidated. Unlike RecargarDetalleReconfigurado, the
                // target list is not excluded, so its existing lines also reduce the balance and
                // linking again adds only what is still open.
                DataTable dtDetallesOtros = new BD_Despacho().GetDetallePackingList(string.Empty, "Ninguna", condAsignadoOtrosPL, false);

                // Sums assigned units per format code. DBNull quantities add 0.
                Dictionary<long, decimal> asignadoPorProductoTotal = new Dictionary<long, decimal>();
                foreach (DataRow rd in dtDetallesOtros.Rows)
                {
                    long f = Convert.ToInt64(rd["Código Formato"]);
                    decimal c = rd["Cantidad Unidades"] != DBNull.Value ? Convert.ToDecimal(rd["Cantidad Unidades"]) : 0m;
                    if (asignadoPorProductoTotal.ContainsKey(f)) asignadoPorProductoTotal[f] += c;
                    else asignadoPorProductoTotal[f] = c;
                }

                // Runs one order query per selected order, limited to the dispatch date, and adds
                // up the ordered units per format across all of them. An order with no lines on
                // that date adds nothing.
                Dictionary<long, decimal> totalesPermitidosPorPedidosSel = new Dictionary<long, decimal>();
                foreach (var row in selectedPedidoRows)
                {
                    long pId = Convert.ToInt64(row.Cells["DGVPEDCodPedido"].Value);
                    DataTable dtPed = new BD_Pedido().getPedidos(pId.ToString(), "[Código Pedido]", true, "and [Fecha Despacho] = '" + fechaFmt + "'", string.Empty, false);

                    if (dtPed != null)
                    {
                        foreach (DataRow rp in dtPed.Rows)
                        {
                            long f = Convert.ToInt64(rp["Código Formato"]);
                            decimal c = rp["Cantidad"] != DBNull.Value ? Convert.ToDecimal(rp["Cantidad"]) : 0m;
                            if (totalesPermitidosPorPedidosSel.ContainsKey(f)) totalesPermitidosPorPedidosSel[f] += c;
                            else totalesPermitidosPorPedidosSel[f] = c;
                        }
                    }
                }

                foreach (var kvp in totalesPermitidosPorPedidosSel)
                {
                    long fId = kvp.Key;
                    decimal totalAdmitido = kvp.Value;
                    decimal yaAsignado = asignadoPorProductoTotal.ContainsKey(fId) ? asignadoPorProductoTotal[fId] : 0m;
                    // For example, 200 ordered units of a format with 150 already assigned add a
                    // line of 50. A balance of zero or less adds no line for that format.
                    decimal saldoRestante = totalAdmitido - yaAsignado;

                    if (saldoRestante > 0)
                    {
                        detallesAInsertar.Add(new Obj_DetallePackingList()
                        {
                            IdDetallePackingList = string.Empty,
                            CodPackingList = codPackingList,
                            CodFormato = fId,
                            CantidadUnidades = saldoRestante
                        });
                    }
                }

                // When every format is fully assigned, nothing is saved and the user is told why.
                if (detallesAInsertar.Count == 0)
                {
                    new Util.Mensaje(Util.TipoMensaje.Alerta, "No hay productos ni cantidades pendientes por asignar para los pedidos seleccionados.\n\nEl 100% de los productos para esta fecha ya se encuentran distribuidos en los Packing Lists existentes.");
                    return false;
                }
            }
            else
            {
                // The guide path needs a current row in the guide grid. Ticks are not used here.
                if (dgvGuias.CurrentCell == null || dgvGuias.CurrentRow == null || dgvGuias.CurrentRow.Index < 0)
                {
                    new Util.Mensaje(Util.TipoMensaje.Alerta, "Por favor, seleccione una Guía de Despacho disponible.");
                    return false;
                }

                long idGuiaSeleccionada = Convert.ToInt64(dgvGuias.CurrentRow.Cells["DGVGDCodGuia"].Value);
                // Any packing list found for this guide code means the guide is already used. The
                // first match is named in the alert.
                DataTable dtYaAsociada = new BD_Despacho().GetPackingList(idGuiaSeleccionada.ToString(), "[Código Guía]", string.Empty, false, true);

                if (dtYaAsociada != null && dtYaAsociada.Rows.Count > 0)
                {
                    string numGuiaStr = dtYaAsociada.Rows[0]["Número Guía"] != DBNull.Value ? dtYaAsociada.Rows[0]["Número Guía"].ToString() : idGuiaSeleccionada.ToString();
                    new Util.Mensaje(Util.TipoMensaje.Alerta, $"La Guía de Despacho N° {numGuiaStr} ya se encuentra asignada al Packing List N° {dtYaAsociada.Rows[0]["Código Packing List"]}.\n\n" +
                                   "Por normativa legal tributaria, el contenido de una Guía de Despacho no puede dividirse en múltiples despachos.");
                    return false;
                }

                // Every guide line is copied whole, with its full quantity, with no balance check
                // against other packing lists.
                DataTable dtDetallesGuia = new BD_GuiaDespacho().getDetalleGuia(idGuiaSeleccionada.ToString(), "[Código Guía]", string.Empty, string.Empty, false);

                foreach (DataRow r in dtDetallesGuia.Rows)
                {
                    detallesAInsertar.Add(new Obj_DetallePackingList()
                    {
                        IdDetallePackingList = string.Empty,
                        CodPackingList = codPackingList,
                        CodFormato = Convert.ToInt64(r["Código Formato"]),
                        CantidadUnidades = Convert.ToDecimal(r["Cantidad"])
                    });
                }

                if (detallesAInsertar.Count == 0)
                {
                    new Util.Mensaje(Util.TipoMensaje.Alerta, "La Guía seleccionada no contiene productos asociados.");
                    return false;
                }

                // On the guide path the guide's code, order and purchase order replace the header
                // defaults, and the state jumps to GuiaEmitida.
                codGuia = idGuiaSeleccionada;
                codPedido = dgvGuias.CurrentRow.Cells["DGVGDCodPedido"].Value;
                numeroOC = dgvGuias.CurrentRow.Cells["DGVGDOrdenCompra"].Value;
                estado = EstadoPackingList.GuiaEmitida;
            }

            // CONSTRUIR OBJETO CON LA ESTRUCTURA COMPLETA PARA QUE NO SE PIERDAN DATOS SUPERVISORES
            Obj_PackingList packingListObjetivo = new Obj_PackingList()
            {
                CodDespacho = de.CodDespacho,
                CodPackingList = codPackingList,
                CodPedido = codPedido,
                Precargas = precarga,
                CodGuia = codGuia,
                OrdenCompra = numeroOC,
                NumeroCamion = targetPLRow.Cells["DGVPLNumeroCamion"].Value,
                TemperaturaVehiculo = targetPLRow.Cells["DGVPLTemperaturaCamion"].Value,
                Estado = estado,
                TotalPallets = targetPLRow.Cells["DGVPLTotalPallets"].Value,
                Vigente = true,
                RutTransportista = rutTransportista,
                Chofer = chofer,
                RutChofer = rutChofer,
                Patente = patente,
                PatenteCarro = patenteCarro,
                FechaSalida = fechaSalida.HasValue ? (object)fechaSalida.Value : DBNull.Value,
                FechaLlegada = fechaLlegada.HasValue ? (object)fechaLlegada.Value : DBNull.Value,
                DetallePackingList = detallesAInsertar
            };

            // The dispatch's packing-list collection is replaced by a one-item list, so the save
            // call handles only this packing list.
            de.PackingList = new List<Obj_PackingList>() { packingListObjetivo };

            // Saves the header and the new detail lines together with the
            // AsociarPedidosAPackingList option. The same option is used by
            // QuitarDetallePackingList for deletions.
            new BD_Despacho().SetDespacho(de, Obj_Produccion.Listados.Opciones.AsociarPedidosAPackingList);

            // The packing-list grid is reloaded from the database and bound again through
            // SetPackingList, which rebuilds the "Precargas" column from the fresh data.
            DataTable dtInfoGeneralActualizada = new BD_Despacho().GetPackingList(de.CodDespacho.ToString(), "[Código Despacho]", string.Empty, true, true);
            SetPackingList(dtInfoGeneralActualizada, dgvPackingList);

            // REUBICAR EL CURSOR Y LA FILA ACTIVA EN LA NUEVA POSICIÓN ORDENADA PARA NO PERDER EL CONTEXTO
            foreach (System.Windows.Forms.DataGridViewRow r in dgvPackingList.Rows)
            {
                // After rebinding, the grid's selection and current cell no longer point at this
                // list. The row is found by code again and made current, so the user keeps their
                // place.
                if (!r.IsNewRow && r.Cells["DGVPLCodPacking"].Value != null && Convert.ToInt64(r.Cells["DGVPLCodPacking"].Value) == codPackingList)
                {
                    dgvPackingList.ClearSelection();
                    dgvPackingList.CurrentCell = r.Cells["DGVPLOrdenCompra"];
                    r.Selected = true;
                    break;
                }
            }

            // The detail is reloaded from the database and bound through SetDetallePackingList, so
            // the new lines show with a computed Factor.
            DataTable dtDetallePL = new BD_Despacho().GetDetallePackingList(new Obj_PackingList() { CodPackingList = codPackingList });
            SetDetallePackingList(dtDetallePL, dgvDetallePackingList);

            foreach (System.Windows.Forms.DataGridViewRow r in dgvPedidos.Rows)
            {
                // Clears every order tick, so the next association starts with no selection.
                if (r.Cells["DGVPEDSeleccionar"] != null) r.Cells["DGVPEDSeleccionar"].Value = false;
            }

            return true;
        }

        /// <summary>
        /// Lists, per format, the ordered units not yet in any live packing list, either for one
        /// order (codPedido &gt; 0) or for every order of the dispatch's point and date. Each
        /// result row copies the first order line of that format with "Cantidad" replaced by the
        /// missing units. Formats fully covered are left out. A dispatch without a point returns at
        /// once. No orders clears the grid. Errors go only to debug output.
        /// </summary>
        internal void CargarProductosNoIncluidos(long codPedido, Obj_Produccion.Obj_Despacho de, System.Windows.Forms.DataGridView dgvNoIncluidos)
        {
            try
            {
                // Without a point there is no scope, so the grid is left as it is instead of being
                // cleared.
                if (de == null || de.CodPunto == null || de.CodPunto == DBNull.Value) return;

                DateTime fecha = Convert.ToDateTime(de.FechaDespacho);
                string fechaFmt = fecha.ToString("dd-MM-yyyy");
                long codPunto = Convert.ToInt64(de.CodPunto);

                // 1. OBTENER EL TOTAL DE PRECARGA
                DataTable dtPedidos;
                // The single-order query has no date filter, unlike the point query, so every line
                // of that order counts.
                if (codPedido > 0)
                {
                    dtPedidos = new BD_Pedido().getPedidos(
                        codPedido.ToString(),
                        "[Código Pedido]",
                        true,
                        string.Empty,
                        string.Empty,
                        false);
                }
                else
                {
                    // Código Punto sin comillas simples para que SQL lo compare como número
                    string condPedidos = $"and [Código Punto] = {de.CodPunto} and [Fecha Despacho] = '{fechaFmt}'";
                    dtPedidos = new BD_Pedido().getPedidos(
                        string.Empty,
                        "Ninguna",
                        true,
                        condPedidos,
                        string.Empty,
                        false);
                }

                // Setting DataSource to null empties the grid, so nothing from an earlier dispatch
                // stays visible.
                if (dtPedidos == null || dtPedidos.Rows.Count == 0)
                {
                    dgvNoIncluidos.DataSource = null;
                    return;
                }

                // 2. OBTENER EL CONSOLIDADO DE LO INGRESADO EXCLUYENDO LOS PACKING LISTS ANULADOS (VIGENTE = 1)
                string condicionDespacho = codPedido > 0
                    ? $"(pl.COD_PEDIDO = {codPedido} OR (pl.COD_PEDIDO IS NULL AND d.COD_PUNTO = {codPunto} AND d.FECHA_DESPACHO = '{fechaFmt}'))"
                    : $"(d.COD_PUNTO = {codPunto} AND d.FECHA_DESPACHO = '{fechaFmt}')";

                // Same scope rule as in RecargarDetalleReconfigurado, except no packing list is
                // excluded. Units in the open list therefore also count as included.
                string condicion = $@" and [Código Packing List] IN (
                    SELECT pl.COD_PACKING_LIST 
                    FROM PACKING_LIST pl WITH (NOLOCK) 
                    INNER JOIN DESPACHO d WITH (NOLOCK) ON pl.COD_DESPACHO = d.COD_DESPACHO
                    WHERE pl.VIGENTE = 1 AND {condicionDespacho}
                )";

                DataTable dtDetallesPL = new BD_Despacho().GetDetallePackingList(string.Empty, "Ninguna", condicion, false);

                // 3. DICCIONARIO DE AGRUPACIÓN
                Dictionary<long, decimal> yaIncluidoPorProducto = new Dictionary<long, decimal>();
                // Sums units already placed per format across the matching packing lists. DBNull
                // counts as 0.
                foreach (DataRow row in dtDetallesPL.Rows)
                {
                    long fId = Convert.ToInt64(row["Código Formato"]);
                    decimal uds = row["Cantidad Unidades"] != DBNull.Value ? Convert.ToDecimal(row["Cantidad Unidades"]) : 0m;

                    if (yaIncluidoPorProducto.ContainsKey(fId))
                        yaIncluidoPorProducto[fId] += uds;
                    else
                        yaIncluidoPorProducto[fId] = uds;
                }

                // 4. CUADRAR CANTIDADES
                Dictionary<long, decimal> totalTermino = new Dictionary<long, decimal>();
                // The first order line seen for each format becomes the template for its result
                // row, so the product and formato text shown come from that line.
                Dictionary<long, DataRow> rowTermino = new Dictionary<long, DataRow>();

                foreach (DataRow row in dtPedidos.Rows)
                {
                    long formatoId = Convert.ToInt64(row["Código Formato"]);
                    decimal unidades = row["Cantidad"] != DBNull.Value ? Convert.ToDecimal(row["Cantidad"]) : 0m;

                    if (totalTermino.ContainsKey(formatoId))
                    {
                        totalTermino[formatoId] += unidades;
                    }
                    else
                    {
                        totalTermino[formatoId] = unidades;
                        rowTermino[formatoId] = row;
                    }
                }

                // 5. RESULTADO DE FALTANTES
                DataTable dtNoIncluido = dtPedidos.Clone();

                // The result table is a schema-only clone of the order table, so it has the same
                // columns the grid was designed for, with no rows.
                foreach (var kvp in totalTermino)
                {
                    long formatoId = kvp.Key;
                    decimal pedido = kvp.Value;

                    decimal tomadoEnOtrosPL = yaIncluidoPorProducto.ContainsKey(formatoId) ? yaIncluidoPorProducto[formatoId] : 0m;
                    decimal faltante = pedido - tomadoEnOtrosPL;

                    if (faltante > 0)
                    {
                        DataRow nuevaFilaFaltante = dtNoIncluido.NewRow();
                        // For example, order lines of 30 and 20 for format 7, with 35 already
                        // placed, give one row copied from the 30 line with Cantidad set to 15.
                        nuevaFilaFaltante.ItemArray = rowTermino[formatoId].ItemArray;
                        nuevaFilaFaltante["Cantidad"] = faltante;
                        dtNoIncluido.Rows.Add(nuevaFilaFaltante);
                    }
                }

                dgvNoIncluidos.DataSource = dtNoIncluido;
            }
            catch (Exception ex)
            {
                // Failures are only logged to debug output. The grid keeps its previous content.
                System.Diagnostics.Debug.WriteLine("Error al cargar productos no incluidos: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves a packing list's state forward only. It compares the numeric values of the enum
        /// and writes the new state's name into the cell when it is higher. A blank cell counts as
        /// Pendiente. It returns true only when the cell was changed, and false for a placeholder
        /// row, a missing column, or a state that is equal or lower.
        /// </summary>
        internal bool ActualizarEstadoPackingList(
            System.Windows.Forms.DataGridViewRow row,
            EstadoPackingList nuevoEstado,
            string colEstadoName)
        {
            if (row == null || row.IsNewRow) return false;
            if (!row.DataGridView.Columns.Contains(colEstadoName)) return false;

            object valEstado = row.Cells[colEstadoName].Value;
            EstadoPackingList estadoActual = EstadoPackingList.Pendiente;

            if (valEstado != null && valEstado != DBNull.Value)
            {
                // Parsing ignores case and accepts names. On failure TryParse sets estadoActual to
                // the enum's zero value, which replaces the Pendiente default set above.
                Enum.TryParse<EstadoPackingList>(valEstado.ToString().Trim(), true, out estadoActual);
            }

            if ((int)nuevoEstado > (int)estadoActual)
            {
                // The cell gets the enum name as text, the same form the parse above reads back.
                row.Cells[colEstadoName].Value = nuevoEstado.ToString();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Splits one detail line in two. The bound row keeps unidadesConservar and the rest goes
        /// to a new row at the end of the table. When a units-per-box factor is known, the kept
        /// row's boxes and loose units are rebuilt from it, and the new row inherits the factor but
        /// gets no boxes, loose units or pallet. The lot can be copied or left blank. It returns
        /// false without change for a placeholder or unbound row, a line of 1 unit or less, or a
        /// kept amount outside the open range from 0 to the total.
        /// </summary>
        internal bool SepararDetalle(
          System.Windows.Forms.DataGridViewRow rowActual,
          decimal unidadesConservar,
          bool copiarLote,
          string colFactorName,
          string colUnidadesName,
          decimal? cajasConservar = null)
        {
            if (rowActual == null || rowActual.IsNewRow) return false;

            // The total is read from the grid cell named by colUnidadesName, but it is written
            // back through the fixed DataRow column "Cantidad Unidades".
            if (!(rowActual.Cells[colUnidadesName].Value != null &&
                  decimal.TryParse(rowActual.Cells[colUnidadesName].Value.ToString(), out decimal totalLinea)) ||
                totalLinea <= 1)
            {
                return false;
            }

            // For example, with a total of 10, keeping 0 or 10 is refused, and keeping 4 leaves 6
            // for the new row.
            if (unidadesConservar <= 0 || unidadesConservar >= totalLinea)
            {
                return false;
            }

            decimal unidadesSoltar = totalLinea - unidadesConservar;
            var dataRowView = rowActual.DataBoundItem as DataRowView;
            if (dataRowView != null)
            {
                DataRow drActual = dataRowView.Row;
                DataTable dt = drActual.Table;

                // The kept units are written before boxes are rebuilt, so the factor math below
                // works on the new amount.
                drActual["Cantidad Unidades"] = unidadesConservar;

                // =========================================================================
                // REGLA TRIBUTARIA TOTAL (ZONA 1): RECALCULO FORZADO DE LA FILA ORIGINAL
                // =========================================================================
                decimal factorEmpaque = 0m;
                // The factor stored in the DataRow wins. The grid cell is used only when that is
                // missing, not a number or not positive.
                if (drActual.Table.Columns.Contains("Factor") && drActual["Factor"] != DBNull.Value &&
                    decimal.TryParse(drActual["Factor"].ToString(), out decimal factorFila) && factorFila > 0)
                {
                    factorEmpaque = factorFila;
                }
                else if (rowActual.Cells[colFactorName].Value != null &&
                         decimal.TryParse(rowActual.Cells[colFactorName].Value.ToString(), out decimal factorGrilla) &&
                         factorGrilla > 0)
                {
                    factorEmpaque = factorGrilla;
                }

                if (factorEmpaque > 0)
                {
                    // Boxes come from the caller when given, otherwise from floor division. For
                    // example, keeping 30 units at 12 per box gives 2 boxes and 30 − 24 = 6 loose.
                    decimal cajasFijadasConservar = cajasConservar.HasValue ? cajasConservar.Value : Math.Floor(unidadesConservar / factorEmpaque);
                    decimal sueltasFijadasConservar = unidadesConservar - (cajasFijadasConservar * factorEmpaque);
                    // Caller-given boxes can exceed the kept units. For example, 3 boxes of 12
                    // against 30 units would give −6 loose, which is clamped to 0.
                    if (sueltasFijadasConservar < 0) sueltasFijadasConservar = 0m;

                    // Zero boxes are stored as DBNull, not 0, so the line reads as having no
                    // boxes.
                    drActual["Cajas"] = cajasFijadasConservar > 0 ? (object)cajasFijadasConservar : DBNull.Value;
                    drActual["Unidades Sueltas"] = sueltasFijadasConservar;
                    drActual["Factor"] = factorEmpaque;
                }

                // The new row has no ID, so saving treats it as a new line. Boxes, loose and
                // pallet are blank because the moved units are not packed yet.
                DataRow newRow = dt.NewRow();
                newRow["ID Detalle Packing List"] = DBNull.Value;
                newRow["Código Packing List"] = drActual["Código Packing List"];
                newRow["Código Formato"] = drActual["Código Formato"];
                newRow["Producto"] = drActual["Producto"];
                newRow["Formato"] = drActual["Formato"];
                newRow["Cantidad Unidades"] = unidadesSoltar;
                newRow["Cajas"] = DBNull.Value;
                newRow["Unidades Sueltas"] = DBNull.Value;
                newRow["Número Pallet"] = DBNull.Value;

                // =========================================================================
                // REGLA TRIBUTARIA TOTAL (ZONA 2): HERENCIA FORZADA DEL FACTOR EN EL NUEVO REGISTRO
                // =========================================================================
                // El nuevo registro hereda el mismo factor del registro dividido.
                newRow["Factor"] = factorEmpaque > 0 ? (object)factorEmpaque : drActual["Factor"];

                // With copiarLote the new row takes all four lot fields from the original.
                // Otherwise all four are cleared, so the lot and its dates stay consistent with
                // each other.
                if (copiarLote)
                {
                    newRow["Lote Manual"] = drActual["Lote Manual"];
                    newRow["Código Ingreso"] = drActual["Código Ingreso"];
                    newRow["Fecha Elaboración"] = drActual["Fecha Elaboración"];
                    newRow["Fecha Vencimiento"] = drActual["Fecha Vencimiento"];
                }
                else
                {
                    newRow["Lote Manual"] = DBNull.Value;
                    newRow["Código Ingreso"] = DBNull.Value;
                    newRow["Fecha Elaboración"] = DBNull.Value;
                    newRow["Fecha Vencimiento"] = DBNull.Value;
                }

                // Adding to the bound table makes the new line appear in the grid at once.
                dt.Rows.Add(newRow);
                return true;
            }

            // Reached only when the grid row is not backed by a DataRowView. The checks above have
            // changed nothing in that case.
            return false;
        }

        /// <summary>
        /// Checks a packing list before saving and stops at the first problem: it colors the row,
        /// shows an alert and returns false. The order is header, then each line in turn, then one
        /// loose-unit pallet per format and lot, then consecutive pallet numbers. Line checks read
        /// units from the grid and boxes, loose units, lot, dates and pallet from the detalles
        /// list. The list is paired with grid rows by index, so it must be in grid order, and grid
        /// rows past its end are skipped.
        /// </summary>
        internal bool Validar(
            Obj_Produccion.Obj_Despacho despacho,
            long ultimoCodPackingListCargado,
            List<Obj_Produccion.Obj_DetallePackingList> detalles,
            System.Windows.Forms.DataGridView dgvDetalle,
            System.Windows.Forms.Form ownerForm,
            string colUnidadesName,
            string colLoteName,
            string colFechaVencName,
            string colNumPalletName,
            string colCodFormatoName,
            string colProductoName,
            string colFactorName,
            string colCajasName,
            string colSueltasName)
        {
            // ========================================================================
            // 0. LIMPIEZA VISUAL DE ERRORES EN LA GRILLA
            // ========================================================================
            foreach (DataGridViewRow r in dgvDetalle.Rows)
            {
                // Clears the red from earlier runs first, so only the row that fails now stays
                // highlighted.
                if (!r.IsNewRow) r.DefaultCellStyle.BackColor = Color.Empty;
            }

            // ========================================================================
            // 1. VALIDACIÓN DE CABECERA
            // ========================================================================
            if (despacho == null || despacho.CodDespacho == DBNull.Value || Convert.ToInt64(despacho.CodDespacho) <= 0)
            {
                // DBNull and codes of zero or less both count as "no dispatch". A null CodDespacho
                // is not caught by the DBNull test and reaches Convert.ToInt64, which returns 0
                // for null, so it is refused too.
                new Util.Mensaje(Util.TipoMensaje.Alerta, "Debe seleccionar un Despacho activo.", null, ownerForm);
                return false;
            }

            if (ultimoCodPackingListCargado <= 0)
            {
                new Util.Mensaje(Util.TipoMensaje.Alerta, "Debe seleccionar un Packing List activo para poder validar.", null, ownerForm);
                return false;
            }

            if (detalles == null || detalles.Count == 0)
            {
                new Util.Mensaje(Util.TipoMensaje.Alerta, "El Packing List no contiene productos ingresados en su detalle.", null, ownerForm);
                return false;
            }

            // ========================================================================
            // 2. DICCIONARIO DE CONTROL CRUZADO DE SUELTAS POR PRODUCTO
            // ========================================================================
            Dictionary<string, decimal> factoresPorProducto = new Dictionary<string, decimal>();

            for (int i = 0; i < dgvDetalle.Rows.Count; i++)
            {
                DataGridViewRow rowView = dgvDetalle.Rows[i];
                if (rowView.IsNewRow) continue;

                // The detail object is matched to the grid row by position. An index past the end
                // of the list has no object, so that row is not checked.
                Obj_DetallePackingList d = (i < detalles.Count) ? detalles[i] : null;
                if (d == null) continue;

                // The one-based row number used in every message of this loop.
                int rt = rowView.Index + 1;
                string codFormatoStr = (d.CodFormato != null) ? d.CodFormato.ToString() : string.Empty;

                // Capturar identificadores visuales de la fila para los mensajes de error [Cód: X]
                string valCodF = rowView.Cells[colCodFormatoName].Value != null && rowView.Cells[colCodFormatoName].Value != DBNull.Value ? rowView.Cells[colCodFormatoName].Value.ToString() : "-";
                string valProd = rowView.Cells[colProductoName].Value != null && rowView.Cells[colProductoName].Value != DBNull.Value ? rowView.Cells[colProductoName].Value.ToString() : $"Fila {rt}";
                string etiquetaFila = "[Cód: " + valCodF + "] " + valProd;

                // Units come from the grid cell, not the detail object, so a value typed but not
                // yet in the object is checked too.
                decimal uds = (rowView.Cells[colUnidadesName].Value != null && rowView.Cells[colUnidadesName].Value != DBNull.Value) ? Convert.ToDecimal(rowView.Cells[colUnidadesName].Value) : 0m;
                if (uds <= 0m)
                {
                    rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                    new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): La cantidad de unidades debe ser mayor a cero.", null, ownerForm);
                    dgvDetalle.CurrentCell = rowView.Cells[colUnidadesName];
                    return false;
                }

                decimal cajasVal = (d.CantidadCajas != DBNull.Value) ? Convert.ToDecimal(d.CantidadCajas) : 0m;
                decimal sueltasVal = (d.UnidadesSueltas != DBNull.Value) ? Convert.ToDecimal(d.UnidadesSueltas) : 0m;

                // REGLA DE TRAZABILIDAD: Si hay cajas enteras, debe llevar Lote
                // =========================================================================
                if (cajasVal > 0m)
                {
                    // A line with boxes needs a lot, either a positive intake code or non-blank
                    // manual lot text. A loose-only line may have none.
                    bool tieneLote = (d.CodIngreso != DBNull.Value && Convert.ToInt64(d.CodIngreso) > 0) ||
                                     (d.LoteManual != DBNull.Value && !string.IsNullOrWhiteSpace(d.LoteManual.ToString()));

                    if (!tieneLote)
                    {
                        rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                        new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): Al haber ingresado cajas, debe asignar un Número de Lote.", null, ownerForm);
                        dgvDetalle.CurrentCell = rowView.Cells[colLoteName];
                        return false;
                    }
                }

                // Dates are compared only when both are filled. A line with just one date passes.
                if (d.FechaElaboracion != DBNull.Value && d.FechaVencimiento != DBNull.Value)
                {
                    DateTime fabVal = Convert.ToDateTime(d.FechaElaboracion);
                    DateTime venVal = Convert.ToDateTime(d.FechaVencimiento);
                    if (venVal < fabVal)
                    {
                        rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                        new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): La fecha de vencimiento ({venVal:dd-MM-yyyy}) no puede ser anterior a la de elaboración ({fabVal:dd-MM-yyyy}).", null, ownerForm);
                        dgvDetalle.CurrentCell = rowView.Cells[colFechaVencName];
                        return false;
                    }
                }

                // REGLA DE UNIVERSALIDAD TRIBUTARIA POR NÚMERO DE PALLET
                if (cajasVal > 0m)
                {
                    // A line with boxes needs a pallet of 1 or more. Loose-only lines may skip the
                    // pallet here, though ValidarCorrelativoPallets later needs at least one
                    // numbered pallet overall.
                    int palletVal = (d.NumeroPallet != DBNull.Value) ? Convert.ToInt32(d.NumeroPallet) : 0;
                    if (palletVal <= 0)
                    {
                        rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                        new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): Al haber ingresado cajas, debe asignar un Número de Pallet válido (mayor a 0).", null, ownerForm);
                        dgvDetalle.CurrentCell = rowView.Cells[colNumPalletName];
                        return false;
                    }
                }

                if (cajasVal > 0m || sueltasVal > 0m)
                {
                    // Loose units equal to or above the whole line are refused, since the boxes
                    // would then hold nothing.
                    if (sueltasVal >= uds && uds > 0m)
                    {
                        rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                        new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): Las unidades sueltas ({sueltasVal:G29}) no pueden ser mayores o iguales al total de unidades ({uds:G29}).", null, ownerForm);
                        return false;
                    }

                    decimal facVal = 0m;
                    // Only the grid's Factor cell is read here. A missing, non-numeric or
                    // non-positive value moves on to the fallbacks below.
                    if (rowView.Cells[colFactorName].Value != null && decimal.TryParse(rowView.Cells[colFactorName].Value.ToString(), out decimal valFact) && valFact > 0m)
                    {
                        facVal = valFact;
                    }

                    if (facVal > 0m)
                    {
                        if (sueltasVal >= facVal)
                        {
                            rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                            new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): Las unidades sueltas ({sueltasVal:G29}) superan o igualan a una caja completa ({facVal:G29} un/caja).", null, ownerForm);
                            dgvDetalle.CurrentCell = rowView.Cells[colSueltasName];
                            return false;
                        }

                        // The line must balance exactly. For example, 5 boxes at 12 per box plus 3
                        // loose make 63, so a total of 63 passes and 64 fails.
                        decimal totalRef = (cajasVal * facVal) + sueltasVal;
                        if (uds != totalRef)
                        {
                            rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                            new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): El total ({uds:G29} un) no coincide con ({cajasVal} cajas x {facVal:G29} un/caja) + {sueltasVal:G29} sueltas ({totalRef:G29} un).", null, ownerForm);
                            dgvDetalle.CurrentCell = rowView.Cells[colCajasName];
                            return false;
                        }
                        // Remembers the factor for this format so later rows of the same format
                        // with no Factor cell are checked against it. Only earlier rows can supply
                        // it.
                        factoresPorProducto[codFormatoStr] = facVal;
                    }
                    else if (factoresPorProducto.ContainsKey(codFormatoStr))
                    {
                        // Falls back to a factor learned from an earlier row of the same format,
                        // with the same two checks.
                        decimal factorPrevio = factoresPorProducto[codFormatoStr];
                        if (sueltasVal >= factorPrevio)
                        {
                            rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                            new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): Las unidades sueltas ({sueltasVal:G29}) superan o igualan a una caja completa ({factorPrevio:G29} un/caja). Debe sumarla a las cajas completas.", null, ownerForm);
                            return false;
                        }

                        decimal totalConFactorPrevio = (cajasVal * factorPrevio) + sueltasVal;
                        if (uds != totalConFactorPrevio)
                        {
                            rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                            new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): El total ({uds:G29} un) no coincide con las {cajasVal:G29} cajas e indicación de sueltas para el empaque de {factorPrevio:G29} un/caja.", null, ownerForm);
                            return false;
                        }
                    }
                    else if (cajasVal > 0m)
                    {
                        // With no known factor the factor is worked out from the line. For
                        // example, 50 units, 4 boxes and 2 loose give 48, which divides by 4, so
                        // the factor is 12 and 2 loose is below it. A total of 51 gives 49, which
                        // does not divide, and is refused. A loose-only line with no known factor
                        // gets no check.
                        decimal numeradorLibre = uds - sueltasVal;
                        if (numeradorLibre % cajasVal != 0)
                        {
                            rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                            new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): La cantidad de unidades ({uds}) no coincide proporcionalmente con las {cajasVal} cajas y {sueltasVal} unidades sueltas.", null, ownerForm);
                            return false;
                        }
                        decimal factorVirtualRetro = numeradorLibre / cajasVal;
                        if (sueltasVal >= factorVirtualRetro)
                        {
                            rowView.DefaultCellStyle.BackColor = Color.FromArgb(255, 200, 200);
                            new Util.Mensaje(Util.TipoMensaje.Alerta, $"En '{etiquetaFila}' (Fila {rt}): Las unidades sueltas ({sueltasVal}) superan o igualan el contenido de una caja completa ({factorVirtualRetro} un/caja). Debe incrementar las cajas completas.", null, ownerForm);
                            return false;
                        }
                        factoresPorProducto[codFormatoStr] = factorVirtualRetro;
                    }
                }
            }

            // ========================================================================
            // 3. VALIDACIÓN DE UNICIDAD LÓGICA EN TODO EL PACKING LIST (FORMATO + CÓDIGO INGRESO)
            // ========================================================================
            DataTable dtDetalleActual = dgvDetalle.DataSource as DataTable;
            // Uses the bound table, not the grid, so all live lines count, including ones the
            // detalles list did not cover. Lines are grouped by format and intake code, trimmed
            // and upper-cased. Lines with no intake code form one group per format. More than one
            // line with loose units in a group fails. A grid not bound to a DataTable skips this
            // check.
            if (dtDetalleActual != null)
            {
                // =========================================================================
                // VALIDACIÓN POR LOTE: SOLO UN PALLET SUELTO POR LOTE
                // =========================================================================
                var grupoPorLote = dtDetalleActual.AsEnumerable()
                    .Where(r => r.RowState != DataRowState.Deleted)
                    .GroupBy(r => new
                    {
                        CodFormato = Convert.ToInt64(r["Código Formato"]),
                        LoteClave = r["Código Ingreso"] != DBNull.Value ? r["Código Ingreso"].ToString().Trim().ToUpper() : string.Empty
                    });

                foreach (var lote in grupoPorLote)
                {
                    int contadorSueltos = lote.Count(r => r["Unidades Sueltas"] != DBNull.Value && Convert.ToDecimal(r["Unidades Sueltas"]) > 0);

                    if (contadorSueltos > 1)
                    {
                        DataRow ejemplo = lote.First();
                        string codFormatoStr = ejemplo["Código Formato"] != DBNull.Value ? ejemplo["Código Formato"].ToString() : "-";
                        string productoStr = ejemplo["Producto"] != DBNull.Value ? ejemplo["Producto"].ToString() : "Producto";
                        string loteMensaje = string.IsNullOrEmpty(lote.Key.LoteClave) ? "S/L" : lote.Key.LoteClave;

                        new Util.Mensaje(Util.TipoMensaje.Alerta,
                            $"En [Cód: {codFormatoStr}] {productoStr} (Lote {loteMensaje}): Existen {contadorSueltos} pallets que contienen unidades sueltas.\n\n" +
                            "Solo se permite un único pallet con cajas incompletas (unidades sueltas) por cada lote de producción.",
                            null, ownerForm);
                        return false;
                    }
                }
            }

            // ========================================================================
            // 4. VALIDACIÓN DE SECUENCIA CORRELATIVA DE PALLETS
            // ========================================================================
            if (!ValidarCorrelativoPallets(dtDetalleActual, despacho, ultimoCodPackingListCargado, ownerForm))
            {
                // A null table reaches ValidarCorrelativoPallets and passes there, so this line
                // runs only on a real pallet-numbering failure. That method shows its own message.
                return false;
            }

            // Reaching here means every check passed. Only the rows in the first group have been
            // recolored, and all were reset at the start.
            return true;
        }

        /// <summary>
        /// Checks that the distinct positive pallet numbers in the detail form a gapless run with
        /// the right start. A separate dispatch must start at 1. A consolidated dispatch must start
        /// one after the highest pallet in its other packing lists. An empty or null table passes.
        /// Lines without a pallet are ignored, but at least one numbered pallet is needed.
        /// </summary>
        internal bool ValidarCorrelativoPallets(DataTable dtDetalle, Obj_Produccion.Obj_Despacho despacho, long ultimoCodPackingListCargado, System.Windows.Forms.Form ownerForm)
        {
            if (dtDetalle == null || dtDetalle.Rows.Count == 0) return true;

            // 1. Obtener lista única de pallets en pantalla y ordenarlos
            List<int> palletsOrdenados = dtDetalle.AsEnumerable()
                .Where(r => r.RowState != DataRowState.Deleted && r["Número Pallet"] != DBNull.Value && Convert.ToInt32(r["Número Pallet"]) > 0)
                .Select(r => Convert.ToInt32(r["Número Pallet"]))
                .Distinct()
                .OrderBy(p => p)
                .ToList();

            // Live rows exist but none has a positive pallet, so there is nothing to number and
            // the check fails.
            if (palletsOrdenados.Count == 0)
            {
                new Util.Mensaje(Util.TipoMensaje.Alerta, "Debe ingresar números de pallet para todos los productos.", null, ownerForm);
                return false;
            }

            int primerPalletSeleccionado = palletsOrdenados.First();

            // 2. Verificar continuidad lógica interna de los números (ej. valida que no haya saltos dentro de la grilla actual)
            for (int i = 0; i < palletsOrdenados.Count; i++)
            {
                // The run must climb by one from the lowest number. For example, pallets 1, 2 and
                // 4 fail at index 2, where 3 was expected. Repeated numbers were already merged by
                // Distinct, so 1, 1, 2 passes.
                int secuenciaEsperada = primerPalletSeleccionado + i;
                if (palletsOrdenados[i] != secuenciaEsperada)
                {
                    new Util.Mensaje(Util.TipoMensaje.Alerta, $"La numeración de pallets no es continua en el detalle.\nFalta el Pallet N° {secuenciaEsperada}.", null, ownerForm);
                    return false;
                }
            }

            // 3. Verificar si el despacho es CONSOLIDADO
            bool esConsolidado = false;
            // The type may be stored as the enum itself or as text. Text goes through the
            // case-sensitive Enum.TryParse overload. Anything unparsed counts as not consolidated.
            if (despacho.TipoDespacho != null && despacho.TipoDespacho != DBNull.Value)
            {
                if (despacho.TipoDespacho is Obj_Produccion.Listados.TipoDespacho tipoEnum)
                    esConsolidado = (tipoEnum == Obj_Produccion.Listados.TipoDespacho.Consolidado);
                else if (Enum.TryParse(despacho.TipoDespacho.ToString(), out Obj_Produccion.Listados.TipoDespacho parsedConsolidado))
                    esConsolidado = (parsedConsolidado == Obj_Produccion.Listados.TipoDespacho.Consolidado);
            }

            // Separate dispatches, and consolidated ones without a valid code, keep the start at
            // 1.
            int palletEsperado = 1;

            if (esConsolidado)
            {
                // Calcular el último pallet usado en los packing lists anteriores del mismo despacho
                long codDespacho = (despacho.CodDespacho != DBNull.Value) ? Convert.ToInt64(despacho.CodDespacho) : 0;
                if (codDespacho > 0)
                {
                    // The last pallet is taken from the dispatch's other packing lists, excluding
                    // this one. For example, if they end at pallet 6, this list must start at 7.
                    int ultimoPalletAnterior = new BD_Despacho().GetUltimoPalletDespachoAnteriores(codDespacho, ultimoCodPackingListCargado);
                    palletEsperado = ultimoPalletAnterior + 1;
                }
            }
            // Si no es consolidado (Separado), palletEsperado se mantiene estrictamente en 1.

            // 4. Validar cruce
            if (primerPalletSeleccionado != palletEsperado)
            {
                if (esConsolidado)
                {
                    // The previous last pallet is shown in the message so the user can see where
                    // the numbering must continue.
                    int ultimoEncontrado = palletEsperado - 1;
                    new Util.Mensaje(Util.TipoMensaje.Alerta,
                        $"Al ser un despacho CONSOLIDADO, los pallets deben ser continuos con los Packing Lists anteriores del despacho.\n\n" +
                        $"• Último pallet en Packing Lists anteriores: N° {ultimoEncontrado}\n" +
                        $"• Inicio esperado para este Packing List: Pallet N° {palletEsperado}\n" +
                        $"• Inicio ingresado: Pallet N° {primerPalletSeleccionado}",
                        null, ownerForm);
                }
                else
                {
                    new Util.Mensaje(Util.TipoMensaje.Alerta,
                        $"Al ser un despacho SEPARADO, la numeración de pallets para este Packing List debe comenzar obligatoriamente desde el Pallet N° 1 (se ingresó N° {primerPalletSeleccionado}).",
                        null, ownerForm);
                }

                // Any start other than the expected one fails, whether below or above it.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles a typed intake code in a detail row's lot cell. The code must parse as a long.
        /// It is looked up first in the dtLotesRecientes cache and then in inventory. Unknown lots,
        /// and lots of a different format, are rejected with a message and the lot cells are
        /// cleared. Accepted lots fill the row's dates, and with copiarLote the same lot and dates
        /// go to other rows of the same format whose lot is blank. It returns true only when the
        /// lot is accepted. A blank cell returns false with no message.
        /// </summary>
        internal bool ProcesarEdicionLote(
            System.Windows.Forms.DataGridViewRow row,
            int rowIndex,
            ref System.Data.DataTable dtLotesRecientes,
            bool copiarLote,
            System.Windows.Forms.DataGridView dgvDetalle,
            string colLoteName,
            string colCodFormatoName,
            string colProductoName,
            string colFechaElabName,
            string colFechaVencName,
            System.Windows.Forms.Form parent)
        {
            object val = row.Cells[colLoteName].Value;

            if (val != null && val != DBNull.Value && !string.IsNullOrWhiteSpace(val.ToString()))
            {
                // Non-numeric text returns false with no message and the cell keeps the typed
                // text.
                if (!long.TryParse(val.ToString().Trim(), out long codIngreso))
                {
                    return false;
                }

                System.Data.DataRow encontrado = null;

                // 1. Buscar si el lote ya está en memoria
                if (dtLotesRecientes != null && dtLotesRecientes.Rows.Count > 0)
                {
                    // The cache is searched by intake code, so a repeated lot does not query the
                    // database again. Rows with a DBNull code are skipped.
                    encontrado = dtLotesRecientes.AsEnumerable()
                        .FirstOrDefault(r => r["Código Ingreso"] != DBNull.Value &&
                                           Convert.ToInt64(r["Código Ingreso"]) == codIngreso);
                }

                // 2. Si no está en memoria, consultar la base de datos
                if (encontrado == null)
                {
                    System.Data.DataTable dtBD = new BD_Inventario().getIngresoProductoTerminado(
                        codIngreso.ToString(),
                        "[Código Ingreso]",
                        string.Empty,
                        string.Empty,
                        false);

                    if (dtBD != null && dtBD.Rows.Count > 0)
                    {
                        encontrado = dtBD.Rows[0];
                        if (dtLotesRecientes == null)
                        {
                            // The cache is created from the schema of the first inventory result.
                            // Because it is passed by ref, the caller's variable keeps the cache
                            // for the next edit.
                            dtLotesRecientes = dtBD.Clone();
                        }
                        // ImportRow copies the found row into the cache, keeping its values under
                        // the same columns.
                        dtLotesRecientes.ImportRow(encontrado);
                    }
                }

                // 3. Validar y asignar fechas al ingreso base
                if (encontrado == null)
                {
                    new Util.Mensaje(Util.TipoMensaje.Alerta, $"El lote N° {codIngreso} no existe en el sistema.", null, parent);
                    // Clears the lot and both date cells by their fixed designer names, so a
                    // rejected code does not stay next to old dates.
                    LimpiarCeldasLote(row);
                    return false;
                }
                else
                {
                    // --- VALIDACIÓN DE CONSISTENCIA DE PRODUCTO (CÓDIGO FORMATO) ---
                    long codFormatoFila = Convert.ToInt64(row.Cells[colCodFormatoName].Value);
                    // A lot that exists but belongs to another format is refused, so a line cannot
                    // carry another product's lot.
                    long codFormatoLote = Convert.ToInt64(encontrado["Código Formato"]);

                    if (codFormatoFila != codFormatoLote)
                    {
                        string nombreLote = Convert.ToString(encontrado["Producto"]);
                        string nombreFila = Convert.ToString(row.Cells[colProductoName].Value);

                        new Util.Mensaje(Util.TipoMensaje.Error,
                            $"Inconsistencia de Producto:\n\n" +
                            $"El lote {codIngreso} pertenece al producto:\n" +
                            $"-> '{nombreLote}' (Cód. Formato: {codFormatoLote})\n\n" +
                            $"Pero la fila actual corresponde a:\n" +
                            $"-> '{nombreFila}' (Cód. Formato: {codFormatoFila})",
                            null,
                            parent);

                        LimpiarCeldasLote(row);
                        return false;
                    }

                    // Asignar fechas visuales locales
                    row.Cells[colFechaElabName].Value = encontrado["Fecha Producción"] != DBNull.Value ? Convert.ToDateTime(encontrado["Fecha Producción"]).ToShortDateString() : string.Empty;
                    row.Cells[colFechaVencName].Value = encontrado["Fecha Vencimiento"] != DBNull.Value ? Convert.ToDateTime(encontrado["Fecha Vencimiento"]).ToShortDateString() : string.Empty;

                    if (copiarLote)
                    {
                        // Read after the assignment above, so these are the date strings just
                        // written for this lot.
                        object codFormatoActual = row.Cells[colCodFormatoName].Value;
                        object fechaElabActual = row.Cells[colFechaElabName].Value;
                        object fechaVencActual = row.Cells[colFechaVencName].Value;

                        foreach (System.Windows.Forms.DataGridViewRow r in dgvDetalle.Rows)
                        {
                            if (r.IsNewRow || r.Index == rowIndex) continue;

                            object codForm = r.Cells[colCodFormatoName].Value;
                            // Formats are compared as text, so rows match only when their codes
                            // print the same.
                            if (codForm != null && codForm.ToString() == (codFormatoActual != null ? codFormatoActual.ToString() : null))
                            {
                                object celdaLote = r.Cells[colLoteName].Value;
                                // Only rows whose lot is blank or whitespace are filled. Rows that
                                // already have a lot keep it.
                                if (celdaLote == null || celdaLote == DBNull.Value || string.IsNullOrWhiteSpace(celdaLote.ToString()))
                                {
                                    r.Cells[colLoteName].Value = codIngreso;
                                    if (fechaElabActual != null && fechaElabActual != DBNull.Value) r.Cells[colFechaElabName].Value = fechaElabActual;
                                    if (fechaVencActual != null && fechaVencActual != DBNull.Value) r.Cells[colFechaVencName].Value = fechaVencActual;
                                }
                            }
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reacts to an edit in the quantity columns of a detail row. Edits to boxes or factor are
        /// accepted as they are. An edit to loose units checks boxes × factor + loose against the
        /// line's units. A smaller total splits the line so the packed part stays. A larger one
        /// shows an alert and clears boxes, loose and factor. An exact match passes. Any other
        /// column returns false.
        /// </summary>
        internal bool ProcesarEdicionCantidades(
            System.Windows.Forms.DataGridViewRow row,
            string colName,
            bool copiarLote,
            string colCajasName,
            string colSueltasName,
            string colFactorName,
            string colUnidadesName,
            System.Windows.Forms.Form parent)
        {
            if (colName == colCajasName || colName == colFactorName) return true;

            if (colName == colSueltasName)
            {
                // Boxes, factor and units must each be positive. Otherwise it returns false with
                // no message and nothing changes. Blank loose units count as 0.
                if (!(row.Cells[colCajasName].Value != null && decimal.TryParse(row.Cells[colCajasName].Value.ToString(), out decimal cj) && cj > 0)) return false;
                if (!(row.Cells[colFactorName].Value != null && decimal.TryParse(row.Cells[colFactorName].Value.ToString(), out decimal ft) && ft > 0)) return false;

                decimal vSu, valueSu;
                vSu = (row.Cells[colSueltasName].Value != null && decimal.TryParse(row.Cells[colSueltasName].Value.ToString(), out valueSu)) ? valueSu : 0m;

                if (!(row.Cells[colUnidadesName].Value != null && decimal.TryParse(row.Cells[colUnidadesName].Value.ToString(), out decimal un) && un > 0)) return false;

                // For example, 4 boxes at 12 per box plus 5 loose make 53. Against a line of 60
                // this splits off the missing 7, and against 60 it would be refused only if the
                // total were above 60.
                decimal totalCalc = (cj * ft) + vSu;

                if (totalCalc < un)
                {
                    // Passes the entered box count, so SepararDetalle keeps 4 boxes and 5 loose on
                    // this row instead of recomputing them. The other 7 units go to the new row.
                    if (this.SepararDetalle(row, totalCalc, copiarLote, colFactorName, colUnidadesName, cj))
                        return true;
                    return false;
                }
                else if (totalCalc > un)
                {
                    // Boxes, loose and factor are all cleared, so the user re-enters the packing,
                    // and the unit total is left untouched.
                    new Util.Mensaje(Util.TipoMensaje.Alerta, $"Las {cj} cajas de {ft} un/caja + {vSu} sueltas ({totalCalc} un) superan el saldo disponible ({un} un).", null, parent);
                    row.Cells[colCajasName].Value = DBNull.Value;
                    row.Cells[colSueltasName].Value = DBNull.Value;
                    row.Cells[colFactorName].Value = DBNull.Value;
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides whether a packing-list row may be removed, without deleting anything. It is
        /// blocked when a positive guide code is present or when the state is GuiaEmitida or
        /// higher. In that case mensajeAdvertencia explains why. Otherwise esImpreso tells whether
        /// the state is Impresion so the caller can ask for confirmation. A placeholder row or a
        /// row without a code returns false with an empty message.
        /// </summary>
        internal bool QuitarPackingList(
            System.Windows.Forms.DataGridViewRow rowPL,
            out string mensajeAdvertencia,
            out bool esImpreso)
        {
            mensajeAdvertencia = string.Empty;
            esImpreso = false;

            if (rowPL == null || rowPL.IsNewRow) return false;
            if (rowPL.Cells["DGVPLCodPacking"].Value == null || rowPL.Cells["DGVPLCodPacking"].Value == DBNull.Value) return false;

            long idPL = Convert.ToInt64(rowPL.Cells["DGVPLCodPacking"].Value);
            bool tieneGuia = rowPL.Cells["DGVPLCodGuia"].Value != null && rowPL.Cells["DGVPLCodGuia"].Value != DBNull.Value && Convert.ToInt64(rowPL.Cells["DGVPLCodGuia"].Value) > 0;

            object valEstado = rowPL.Cells["DGVPLEstado"].Value;
            int estadoActual = 0;

            if (valEstado != null && valEstado != DBNull.Value)
            {
                // Any failure to turn the cell into a state number leaves 0, the lowest state, so
                // the row is not blocked by state.
                try { estadoActual = Listados.GetIntFromEnumOrDescription<Listados.EstadoPackingList>(valEstado); }
                catch { estadoActual = 0; }
            }

            if (tieneGuia || estadoActual >= (int)Listados.EstadoPackingList.GuiaEmitida)
            {
                // The guide reason wins when both apply. The second text is used only when the
                // state alone blocks removal.
                string motivoBloqueo = tieneGuia ? $"tiene emitida la Guía de Despacho N° {rowPL.Cells["DGVPLCodGuia"].Value}" : "se encuentra FACTURADO";
                mensajeAdvertencia = $"No es posible eliminar el Packing List N° {idPL} porque {motivoBloqueo}.\n\n" +
                               "Los documentos con movimiento tributario no pueden ser eliminados.";
                return false;
            }

            // The out values are set only on the allowed path. Every refusal returns with
            // esImpreso false.
            esImpreso = (estadoActual == (int)Listados.EstadoPackingList.Impresion);
            return true;
        }

              /// <summary>
              /// Removes the selected detail lines. Lines with a saved ID are sent to the database
              /// as deletions through SetDespacho. Then every selected line, saved or not, is put
              /// back as available quantity in the not-included grid and removed from the detail
              /// table. Returns false only for an empty selection.
              /// </summary>
              internal bool QuitarDetallePackingList(
            List<System.Windows.Forms.DataGridViewRow> selectedRows,
            Obj_Produccion.Obj_Despacho despacho,
            long codPackingListActual,
            System.Windows.Forms.DataGridView dgvDetallePL,
            System.Windows.Forms.DataGridView dgvNoIncluidos,
            string colIdDetalleName,
            string colCodPackingName,
            string colCodFormatoName,
            string colProductoName,
            string colFormatoName,
            string colUnidadesName)
        {
            if (selectedRows == null || selectedRows.Count == 0) return false;

            // ==========================================
            // PASO 1: PREPARAR OBJETOS PARA BASE DE DATOS
            // ==========================================
            List<Obj_DetallePackingList> detallesAEliminar = new List<Obj_DetallePackingList>();
            
            foreach (System.Windows.Forms.DataGridViewRow r in selectedRows)
            {
                // Si ya tiene ID, se marca para eliminar en la base de datos
                if (r.Cells[colIdDetalleName].Value != null && r.Cells[colIdDetalleName].Value != DBNull.Value && Convert.ToInt64(r.Cells[colIdDetalleName].Value) > 0)
                {
                    long idDetalleEliminar = Convert.ToInt64(r.Cells[colIdDetalleName].Value);
                    
                    // Rescatamos el Packing List de contexto desde la fila
                    if (r.Cells[colCodPackingName].Value != null && r.Cells[colCodPackingName].Value != DBNull.Value)
                    {
                        // The packing-list code is taken from the row and replaces the argument.
                        // The last saved row's code wins when several are selected.
                        codPackingListActual = Convert.ToInt64(r.Cells[colCodPackingName].Value);
                    }

                    detallesAEliminar.Add(new Obj_DetallePackingList()
                    {
                        IdDetallePackingList = idDetalleEliminar,
                        Eliminar = true // Flag de eliminación
                    });
                }
            }

            // ==========================================
            // PASO 2: ACTUALIZAR BASE DE DATOS
            // ==========================================
            if (detallesAEliminar.Count > 0 && codPackingListActual > 0)
            {
                // The object carries only the packing-list code and the lines to delete, each with
                // an ID and the Eliminar flag.
                Obj_Produccion.Obj_PackingList packingListObjetivo = new Obj_Produccion.Obj_PackingList()
                {
                    CodPackingList = codPackingListActual,
                    DetallePackingList = detallesAEliminar
                };

                despacho.PackingList = new List<Obj_Produccion.Obj_PackingList>() { packingListObjetivo };

                // Database deletion happens before the screen changes, so a failure here throws
                // before any grid is touched.
                new BD_Despacho().SetDespacho(despacho, Listados.Opciones.AsociarPedidosAPackingList);
            }

            // ==========================================
            // PASO 3: MOVER STOCK A CANTIDADES DISPONIBLES O LIMPIAR EN PANTALLA
            // ==========================================
            DataTable dtNoIncluidos = dgvNoIncluidos.DataSource as DataTable;
            DataTable dtDetallePLActual = dgvDetallePL.DataSource as DataTable;

            foreach (System.Windows.Forms.DataGridViewRow r in selectedRows)
            {
                object vCodFormato = r.Cells[colCodFormatoName].Value;
                object vProducto = r.Cells[colProductoName].Value;
                object vFormato = r.Cells[colFormatoName].Value;
                object vCantidad = r.Cells[colUnidadesName].Value;
                object vFecha = despacho.FechaDespacho;

                // A. Restaurar disponibilidad en la grilla de productos no incluidos
                if (dtNoIncluidos != null)
                {
                    // A separate available row is added for each removed line, not merged with an
                    // existing one. Two removed lines of one format show as two rows.
                    System.Data.DataRow nuevaFila = dtNoIncluidos.NewRow();
                    nuevaFila["Código Formato"] = vCodFormato;
                    nuevaFila["Producto"] = vProducto;
                    nuevaFila["Formato"] = vFormato;
                    // A null quantity becomes 0, but a DBNull cell is stored as DBNull.
                    nuevaFila["Cantidad"] = vCantidad ?? 0;
                    nuevaFila["Fecha Despacho"] = vFecha;
                    dtNoIncluidos.Rows.Add(nuevaFila);
                }

                // B. Remover visualmente de la grilla detalle del Packing List
                if (dtDetallePLActual != null)
                {
                    DataRowView drv = r.DataBoundItem as DataRowView;
                    if (drv != null)
                    {
                        // Delete removes a never-saved Added row at once and marks a loaded row as
                        // Deleted, so the grid hides it and the other methods skip it.
                        drv.Row.Delete(); // Marca como eliminado el DataTable
                    }
                }
                else
                {
                    // Used only when the detail grid is not bound to a DataTable.
                    dgvDetallePL.Rows.Remove(r); // Fallback estándar si es DataGridView
                }
            }

            return true;
        }

        /// <summary>
        /// Checks whether the selected detail lines can be merged before anything changes. It needs
        /// at least two lines and picks the destination line the same way as
        /// EjecutarCombinacionDetalle. Every other line must have the same format as the
        /// destination, and a manual lot that is blank or equal to the destination's, ignoring
        /// case. On success nombreProducto holds the destination's product name for a confirmation
        /// prompt.
        /// </summary>
        internal bool ValidarCombinacionDetalle(
            List<System.Windows.Forms.DataGridViewRow> selectedRows,
            System.Windows.Forms.DataGridViewRow rowActiva,
            out string mensajeAdvertencia,
            out string nombreProducto)
        {
            mensajeAdvertencia = string.Empty;
            nombreProducto = string.Empty;

            if (selectedRows == null || selectedRows.Count < 2)
            {
                mensajeAdvertencia = "Debe seleccionar al menos 2 filas para poder combinarlas.";
                return false;
            }

            // Counts selected rows that already have a saved ID. Exactly one such row becomes the
            // destination, so the saved line survives and the new ones fold into it.
            var validRows = selectedRows.Where(r =>
            {
                var drv = r.DataBoundItem as System.Data.DataRowView;
                return drv != null && drv.Row["ID Detalle Packing List"] != System.DBNull.Value && Convert.ToInt64(drv.Row["ID Detalle Packing List"]) > 0;
            }).ToList();

            System.Windows.Forms.DataGridViewRow rowDestino = null;
            // Destination rule: the only saved row, else the active row if it is selected, else
            // the selected row with the lowest grid index. For example, two saved rows at indexes
            // 5 and 2 and no active row give index 2.
            if (validRows.Count == 1) rowDestino = validRows.First();
            else
            {
                if (rowActiva != null && selectedRows.Contains(rowActiva)) rowDestino = rowActiva;
                else rowDestino = selectedRows.OrderBy(r => r.Index).First();
            }

            var filasAEliminar = selectedRows.Where(r => r != rowDestino).ToList();

            System.Data.DataRowView drvDestino = rowDestino.DataBoundItem as System.Data.DataRowView;
            // An unbound destination row cannot be checked, and the method returns false with an
            // empty message.
            if (drvDestino == null) return false;
            System.Data.DataRow drDestino = drvDestino.Row;

            long codFormato = Convert.ToInt64(drDestino["Código Formato"]);
            string lote = drDestino["Lote Manual"] != DBNull.Value ? drDestino["Lote Manual"].ToString().Trim() : string.Empty;

            foreach (System.Windows.Forms.DataGridViewRow r in filasAEliminar)
            {
                System.Data.DataRowView drvAEliminar = r.DataBoundItem as System.Data.DataRowView;
                if (drvAEliminar == null) continue;
                System.Data.DataRow dr = drvAEliminar.Row;

                long cod = Convert.ToInt64(dr["Código Formato"]);
                if (cod != codFormato)
                {
                    mensajeAdvertencia = "No se pueden combinar filas de productos o formatos distintos.";
                    return false;
                }

                string lot = dr["Lote Manual"] != DBNull.Value ? dr["Lote Manual"].ToString().Trim() : string.Empty;
                // Blank lots are compatible with anything. Lots are compared only with the
                // destination's lot, not with each other.
                if (!string.IsNullOrEmpty(lot) && !string.IsNullOrEmpty(lote) && !lot.Equals(lote, StringComparison.OrdinalIgnoreCase))
                {
                    mensajeAdvertencia = $"No se pueden combinar lotes distintos ('{lot}' vs '{lote}').";
                    return false;
                }
            }

            nombreProducto = (drDestino.Table.Columns.Contains("Producto") && drDestino["Producto"] != System.DBNull.Value) ? drDestino["Producto"].ToString() : "Producto";
            return true;
        }

        /// <summary>
        /// Merges the selected detail lines into one destination line, chosen by the same rule as
        /// ValidarCombinacionDetalle, which should be called first for the format and lot checks.
        /// Blank lot and intake fields on the destination are filled from the other lines. Units of
        /// all selected lines are summed. Boxes and loose are rebuilt from the factor of the first
        /// line with boxes, and the other lines are deleted from the table.
        /// </summary>
        internal bool EjecutarCombinacionDetalle(
            List<System.Windows.Forms.DataGridViewRow> selectedRows,
            System.Windows.Forms.DataGridViewRow rowActiva)
        {
            if (selectedRows == null || selectedRows.Count < 2) return false;

            var validRows = selectedRows.Where(r =>
            {
                var drv = r.DataBoundItem as System.Data.DataRowView;
                return drv != null && drv.Row.Table.Columns.Contains("ID Detalle Packing List") && drv.Row["ID Detalle Packing List"] != System.DBNull.Value && Convert.ToInt64(drv.Row["ID Detalle Packing List"]) > 0;
            }).ToList();

            System.Windows.Forms.DataGridViewRow rowDestino = null;
            if (validRows.Count == 1) rowDestino = validRows.First();
            else
            {
                // With zero or several saved rows the active row wins if it is selected, matching
                // the choice made during validation.
                if (rowActiva != null && selectedRows.Contains(rowActiva)) rowDestino = rowActiva;
                else rowDestino = selectedRows.OrderBy(r => r.Index).First();
            }

            var filasAEliminar = selectedRows.Where(r => r != rowDestino).ToList();

            System.Data.DataRowView drvDestino = rowDestino.DataBoundItem as System.Data.DataRowView;
            if (drvDestino == null) return false;
            System.Data.DataRow drDestino = drvDestino.Row;

            string lote = drDestino.Table.Columns.Contains("Lote Manual") && drDestino["Lote Manual"] != System.DBNull.Value ? drDestino["Lote Manual"].ToString().Trim() : string.Empty;
            string codIngreso = drDestino.Table.Columns.Contains("Código Ingreso") && drDestino["Código Ingreso"] != System.DBNull.Value ? drDestino["Código Ingreso"].ToString().Trim() : string.Empty;

            foreach (System.Windows.Forms.DataGridViewRow r in filasAEliminar)
            {
                System.Data.DataRowView drv = r.DataBoundItem as System.Data.DataRowView;
                if (drv == null) continue;
                System.Data.DataRow dr = drv.Row;

                string lot = dr.Table.Columns.Contains("Lote Manual") && dr["Lote Manual"] != System.DBNull.Value ? dr["Lote Manual"].ToString().Trim() : string.Empty;
                string cod = dr.Table.Columns.Contains("Código Ingreso") && dr["Código Ingreso"] != System.DBNull.Value ? dr["Código Ingreso"].ToString().Trim() : string.Empty;

                // The first non-empty value among the other lines fills a blank destination field,
                // and later values are ignored.
                if (string.IsNullOrEmpty(lote) && !string.IsNullOrEmpty(lot)) { lote = lot; drDestino["Lote Manual"] = lot; }
                if (string.IsNullOrEmpty(codIngreso) && !string.IsNullOrEmpty(cod)) { codIngreso = cod; drDestino["Código Ingreso"] = cod; }
            }

            // Includes the destination's own units, so the destination ends up holding the full
            // total.
            decimal totalUnidades = 0;
            foreach (var r in selectedRows)
            {
                var drv = r.DataBoundItem as System.Data.DataRowView;
                if (drv != null && drv.Row["Cantidad Unidades"] != System.DBNull.Value)
                {
                    totalUnidades += Convert.ToDecimal(drv.Row["Cantidad Unidades"]);
                }
            }

            decimal factorEmpaque = 0m;
            foreach (var r in selectedRows)
            {
                var drv = r.DataBoundItem as System.Data.DataRowView;
                if (drv != null)
                {
                    var dr = drv.Row;
                    if (dr["Cajas"] != System.DBNull.Value && Convert.ToDecimal(dr["Cajas"]) > 0)
                    {
                        decimal u = Convert.ToDecimal(dr["Cantidad Unidades"]);
                        decimal s = dr["Unidades Sueltas"] != System.DBNull.Value ? Convert.ToDecimal(dr["Unidades Sueltas"]) : 0m;
                        decimal c = Convert.ToDecimal(dr["Cajas"]);

                        decimal denominador = c;
                        if (denominador > 0)
                        {
                            // The factor comes from the first line in selection order that has
                            // boxes. For example, 50 units, 4 boxes and 2 loose give (50 − 2) / 4
                            // = 12.
                            factorEmpaque = (u - s) / denominador;
                            break;
                        }
                    }
                }
            }

            // The total is written before boxes are rebuilt, and the deleted lines still count in
            // it.
            drDestino["Cantidad Unidades"] = totalUnidades;

            // =========================================================================
            // OBLIGATORIEO TRIBUTARIO: RECALCULAR CAJAS Y SUELTAS POR ARRASTRE DE FACTOR
            // =========================================================================
            if (factorEmpaque > 0 && totalUnidades > 0)
            {
                // For example, 53 units at 12 per box give 4 boxes and 5 loose. An exact multiple
                // such as 48 gives 4 boxes and DBNull loose.
                decimal nuevasCajas = Math.Floor(totalUnidades / factorEmpaque);
                decimal nuevasSueltas = totalUnidades % factorEmpaque;

                drDestino["Cajas"] = nuevasCajas;
                drDestino["Unidades Sueltas"] = nuevasSueltas > 0 ? (object)nuevasSueltas : DBNull.Value;
            }
            else
            {
                // With no line holding boxes, the merged line loses boxes and loose, and Validar
                // will need them entered again.
                drDestino["Cajas"] = DBNull.Value;
                drDestino["Unidades Sueltas"] = DBNull.Value;
            }

            foreach (var r in filasAEliminar)
            {
                var drv = r.DataBoundItem as System.Data.DataRowView;
                if (drv != null)
                {
                    // The other lines are deleted only after the destination holds the total, so
                    // no units are lost between steps.
                    drv.Row.Delete();
                }
            }

            return true;
        }

        /// <summary>
        /// Explicit values 1 to 4 fix each level's number regardless of the order in which the
        /// members are declared.
        /// </summary>
        internal enum NivelLimpieza { Todo = 1, Despacho = 2, PackingList = 3, SoloDetalle = 4 }
    }
}
