/*
 * Moves a note's data between DataTables, WinForms grids, the dte library's electronic-document
 * objects and the print classes. The getDT methods build tables whose column names the set methods
 * later read when they copy rows into grids with fixed cell names. getEnvioDTE loads the issuer's
 * current certificate and folio authorization. It then maps the note's header, lines, references,
 * taxes and discounts into dte objects and wraps the resulting document in a signed-send envelope.
 * The Imprime methods reshape database rows into P_DocumentoElectronico's print tables.
 * ImprimiryEnviarNotaElectronica uses those tables to print, to upload the stored envelope with
 * user-driven retries and, on success, to rebuild the envelope, render a PDF and email it in the
 * background.
 */
#region

using Obj_Produccion;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Util;

using static dte.Tipos;

#endregion

namespace Produccion
{
    /// <summary>Clase que gestiona funciones de la Nota.</summary>
    public class GH_Nota
    {
        /// <summary>Método que crea la tabla con el detalle de las notas.</summary>
        /// <returns>Retorna un DataTable.</returns>
        internal DataTable getDTDetalleNota()
        {
            // Columns are created without a type, so each one holds strings. The names must match
            // exactly the keys that setDetalleNota reads from dr[...].
            DataTable dt_nota = new DataTable();
            dt_nota.Columns.AddRange(new DataColumn[]
            {
            new DataColumn("Código Nota"),
            new DataColumn("Descripción"),
            new DataColumn("Cantidad"),
            new DataColumn("Precio Unitario"),
            new DataColumn("Total Unitario"),
            new DataColumn("Exento"),
            new DataColumn("Unidad Medida"),
            new DataColumn("Indicador Agente Retenedor"),
            new DataColumn("Tipo Código"),
            new DataColumn("Valor Código"),
            new DataColumn("Código Retención Item"),
            new DataColumn("Precio Otra Moneda"),
            new DataColumn("Código Otra Moneda"),
            new DataColumn("Factor Otra Moneda"),
            new DataColumn("Monto Item Otra Moneda"),
            });
            // The table is returned empty, and callers fill it with one row per note line.
            return dt_nota;
        }

