/*
 * Handles edits in the note's detail grid, recalculation of the note's amounts, and its save,
 * proforma and print/send actions. When a detail cell is edited, the code fills in inherited
 * retention, currency and conversion values, rounds the row, syncs the taxes grid and then calls
 * valorizar. valorizar is the one place that recomputes net, exempt, VAT, discounts and
 * surcharges, retentions, commission and the total shown in the text boxes. The recalculate
 * button, the proforma button and Imprimir each call valorizar before guardarNota or any BD_ save,
 * so a validation exception from valorizar stops the action before anything is stored. Imprimir
 * then builds the note, fills an electronic send record when checkElectronica's document type is
 * electronic, saves it, and prints or sends before disposing the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Obj_Produccion;
using System.Data;
using Util;
using dte;
using System.Drawing;

namespace Produccion
{
    public partial class G_Nota : Form
    {
        /// <summary>
        /// Runs after each edit of a detail cell: fills defaults for the row, keeps the taxes grid
        /// in step with the row's retention code, recomputes the row totals and then revalues the
        /// whole note; any exception along the way paints the row red instead of showing a message.
        /// </summary>
        private void dataGridView_detalleNota_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // An edit on the header row arrives with a negative index and has no row to work on.
            if (e.RowIndex < 0) return;
            DataGridViewRow row = dataGridView_detalleNota.Rows[e.RowIndex];
            try
            {
                // Clears the red mark from an earlier failed pass; it comes back only if this pass
                // throws too.
                row.DefaultCellStyle.BackColor = Color.White;

                // calcular y autocompletar
                decimal cantidad;
                decimal precio_unitario;
                decimal total;

                #region Código Tributario
                // Si viene heredado y la celda está vacía, pintar el código automáticamente
                if (retencionHeredada > 0)
                {
                    // The inherited code is written only when the cell is empty or "0", so a code
                    // the user typed is never overwritten.
                    if (row.Cells[DGVCodRetencionItem.Name].Value == null ||
                        string.IsNullOrEmpty(row.Cells[DGVCodRetencionItem.Name].Value?.ToString()) ||
                        row.Cells[DGVCodRetencionItem.Name].Value.ToString() == "0")
                    {
                        row.Cells[DGVCodRetencionItem.Name].Value = retencionHeredada;
                        row.Cells[DGVDescripcionRetItem.Name].Value = retencionHeredada;
                        // valorizar throws for any row that has a retention code but no agent
                        // flag, so the flag is set together with the inherited code.
                        row.Cells[DGVIndicadorAgenteRet.Name].Value = true;
                    }
                }
                #endregion

                // Actualizar el dropdown de código si es un impuesto
                object itemValueObj = row.Cells[DGVCodRetencionItem.Name].Value;
                // Only a positive numeric code rebuilds the code dropdown and touches the taxes
                // grid; an empty or non-numeric cell skips this whole block.
                if (itemValueObj != null && int.TryParse(itemValueObj.ToString(), out int itemValue) && itemValue > 0)
                {
                    // Takes at most the first two digits as a prefix: a code of 153 gives "15",
                    // and a code of 7 gives "7".
                    string prefijo = itemValue.ToString().Substring(0, Math.Min(2, itemValue.ToString().Length));
                    // Lists every CodigoProductoCambioSujeto value whose numeric text starts with
                    // that prefix, each paired with its description, for use as the combo's data
                    // source.
                    var listadoCódigos = Enum.GetValues(typeof(dte.Tipos.CodigoProductoCambioSujeto))
                        .Cast<dte.Tipos.CodigoProductoCambioSujeto>()
                        .Where(p => ((int)p).ToString().StartsWith(prefijo))
                        .Select(p => new { Codigo = (int)p, Nombre = dte.Tipos.GetDescription(p) })
                        .ToList();

                    var celdaCodigo = (DataGridViewComboBoxCell)row.Cells[DGVValorCodigo.Name];
                    celdaCodigo.DisplayMember = "Nombre";
                    celdaCodigo.ValueMember = "Codigo";
                    
                    // With matches, the row is tagged "CPCS" and the combo offers them; with none,
                    // the tag is cleared and the combo gets a single blank entry with value 0, so
                    // the cell's value is still one of its items.
                    if (listadoCódigos.Count > 0) {
                        row.Cells[DGVTipoCodigo.Name].Value = "CPCS";
                        celdaCodigo.DataSource = listadoCódigos;
                    } else {
                        row.Cells[DGVTipoCodigo.Name].Value = string.Empty;
                        celdaCodigo.DataSource = new[] { new { Codigo = 0, Nombre = "" } }.ToList();
                        celdaCodigo.Value = 0;
                    }

                    // When inherited tax rows exist, the one whose "Tipo Impuesto" equals the
                    // item's code supplies the rate and description for the taxes grid.
                    if (impuestosRetencionesHeredados != null)
                    {
                        DataRow rowImpuestoHeredado = null;
                        foreach (DataRow dr in impuestosRetencionesHeredados.Rows)
                        {
                            // Rows with a DBNull type are skipped so that Convert.ToInt32 is not
                            // called on them; the first match wins.
                            if (dr["Tipo Impuesto"] != DBNull.Value &&
                                Convert.ToInt32(dr["Tipo Impuesto"]) == itemValue)
                            {
                                rowImpuestoHeredado = dr;
                                break;
                            }
                        }

                        if (rowImpuestoHeredado != null)
                        {
                            decimal tasa = Convert.ToDecimal(rowImpuestoHeredado["Tasa Impuesto"]);
                            string desc = rowImpuestoHeredado["Descripción Impuesto"]?.ToString() ?? string.Empty;

                            bool yaExiste = false;
                            // An existing taxes-grid row for the same code only gets its rate
                            // refreshed, so each code appears in that grid at most once from this
                            // path.
                            foreach (DataGridViewRow fRow in dataGridView_impuestosRetenciones.Rows)
                            {
                                if (fRow.Cells[DGVIRTipoImpuesto.Name].Value != null &&
                                    Convert.ToInt32(fRow.Cells[DGVIRTipoImpuesto.Name].Value) == itemValue)
                                {
                                    yaExiste = true;
                                    fRow.Cells[DGVIRTasaImpuesto.Name].Value = tasa;
                                    break;
                                }
                            }

                            // A new taxes row gets the code, description and rate, with an empty
                            // amount; valorizar fills the amount later from the rate.
                            if (!yaExiste)
                            {
                                int nuevaFila = dataGridView_impuestosRetenciones.Rows.Add();
                                DataGridViewRow factRow = dataGridView_impuestosRetenciones.Rows[nuevaFila];
                                factRow.Cells[DGVIRTipoImpuesto.Name].Value = itemValue;
                                factRow.Cells[DGVIRDescripcionIR.Name].Value = desc;
                                factRow.Cells[DGVIRTasaImpuesto.Name].Value = tasa;
                                factRow.Cells[DGVIRMontoImpuesto.Name].Value = null;
                            }
                        }
                    }
                }

                // Both quantity and unit price must be non-empty before the row total is computed;
                // otherwise the old total stays.
                if (row.Cells[DGVCantidad.Name].Value != null && !string.IsNullOrEmpty(row.Cells[DGVCantidad.Name].Value.ToString()) &&
                    row.Cells[DGVPrecioUnitario.Name].Value != null && !string.IsNullOrEmpty(row.Cells[DGVPrecioUnitario.Name].Value.ToString()))
                {
                    cantidad = Convert.ToDecimal(row.Cells[DGVCantidad.Name].Value);
                    precio_unitario = Convert.ToDecimal(row.Cells[DGVPrecioUnitario.Name].Value);

                    // Writes quantity and price back as strings rounded to two decimals, away from
                    // zero.
                    row.Cells[DGVCantidad.Name].Value = Decimal.Round(cantidad, 2, MidpointRounding.AwayFromZero).ToString();
                    row.Cells[DGVPrecioUnitario.Name].Value = Decimal.Round(precio_unitario, 2, MidpointRounding.AwayFromZero).ToString();

                    // calcular total, redondear y pintar en la columna total
                    total = Decimal.Round(cantidad * precio_unitario, 0, MidpointRounding.AwayFromZero);
                    // The total comes from the parsed values, not from the rounded strings just
                    // written, and is rounded to whole units: 3 × 333.5 = 1000.5 shows as 1001.
                    row.Cells[DGVValorTotal.Name].Value = total.ToString();
                }
                // Defaults Exento to false for the edited row, because valorizar casts this value
                // straight to bool.
                if (row.Cells[DGVExento.Name].Value == null) row.Cells[DGVExento.Name].Value = false;

                // Autocompletar conversión de moneda al cambiar precios
                if (!string.IsNullOrEmpty(monedaHeredada) && factorHeredado > 0)
                {
                    // Fills the currency code only when the cell is empty; Enum.TryParse accepts
                    // either a TipoMoneda name or its numeric text, and any other text leaves 0.
                    if (row.Cells[DGVCodOtraMoneda.Name].Value == null || string.IsNullOrEmpty(row.Cells[DGVCodOtraMoneda.Name].Value?.ToString()))
                    {
                        if (Enum.TryParse(monedaHeredada, out dte.Tipos.TipoMoneda tipoMoneda))
                            row.Cells[DGVCodOtraMoneda.Name].Value = (int)tipoMoneda;
                        else
                            row.Cells[DGVCodOtraMoneda.Name].Value = 0;
                    }

                    // The inherited factor is likewise written only into an empty cell, so a
                    // factor the user entered is kept.
                    if (row.Cells[DGVFactorConversion.Name].Value == null || string.IsNullOrEmpty(row.Cells[DGVFactorConversion.Name].Value?.ToString()))
                        row.Cells[DGVFactorConversion.Name].Value = factorHeredado;
                }
                // With a quantity and a foreign-currency price, the foreign subtotal is rounded to
                // two decimals: 3 × 12.345 = 37.035 becomes 37.04.
                if (row.Cells[DGVCantidad.Name].Value != null && !string.IsNullOrEmpty(row.Cells[DGVCantidad.Name].Value.ToString()) &&
                    row.Cells[DGVPrecioOtraMoneda.Name].Value != null && !string.IsNullOrEmpty(row.Cells[DGVPrecioOtraMoneda.Name].Value.ToString()))
                {
                    decimal cnt = Convert.ToDecimal(row.Cells[DGVCantidad.Name].Value);
                    decimal precioOtra = Convert.ToDecimal(row.Cells[DGVPrecioOtraMoneda.Name].Value);

                    decimal totalOtra = Decimal.Round(cnt * precioOtra, 2, MidpointRounding.AwayFromZero);
                    // The foreign price itself is written back unrounded, only re-serialised from
                    // the parsed decimal.
                    row.Cells[DGVPrecioOtraMoneda.Name].Value = precioOtra.ToString();
                    row.Cells[DGVMontoItemOtraMoneda.Name].Value = totalOtra.ToString();
                }

                // Revalues the whole note; a validation exception from valorizar lands in the
                // catch below and only turns this row red.
                valorizar(false);
            }
            catch
            {
                // Any failure, such as text that does not convert to decimal, is signalled only by
                // the red row; no message is shown.
                row.DefaultCellStyle.BackColor = Color.Red;
            }
        }
        /// <summary>
        /// Removes the row that owns the first selected cell; with no selection the index access
        /// throws and the empty catch leaves the grid unchanged.
        /// </summary>
        private void button_quitar_Click(object sender, EventArgs e)
        {
            try
            {
                dataGridView_detalleNota.Rows.RemoveAt(dataGridView_detalleNota.SelectedCells[0].OwningRow.Index);
            }
            catch { }
        }
        private void button_calculadora_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts the system calculator by name; if it cannot be launched, the error is
                // ignored.
                System.Diagnostics.Process.Start("calc");
            }
            catch { }
        }
        /// <summary>
        /// Any change in the taxes grid, such as typing a rate, revalues the note; errors are
        /// swallowed here, so validation messages from valorizar are not shown in this path.
        /// </summary>
        private void dataGridView_impuestosRetenciones_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try { valorizar(true); } catch { }
        }
        /// <summary>
        /// Manual revaluation: an S_Excepcion is dropped silently, while any other exception,
        /// including valorizar's validation messages, is shown to the user.
        /// </summary>
        private void button_valorizar_Click(object sender, EventArgs e)
        {
            try
            {
                valorizar(true);
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, ex.Message, ex, this);
            }
        }
        private void button_atras_Click(object sender, EventArgs e)
        {
            // Goes back to the first tab of the form.
            tabControl1.SelectedIndex = 0;
        }
        /// <summary>
        /// Revalues the note, saves it as a proforma, prints it with P_NotaProforma and closes the
        /// form; any error is shown, and the cursor is restored in all cases.
        /// </summary>
        private void button_proforma_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    Cursor = Cursors.WaitCursor;

                    valorizar(true);

                    Obj_Empresa empresaProforma = new Obj_Empresa();
                    // empresaProforma is only filled with the company code from the first row of
                    // the empresa table.
                    empresaProforma.CodEmpresa = empresa.Rows[0]["Código Empresa"].ToString();

                    // guardarNota(true) builds the note for the proforma path, and setNota returns
                    // the code under which it was stored.
                    Obj_Nota nProforma = guardarNota(true);
                    string codNota = new BD_Nota().setNota(nProforma, cl, contexto);

                    new Mensaje("Nota código " + codNota + " guardada con éxito.\nHaga click en aceptar para comenzar la impresión.", this);
                    // When editing, the returned code is copied into the note so that the print
                    // queries below read the note just saved.
                    if (contexto == Listados.Opciones.EditarNota) nProforma.CodNota = codNota;


                    // The print data and the references are read back from the database, not taken
                    // from the form's grids.
                    DataTable dtNotaProforma = new BD_Nota().getNotaImprime(nProforma);
                    DataTable dtRefProforma = new BD_Nota().getNotaReferencias(nProforma);

                    new P_NotaProforma().Imprimir(dtNotaProforma, dtRefProforma, this);

                    // The form is disposed only after printing succeeds; on an error the catch
                    // shows the message and the form stays open.
                    this.Dispose();
                }
                catch (Exception ex)
                {
                    new Mensaje(TipoMensaje.ERROR, ex.Message, ex, this);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        private void comboBox_tipoDocumento_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                // Changing the document type re-evaluates whether it is electronic, which enables
                // or locks the number box.
                checkElectronica();
            }
            catch { }
        }
        private void button_imprimir_Click(object sender, EventArgs e)
        {
            // The left-click default is the full save, send and print option.
            Imprimir("Guardar, Enviar e Imprimir");
        }
        private void button_imprimir_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click opens the option menu, and only for electronic document types; the
            // menu is shown just above the button. Any other button runs the default action.
            if (e.Button == MouseButtons.Right)
            {
                if (checkElectronica())
                    contextMenuStrip1.Show(button_imprimir, e.Location.X, -contextMenuStrip1.Height + 10);
            }
            else button_imprimir_Click(sender, new EventArgs());
        }
        /// <summary>
        /// The four menu items differ only in the option text; in this file, Imprimir examines just
        /// whether that text contains "NO Enviar", and passes the whole text on to
        /// ImprimiryEnviarNotaElectronica.
        /// </summary>
        private void toolStripMenuItem_guardaEnviaImprime_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, Enviar e Imprimir");
        }
        private void toolStripMenuItem_guardaEnvia_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, Enviar y NO Imprimir");
        }
        private void toolStripMenuItem_guardaImprime_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, NO Enviar e Imprimir");
        }
        private void toolStripMenuItem_guarda_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, NO Enviar y NO Imprimir");
        }
        /// <summary>
        /// Returns true when the selected document type is one of the electronic DTE codes, and
        /// locks and clears the manual note number for such types, since their number is not typed
        /// in; any exception returns false and leaves the box as it was.
        /// </summary>
        private bool checkElectronica()
        {
            bool electronica = false;
            try
            {
                // Spaces are stripped from the combo text, so an authorized document matches only
                // when its stored description equals the text without spaces.
                string tipoDoc = comboBox_tipoDocumento.Text.Replace(" ", "");
                foreach (DataRow row in documentosAutorizados.Rows)
                    if (row["Desc. Tipo Documento"].ToString() == tipoDoc)
                    {
                        // Replaces the description with the document's type code; with no match,
                        // the space-stripped text itself is checked against the electronic codes.
                        tipoDoc = row["Tipo Documento"].ToString();
                        break;
                    }
                if (new BD_Util().getCodigosTipoDTElectronicos().Contains(tipoDoc))
                    electronica = true;

                textBox_numeroNota.Enabled = !electronica;
                if (electronica)
                    textBox_numeroNota.Clear();
            }
            catch { }
            return electronica;
        }
        /// <summary>
        /// Revalues, builds and saves the note, then prints or sends it according to opcion. Errors
        /// while saving keep the form open; errors while printing or sending are reported with the
        /// note's code, and the form is closed anyway.
        /// </summary>
        private void Imprimir(string opcion)
        {
            try
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    // Runs before anything is saved, so a validation exception ends the action in
                    // the save-error handler with nothing stored.
                    valorizar(false);

                    Obj_Factura fact = new Obj_Factura();
                    Obj_Nota nota = guardarNota(false);
                    dte.EnvioDTE envioDTE = new dte.EnvioDTE();
                    Obj_EnvioDTE envioObjeto = new Obj_EnvioDTE();

                    // Casting Electronica to bool throws when it is null, which also lands in the
                    // save-error handler.
                    if ((bool)nota.Electronica)
                    {
                        // When the note is to be sent, an empty send record is saved first to
                        // obtain its code, and that code is placed on both nota and n before the
                        // document is generated.
                        if (!opcion.Contains("NO Enviar"))
                        {
                            envioObjeto.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(envioObjeto, "Guardar");
                            nota.CodEnvioDTE = envioObjeto.CodEnvioDTE;
                            n.CodEnvioDTE = envioObjeto.CodEnvioDTE;
                        }

                        // generar documento electrónico
                        envioDTE = ghn.getEnvioDTE(nota, cl, empresa);
                        // Only the first included DTE is used, for the signed document and for the
                        // TED stamp stored on the note.
                        nota.DTE = envioDTE.DTEincluidos[0].DTETimbradoFirmado;
                        nota.TED = envioDTE.DTEincluidos[0].TimbreTED;

                        // The send record gets the signed envelope XML and the RUTs from its cover
                        // data, plus the company's and client's names.
                        envioObjeto.EnvioDTEXML = envioDTE.EnvioDTEFirmado.OuterXml;
                        envioObjeto.RutEmisor = envioDTE.Caratula.RutEmisor;
                        envioObjeto.RazonSocialEmisor = empresa.Rows[0]["Razón Social"].ToString();
                        envioObjeto.RutEnvia = envioDTE.Caratula.RutEnvia;
                        envioObjeto.RutReceptor = envioDTE.Caratula.RutReceptor;
                        envioObjeto.RutCliente = cl.RutCompleto;
                        envioObjeto.RazonSocialCliente = cl.RazonSocial;
                        // The client's exchange email is read from the first row of the lookup; if
                        // there is none, an information message is shown and the send continues
                        // without it.
                        try { envioObjeto.EmailCliente = new BD_Cliente().getEmailFacturacionDTE(envioObjeto.RutCliente.ToString()).Rows[0]["Email Intercambio"].ToString(); }
                        catch { new Mensaje(TipoMensaje.INFORMACION, "No se encuentra el email de intercambio del cliente.", null, this); }
                        envioObjeto.Vigente = true;

                        // si la nota ya fue asociada a un envío de dte anterior (editada) actualizar envíodte
                        if (n.CodEnvioDTE.ToString() != string.Empty) envioObjeto.CodEnvioDTE = n.CodEnvioDTE;
                        // The second save stores the now-filled send record under the code chosen
                        // just above, which is either the earlier code of n or the one from the
                        // first save.
                        if (!opcion.Contains("NO Enviar"))
                        {
                            envioObjeto.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(envioObjeto, "Guardar");
                            nota.CodEnvioDTE = envioObjeto.CodEnvioDTE;
                            n.CodEnvioDTE = envioObjeto.CodEnvioDTE;
                        }
                    }

                    // The note is saved with whatever send code was set above; the returned code
                    // is shown to the user before printing starts.
                    string codNota = new BD_Nota().setNota(nota, cl, contexto);
                    new Mensaje("Nota código " + codNota + " guardada con éxito.\nHaga click en aceptar para continuar.", this);

                    try
                    {
                        Cursor = Cursors.WaitCursor;

                        // When editing, the note takes the returned code before it is printed or
                        // sent, so the print queries find the saved record.
                        if (contexto == Listados.Opciones.EditarNota) nota.CodNota = codNota;
                        if ((bool)nota.Electronica)
                        {
                            // Electronic notes are printed and/or sent through
                            // ImprimiryEnviarNotaElectronica with the send record and envelope
                            // built above, using the option text.
                            ghn.ImprimiryEnviarNotaElectronica(nota, empresa, envioObjeto, envioDTE, StaticHelper.VentanaPrincipal, opcion);
                        }
                        else
                        {
                            // Non-electronic notes are read back from the database and shown in a
                            // modal print dialog with P_Nota.
                            DataTable dtNota = new BD_Nota().getNotaImprime(nota);
                            DataTable dtRef = new BD_Nota().getNotaReferencias(nota);

                            new P_PrintHelper( new P_Nota(), dtNota, dtRef, null, null).ShowDialog( this);
                        }
                        this.Dispose();
                    }
                    catch (Exception ex)
                    {
                        // The note is already saved at this point, so the message gives its code
                        // for reprinting or resending, and the form closes anyway.
                        new Mensaje(TipoMensaje.ERROR,
                                            "Ocurrio un error al imprimir/enviar la nota." +
                                            "\nBusque esta nota código " + codNota + " para reimprimirla o reenviarla.", ex, this);
                        this.Dispose();
                    }
                }
                catch (S_Excepcion) {; }
                catch (Exception ex)
                {
                    // An S_Excepcion ends the action silently; any other failure before or during
                    // saving is reported as a save error, and the form stays open.
                    new Mensaje(TipoMensaje.ERROR, "Error al guardar la nota.", ex, this);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Valoriza la nota: calcula netos, IVA, retenciones, totales y actualiza controles.
        /// - Soporta items exentos y retenciones por ítem.
        /// - Calcula y puede auto-generar impuestos adicionales basados en retenciones activas en ítems.
        /// - Maneja ajuste IVA y omite el recálculo de impuestos si hay una referencia con código 1.
        /// </summary>
        private void valorizar(bool proforma)
        {
            // proteger: evitar calcular si no hay detalle
            if (dataGridView_detalleNota.Rows.Count < 1)
                throw new Exception("Debe especificar al menos un ítem en el detalle de la nota");
            // The item count is also capped by maxItemsDetalle; both checks throw before any grid
            // or text box is changed.
            if (dataGridView_detalleNota.Rows.Count > maxItemsDetalle)
                throw new Exception($"La nota no debe tener más de {maxItemsDetalle.ToString()} ítems en su detalle");

            // Maps each retention code to the sum of the unrounded totals of the items that use
            // it; it is filled in the first pass and becomes each code's taxable base further
            // down.
            Dictionary<int, decimal> dict_impuestos = new Dictionary<int, decimal>();

            // variables base
            decimal neto = 0;
            decimal iva = 0;
            decimal exento = 0;
            // Overwritten for each processed row, so after the loop it holds the exempt flag of
            // the last processed row; the VAT condition below reads it.
            bool detalleExento = false;

            // Primera pasada: sumar montos por ítem y construir diccionario de impuestos por código (si corresponde)
            foreach (DataGridViewRow row in dataGridView_detalleNota.Rows)
            {
                // Rows with no quantity are skipped entirely, counting toward neither net nor
                // exempt nor any retention.
                if (row.IsNewRow || row.Cells[DGVCantidad.Name].Value == null) continue;

                detalleExento = row.Cells[DGVExento.Name].Value != null && Convert.ToBoolean(row.Cells[DGVExento.Name].Value);

                decimal total_por_item = 0;

                // Cell values go through LimpiarMontoFormateado before conversion; the
                // foreign-currency fields use an empty string when the cell is null.
                Obj_Nota_DetalleNota nota_det = new Obj_Nota_DetalleNota
                {
                    Cantidad = this.LimpiarMontoFormateado(row.Cells[DGVCantidad.Name].Value.ToString()),
                    PrecioUnitario = this.LimpiarMontoFormateado(row.Cells[DGVPrecioUnitario.Name].Value?.ToString()),
                    DetalleExento = row.Cells[DGVExento.Name].Value,
                    CodigoOtraMoneda = row.Cells[DGVCodOtraMoneda.Name].Value,
                    PrecioOtraMoneda = row.Cells[DGVPrecioOtraMoneda.Name].Value == null ? string.Empty : this.LimpiarMontoFormateado(row.Cells[DGVPrecioOtraMoneda.Name].Value.ToString()),
                    FactorOtraMoneda = row.Cells[DGVFactorConversion.Name].Value == null ? string.Empty : this.LimpiarMontoFormateado(row.Cells[DGVFactorConversion.Name].Value.ToString()),
                    SubtotalOtraMoneda = row.Cells[DGVMontoItemOtraMoneda.Name].Value == null ? string.Empty : this.LimpiarMontoFormateado(row.Cells[DGVMontoItemOtraMoneda.Name].Value.ToString())
                };

                // ========================================================================
                // VALIDACIÓN: Verificar que el tipo de cambio histórico cuadre con el precio
                // ========================================================================
                if (nota_det.PrecioOtraMoneda != DBNull.Value && nota_det.FactorOtraMoneda != DBNull.Value && nota_det.PrecioUnitario != DBNull.Value)
                {
                    decimal precioExtranjero = Convert.ToDecimal(nota_det.PrecioOtraMoneda);
                    decimal factor = Convert.ToDecimal(nota_det.FactorOtraMoneda);
                    decimal precioCLP = Convert.ToDecimal(nota_det.PrecioUnitario);

                    // Checks that the local unit price equals the foreign price times the factor,
                    // rounded to whole units, within 1: 10.50 × 950.1234 = 9976.30 rounds to 9976,
                    // so a price of 9978 throws and 9977 passes.
                    if (precioExtranjero > 0 && factor > 0)
                    {
                        decimal convertidoCalculado = Decimal.Round(precioExtranjero * factor, 0, MidpointRounding.AwayFromZero);
                        
                        // Se acepta 1 peso de tolerancia por redondeos en origen
                        if (Math.Abs(convertidoCalculado - precioCLP) > 1m)
                        {
                            string descItem = row.Cells[DGVDetalle.Name].Value?.ToString() ?? "sin descripción";
                            string codMonedaStr = (nota_det.CodigoOtraMoneda != null && nota_det.CodigoOtraMoneda != DBNull.Value) ? nota_det.CodigoOtraMoneda.ToString().Trim() : "EXT";
                            
                            throw new Exception($"El precio unitario en CLP (${precioCLP:N0}) no cuadra con el precio extranjero ({precioExtranjero:N2} {codMonedaStr} * Tipo de cambio {factor:N4} = ${convertidoCalculado:N0}) para el ítem '{descItem}'.");
                        }
                    }
                }
                // ========================================================================

                total_por_item = Convert.ToDecimal(nota_det.Cantidad) * Convert.ToDecimal(nota_det.PrecioUnitario);

                // The total shown in the grid is rounded, but the unrounded total is what feeds
                // net, exempt and the retention bases.
                row.Cells[DGVValorTotal.Name].Value = Decimal.Round(total_por_item, 0, MidpointRounding.AwayFromZero);

                if ((bool)nota_det.DetalleExento) exento += total_por_item;
                else neto += total_por_item;

                // Procesar impuestos/retenciones por ítem
                if (row.Cells[DGVCodRetencionItem.Name].Value != null && !string.IsNullOrEmpty(row.Cells[DGVCodRetencionItem.Name].Value.ToString()) && row.Cells[DGVCodRetencionItem.Name].Value.ToString() != "0")
                {
                    // A retention code must be a positive integer; the item's amount is then added
                    // to that code's base, and several items with the same code add up.
                    if (int.TryParse(row.Cells[DGVCodRetencionItem.Name].Value.ToString(), out int codRet) && codRet > 0)
                    {
                        bool agente = row.Cells[DGVIndicadorAgenteRet.Name].Value != null && Convert.ToBoolean(row.Cells[DGVIndicadorAgenteRet.Name].Value);
                        // Stops the whole calculation with a message naming the item when a
                        // retention code lacks the agent flag.
                        if (!agente)
                        {
                            string descItem = row.Cells[DGVDetalle.Name].Value?.ToString() ?? "sin descripción";
                            throw new Exception($"El ítem '{descItem}' tiene asignada la retención {codRet}, pero no se ha activado su 'Indicador de Agente Retenedor'. Por favor, márquelo para poder calcular la nota.");
                        }

                        if (dict_impuestos.ContainsKey(codRet)) dict_impuestos[codRet] += total_por_item;
                        else dict_impuestos.Add(codRet, total_por_item);
                    }
                }
            } // fin primera pasada

            // Redondeo del neto a pesos
            neto = Decimal.Round(neto, 0);

            // Inicializar acumuladores de descuentos y recargos
            decimal vDesc = 0;
            decimal vRec = 0;
            decimal vDescTemp = 0;
            decimal vRecTemp = 0;
            decimal vDescNoAfecto = 0;
            decimal vRecNoAfecto = 0;
            decimal vDescExento = 0;
            decimal vRecExento = 0;
            
            // Renumbers the discount and surcharge rows from 1 in grid order on every valuation.
            int lnDR = 1;
            if (dataGridView_descuentosRecargos != null)
            {
                foreach (DataGridViewRow dr in dataGridView_descuentosRecargos.Rows)
                {
                    if (dr.IsNewRow) continue;
                    dr.Cells[DGVDRNumeroLinea.Name].Value = lnDR++;
                    
                    string tipoMovimiento = dr.Cells[DGVDRTipoMovimiento.Name].Value?.ToString() ?? string.Empty;
                    string tipoValor = dr.Cells[DGVDRTipoValor.Name].Value?.ToString() ?? string.Empty;
                    // An empty value cell counts as 0.
                    decimal valorBase = Convert.ToDecimal(dr.Cells[DGVDRValor.Name].Value ?? 0);

                    // Forzamos el '0' por defecto si viene NULL o vacío
                    if (dr.Cells[DGVDRIndicadorExencion.Name].Value == null || 
                        dr.Cells[DGVDRIndicadorExencion.Name].Value == DBNull.Value || 
                        string.IsNullOrWhiteSpace(dr.Cells[DGVDRIndicadorExencion.Name].Value.ToString()))
                    {
                        // Writes 0 back into an empty exemption indicator, so the grid always
                        // holds an explicit indicator after valuation.
                        dr.Cells[DGVDRIndicadorExencion.Name].Value = 0;
                    }

                    // Recuperamos el valor ya seguro de la celda
                    string indExencion = dr.Cells[DGVDRIndicadorExencion.Name].Value?.ToString() ?? "0";

                    // The indicator picks the base for percentages: "1" uses exempt, "2" uses 0,
                    // and any other value uses the net already rounded above; so a percentage row
                    // marked "2" always gives 0.
                    decimal baseAplicable = indExencion == "1" ? exento : (indExencion == "2" ? 0 : neto); 

                    // A percentage is applied to that base and rounded to whole units: 10% of
                    // 100000 is 10000. Other rows use their value as a fixed amount.
                    decimal valorCalculado = tipoValor.Contains("Porcentaje") || tipoValor == "%" 
                        ? Decimal.Round((baseAplicable * valorBase) / 100m, 0, MidpointRounding.AwayFromZero) 
                        : valorBase;

                    // A row counts as a discount when its type starts with "D" (in any case) or
                    // contains "Descuento"; anything else is a surcharge.
                    bool esDescuento = tipoMovimiento.StartsWith("D", StringComparison.OrdinalIgnoreCase) || tipoMovimiento.Contains("Descuento");

                    // The amounts are kept in separate buckets per indicator, so each one changes
                    // only its own base.
                    if (indExencion == "1")
                    {
                        if (esDescuento) vDescExento += valorCalculado; else vRecExento += valorCalculado;
                    }
                    else if (indExencion == "2")
                    {
                        if (esDescuento) vDescNoAfecto += valorCalculado; else vRecNoAfecto += valorCalculado;
                    }
                    else
                    {
                        if (esDescuento) vDescTemp += valorCalculado; else vRecTemp += valorCalculado;
                    }
                }
            }
            
            // Re-calcular bases
            decimal netoSinDescuentos = neto;
            // Only indicator "0" rows change the net, and only "1" rows change exempt; "2" rows
            // appear only in the combined totals vDesc and vRec.
            neto = neto - vDescTemp + vRecTemp;
            exento = exento - vDescExento + vRecExento;
            vDesc = vDescTemp + vDescExento + vDescNoAfecto;
            vRec = vRecTemp + vRecExento + vRecNoAfecto;

            // Shows surcharges minus discounts across all three groups, so a net discount appears
            // as a negative number.
            textBox_valorDescuentosRecargos.Text = (vRec - vDesc).ToString("N0");

            // Cálculo de retenciones usando proporción correcta:
            decimal factorRetencion = (netoSinDescuentos > 0 && (vDescTemp > 0 || vRecTemp > 0)) ? (neto / netoSinDescuentos) : 1m;

            // VAT is skipped only when the last processed item was exempt and the adjusted net is
            // zero.
            if (!detalleExento || neto != 0)
            {
                // VAT is the net times Obj_Parametros.Iva plus the manual adjustment, rounded to
                // whole units with Decimal.Round's default to-even midpoint rule.
                iva = Decimal.Round((neto * Obj_Parametros.Iva) + numericUpDown_ajusteIVA.Value, 0);
            }

            // Si alguna referencia tiene código 1 no se recalculan los impuestos
            bool hayRefPuntual = false;
            // A reference with code "1" leaves the taxes grid as it is, with no amounts recomputed
            // and no rows added or removed; its existing amounts are still summed below.
            foreach (DataGridViewRow rowRef in dataGridView_referencias.Rows)
            {
                if (rowRef.IsNewRow) continue;
                if (rowRef.Cells[DGVCodReferencia.Name].Value?.ToString() == "1") { hayRefPuntual = true; break; }
            }
            if (!hayRefPuntual)
            {
                var codigosPresentes = new HashSet<int>();
                foreach (var kv in dict_impuestos)
                {
                    int codImp = kv.Key;
                    decimal montoBaseDet = kv.Value;
                    // Each code's base is scaled by the retention factor and rounded, before the
                    // rate is applied.
                    decimal montoAfectado = Decimal.Round(montoBaseDet * factorRetencion, 0, MidpointRounding.AwayFromZero);
                    bool encontrado = false;
                    codigosPresentes.Add(codImp);

                    foreach (DataGridViewRow row in dataGridView_impuestosRetenciones.Rows)
                    {
                        if (row.Cells[DGVIRTipoImpuesto.Name].Value != null && Convert.ToInt32(row.Cells[DGVIRTipoImpuesto.Name].Value) == codImp)
                        {
                            encontrado = true;
                            // With a rate, the amount is the base times rate/100, rounded: a 10
                            // rate on 45000 gives 4500. Without a rate, the amount is cleared and
                            // adds nothing to the retentions.
                            if (row.Cells[DGVIRTasaImpuesto.Name].Value != null && !string.IsNullOrWhiteSpace(row.Cells[DGVIRTasaImpuesto.Name].Value.ToString()))
                            {
                                decimal tasa = Convert.ToDecimal(row.Cells[DGVIRTasaImpuesto.Name].Value);
                                row.Cells[DGVIRMontoImpuesto.Name].Value = Decimal.Round(montoAfectado * (tasa / 100m), 0, MidpointRounding.AwayFromZero);
                            }
                            else row.Cells[DGVIRMontoImpuesto.Name].Value = null;
                            break;
                        }
                    }
                    // A code with no row in the taxes grid gets a new row with its description
                    // from TipoImpuestoRetencionAdicional and empty rate and amount, so it counts
                    // only after a rate is entered.
                    if (!encontrado)
                    {
                        int nuevo = dataGridView_impuestosRetenciones.Rows.Add();
                        DataGridViewRow rowNuevo = dataGridView_impuestosRetenciones.Rows[nuevo];
                        rowNuevo.Cells[DGVIRTipoImpuesto.Name].Value = codImp;
                        rowNuevo.Cells[DGVIRDescripcionIR.Name].Value = dte.Tipos.GetDescription((dte.Tipos.TipoImpuestoRetencionAdicional)codImp);
                        rowNuevo.Cells[DGVIRTasaImpuesto.Name].Value = null;
                        rowNuevo.Cells[DGVIRMontoImpuesto.Name].Value = null;
                    }
                }
                // quitar filas de impuestos que no corresponden
                for (int i = dataGridView_impuestosRetenciones.Rows.Count - 1; i >= 0; i--)
                {
                    if (dataGridView_impuestosRetenciones.Rows[i].Cells[DGVIRTipoImpuesto.Name].Value != null)
                    {
                        int cod = Convert.ToInt32(dataGridView_impuestosRetenciones.Rows[i].Cells[DGVIRTipoImpuesto.Name].Value);
                        if (!codigosPresentes.Contains(cod)) dataGridView_impuestosRetenciones.Rows.RemoveAt(i);
                    }
                }
            }

            // Sumar monto total de retenciones desde la tabla
            decimal montoTotalRetenciones = 0;
            // The total retention is the sum of the amounts now in the taxes grid; empty or blank
            // amounts count as zero.
            foreach (DataGridViewRow row in dataGridView_impuestosRetenciones.Rows)
            {
                if (row.IsNewRow) continue;
                if (row.Cells[DGVIRMontoImpuesto.Name].Value != null && !string.IsNullOrWhiteSpace(row.Cells[DGVIRMontoImpuesto.Name].Value.ToString()))
                    montoTotalRetenciones += Convert.ToDecimal(row.Cells[DGVIRMontoImpuesto.Name].Value);
            }

            // Cálculos de comisión
            decimal netoComision = string.IsNullOrEmpty(textBox_netoComision.Text) ? 0m : Convert.ToDecimal(LimpiarMontoFormateado(textBox_netoComision.Text));
            // Commission net and exempt come from their text boxes after LimpiarMontoFormateado,
            // with empty text treated as 0.
            decimal exentoComision = string.IsNullOrEmpty(textBox_exentoComision.Text) ? 0m : Convert.ToDecimal(LimpiarMontoFormateado(textBox_exentoComision.Text));
            // Commission VAT is rounded away from zero and shown only when positive; the
            // commission total is subtracted from the note total below.
            decimal ivaComision = Decimal.Round(netoComision * Obj_Parametros.Iva, 0, MidpointRounding.AwayFromZero);
            textBox_ivaComision.Text = ivaComision > decimal.Zero ? ivaComision.ToString() : string.Empty;
            decimal totalComision = netoComision + exentoComision + ivaComision;

            // Totales finales
            decimal total = 0;
            decimal ivaNoRet = 0;

            // A reference to document type 45 or 46 switches the total to subtracting retentions,
            // even when there are none.
            bool esNotaRef45o46 = false;
            foreach (DataGridViewRow row in dataGridView_referencias.Rows)
            {
                if (row.IsNewRow) continue;
                var tipoDT = row.Cells[DGVTipoDT.Name].Value;
                if (tipoDT != null && (tipoDT.ToString() == "46" || tipoDT.ToString() == "45")) { esNotaRef45o46 = true; break; }
            }

            // Si hay referencia a documento 45/46 o retenciones, éstas se restan del total y el IVA no retenido es la diferencia
            bool mostrarRetencion = esNotaRef45o46 || montoTotalRetenciones > 0;

            if (mostrarRetencion)
            {
                // Retentions are subtracted, and the VAT not retained is the remainder when it is
                // not negative: net 90000, VAT 17100 and retentions 4500 give a total of 102600
                // and 12600 not retained.
                total = neto + iva - montoTotalRetenciones + exento - totalComision;
                if (iva - montoTotalRetenciones >= 0) ivaNoRet = iva - montoTotalRetenciones;
            }
            else
            {
                // In this branch montoTotalRetenciones is not positive, so it adds nothing or
                // lowers the total.
                total = neto + iva + montoTotalRetenciones + exento - totalComision;
            }

            // Mostrar en textboxes
            textBox_ivaRetenido.Text = montoTotalRetenciones > 0 ? montoTotalRetenciones.ToString() : String.Empty;
            // Retained and non-retained VAT boxes stay blank when zero; the exempt amount is shown
            // unrounded, and only the total is rounded here, away from zero.
            textBox_ivaNoRetenido.Text = ivaNoRet > 0 ? ivaNoRet.ToString() : String.Empty;
            textBox_totalExento.Text = exento.ToString();
            textBox_neto.Text = neto.ToString();
            textBox_iva.Text = iva.ToString();
            textBox_total.Text = Decimal.Round(total, 0, MidpointRounding.AwayFromZero).ToString();
        }
    }
}
