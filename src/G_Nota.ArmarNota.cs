/*
 * Builds an Obj_Nota from what the G_Nota form currently shows. It reads the header fields, the
 * amounts with their display formatting stripped, and the document type looked up in
 * documentosAutorizados. It also fills four child lists from the detail, tax/retention, reference
 * and global discount/surcharge grids. The proforma flag passed to guardarNota decides whether a
 * folio and print date are set, and a non-proforma electronic note asks BD_Nota for its number
 * while the object is being built. When contexto is not its default value, the keys of the note
 * held in n are carried over.
 */
using Obj_Produccion;
using static Obj_Produccion.Listados;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    public partial class G_Nota : Form
    {

        #region AUXILIARES

        /// <summary>
        /// Returns the assembled note without saving it. It throws S_Excepcion when no document
        /// type is selected, and that check runs before any note number is requested.
        /// </summary>
        private Obj_Nota guardarNota(bool proforma)
        {
            Obj_Nota o = new Obj_Nota();

            // Only a non-default contexto copies CodNota and CodEnvioDTE from n; otherwise they
            // keep whatever Obj_Nota initializes them to.
            if (contexto != default(Opciones))
            {
                o.CodNota = n.CodNota;
                o.CodEnvioDTE = n.CodEnvioDTE;
            }

            bool electronica = checkElectronica();
            o.Electronica = electronica;

            // ToShortDateString formats with the current culture, so the date is stored as a
            // culture-dependent string.
            o.Fecha = dateTimePicker_fecha.Value.ToShortDateString();
            o.Direccion = comboBox_direccion.Text;
            o.Comuna = label_comuna.Text;
            o.Observacion = richTextBox_observacion.Text;

            o.Vigente = true;
            // Amounts are kept as plain digit strings produced by LimpiarMontoFormateado, and an
            // empty box yields "0".
            o.Neto = LimpiarMontoFormateado(textBox_neto.Text);
            o.TotalExento = LimpiarMontoFormateado(textBox_totalExento.Text);
            o.Iva = LimpiarMontoFormateado(textBox_iva.Text);
            // The IVA adjustment is the only amount taken directly as a decimal from its control
            // rather than parsed from text.
            o.AjusteIva = numericUpDown_ajusteIVA.Value;
            o.IvaNoRetenido = LimpiarMontoFormateado(textBox_ivaNoRetenido.Text);
            o.Total = LimpiarMontoFormateado(textBox_total.Text);

            o.ValorNetoComision      = LimpiarMontoFormateado(textBox_netoComision.Text);
            o.ValorExentoComision    = LimpiarMontoFormateado(textBox_exentoComision.Text);
            o.IvaComision            = LimpiarMontoFormateado(textBox_ivaComision.Text);

            string tipoDoc = String.Empty;
            if (comboBox_tipoDocumento.Text == String.Empty) throw new S_Excepcion("E", "Debe seleccionar el tipo de documento");

            // The type is resolved by comparing the combo text with each description after
            // AgregarEspaciosEnLetraCapital, and the first match wins. If nothing matches, tipoDoc
            // stays empty.
            foreach (DataRow row in documentosAutorizados.Rows)
                if (Utilidades.AgregarEspaciosEnLetraCapital(row["Desc. Tipo Documento"].ToString(), false) == comboBox_tipoDocumento.Text)
                {
                    tipoDoc = row["Tipo Documento"].ToString();
                    break;
                }
            o.TipoDT = tipoDoc;

            // Types "61" and "112" mark a credit ("C"). Every other code, including an unmatched
            // empty one, becomes a debit ("D").
            if (tipoDoc == "61" || tipoDoc == "112") o.DebitoCredito = "C"; else o.DebitoCredito = "D";

            if (proforma)
            {
                // NumeroNota is set to the literal text "null", not to a null reference.
                o.NumeroNota = "null";
                o.FechaImpresion = null;
                o.DTE = null;
                o.TED = null;
            }
            else
            {
                // The print timestamp is the moment the object is built.
                o.FechaImpresion = DateTime.Now;
                if (electronica)
                {
                    // Only the first element of the returned data is used as the note number.
                    var datosNota = new BD_Nota().getNumeroNotaElectronica(o);
                    o.NumeroNota = datosNota[0];
                }
                else
                    o.NumeroNota = textBox_numeroNota.Text;
            }

            #region DETALLE 

            List<Obj_Nota_DetalleNota> detalles = new List<Obj_Nota_DetalleNota>();
            foreach (DataGridViewRow row in dataGridView_detalleNota.Rows)
            {
                // The placeholder new row and rows without a quantity are skipped; the other cells
                // are not checked here.
                if (row.IsNewRow || row.Cells[DGVCantidad.Name].Value == null) continue;

                // Quantity, description, unit price and exempt flag are passed as raw cell values
                // and may be null. Optional columns map null to DBNull.Value, and some of them
                // read FormattedValue, meaning the displayed text, instead of the stored value.
                Obj_Nota_DetalleNota d = new Obj_Nota_DetalleNota
                {
                    
                    Cantidad = row.Cells[DGVCantidad.Name].Value,
                    Descripcion = row.Cells[DGVDetalle.Name].Value,
                    PrecioUnitario = row.Cells[DGVPrecioUnitario.Name].Value,
                    DetalleExento = row.Cells[DGVExento.Name].Value,

                    UnidadMedida = row.Cells[DGVUnidadMedida.Name].FormattedValue ?? DBNull.Value,
                    IndicadorAgenteRetenedor = row.Cells[DGVIndicadorAgenteRet.Name].Value ?? DBNull.Value,
                    TipoCodigo = row.Cells[DGVTipoCodigo.Name].FormattedValue ?? DBNull.Value,
                    ValorCodigo = row.Cells[DGVValorCodigo.Name].FormattedValue ?? DBNull.Value,
                    CodigoRetencionItem = row.Cells[DGVCodRetencionItem.Name].Value ?? DBNull.Value,

                    PrecioOtraMoneda = row.Cells[DGVPrecioOtraMoneda.Name].Value ?? DBNull.Value,
                    CodigoOtraMoneda = row.Cells[DGVCodOtraMoneda.Name].FormattedValue ?? DBNull.Value,
                    FactorOtraMoneda = row.Cells[DGVFactorConversion.Name].Value ?? DBNull.Value,
                    SubtotalOtraMoneda = row.Cells[DGVMontoItemOtraMoneda.Name].Value ?? DBNull.Value
                };

                detalles.Add(d);
            }
            o.DetalleNotas = detalles;
            #endregion

            #region IMPUESTO/RETENCIONES 
            List<Obj_Nota_ImpuestosRetenciones> impuestosRetenciones = new List<Obj_Nota_ImpuestosRetenciones>();
            foreach (DataGridViewRow row in dataGridView_impuestosRetenciones.Rows)
            {
                if (row.IsNewRow) continue;

                // A tax row is kept only when both type and amount are present and the amount is
                // not blank. A missing rate becomes DBNull.Value.
                if (row.Cells[DGVIRTipoImpuesto.Name].Value != null
                    && row.Cells[DGVIRMontoImpuesto.Name].Value != null
                    && !string.IsNullOrWhiteSpace(row.Cells[DGVIRMontoImpuesto.Name].Value.ToString()))
                {
                    // Convert.ToInt32 throws if the type cell holds non-numeric text, and that
                    // aborts the whole build.
                    Obj_Nota_ImpuestosRetenciones ir = new Obj_Nota_ImpuestosRetenciones
                    {
                        
                        TipoImpuesto = Convert.ToInt32(row.Cells[DGVIRTipoImpuesto.Name].Value),
                        DescripcionImpuesto = row.Cells[DGVIRDescripcionIR.Name].Value?.ToString() ?? "",
                        TasaImpuesto = row.Cells[DGVIRTasaImpuesto.Name].Value ?? DBNull.Value,
                        MontoImpuesto = row.Cells[DGVIRMontoImpuesto.Name].Value ?? DBNull.Value
                    };

                    impuestosRetenciones.Add(ir);
                }
            }
            o.ImpuestosRetenciones = impuestosRetenciones;
            #endregion

            #region REFERENCIAS
            List<Obj_Nota_DocumentosReferencia> documentosReferencia = new List<Obj_Nota_DocumentosReferencia>();
            foreach (DataGridViewRow row in dataGridView_referencias.Rows)
            {
                if (row.IsNewRow) continue;

                object codDocReferencia = row.Cells[DGVCodDocumento.Name].Value;

                // A null type becomes "" so the comparisons below stay safe.
                string tipoDocReferencia = row.Cells[DGVTipoDT.Name].Value?.ToString() ?? "";
                
                object codFactura = DBNull.Value;
                object codNotaReferencia = DBNull.Value;

                // The referenced code goes into one of two slots by type. For example, "56" sets
                // CodNotaReferencia and "33" sets CodFactura. Any other type, or an empty code,
                // leaves both as DBNull.Value, but the row is still added.
                if (codDocReferencia != null && !string.IsNullOrEmpty(codDocReferencia.ToString()))
                {
                    if (tipoDocReferencia == "61" || tipoDocReferencia == "56" || tipoDocReferencia == "111" || tipoDocReferencia == "112")
                    {
                        codNotaReferencia = codDocReferencia;
                    }
                    else if (
                        tipoDocReferencia == "33" || tipoDocReferencia == "34" || 
                        tipoDocReferencia == "43" || tipoDocReferencia == "46" || 
                        tipoDocReferencia == "110")
                    {
                        codFactura = codDocReferencia;
                    }
                }

                // CodigoReferenciaSII is taken without a DBNull fallback, unlike the neighbouring
                // fields.
                Obj_Nota_DocumentosReferencia dr = new Obj_Nota_DocumentosReferencia
                {
                    
                    CodFactura = codFactura,
                    CodNotaReferencia = codNotaReferencia,
                    TipoDTReferencia = row.Cells[DGVTipoDT.Name].Value ?? DBNull.Value,
                    FolioReferencia = row.Cells[DGVNumeroDocumento.Name].Value ?? DBNull.Value,
                    FechaReferencia = row.Cells[DGVFechaDocumento.Name].Value ?? DBNull.Value,
                    CodigoReferenciaSII = row.Cells[DGVCodReferencia.Name].Value,
                    RazonReferencia = row.Cells[DGVRazonRef.Name].Value ?? DBNull.Value,
                    NombreArchivoReferencia = row.Cells[DGVNombreArchivo.Name].Value ?? DBNull.Value,
                    ArchivoPDF = row.Cells[DGVArchivoPDF.Name].Value ?? DBNull.Value
                };

                documentosReferencia.Add(dr);

            }
            o.DocumentosReferencia = documentosReferencia;
            #endregion           

            #region DESCUENTOS Y RECARGOS GLOBALES

            List<Obj_Nota_DescuentosRecargos> drg = new List<Obj_Nota_DescuentosRecargos>();
            foreach (DataGridViewRow row in dataGridView_descuentosRecargos.Rows)
            {
                // Apart from the new row, no rows are filtered, and every value is passed raw, so
                // it may be null.
                if (row.IsNewRow) continue;

                drg.Add(new Obj_Nota_DescuentosRecargos
                {
                    NumeroLinea = row.Cells[DGVDRNumeroLinea.Name].Value,
                    TipoMovimiento = row.Cells[DGVDRTipoMovimiento.Name].Value,
                    Glosa = row.Cells[DGVDRGlosa.Name].Value,
                    TipoValor = row.Cells[DGVDRTipoValor.Name].Value,
                    Valor = row.Cells[DGVDRValor.Name].Value,
                    ValorOtraMoneda = row.Cells[DGVDRValorOtraMoneda.Name].Value,
                    IndicadorExencion = row.Cells[DGVDRIndicadorExencion.Name].Value
                });
            }

            o.DescuentosRecargos = drg;

            #endregion

            return o;
        }

        /// <summary>
        /// Strips thousands separators, currency signs and spaces, so "$ 1.234.567" becomes
        /// "1234567". Commas are left in place, so "1.234,5" becomes "1234,5". A null or whitespace
        /// input returns "0".
        /// </summary>
        private string LimpiarMontoFormateado(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return "0";
            return text.Replace(".", "").Replace("$", "").Replace(" ", "").Trim();
        }

        #endregion

        #region GENERADOR
        /// <summary>
        /// Releases the designer's components container only when disposing is true, then always
        /// hands off to the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
