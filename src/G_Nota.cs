/*
 * Builds the reference section of a note form, the part of the partial class G_Nota that lists
 * invoices and notes and links them to the note being written. A search fills the
 * available-documents grid; adding a row copies it into the references grid through ghn and checks
 * that the client, the document type and the reference count stay consistent. The client is taken
 * from the first reference, and extra references are typed in by hand with an optional PDF held in
 * selectedFileBytes. Picking a reference code loads the parent document's lines, or its currency,
 * retention and taxes into the inherited fields, unless cargandoDatos is set. These fields are
 * shared with the note's other handlers.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Util;
using System.IO;
using dte;
using Obj_Produccion;

namespace Produccion
{
    public partial class G_Nota : Form
    {
        /// <summary>
        /// Reloads the available-documents grid from BD_Nota using the filter text and the top-200
        /// checkbox, hides the columns that are only copied into references, and tidies the type
        /// description text.
        /// </summary>
        private void button_filtrarFactura_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is reset in the finally block, so it comes back even when the
                // query or the column setup throws.
                Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // The two trailing string arguments are SQL fragments: one keeps only rows that
                // have a document number, the other orders the rows newest first by document date.
                dataGridView_documentosDisponibles.DataSource = new BD_Nota().getNotasFacturas(textBox_filtroValorFactura.Text, "Cualquiera", checkBox_top200.Checked, true, " and [Número Documento] is not null ", " order by [Fecha Documento] desc");

                // These columns stay in the bound table because button_agregarFactura_Click and
                // the client setup read them from the selected row; they are only hidden from
                // view. Indexing a name the query does not return throws.
                dataGridView_documentosDisponibles.Columns["Código Documento"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Empresa Emisora"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Código Cliente"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Cliente"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Giro Cliente"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Teléfono Cliente"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Dirección"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Comuna"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Electrónica"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Tipo Documento"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Otros Impuestos"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Otros Impuestos Recuperables"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Exenta"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Fecha Impresión"].Visible = false;
                dataGridView_documentosDisponibles.Columns["Vigente"].Visible = false;
                dataGridView_documentosDisponibles.ClearSelection();

                S_Convertir convertir = new S_Convertir();

                // Passes each row's type description through agregarEspaciosEnLetraCapital and
                // writes it back before FillAllCells runs over the whole grid.
                foreach (DataGridViewRow r in dataGridView_documentosDisponibles.Rows)
                    r.Cells["Desc. Tipo Documento"].Value = convertir.agregarEspaciosEnLetraCapital(r.Cells["Desc. Tipo Documento"].Value.ToString(), true);
                convertir.FillAllCells(dataGridView_documentosDisponibles, false);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                // An out-of-range error during the load is reported with this fixed message about
                // choosing a client, instead of the raw exception text shown by the generic
                // handler below.
                new S_Excepcion("E", "Seleccione un cliente para buscar sus facturas");
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, ex.Message, this);
            }
            finally
            {
                // Restores the normal cursor on every path, including the swallowed S_Excepcion
                // case.
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the detail dialog of the selected available document, choosing the invoice or the
        /// note viewer from its type code.
        /// </summary>
        private void button_detalleFactura_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the row that owns the first selected cell; with no selection this index
                // throws and the generic handler shows the message.
                string tipDTOrigen = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Tipo Documento"].Value.ToString();
                // The invoice code list is checked first and the note list second; a type code in
                // neither list opens nothing and shows no message.
                if (new BD_Util().getCodigosTipoDTfacturas().Contains(tipDTOrigen))
                {
                    Obj_Factura factura = new Obj_Factura();
                    factura.CodFactura = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Código Documento"].Value.ToString();
                    
                    new G_DetalleFactura(factura).ShowDialog(this);
                }
                else if (new BD_Util().getCodigosTipoDTnotas().Contains(tipDTOrigen))
                {
                    Obj_Nota nota = new Obj_Nota();
                    nota.CodNota = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Código Documento"].Value.ToString();
                    
                    new G_DetalleNota(nota).ShowDialog(this);
                }
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, ex.Message, this);
            }
        }

        /// <summary>
        /// A double click on the available-documents grid does exactly what the add button does for
        /// the currently selected row.
        /// </summary>
        private void dataGridView_documentosDisponibles_DoubleClick(object sender, EventArgs e)
        {
            button_agregarFactura_Click(sender, e);
        }

        /// <summary>
        /// Copies the selected available document into the references grid, then validates the
        /// enlarged list; if any check fails, the added grid row is removed again and the error is
        /// shown.
        /// </summary>
        private void button_agregarFactura_Click(object sender, EventArgs e)
        {
            // Set only once the row has reached the grid, so the catch block removes a row only
            // when this call actually added one.
            bool agregado = false;
            try
            {
                #region Limpia cliente si no existen documentos
                // With no references yet, the previous client, its text box and the address combo
                // are reset, so the client of this first document can replace them.
                if (dataGridView_referencias.Rows.Count == 0)
                {
                    textBox_cliente.Clear();
                    cl = new Obj_Cliente();
                    comboBox_direccion.DataSource = null;
                }
                #endregion

                // ghn supplies a table in the column layout the references grid expects; one new
                // row is filled from the selected grid row and handed back to ghn for display.
                DataTable dt = ghn.getDTDetalleReferencias();

                DataRow dr = dt.NewRow();

                // Every value is copied as text with ToString, so dates and amounts reach the
                // reference row as strings.
                dr["Código Documento Referencia"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Código Documento"].Value.ToString();
                dr["Código Cliente"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Código Cliente"].Value.ToString();
                dr["Rut Cliente"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Rut Cliente"].Value.ToString();
                dr["Razón Social Cliente"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Razón Social Cliente"].Value.ToString();
                dr["Giro Cliente"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Giro Cliente"].Value.ToString();
                dr["Teléfono Cliente"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Teléfono Cliente"].Value.ToString();
                dr["Dirección"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Dirección"].Value.ToString();
                dr["Comuna"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Comuna"].Value.ToString();
                dr["Número Documento"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Número Documento"].Value.ToString();
                dr["Tipo Documento"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Tipo Documento"].Value.ToString();
                dr["Desc. Tipo Documento"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Desc. Tipo Documento"].Value.ToString();
                dr["Fecha Documento"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Fecha Documento"].Value.ToString();
                dr["Neto"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Neto"].Value.ToString();
                dr["Iva"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Iva"].Value.ToString();
                dr["Total"] = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Total"].Value.ToString();
                // Rows added from this grid start with an empty SII reference code; the user picks
                // it later in the grid, which triggers dataGridView_referencias_CellValueChanged.
                dr["Código Referencia SII"] = "";

                dt.Rows.Add(dr);

                // After this call the grid holds the new row, which is why the checks below count
                // it as one of the references.
                ghn.setDetalleReferencias(dt, dataGridView_referencias);
                agregado = true;

                // Exactly one row means this document is the first reference, so it sets the
                // note's client; later documents must match that client's RUT.
                if (dataGridView_referencias.Rows.Count == 1)
                {
                    cl = new Obj_Cliente();
                    // An empty client code is stored as null rather than an empty string on the
                    // Obj_Cliente.
                    if (dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Código Cliente"].Value.ToString() == string.Empty)
                        cl.CodCliente = null;
                    else
                        cl.CodCliente = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Código Cliente"].Value.ToString();
                    cl.RutCompleto = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Rut Cliente"].Value.ToString();
                    cl.RazonSocial = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Razón Social Cliente"].Value.ToString();
                    cl.Giro = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Giro Cliente"].Value.ToString();
                    cl.Telefono = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Teléfono Cliente"].Value.ToString();
                    cl.DireccionFacturacion = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Dirección"].Value.ToString();
                    cl.ComunaFacturacion = dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Comuna"].Value.ToString();

                    textBox_cliente.Text = cl.RazonSocial.ToString();
                }
                // Walks all references to check for duplicates and mixed document types; the
                // selected document is already among them.
                int coincidenciasDocumento = 0;
                string refType = string.Empty;
                foreach (DataGridViewRow r in dataGridView_referencias.Rows)
                {
                    // Rows whose document-code cell reads as empty text, such as the hand-typed
                    // references from button_agregarDocREF_Click, are left out of the duplicate
                    // count.
                    if (r.Cells[DGVCodDocumento.Name].Value.ToString() != string.Empty)
                        if (r.Cells[DGVNumeroDocumento.Name].Value.ToString() == dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Número Documento"].Value.ToString()
                            & r.Cells[DGVTipoDT.Name].Value.ToString() == dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Tipo Documento"].Value.ToString())
                            coincidenciasDocumento++;

                    // The newly added row always matches itself once, so a count of two means the
                    // same number and type were already listed. For example, adding number 100 of
                    // type T when a stored 100/T exists gives a count of 2 and is rejected.
                    if (coincidenciasDocumento > 1) throw new Exception("El documento que esta intentando agregar ya está dentro del listado!" + "\n" + "Haga click en Aceptar para continuar.");

                    // The first row's type becomes the reference type; every later row, including
                    // hand-typed ones, must have that same type code.
                    if (r.Index == 0)
                        refType = r.Cells[DGVTipoDT.Name].Value.ToString();
                    else if (refType != r.Cells[DGVTipoDT.Name].Value.ToString())
                        throw new Exception("No puede hacer referencia a documentos de distinto tipo." + "\n" + "Consulte la ayuda para más información.");
                }

                // The RUT of the selected row is compared with the client set by the first
                // reference, so documents from different clients cannot be mixed.
                if (dataGridView_documentosDisponibles.SelectedCells[0].OwningRow.Cells["Rut Cliente"].Value.ToString() != cl.RutCompleto.ToString())
                    throw new Exception("No puede agregar documentos de clientes distintos.");

                // The check runs after adding, so with maxItemsReferencias at 5 a sixth row is
                // added, counted, rejected and then removed in the catch block.
                if (dataGridView_referencias.Rows.Count > maxItemsReferencias)
                    throw new Exception("No se puede hacer referencia a más de " + maxItemsReferencias + " documentos.");
            }
            catch (Exception ex)
            {
                // Rollback removes the grid's last row and only when agregado is true, so failures
                // before the row was added leave the existing references untouched.
                if (agregado && dataGridView_referencias.Rows.Count > 0)
                    dataGridView_referencias.Rows.RemoveAt(dataGridView_referencias.Rows.Count - 1);
                new Mensaje(TipoMensaje.ERROR, ex.Message, this);
            }
        }

        /// <summary>
        /// Removes the reference row that owns the first selected cell; any exception, such as no
        /// selection, is ignored without a message.
        /// </summary>
        private void button_quitarFactura_Click(object sender, EventArgs e)
        {
            try
            {
                dataGridView_referencias.Rows.RemoveAt(dataGridView_referencias.SelectedCells[0].OwningRow.Index);
            }
            catch { }
        }

        /// <summary>
        /// Reacts to a new SII reference code in the references grid by setting its description
        /// and, depending on the code, loading or unlocking the note's detail, discount and
        /// commission fields.
        /// </summary>
        private void dataGridView_referencias_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // While cargandoDatos is set, value changes caused by filling the grid in code do
                // not trigger the reloads below.
                if (cargandoDatos) return;
                // Header-row events (index -1) and changes in any other column are ignored.
                if (e.RowIndex >= 0 && dataGridView_referencias.Columns[e.ColumnIndex].Name == DGVCodReferencia.Name)
                {
                    // The cell value is cast straight to Tipos.CodigoReferencia, so it must hold
                    // that enum or null; other values throw and the catch shows the generic
                    // message.
                    object codRef = dataGridView_referencias.Rows[e.RowIndex].Cells[DGVCodReferencia.Name].Value;
                    if (codRef != null)
                        dataGridView_referencias.Rows[e.RowIndex].Cells[DGVRazonRef.Name].Value = Tipos.GetDescription((Tipos.CodigoReferencia)codRef);
                    else
                        dataGridView_referencias.Rows[e.RowIndex].Cells[DGVRazonRef.Name].Value = string.Empty;

                    // GENERA_DOCUMENTO, like a cleared code, only updates the description; the
                    // grids keep whatever editing state they had before.
                    if (codRef != null && ((Tipos.CodigoReferencia)codRef) != Tipos.CodigoReferencia.GENERA_DOCUMENTO)
                    {
                        DataTable dtDescuentos = null;
                        DataTable dtImpuestosRetenciones = null;
                        // Cancelling the referenced document locks the detail and discount grids
                        // and the commission boxes, then refills them from the parent document so
                        // the note repeats its content.
                        if ((Tipos.CodigoReferencia)codRef == Tipos.CodigoReferencia.ANULA_DOCUMENTO_REFERENCIADO)
                        {
                            // The detail grid is emptied before the parent lines are loaded; if
                            // the type code matches neither list below, it stays empty.
                            dataGridView_detalleNota.AllowUserToAddRows = false;
                            dataGridView_detalleNota.AllowUserToDeleteRows = false;
                            dataGridView_detalleNota.Rows.Clear();
                            dataGridView_descuentosRecargos.AllowUserToAddRows = false;
                            dataGridView_descuentosRecargos.AllowUserToDeleteRows = false;
                            dataGridView_descuentosRecargos.ReadOnly = true;
                            dataGridView_descuentosRecargos.Rows.Clear();
                            // The commission boxes become read-only because their values come from
                            // the parent header further down.
                            textBox_netoComision.ReadOnly = true;
                            textBox_exentoComision.ReadOnly = true;
                            textBox_ivaComision.ReadOnly = true;
         
                            DataGridViewRow selectedRow = dataGridView_referencias.Rows[e.RowIndex];
                            // Null cells become empty strings, and the parent is only loaded when
                            // both the type code and the document code are present.
                            string tipoDocReferenciaSII = selectedRow.Cells[DGVTipoDT.Name].Value?.ToString() ?? "";
                            string codDocReferencia = selectedRow.Cells[DGVCodDocumento.Name].Value?.ToString() ?? "";

                            if (!string.IsNullOrEmpty(tipoDocReferenciaSII) && !string.IsNullOrEmpty(codDocReferencia))
                            {
                                DataTable dtDetallePadre = null;
                                DataTable dtDocPadre = null;

                                // These type codes are read through BD_Nota, and the codes in the
                                // next branch through BD_Factura; any other code loads no parent,
                                // and dtDocPadre stays null.
                                if (tipoDocReferenciaSII == "61" || tipoDocReferenciaSII == "56" || tipoDocReferenciaSII == "111" || tipoDocReferenciaSII == "112")
                                {
                                    Obj_Nota notaPadre = new Obj_Nota();
                                    notaPadre.CodNota = codDocReferencia;
                                    dtDocPadre = new BD_Nota().getNota(notaPadre.CodNota.ToString(), "Código Nota", true, string.Empty, string.Empty, true);
                                    dtDetallePadre = new BD_Nota().getDetalleNota(notaPadre);
                                    dtImpuestosRetenciones = new BD_Nota().getNotaImpuestosRetenciones(notaPadre);
                                    dtDescuentos = new BD_Nota().getNotaDescuentos(notaPadre);
                                }
                                else if (tipoDocReferenciaSII == "33" || tipoDocReferenciaSII == "34" || tipoDocReferenciaSII == "43" || tipoDocReferenciaSII == "46" || tipoDocReferenciaSII == "110")
                                {
                                    Obj_Factura facturaPadre = new Obj_Factura();
                                    facturaPadre.CodFactura = codDocReferencia;
                                    dtDocPadre = new BD_Factura().getFactura(facturaPadre.CodFactura.ToString(), "Código Factura", true, string.Empty, false);
                                    dtDetallePadre = new BD_Factura().getDetalleFactura(facturaPadre);
                                    dtImpuestosRetenciones = new BD_Factura().getFacturaImpuestosRetenciones(facturaPadre.CodFactura.ToString(), "Código Factura", string.Empty, true, string.Empty);
                                    dtDescuentos = new BD_Factura().getFacturaDescuentos(facturaPadre);
                                }

                                // Only the parent's first header row is used, to fill the three
                                // commission boxes.
                                if (dtDocPadre != null && dtDocPadre.Rows.Count > 0)
                                {
                                    DataRow rowPadre = dtDocPadre.Rows[0];
                                    // A commission is shown only when it is not null, parses as a
                                    // decimal and is above zero; otherwise the box is cleared. N0
                                    // rounds to whole units with group separators, so 1234567.4
                                    // shows as 1,234,567 in a culture that groups with commas.
                                    if (rowPadre["Valor Neto Comisión"] != DBNull.Value && decimal.TryParse(rowPadre["Valor Neto Comisión"].ToString(), out decimal comNeto) && comNeto > 0)
                                        textBox_netoComision.Text = comNeto.ToString("N0");
                                    else
                                        textBox_netoComision.Text = string.Empty;

                                    if (rowPadre["Valor Exento Comisión"] != DBNull.Value && decimal.TryParse(rowPadre["Valor Exento Comisión"].ToString(), out decimal comExento) && comExento > 0)
                                        textBox_exentoComision.Text = comExento.ToString("N0");
                                    else
                                        textBox_exentoComision.Text = string.Empty;

                                    if (rowPadre["IVA Comisión"] != DBNull.Value && decimal.TryParse(rowPadre["IVA Comisión"].ToString(), out decimal comIva) && comIva > 0)
                                        textBox_ivaComision.Text = comIva.ToString("N0");
                                    else
                                        textBox_ivaComision.Text = string.Empty;
                                }

                                // A fresh note-detail table from ghn receives one new row per
                                // parent line, each with an empty note code.
                                DataTable dtNotaDetalle = ghn.getDTDetalleNota();
                                if (dtDetallePadre != null && dtDetallePadre.Rows.Count > 0)
                                {
                                    foreach (DataRow pRow in dtDetallePadre.Rows)
                                    {
                                        DataRow newRow = dtNotaDetalle.NewRow();
                                        newRow["Código Nota"] = ""; // Nueva
                                        newRow["Descripción"] = pRow["Descripción"];
                                        newRow["Cantidad"] = pRow["Cantidad"];
                                        // Parent tables can name the price column differently:
                                        // Precio Unitario is used first, Precio Neto second, and 0
                                        // when neither column exists.
                                        newRow["Precio Unitario"] = pRow.Table.Columns.Contains("Precio Unitario") ? pRow["Precio Unitario"] : (pRow.Table.Columns.Contains("Precio Neto") ? pRow["Precio Neto"] : 0);
                                        newRow["Total Unitario"] = pRow["Total Unitario"];
                                        // The exempt flag likewise falls back from Exento to
                                        // EXENTO and then to false.
                                        newRow["Exento"] = pRow.Table.Columns.Contains("Exento") ? pRow["Exento"] : (pRow.Table.Columns.Contains("EXENTO") ? pRow["EXENTO"] : false);
                                        newRow["Unidad Medida"] = pRow["Unidad Medida"];
                                        newRow["Indicador Agente Retenedor"] = pRow["Indicador Agente Retenedor"];
                                        newRow["Tipo Código"] = pRow["Tipo Código"];
                                        newRow["Valor Código"] = pRow["Valor Código"];
                                        newRow["Código Retención Item"] = pRow["Código Retención Item"];
                                        newRow["Precio Otra Moneda"] = pRow["Precio Otra Moneda"];
                                        newRow["Código Otra Moneda"] = pRow["Código Otra Moneda"];
                                        newRow["Factor Otra Moneda"] = pRow["Factor Otra Moneda"];
                                        // The foreign-currency amount comes from Monto Item Otra
                                        // Moneda, else Subtotal Otra Moneda, else 0.
                                        newRow["Monto Item Otra Moneda"] = pRow.Table.Columns.Contains("Monto Item Otra Moneda") ? pRow["Monto Item Otra Moneda"] : (pRow.Table.Columns.Contains("Subtotal Otra Moneda") ? pRow["Subtotal Otra Moneda"] : 0);
                                        dtNotaDetalle.Rows.Add(newRow);
                                    }
                                }
                                // Runs even when the parent has no lines, so the grid ends up
                                // showing an empty table in that case.
                                ghn.setDetalleNota(dtNotaDetalle, dataGridView_detalleNota);

                                // Taxes and discounts are only replaced when the parent has any;
                                // when it has none, the taxes grid keeps its earlier rows, while
                                // the discounts grid was already cleared above.
                                if (dtImpuestosRetenciones != null && dtImpuestosRetenciones.Rows.Count > 0)
                                    ghn.SetImpuestosRetenciones(dtImpuestosRetenciones, dataGridView_impuestosRetenciones);
                                
                                if (dtDescuentos != null && dtDescuentos.Rows.Count > 0)
                                    ghn.SetDetalleDescuentosRecargos(dtDescuentos, dataGridView_descuentosRecargos);

                                // Called only when both type and document code are present, after
                                // the detail, taxes and discounts are loaded.
                                valorizar(false);
                            }
                        }
                        else if (codRef != null)
                        {
                            // Every other non-null code first unlocks adding and deleting in the
                            // detail and discount grids, undoing an earlier cancellation lock.
                            dataGridView_detalleNota.AllowUserToAddRows = true;
                            dataGridView_detalleNota.AllowUserToDeleteRows = true;
                            dataGridView_descuentosRecargos.AllowUserToAddRows = true;
                            dataGridView_descuentosRecargos.AllowUserToDeleteRows = true;
                            dataGridView_descuentosRecargos.ReadOnly = false;

                            // Both correction codes clear the discounts and forbid adding or
                            // deleting their rows, while existing cells stay editable.
                            if (codRef != null && ((Tipos.CodigoReferencia)codRef == Tipos.CodigoReferencia.CORRIGE_DESCUENTO || (Tipos.CodigoReferencia)codRef == Tipos.CodigoReferencia.CORRIGE_DATOS_DE_REFERENCIAS))
                            {
                                dataGridView_descuentosRecargos.Rows.Clear();
                                dataGridView_descuentosRecargos.AllowUserToAddRows = false;
                                dataGridView_descuentosRecargos.AllowUserToDeleteRows = false;
                                dataGridView_descuentosRecargos.ReadOnly = false;
                            }

                            // Correcting reference data changes no grid contents; it only records
                            // the parent's currency, retention code and taxes in the inherited
                            // fields used elsewhere in the form.
                            if (codRef != null && (Tipos.CodigoReferencia)codRef == Tipos.CodigoReferencia.CORRIGE_DATOS_DE_REFERENCIAS)
                            {
                                DataGridViewRow selectedRow = dataGridView_referencias.Rows[e.RowIndex];
                                string tipoDocReferenciaSII = selectedRow.Cells[DGVTipoDT.Name].Value?.ToString() ?? "";
                                string codDocReferencia = selectedRow.Cells[DGVCodDocumento.Name].Value?.ToString() ?? "";

                                if (!string.IsNullOrEmpty(tipoDocReferenciaSII) && !string.IsNullOrEmpty(codDocReferencia))
                                {
                                    DataTable dtDetallePadre = null;

                                    if (tipoDocReferenciaSII == "61" || tipoDocReferenciaSII == "56" || tipoDocReferenciaSII == "111" || tipoDocReferenciaSII == "112")
                                    {
                                        Obj_Nota notaPadre = new Obj_Nota { CodNota = codDocReferencia };
                                        dtDetallePadre = new BD_Nota().getDetalleNota(notaPadre);
                                        dtImpuestosRetenciones = new BD_Nota().getNotaImpuestosRetenciones(notaPadre);
                                    }
                                    else if (tipoDocReferenciaSII == "33" || tipoDocReferenciaSII == "34" || tipoDocReferenciaSII == "43" || tipoDocReferenciaSII == "46" || tipoDocReferenciaSII == "110")
                                    {
                                        Obj_Factura facturaPadre = new Obj_Factura { CodFactura = codDocReferencia };
                                        dtDetallePadre = new BD_Factura().getDetalleFactura(facturaPadre);
                                        dtImpuestosRetenciones = new BD_Factura().getFacturaImpuestosRetenciones(facturaPadre.CodFactura.ToString(), "Código Factura", string.Empty, true, string.Empty);
                                    }

                                    if (dtDetallePadre != null && dtDetallePadre.Rows.Count > 0)
                                    {
                                        // Only the parent's first detail line decides the
                                        // inherited currency and retention, even if later lines
                                        // differ.
                                        DataRow pRow = dtDetallePadre.Rows[0];
                                        string moneda = pRow.Table.Columns.Contains("Código Otra Moneda") ? pRow["Código Otra Moneda"]?.ToString() : "";
                                        decimal factor = pRow.Table.Columns.Contains("Factor Otra Moneda") && pRow["Factor Otra Moneda"] != DBNull.Value ? Convert.ToDecimal(pRow["Factor Otra Moneda"]) : 0;
                                        
                                        // A currency is inherited only when it is non-empty, not
                                        // CLP and has a positive factor; for example USD with
                                        // factor 950 is kept, while CLP or a factor of 0 resets
                                        // both fields.
                                        if (!string.IsNullOrEmpty(moneda) && moneda != "CLP" && factor > 0)
                                        {
                                            monedaHeredada = moneda;
                                            factorHeredado = factor;
                                        }
                                        else
                                        {
                                            monedaHeredada = string.Empty;
                                            factorHeredado = 0;
                                        }

                                        // A missing, null or unparsable retention code leaves
                                        // retCod at 0, which is then stored as the inherited
                                        // retention.
                                        int retCod = 0;
                                        if (pRow.Table.Columns.Contains("Código Retención Item") && pRow["Código Retención Item"] != DBNull.Value)
                                            int.TryParse(pRow["Código Retención Item"].ToString(), out retCod);
                                        retencionHeredada = retCod;
                                    }

                                    // When the parent has no tax rows,
                                    // impuestosRetencionesHeredados keeps whatever value it held
                                    // before.
                                    if (dtImpuestosRetenciones != null && dtImpuestosRetenciones.Rows.Count > 0)
                                    {
                                        impuestosRetencionesHeredados = dtImpuestosRetenciones;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in this handler is reported with one fixed message plus the
                // exception, whatever step failed.
                new Mensaje(TipoMensaje.ERROR, "Error al calcular los valores para el codigo de referencia seleccionado", ex, this);
            }
        }

        /// <summary>
        /// Lets the user pick a PDF and keeps its bytes in selectedFileBytes and its file name in
        /// the text box, for the next reference added by hand.
        /// </summary>
        private void button_archivoREF_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // Closing the dialog without choosing a file leaves any previously loaded file in
                // place.
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "Archivos PDF (*.pdf)|*.pdf";
                    ofd.Title = "Seleccionar PDF de Respaldo (Invoice)";

                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        // The whole file is read into memory at once; a read failure shows a plain
                        // message box and clears both the bytes and the file name.
                        try
                        {
                            // Cargar en Memoria
                            selectedFileBytes = File.ReadAllBytes(ofd.FileName);
                            textBox_nombreArchivo.Text = Path.GetFileName(ofd.FileName);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("No se pudo cargar el archivo: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Reuses the clear handler so the bytes and the displayed name are
                            // always reset together.
                            button_archivoREFLimpiar_Click(sender, e);
                        }
                    }
                }
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, ex.Message, ex, this);
            }
            finally
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Drops the loaded PDF; a reference added after this gets DBNull in its Archivo PDF
        /// column.
        /// </summary>
        private void button_archivoREFLimpiar_Click(object sender, EventArgs e)
        {
            selectedFileBytes = null;
            textBox_nombreArchivo.Text = "";
        }

        /// <summary>
        /// Adds a reference typed in by hand (type, folio, date, reason, optional PDF) to the
        /// references grid, taking the client from the first existing reference.
        /// </summary>
        private void button_agregarDocREF_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // 1. Construir Objeto con los datos de entrada
                Obj_Nota_DocumentosReferencia docRefObj = new Obj_Nota_DocumentosReferencia();
                // The selected combo value is later turned into text with ToString, so the combo
                // must have a selection.
                docRefObj.TipoDTReferencia = comboBox_tipoDTREF.SelectedValue;
                docRefObj.FolioReferencia = textBox_folioREF.Text;
                docRefObj.FechaReferencia = dateTimePicker_fechaREF.Value;
                docRefObj.RazonReferencia = richTextBox_razonREF.Text;
                docRefObj.NombreArchivoReferencia = textBox_nombreArchivo.Text;
                docRefObj.ArchivoPDF = selectedFileBytes;

                // 2. Datos del Encabezado
                List<DataGridViewRow> rows = dataGridView_referencias.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
                // The grid's blank new-row placeholder is excluded, so at least one real reference
                // must already exist to supply the client.
                if (rows.Count == 0)
                {
                    throw new Exception("No puede agregar referencias adicionales si no ha vinculado primero un documento de referencia base (Factura o Nota) que determine el cliente.");
                }

                // Client data always comes from the first reference row, whatever row is selected.
                DataGridViewRow parent = rows[0];
                string codCliente = parent.Cells[DGVCodCliente.Name].Value?.ToString();
                string rutCliente = parent.Cells[DGVRutCliente.Name].Value?.ToString();
                string razCliente = parent.Cells[DGVRazonSocial.Name].Value?.ToString();
                string girCliente = parent.Cells[DGVGiro.Name].Value?.ToString();
                string telCliente = parent.Cells[DGVTelefono.Name].Value?.ToString();
                string dirCliente = parent.Cells[DGVDireccion.Name].Value?.ToString();
                string comCliente = parent.Cells[DGVComuna.Name].Value?.ToString();

                // 3. Construir fila
                DataTable dt = ghn.getDTDetalleReferencias();
                DataRow dr = dt.NewRow();

                // A hand-typed reference has no stored document code; SII reference code 0 and
                // zero amounts fill the remaining required columns.
                dr["Código Documento Referencia"] = DBNull.Value;   
                dr["Código Referencia SII"] = 0;
                // Empty or null client fields are stored as DBNull instead of empty strings.
                dr["Código Cliente"] = !string.IsNullOrEmpty(codCliente) ? (object)codCliente : DBNull.Value;
                dr["Rut Cliente"] = !string.IsNullOrEmpty(rutCliente) ? (object)rutCliente : DBNull.Value;
                dr["Razón Social Cliente"] = !string.IsNullOrEmpty(razCliente) ? (object)razCliente : DBNull.Value;
                dr["Giro Cliente"] = !string.IsNullOrEmpty(girCliente) ? (object)girCliente : DBNull.Value;
                dr["Teléfono Cliente"] = !string.IsNullOrEmpty(telCliente) ? (object)telCliente : DBNull.Value;
                dr["Dirección"] = !string.IsNullOrEmpty(dirCliente) ? (object)dirCliente : DBNull.Value;
                dr["Comuna"] = !string.IsNullOrEmpty(comCliente) ? (object)comCliente : DBNull.Value;

                dr["Tipo Documento"] = docRefObj.TipoDTReferencia.ToString();
                dr["Desc. Tipo Documento"] = comboBox_tipoDTREF.Text;
                dr["Número Documento"] = docRefObj.FolioReferencia;
                dr["Fecha Documento"] = docRefObj.FechaReferencia;
                dr["Total Exento"] = 0m;
                dr["Neto"] = 0m;
                dr["Iva"] = 0m;
                dr["Total"] = 0m;
                dr["Razón Referencia"] = string.IsNullOrEmpty(docRefObj.RazonReferencia?.ToString()) ? (object)DBNull.Value : docRefObj.RazonReferencia;
                dr["Nombre Archivo"] = string.IsNullOrEmpty(docRefObj.NombreArchivoReferencia?.ToString()) ? (object)DBNull.Value : docRefObj.NombreArchivoReferencia;
                // With no PDF loaded, the column gets DBNull.
                dr["Archivo PDF"] = docRefObj.ArchivoPDF ?? DBNull.Value;

                dt.Rows.Add(dr);

                // The row goes through ghn the same way as references added from the
                // available-documents grid.
                ghn.setDetalleReferencias(dt, dataGridView_referencias);

                // 5. Limpiar Inputs
                textBox_folioREF.Clear();
                // The document type combo and the date picker keep their values, so several
                // references of one type and date can be entered in a row.
                richTextBox_razonREF.Clear();
                textBox_nombreArchivo.Clear();
                selectedFileBytes = null;
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, ex.Message, ex, this);
            }
            finally
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Moves to the second tab and puts focus on the note number box.
        /// </summary>
        private void button_siguiente_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 1;
            textBox_numeroNota.Focus();
        }

        /// <summary>
        /// Rejects an edited detail cell whose text cannot be read as the cell's value type,
        /// checking only decimal and DateTime columns.
        /// </summary>
        private void dataGridView_detalleNota_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Runs only while the cell is being edited, and empty text is accepted, so a user can
            // clear a numeric cell.
            if (dataGridView_detalleNota.IsCurrentCellInEditMode)
                if (!e.FormattedValue.ToString().Equals(""))
                {
                    try
                    {
                        // The parse results are discarded; parsing is done only to see whether it
                        // throws.
                        if (dataGridView_detalleNota.Rows[e.RowIndex].Cells[e.ColumnIndex].ValueType == typeof(decimal))
                            decimal.Parse(e.FormattedValue.ToString());
                        else if (dataGridView_detalleNota.Rows[e.RowIndex].Cells[e.ColumnIndex].ValueType == typeof(DateTime))
                            DateTime.Parse(e.FormattedValue.ToString());
                    }
                    catch
                    {
                        // Cancelling keeps the focus in the invalid cell until the user corrects
                        // the value or cancels the edit.
                        e.Cancel = true;
                        new Mensaje(TipoMensaje.ERROR, "El valor ingresado no tiene el formato correcto", this);
                    }
                }
        }
    }
}