        /// <summary>Método que setea el detalle de las notas.</summary>
        /// <param name="dtOrigen">Define la fuente de los datos a completar.</param>
        /// <param name="dataGridView_detalleNota">Es el objeto a completar.</param>
        internal void setDetalleNota(DataTable dtOrigen, DataGridView dataGridView_detalleNota)
        {
            // The method returns before SuspendLayout, so an empty or null source never leaves the
            // grid with its layout suspended. Rows are appended and the grid is not cleared first.
            if (dtOrigen == null || dtOrigen.Rows.Count == 0) return;
            dataGridView_detalleNota.SuspendLayout();
            foreach (DataRow dr in dtOrigen.Rows)
            {
                // Hay que agregarla a la grilla
                int nuevaFilaIndex = dataGridView_detalleNota.Rows.Add();
                // Rows.Add() returns the index of the new row, and cells are then set by column
                // name on that row.
                DataGridViewRow nuevaFila = dataGridView_detalleNota.Rows[nuevaFilaIndex];
                bool _tempBool = false;

                nuevaFila.Cells["DGVCantidad"].Value = dr["Cantidad"].ToString();
                nuevaFila.Cells["DGVDetalle"].Value = dr["Descripción"].ToString();
                nuevaFila.Cells["DGVPrecioUnitario"].Value = dr["Precio Unitario"].ToString();
                nuevaFila.Cells["DGVValorTotal"].Value = dr["Total Unitario"].ToString();
                // A DBNull Exento value becomes false instead of being passed to
                // Convert.ToBoolean.
                nuevaFila.Cells["DGVExento"].Value = dr["Exento"] != DBNull.Value && Convert.ToBoolean(dr["Exento"]);
                // This writes back into the source row, renaming "UNIDAD" and "Kg" to the texts
                // that GetValueFromDescription matches against the UnidadMedida descriptions.
                if (dr["Unidad Medida"].ToString() == "UNIDAD") dr["Unidad Medida"] = "Unidades";
                else if (dr["Unidad Medida"].ToString() == "Kg") dr["Unidad Medida"] = "Kilogramo";
                // An empty unit gives 0. Otherwise the text is looked up by enum description and
                // stored as its integer value, for example "Kilogramo" becomes the numeric value
                // of the member whose description is that text.
                nuevaFila.Cells["DGVUnidadMedida"].Value = string.IsNullOrEmpty(dr["Unidad Medida"]?.ToString()) ? 0 : (int)dr["Unidad Medida"].ToString().GetValueFromDescription<UnidadMedida>();
                int DGVCodRetencionItem = 0;
                string strDGVCodRetencionItem = dr["Código Retención Item"]?.ToString();
                // An empty or non-numeric code leaves DGVCodRetencionItem at 0, because TryParse
                // writes 0 to its out argument when it fails.
                if (!string.IsNullOrEmpty(strDGVCodRetencionItem)) int.TryParse(strDGVCodRetencionItem, out DGVCodRetencionItem);
                // The same integer code is put into both the description cell and the code cell.
                nuevaFila.Cells["DGVDescripcionRetItem"].Value = DGVCodRetencionItem;
                nuevaFila.Cells["DGVCodRetencionItem"].Value = DGVCodRetencionItem;
                // Any text other than "True" or "False" (in any letter case) leaves _tempBool
                // false.
                bool.TryParse(dr["Indicador Agente Retenedor"].ToString(), out _tempBool);
                nuevaFila.Cells["DGVIndicadorAgenteRet"].Value = _tempBool;
                nuevaFila.Cells["DGVTipoCodigo"].Value = dr["Tipo Código"].ToString();

                // A retention code above 0 decides whether the product-code combo gets real
                // choices or only a single blank entry.
                if (DGVCodRetencionItem > 0)
                {
                    // The prefix is at most the first two digits of the code. For example, 271
                    // gives "27", and 5 gives "5".
                    string prefijo = DGVCodRetencionItem.ToString().Substring(0, Math.Min(2, DGVCodRetencionItem.ToString().Length));
                    // Picks every CodigoProductoCambioSujeto member whose numeric value, written
                    // in decimal, starts with the prefix. With prefix "27", the values 27, 271 and
                    // 2700 all match. Each match becomes a Codigo/Nombre pair, with its
                    // description as the display text.
                    List<CodigoNombre<int, string>> list = Enum.GetValues(typeof(CodigoProductoCambioSujeto))
                                          .Cast<CodigoProductoCambioSujeto>()
                                          .Where(p => ((int)p).ToString().StartsWith(prefijo))
                                          .Select(p => new CodigoNombre<int, string>((int)p, p.GetDescription()))
                                          .ToList();
                    // The cast assumes DGVValorCodigo is a combo-box column. DisplayMember and
                    // ValueMember name the properties of CodigoNombre that are shown and stored.
                    DataGridViewComboBoxCell _dgvValorCodigo = (DataGridViewComboBoxCell)nuevaFila.Cells["DGVValorCodigo"];
                    _dgvValorCodigo.DisplayMember = "Nombre";
                    _dgvValorCodigo.ValueMember = "Codigo";
                    if (list.Count > 0)
                    {
                        // The data source is set before Value, so the stored code can be matched
                        // against the list entries.
                        _dgvValorCodigo.DataSource = list;
                        int DGVValorCodigo = 0;
                        string strDGVValorCodigo = dr["Valor Código"]?.ToString();
                        // A missing or non-numeric "Valor Código" selects 0.
                        if (!string.IsNullOrEmpty(strDGVValorCodigo)) int.TryParse(strDGVValorCodigo, out DGVValorCodigo);
                        _dgvValorCodigo.Value = DGVValorCodigo;
                    }
                    else
                    {
                        // When no product code fits the prefix, the code type is cleared. The
                        // combo gets a single blank entry with code 0, so Value 0 is an item of
                        // its list.
                        nuevaFila.Cells["DGVTipoCodigo"].Value = string.Empty;
                        List<CodigoNombre<int, string>> blankList = new List<CodigoNombre<int, string>> { new CodigoNombre<int, string>(0, "") };
                        _dgvValorCodigo.DataSource = blankList;
                        _dgvValorCodigo.Value = 0;
                    }
                }
                else
                {
                    // Without a retention code the combo gets only the blank 0 entry, but its
                    // value is still taken from the row when one is present.
                    DataGridViewComboBoxCell _dgvValorCodigo = (DataGridViewComboBoxCell)nuevaFila.Cells["DGVValorCodigo"];
                    _dgvValorCodigo.DisplayMember = "Nombre";
                    _dgvValorCodigo.ValueMember = "Codigo";
                    List<CodigoNombre<int, string>> blankList = new List<CodigoNombre<int, string>> { new CodigoNombre<int, string>(0, "") };
                    _dgvValorCodigo.DataSource = blankList;
                    // Convert.ToInt32 throws on non-numeric text here. It is not guarded by
                    // TryParse as in the other branch.
                    _dgvValorCodigo.Value = string.IsNullOrEmpty(dr["Valor Código"]?.ToString()) ? 0 : Convert.ToInt32(dr["Valor Código"]);
                }
                nuevaFila.Cells["DGVPrecioOtraMoneda"].Value = dr["Precio Otra Moneda"].ToString();
                // Enum.Parse accepts either a TipoMoneda member name or its numeric text, and
                // throws on anything else. The cell receives the integer value.
                nuevaFila.Cells["DGVCodOtraMoneda"].Value = string.IsNullOrEmpty(dr["Código Otra Moneda"]?.ToString()) ? 0 : (int)Enum.Parse(typeof(TipoMoneda), dr["Código Otra Moneda"].ToString());
                nuevaFila.Cells["DGVFactorConversion"].Value = dr["Factor Otra Moneda"].ToString();
                nuevaFila.Cells["DGVMontoItemOtraMoneda"].Value = dr["Monto Item Otra Moneda"].ToString();
            }
            // ResumeLayout pairs with the SuspendLayout above, so the grid redraws once after all
            // rows are added.
            dataGridView_detalleNota.ResumeLayout();
            Utilidades.FillAllCells(dataGridView_detalleNota, false);
        }

        /// <summary>
        /// Unlike the note-line table, each column here has a fixed type. Dates, amounts and the
        /// PDF bytes stay typed instead of becoming strings.
        /// </summary>
        internal DataTable getDTDetalleReferencias()
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new[]
            {
                new DataColumn("Código Documento Referencia", typeof(decimal)),
                new DataColumn("Código Referencia SII", typeof(string)),
                new DataColumn("Código Cliente", typeof(string)),
                new DataColumn("Rut Cliente", typeof(string)),
                new DataColumn("Razón Social Cliente", typeof(string)),
                new DataColumn("Giro Cliente", typeof(string)),
                new DataColumn("Teléfono Cliente", typeof(string)),
                new DataColumn("Dirección", typeof(string)),
                new DataColumn("Comuna", typeof(string)),
                new DataColumn("Tipo Documento", typeof(string)),
                new DataColumn("Desc. Tipo Documento", typeof(string)),
                new DataColumn("Número Documento", typeof(string)),
                new DataColumn("Fecha Documento", typeof(DateTime)),
                new DataColumn("Total Exento", typeof(decimal)),
                new DataColumn("Neto", typeof(decimal)),
                new DataColumn("Iva", typeof(decimal)),
                new DataColumn("Total", typeof(decimal)),
                new DataColumn("Razón Referencia", typeof(string)),
                new DataColumn("Nombre Archivo", typeof(string)),
                new DataColumn("Archivo PDF", typeof(byte[]))
            });

            return dt;
        }

        internal void setDetalleReferencias(DataTable dtOrigen, DataGridView dataGridView_referencias)
        {
            // As with the note lines, rows are appended to whatever the grid already holds, and a
            // null or empty source changes nothing.
            if (dtOrigen == null || dtOrigen.Rows.Count == 0) return;
            dataGridView_referencias.SuspendLayout();
            foreach (DataRow dr in dtOrigen.Rows)
            {
                // Hay que agregarla a la grilla
                int nuevaFilaIndex = dataGridView_referencias.Rows.Add();
                DataGridViewRow nuevaFila = dataGridView_referencias.Rows[nuevaFilaIndex];

                nuevaFila.Cells["DGVCodDocumento"].Value = dr["Código Documento Referencia"].ToString();
                nuevaFila.Cells["DGVCodCliente"].Value = dr["Código Cliente"].ToString();
                nuevaFila.Cells["DGVRutCliente"].Value = dr["Rut Cliente"].ToString();
                nuevaFila.Cells["DGVRazonSocial"].Value = dr["Razón Social Cliente"].ToString();
                nuevaFila.Cells["DGVGiro"].Value = dr["Giro Cliente"].ToString();
                nuevaFila.Cells["DGVTelefono"].Value = dr["Teléfono Cliente"].ToString();
                nuevaFila.Cells["DGVDireccion"].Value = dr["Dirección"].ToString();
                nuevaFila.Cells["DGVComuna"].Value = dr["Comuna"].ToString();
                nuevaFila.Cells["DGVTipoDT"].Value = dr["Tipo Documento"].ToString();
                nuevaFila.Cells["DGVDescTipoDocumento"].Value = dr["Desc. Tipo Documento"].ToString();
                nuevaFila.Cells["DGVNumeroDocumento"].Value = dr["Número Documento"].ToString();
                // The date is turned into text with the current culture's format before it goes
                // into the cell.
                nuevaFila.Cells["DGVFechaDocumento"].Value = dr["Fecha Documento"].ToString();
                nuevaFila.Cells["DGVNeto"].Value = dr["Neto"].ToString();
                nuevaFila.Cells["DGVIva"].Value = dr["Iva"].ToString();
                nuevaFila.Cells["DGVTotal"].Value = dr["Total"].ToString();
                // An empty SII reference code becomes 0. Non-numeric text makes Convert.ToInt32
                // throw.
                nuevaFila.Cells["DGVCodReferencia"].Value = string.IsNullOrEmpty(dr["Código Referencia SII"]?.ToString()) ? 0 : Convert.ToInt32(dr["Código Referencia SII"].ToString());
                nuevaFila.Cells["DGVRazonRef"].Value = dr["Razón Referencia"].ToString();
                nuevaFila.Cells["DGVNombreArchivo"].Value = dr["Nombre Archivo"].ToString();
                // The PDF bytes are stored as the raw object, without ToString. A missing file
                // leaves DBNull in the cell.
                nuevaFila.Cells["DGVArchivoPDF"].Value = dr["Archivo PDF"];
            }
            dataGridView_referencias.ResumeLayout();
            Utilidades.FillAllCells(dataGridView_referencias, false);
        }

        internal void SetImpuestosRetenciones(DataTable dtOrigen, DataGridView dgvDestino)
        {
            // This grid is cleared before the null check, so a null or empty source still empties
            // it. The detail and reference setters do not clear their grids.
            dgvDestino.Rows.Clear();
            if (dtOrigen == null || dtOrigen.Rows.Count == 0) return;
            dgvDestino.SuspendLayout();
            foreach (DataRow dr in dtOrigen.Rows)
            {
                // Hay que agregarla a la grilla
                int nuevaFilaIndex = dgvDestino.Rows.Add();
                DataGridViewRow nuevaFila = dgvDestino.Rows[nuevaFilaIndex];
                // Each source row must have the four tax columns that are read here. Values are
                // copied as text.
                nuevaFila.Cells["DGVIRTipoImpuesto"].Value = dr["Tipo Impuesto"].ToString();
                nuevaFila.Cells["DGVIRDescripcionIR"].Value = dr["Descripción Impuesto"].ToString();
                nuevaFila.Cells["DGVIRTasaImpuesto"].Value = dr["Tasa Impuesto"].ToString();
                nuevaFila.Cells["DGVIRMontoImpuesto"].Value = dr["Monto Impuesto"].ToString();
            }
            dgvDestino.ResumeLayout();
            // This call passes true to FillAllCells, where the other setters pass false.
            Utilidades.FillAllCells(dgvDestino, true);
        }

        /// <summary>
        /// There is no null check and no layout suspension, so a null table throws on .Rows. Rows
        /// are appended to the existing grid rows.
        /// </summary>
        internal void SetDetalleDescuentosRecargos(DataTable descuentosRecargos, DataGridView dataGridView_descuentosRecargos)
        {
            // Llenar las filas del DataGridView con los datos del DataTable
            foreach (DataRow row in descuentosRecargos.Rows)
            {
                // Hay que agregarla a la grilla
                int nuevaFilaIndex = dataGridView_descuentosRecargos.Rows.Add();
                DataGridViewRow nuevaFila = dataGridView_descuentosRecargos.Rows[nuevaFilaIndex];
                // DBNull is turned into null, so the grid cell shows as empty instead of holding a
                // DBNull object.
                nuevaFila.Cells["DGVDRNumeroLinea"].Value = row["Número Línea"] == DBNull.Value ? null : row["Número Línea"];
                nuevaFila.Cells["DGVDRTipoMovimiento"].Value = row["Tipo Movimiento"] == DBNull.Value ? null : row["Tipo Movimiento"].ToString();
                // An empty glosa becomes an empty string instead of null.
                nuevaFila.Cells["DGVDRGlosa"].Value = row["Glosa"] == DBNull.Value ? string.Empty : row["Glosa"].ToString();
                nuevaFila.Cells["DGVDRTipoValor"].Value = row["Tipo Valor"] == DBNull.Value ? null : row["Tipo Valor"].ToString();
                nuevaFila.Cells["DGVDRValor"].Value = row["Valor"] == DBNull.Value ? null : row["Valor"];
                nuevaFila.Cells["DGVDRValorOtraMoneda"].Value = row["Valor Otra Moneda"] == DBNull.Value ? null : row["Valor Otra Moneda"];
                // Exemption indicators that are missing or non-numeric fall back to 0.
                if (row["Indicador Exención"] != DBNull.Value && int.TryParse(row["Indicador Exención"].ToString(), out int valorExencion))
                {
                    nuevaFila.Cells["DGVDRIndicadorExencion"].Value = valorExencion; // Asignar el valor convertido
                }
                else
                {
                    nuevaFila.Cells["DGVDRIndicadorExencion"].Value = 0; // Valor por defecto si no es válido
                }
            }
        }

        /// <summary>Método que retorna el DTE de envío de la nota seleccionada.</summary>
        /// <returns>Retorna el objeto dte.EnvioDTE.</returns>
        internal dte.EnvioDTE getEnvioDTE(Obj_Nota n, Obj_Cliente cl, DataTable empresa)
        {
            // This object becomes the returned envelope. It holds the certificate, the cover page,
            // the DTE list and the built XML.
            dte.EnvioDTE dteGuardado = new dte.EnvioDTE();

            // The first company row is the issuer, and every later lookup reads empresa.Rows[0].
            if (empresa.Rows.Count < 1) throw new Exception("No se encuentra la empresa emisora.");
            // Only certificates whose validity range includes the database's current time are
            // returned. This makes an expired certificate fail with the next message.
            DataTable certificados = new BD_Certificado().getCertificados(empresa.Rows[0]["Código Certificado"].ToString(), "Código Certificado", true, " and getdate() between [Válido Desde] and [Válido Hasta]");
            if (certificados.Rows.Count < 1) throw new Exception("El certificado para la empresa emisora no se encuentra o esta caduco.");
            // Finds the company's authorization for this document type whose folio range contains
            // the note number. For example, folio 150 matches a range from 101 to 200. The filter
            // is built by joining strings, so TipoDT and NumeroNota are put in as literal text.
            DataTable autorizaciones = new BD_Autorizacion().getAutorizaciones(empresa.Rows[0]["Nombre Fantasía"].ToString(), "Empresa", true, " and [Tipo DT]=" + n.TipoDT + " and " + n.NumeroNota + " between [Folio Desde] and [Folio Hasta] ");
            if (autorizaciones.Rows.Count < 1) throw new Exception("No se encuentra la autorización del SII para la empresa, folio y tipo de documento que esta usando.");
            // The stored password is decrypted and then used to open the certificate bytes from
            // the first valid row.
            dteGuardado.Certificado = new BD_Certificado().getCertificado((byte[])certificados.Rows[0]["Certificado"], new S_Cifrado().Desencriptar(certificados.Rows[0]["Contraseña Certificado"].ToString()));
            dte.Autorizacion autorizacion = new dte.Autorizacion();
            // The first matching authorization's XML is loaded. It is later passed to crearDTEXML
            // together with the certificate.
            autorizacion.setAutorizacion(autorizaciones.Rows[0]["XML"].ToString());

            dte.DTE_EncabezadoDocumento enc = new dte.DTE_EncabezadoDocumento(true);
            // The document ID joins the folio and the type. For example, folio 123 with type 7
            // gives "F123T7".
            enc.DTEid = "F" + n.NumeroNota + "T" + n.TipoDT;
            enc.TipoDTE = n.TipoDT;
            enc.Folio = n.NumeroNota;
            enc.Fecha = n.Fecha;
            enc.RutEmisor = empresa.Rows[0]["Rut"].ToString();
            enc.RazonSocialEmisor = empresa.Rows[0]["Razón Social"].ToString();
            enc.GiroEmisor = empresa.Rows[0]["Giro"].ToString();
            enc.CodigoActividadEconomica = empresa.Rows[0]["Código Actividad Económica"].ToString();
            enc.CodigoSucursalSII = empresa.Rows[0]["Código Sucursal SII"].ToString();
            enc.DireccionEmisor = empresa.Rows[0]["Dirección Facturación"].ToString();
            enc.ComunaEmisor = empresa.Rows[0]["Comuna Facturación"].ToString();
            enc.CiudadEmisor = empresa.Rows[0]["Comuna Facturación"].ToString();
            enc.RutReceptor = cl.Rut + "-" + cl.Dv;
            enc.RazonSocialReceptor = cl.RazonSocial;
            enc.GiroReceptor = cl.Giro;
            enc.DireccionReceptor = cl.DireccionFacturacion;
            enc.ComunaReceptor = cl.ComunaFacturacion;
            enc.CiudadReceptor = cl.CiudadFacturacion;
            // MontoExento is set only when the exempt total's text is not "0". A zero total leaves
            // the field untouched.
            if (n.TotalExento.ToString() != "0") enc.MontoExento = n.TotalExento;
            enc.MontoNeto = n.Neto;
            enc.IVA = n.Iva;
            // The rate is turned into a whole percentage by casting to int. For example, 0.19
            // gives 19, and 0.195 gives 19 because the fraction is cut off.
            enc.TasaIVA = (int)(Obj_Parametros.Iva * 100);
            enc.MontoTotal = n.Total;
            enc.IVANoRetenido = n.IvaNoRetenido;
            enc.TimeStamp = n.FechaImpresion;
            enc.ValorNetoComisionesOtrosCargos = n.ValorNetoComision;
            enc.ValorExentoComisionesOtrosCargos = n.ValorExentoComision;
            enc.IVAComisionesOtrosCargos = n.IvaComision;
            List<dte.DTE_DetalleDocumento> det = new List<dte.DTE_DetalleDocumento>();
            List<dte.DTE_DescuentosRecargos> dto = new List<dte.DTE_DescuentosRecargos>();
            List<dte.DTE_ReferenciaDocumento> refe = new List<dte.DTE_ReferenciaDocumento>();
            List<dte.DTE_TablaImpuestosAdicionalesRetenciones> imp = new List<dte.DTE_TablaImpuestosAdicionalesRetenciones>();
            // i numbers the detail lines and j numbers the references. Both start at 1, and each
            // is increased once per item it numbers.
            int i = 1;
            int j = 1;
            foreach (Obj_Nota_DetalleNota dtll in n.DetalleNotas)
            {
                decimal PrecioUnitario = Convert.ToDecimal(dtll.PrecioUnitario);
                decimal Cantidad = Convert.ToDecimal(dtll.Cantidad);
                // DetalleExento must convert to a boolean. True marks the line exempt, and false
                // marks it subject to IVA.
                IndicadorExencion Exento = Convert.ToBoolean(dtll.DetalleExento) ? IndicadorExencion.Exento : IndicadorExencion.AfectoIVA;
                // Only lines with a positive price carry quantity, unit, codes and
                // foreign-currency data. Zero or negative prices become text-only lines with
                // amount 0. Those lines still use a line number, so the numbering has no gaps.
                if (PrecioUnitario > 0)
                {
                    var detalleDocumento = new dte.DTE_DetalleDocumento(true)
                    {
                        NombreItem = dtll.Descripcion,
                        NumeroLineaDetalle = (i++).ToString(),
                        PrecioUnitarioItem = PrecioUnitario,
                        MontoItem = Math.Round(Cantidad * PrecioUnitario, 0, MidpointRounding.AwayFromZero),
                        CantidadItem = Cantidad,
                        UnidadMedida = dtll.UnidadMedida,
                        IndicadorExencion = Exento,
                        CodigoImpuestoAdicional = dtll.CodigoRetencionItem,
                        StandardTipoCodigo = dtll.TipoCodigo,
                        StandardCodigo = dtll.ValorCodigo,
                        PrecioUnitarioOtraMoneda = dtll.PrecioOtraMoneda,
                        CodigoMoneda = dtll.CodigoOtraMoneda,
                        FactorConversion = dtll.FactorOtraMoneda,
                        MontoItemOtraMoneda = dtll.SubtotalOtraMoneda
                    };

                    // The direct cast needs IndicadorAgenteRetenedor to hold a boolean.
                    if ((bool)dtll.IndicadorAgenteRetenedor)
                    {
                        detalleDocumento.IndicadorAgenteRetenedor = dte.Tipos.IndicadorAgenteRetendor.Si;
                        // For retention lines, a null unit falls back to "UNID".
                        detalleDocumento.UnidadMedida = dtll.UnidadMedida?.ToString() ?? "UNID";

                        // Validar y agregar el código de impuesto adicional
                        if (dtll.CodigoRetencionItem != null &&
                            (dtll.CodigoRetencionItem.ToString() == string.Empty ? 0 : Convert.ToInt32(dtll.CodigoRetencionItem)) > 0)
                        {
                            detalleDocumento.CodigoImpuestoAdicional = dtll.CodigoRetencionItem.ToString();
                        }
                    }
                    det.Add(detalleDocumento);
                }
                else
                {
                    det.Add(new dte.DTE_DetalleDocumento(true)
                    {
                        NombreItem = dtll.Descripcion,
                        NumeroLineaDetalle = (i++).ToString(),
                        MontoItem = 0,
                    });
                }
            }
            foreach (Obj_Nota_DocumentosReferencia drf in n.DocumentosReferencia)
            {
                refe.Add(new dte.DTE_ReferenciaDocumento(true)
                {
                    NumeroLineaReferencia = j++,
                    RazonReferencia = drf.RazonReferencia,
                    TipoDocumentoReferencia = drf.TipoDTReferencia,
                    FolioReferencia = drf.FolioReferencia,
                    FechaReferencia = drf.FechaReferencia,
                    CodigoReferencia = drf != null && drf.CodigoReferenciaSII != null && drf.CodigoReferenciaSII != DBNull.Value ? drf.CodigoReferenciaSII : "null"
                });
            }
            foreach (Obj_Nota_ImpuestosRetenciones ir in n.ImpuestosRetenciones)
            {
                imp.Add(new dte.DTE_TablaImpuestosAdicionalesRetenciones()
                {
                    TipoImpuestoRetencionAdicional = ir.TipoImpuesto,
                    TasaImpuestoRetencionAdicional = ir.TasaImpuesto,
                    ValorImpuestoRetencionAdicional = ir.MontoImpuesto,
                });
            }
            // Taxes and retentions go on the header, while discounts and surcharges are passed as
            // their own list to crearDTEXML.
            enc.TablaImpuestosAdicORetenciones = imp;
            foreach (Obj_Nota_DescuentosRecargos dr in n.DescuentosRecargos)
            {
                dto.Add(new dte.DTE_DescuentosRecargos()
                {
                    NumeroLinea = dr.NumeroLinea,
                    TipoMovimiento = dr.TipoMovimiento,
                    Glosa = dr.Glosa,
                    TipoValor = dr.TipoValor,
                    Valor = dr.Valor,
                    ValorOtraMoneda = dr.ValorOtraMoneda,
                    IndicadorExencion = dr.IndicadorExencion,
                });
            }
            dte.DTE dteReal = new dte.DTE();
            // The DTE XML is built from the header, the three lists, the authorization and the
            // certificate taken from the envelope.
            dteReal.crearDTEXML(enc, det, dto, refe, autorizacion, dteGuardado.Certificado);

            dte.EnvioDTE_Caratula caratula = new dte.EnvioDTE_Caratula();
            caratula.RutEmisor = enc.RutEmisor.ToString();
            // The cover page uses a fixed receiver RUT, whatever the note's client is. The sender
            // RUT comes from the certificate row.
            caratula.RutReceptor = "60803000-K";
            caratula.RutEnvia = certificados.Rows[0]["Rut Certificado"].ToString();
            caratula.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
            // DateTime.Parse uses the current culture, so the stored resolution date must be in a
            // format that culture reads.
            caratula.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());

            List<dte.DTE> DTEs = new List<dte.DTE>();
            DTEs.Add(dteReal);

            // Without a send code the envelope ID is "SetDoc". Otherwise it is "Codigo" followed
            // by the code, for example "Codigo42".
            if (n.CodEnvioDTE.ToString() == string.Empty) dteGuardado.IDEnvioDTE = "SetDoc";
            else dteGuardado.IDEnvioDTE = "Codigo" + n.CodEnvioDTE.ToString();
            dteGuardado.Caratula = caratula;
            dteGuardado.DTEincluidos = DTEs;
            // The envelope builds its XML from itself, so cover page, DTE list and certificate
            // must all be set before this call.
            dteGuardado.crearEnvioDTEXML(dteGuardado);
            return dteGuardado;
        }

        internal DataTable getDatosImprime(Obj_Nota n, P_DocumentoElectronico pde)
        {
            // Each database row becomes one print row. Header fields such as issuer, receiver and
            // totals are repeated on every row, next to that row's line fields.
            DataTable dtNota = new BD_Nota().getNotaImprime(n);
            DataTable dt = pde.getDTDocumento();
            foreach (DataRow fila in dtNota.Rows)
            {
                DataRow dr = dt.NewRow();
                dr["Tipo Documento"] = fila["Tipo Documento"];
                dr["Unidad SII"] = fila["Nombre Sucursal SII"];
                dr["Número Documento"] = fila["Número Nota"];
                dr["Fecha Documento"] = fila["Fecha Nota"];
                dr["Razón Social Emisor"] = fila["Razón Social Empresa"];
                dr["Giro Emisor"] = fila["Giro Empresa"];
                dr["Dirección Emisor"] = fila["Dirección Empresa"];
                dr["Rut Emisor"] = fila["Rut Empresa"];
                dr["Total Neto"] = fila["Neto"];
                dr["Total Iva"] = fila["Iva"];
                dr["Total Otros Impuestos"] = fila["Otros Impuestos"];
                dr["Total Otros Impuestos Recuperables"] = fila["Otros Impuestos Recuperables"];
                dr["Total"] = fila["Total"];
                dr["Total Exento"] = fila["Total Exento"];
                dr["¿Exento?"] = fila["Exenta"];
                dr["Observación"] = fila["Observación"];
                // Fields that notes do not use are set to empty strings so that every print column
                // has a value.
                dr["Fecha Vencimiento"] = string.Empty;
                dr["Orden Compra"] = string.Empty;
                dr["DTE"] = fila["DTE"];
                dr["TED"] = fila["TED"];
                dr["Vigente"] = fila["Vigente"];
                dr["Nombre Receptor"] = fila["Razón Social Cliente"];
                dr["Razón Social Receptor"] = fila["Razón Social Cliente"];
                dr["Giro Receptor"] = fila["Giro Cliente"];
                dr["Rut Receptor"] = fila["Rut Cliente"];
                dr["Dirección Receptor"] = fila["Dirección Cliente"];
                dr["Comuna Receptor"] = fila["Comuna Cliente"];
                dr["Teléfono Receptor"] = fila["Teléfono Cliente"];
                dr["Email Receptor"] = fila["Email Cliente"];
                dr["Chofer"] = string.Empty;
                dr["Rut Chofer"] = string.Empty;
                dr["Patente"] = string.Empty;
                dr["Patente Acoplado"] = string.Empty;
                dr["Rut Transportista"] = string.Empty;
                dr["Fecha Salida"] = string.Empty;
                dr["Fecha Llegada"] = string.Empty;
                dr["Código Documento Referencia"] = string.Empty;
                dr["Número Documento Referencia"] = string.Empty;
                dr["Fecha Documento Referencia"] = string.Empty;
                dr["Código Formato"] = string.Empty;
                dr["Cantidad"] = fila["Cantidad"];
                dr["Descripción"] = fila["Descripción"];
                // The stored unit price goes into the "Precio Neto" print column.
                dr["Precio Neto"] = fila["Precio Unitario"];
                dr["Total Unitario"] = fila["Total Unitario"];
                dt.Rows.Add(dr);
            }
            return dt;
        }

        internal DataTable getReferenciasImprime(Obj_Nota n, P_DocumentoElectronico pde)
        {
            DataTable dtReferencias = new BD_Nota().getNotaReferencias(n);
            DataTable dt = pde.getDTReferenciasAdicionales();
            foreach (DataRow fila in dtReferencias.Rows)
            {
                DataRow dr = dt.NewRow();
                dr["Número Documento"] = fila["Número Documento"];
                dr["Tipo Documento"] = fila["Tipo Documento"];
                dr["Fecha Documento"] = fila["Fecha Documento"];
                string _tempString = string.Empty;
                // A numeric SII code becomes the name of its CodigoReferencia member, with spaces
                // added at the capital letters. A number with no member prints as the number
                // itself. Non-numeric or empty codes leave the reason blank.
                if (int.TryParse(fila["Código Referencia SII"].ToString(), out int codRef)) _tempString = ((CodigoReferencia)codRef).ToString().AgregarEspaciosEnLetraCapital(false);
                dr["Razón Referencia"] = _tempString;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        internal DataTable getImpuestosRetencionesImprime(Obj_Nota n, P_DocumentoElectronico pde)
        {
            DataTable dtImpRet = new BD_Nota().getNotaImpuestosRetenciones(n);
            DataTable dt = pde.getDTImpuestosRetenciones();
            foreach (DataRow fila in dtImpRet.Rows)
            {
                DataRow dr = dt.NewRow();
                // The stored tax type is copied into the print table's "Código Impuesto" column.
                dr["Código Impuesto"] = fila["Tipo Impuesto"];
                dr["Descripción Impuesto"] = fila["Descripción Impuesto"];
                dr["Tasa (%)"] = fila["Tasa Impuesto"];
                dr["Base Imponible"] = fila["Base Imponible"];
                dr["Monto Impuesto"] = fila["Monto Impuesto"];
                dt.Rows.Add(dr);
            }
            return dt;
        }

        internal DataTable getDescuentosRecargosImprime(Obj_Nota n, P_DocumentoElectronico pde)
        {
            DataTable dtDesRec = new BD_Nota().getNotaDescuentos(n);
            DataTable dt = pde.getDTDescuentosRecargos();
            foreach (DataRow fila in dtDesRec.Rows)
            {
                DataRow dr = dt.NewRow();
                dr["Tipo Movimiento"] = fila["Tipo Movimiento"];
                dr["Glosa"] = fila["Glosa"];
                dr["Tipo Valor"] = fila["Tipo Valor"];
                dr["Valor"] = fila["Valor"];
                dr["Valor Otra Moneda"] = fila["Valor Otra Moneda"];
                // Values are copied without change, so DBNull from the database stays DBNull in
                // the print table.
                dr["Indicador Exención"] = fila["Indicador Exención"];
                dt.Rows.Add(dr);
            }
            return dt;
        }

        internal void ImprimiryEnviarNotaElectronica(Obj_Nota n, DataTable empresa, Obj_EnvioDTE edte, dte.EnvioDTE envioDTE, G_Principal prin, string opcion)
        {
            // The four print tables are built before any branch. The PDF step later reuses them,
            // so printing and the PDF show the same data.
            P_DocumentoElectronico doc = new P_DocumentoElectronico();
            DataTable dt = getDatosImprime(n, doc);
            DataTable dtReferencias = getReferenciasImprime(n, doc);
            DataTable dtImpRetenciones = getImpuestosRetencionesImprime(n, doc);
            DataTable dtDesRetenciones = getDescuentosRecargosImprime(n, doc);
            // Printing happens for the two options that end in "e Imprimir". The text must match
            // exactly, and any other option skips this step.
            if (opcion == "Guardar, Enviar e Imprimir" | opcion == "Guardar, NO Enviar e Imprimir")
            {
                doc.Imprimir(dt, empresa, dtReferencias, dtImpRetenciones, dtDesRetenciones, false, prin);
            }
            // Sending happens for the two options that start with "Guardar, Enviar". The option
            // that says "NO Enviar" only prints.
            if (opcion == "Guardar, Enviar e Imprimir" | opcion == "Guardar, Enviar y NO Imprimir")
            {
                // Desde aquí empieza el envío al SII
                System.Windows.Forms.DialogResult dR = System.Windows.Forms.DialogResult.Yes;
                XmlDocument doc1 = new XmlDocument();
                // PreserveWhitespace keeps the loaded XML text as stored. Reformatting whitespace
                // would change the signed content.
                doc1.PreserveWhitespace = true;
                // The envelope saved under the note's send code is loaded from the database.
                // Rows[0] throws if that code has no stored envelope.
                edte.EnvioDTEXML = new BD_EnvioDTE().getEnvioDTE(n.CodEnvioDTE.ToString(), "Código EnvioDTE", true, "", "", null).Rows[0]["EnvioDTE"].ToString();

                doc1.LoadXml(edte.EnvioDTEXML.ToString());
                // The upload repeats as long as dR is Yes. Success sets it to No. Any exception
                // asks the user, and answering anything other than Yes ends the loop without a
                // successful send.
                while (dR == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        // The token is requested with the envelope's certificate, and the upload
                        // address comes from the company's "Sitio Web" column. Element 0 of the
                        // result is the receipt XML, and element 1 is the message shown to the
                        // user.
                        List<string> RecepcionPlusMensaje = dte.Helper.EnviarDocumento(doc1, new BD_EnvioDTE().getToken(envioDTE.Certificado), empresa.Rows[0]["Sitio Web"].ToString(), default(TipoDocumentoEnvioSII));
                        edte.RespuestaXML = RecepcionPlusMensaje[0];
                        // The receipt is saved under the "Recepcion" step. The Status, TrackID,
                        // FechaEnvio and Errores values shown next are read from edte after this
                        // call.
                        new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
                        dR = System.Windows.Forms.DialogResult.No;
                        string errores = string.Empty;
                        foreach (string error in edte.Errores) errores += "\nError: " + error;
                        Mensaje m = new Mensaje(TipoMensaje.Aprobacion, RecepcionPlusMensaje[1], new Exception("Mensaje: " + RecepcionPlusMensaje[1] + "\nStatus: " + edte.Status + "\nTrack ID: " + edte.TrackID + "\nFecha: " + edte.FechaEnvio + errores), prin);
                    }
                    catch
                    {
                        dR = new S_Excepcion().Pregunta("Ocurrió un error al intentar subir el DTE al SII,\n¿Desea intentarlo nuevamente?", "¿Intentarlo de nuevo?");
                    }
                }
                // The follow-up steps only run when edte.Status reads "0". Any other status, or a
                // send the user gave up on, ends the method here.
                if (edte.Status.ToString() == "0")
                {
                    prin.ComprobarResultadosEnvioDTE();
                    // The signed XML of the envelope passed in is read back into a new EnvioDTE,
                    // so its DTEs can be put under a new cover page.
                    dte.EnvioDTE re = new dte.EnvioDTE().leerEnvioDTEXML(envioDTE.EnvioDTEFirmado.OuterXml, false);
                    dte.EnvioDTE_Caratula car = new dte.EnvioDTE_Caratula();
                    car.RutEmisor = dt.Rows[0]["Rut Emisor"].ToString();
                    // Unlike getEnvioDTE, this cover page uses the note's receiver RUT from the
                    // first print row. The envelope is then rebuilt and its XML stored in edte.
                    car.RutReceptor = dt.Rows[0]["Rut Receptor"].ToString();
                    car.RutEnvia = envioDTE.Caratula.RutEnvia;
                    car.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
                    car.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());
                    if (n.CodEnvioDTE.ToString() == string.Empty) re.IDEnvioDTE = "SetDoc";
                    else re.IDEnvioDTE = "Codigo" + n.CodEnvioDTE.ToString();
                    re.Caratula = car;
                    re.Certificado = envioDTE.Certificado;
                    re.crearEnvioDTEXML(re);
                    edte.EnvioDTEXML = re.EnvioDTEFirmado.OuterXml;

                    // The PDF goes to the temp folder under a name built from folio, type and the
                    // current time down to the second. For example, folio 123 of type 7 gives
                    // "DTE_F123T7P" followed by the 14-digit timestamp.
                    Obj_Archivo pdf = new Obj_Archivo(System.IO.Path.GetTempPath(), "DTE_F" + dt.Rows[0]["Número Documento"].ToString() + "T" + dt.Rows[0]["Tipo Documento"].ToString() + "P" + DateTime.Now.ToString("yyyyMMddHHmmss"), "pdf");
                    pdf.NumeroDocumento = dt.Rows[0]["Número Documento"].ToString();
                    pdf.TipoDocumento = dt.Rows[0]["Tipo Documento"].ToString();
                    // The numeric document type is turned into its TipoDT member name, with spaces
                    // added at the capital letters, for the file's description.
                    pdf.DescripcionTipoDocumento = ((TipoDT)int.Parse(dt.Rows[0]["Tipo Documento"].ToString())).ToString().AgregarEspaciosEnLetraCapital(false);
                    pdf.FechaDocumento = dt.Rows[0]["Fecha Documento"].ToString();
                    pdf.MontoTotal = dt.Rows[0]["Total"].ToString();
                    new P_DocumentoElectronicoPDF().Imprimir(dt, empresa, dtReferencias, dtImpRetenciones, dtDesRetenciones, false, pdf.RutaCompleta);
                    // The rendered file is read back into bytes, so the email attachment is
                    // carried in edte and not as a path.
                    pdf.DatosArchivo = Utilidades.GetBytesDesdeArchivo(pdf.RutaCompleta);
                    edte.ArchivosPDF = new List<Obj_Archivo> { pdf };
                    // The email runs on a background task and the method returns without waiting
                    // for it. A failure is reported through a Mensaje from that task and does not
                    // reach the caller. The email is skipped when EmailCliente is empty.
                    if (!string.IsNullOrEmpty(edte.EmailCliente.ToString())) System.Threading.Tasks.Task.Run(async () =>
                    {
                        try
                        {
                            await new BD_EnvioDTE().notificarCliente(edte, false);
                        }
                        catch (Exception e)
                        {
                            Mensaje m = new Mensaje(TipoMensaje.Error, "Error al enviar el correo al cliente", e, prin);
                        }
                    });
                }
            }
        }
    }
}
