/*
 * Moves invoice data between the database, the invoice editing grids, the electronic tax document
 * (DTE) objects and the print tables. Detail rows share one column layout: getDTDetalleFactura
 * defines it, agregaDevolucion builds rows in it, and setDetalleFactura copies them into the grid
 * by name. getEnvioDTE checks the issuing company, a valid certificate and a folio authorization,
 * then maps an Obj_Factura into header, detail, reference, tax and discount lists and builds the
 * signed envelope. ImprimiryEnviarFacturaElectronica takes that envelope and the tables from
 * getDatosImprime and the three other *Imprime methods. It prints, uploads with user-driven
 * retries and, on status "0", renders a PDF and emails the client in the background.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Obj_Produccion;
using Util;
using dte;

namespace Produccion {
    /// <summary>
    /// Has no fields, so no state carries over between calls; each method creates the BD_
    /// data-access objects it uses.
    /// </summary>
    public class GH_Factura {
        /// <summary>
        /// Crea y devuelve la estructura de la tabla detalle de la factura.
        /// </summary>
        internal DataTable getDTDetalleFactura() {
            // These column names are the keys that setDetalleFactura reads and agregaDevolucion
            // writes, so renaming one means changing all three methods.
            // DataColumnCollection.Add(string) creates string columns, so every value stored here
            // is kept as text.
            DataTable dt_detalleGuia = new DataTable();
            dt_detalleGuia.Columns.Add("Código Guía");
            dt_detalleGuia.Columns.Add("Tipo Documento");
            dt_detalleGuia.Columns.Add("Número Guía");
            dt_detalleGuia.Columns.Add("Fecha Guía");
            dt_detalleGuia.Columns.Add("Código Cliente");
            dt_detalleGuia.Columns.Add("Código Punto");
            dt_detalleGuia.Columns.Add("Rut Cliente");
            dt_detalleGuia.Columns.Add("Código Formato");
            dt_detalleGuia.Columns.Add("Descripción");
            dt_detalleGuia.Columns.Add("Cantidad");
            dt_detalleGuia.Columns.Add("Precio");
            dt_detalleGuia.Columns.Add("Exento");
            dt_detalleGuia.Columns.Add("Tamaño");
            dt_detalleGuia.Columns.Add("Unidad Medida");
            dt_detalleGuia.Columns.Add("Unidad Referencia");
            dt_detalleGuia.Columns.Add("Cantidad Referencia");
            dt_detalleGuia.Columns.Add("Precio Referencia");
            dt_detalleGuia.Columns.Add("SubTotal");
            dt_detalleGuia.Columns.Add("Descripción Impuesto");
            dt_detalleGuia.Columns.Add("Código Retención Item");
            dt_detalleGuia.Columns.Add("Indicador Agente Retenedor");
            dt_detalleGuia.Columns.Add("Tipo Código");
            dt_detalleGuia.Columns.Add("Valor Código");
            dt_detalleGuia.Columns.Add("Monto Descuento Item");
            dt_detalleGuia.Columns.Add("Monto Recargo Item");
            dt_detalleGuia.Columns.Add("Precio Otra Moneda");
            dt_detalleGuia.Columns.Add("Código Otra Moneda");
            dt_detalleGuia.Columns.Add("Factor Otra Moneda");
            dt_detalleGuia.Columns.Add("Subtotal Otra Moneda");
            return dt_detalleGuia;
        }

        /// <summary>
        /// Ubica el detalle del documento de venta origen en los objetos destinados a guardar el detalle. Se utiliza cuando el origen de la clase son guías de despacho.
        /// </summary>
        /// <param name="detalleOrigen">Origen de datos proveniente desde base de datos</param>
        /// <param name="detalleDestino">Datagridview de destino</param>
        internal void setDetalleFactura(DataTable detalleOrigen, DataGridView detalleDestino) {
            // Any exception inside the loop goes to the empty catch. Rows added before the failure
            // stay in the grid, and FillAllCells is not called.
            try {
                foreach (DataRow dr in detalleOrigen.Rows) {
                    // Rows.Add() appends an empty row and returns its index. Cells are then filled
                    // by column name, so the grid must define every DGV column used below.
                    int fila = detalleDestino.Rows.Add();
                    DataGridViewRow dgr = detalleDestino.Rows[fila];
                    decimal aux;
                    bool aux2;
                    string codGuia = dr["Código Guía"].ToString();
                    string codDesc = dr["Código Retención Item"].ToString();
                    // An empty guide code is stored as the text "null". agregaDevolucion reads
                    // this cell back, and because "null" fails long.TryParse it puts null into its
                    // SQL list.
                    dgr.Cells["DGVCodGuia"].Value = string.IsNullOrEmpty(codGuia) ? "null" : codGuia;
                    dgr.Cells["DGVCodFormato"].Value = dr["Código Formato"].ToString();
                    dgr.Cells["DGVDescripcion"].Value = dr["Descripción"].ToString();
                    // Each numeric cell gets the parsed decimal, or DBNull when the text is not a
                    // number in the current culture. For example, "" becomes DBNull, and "12"
                    // becomes 12m.
                    dgr.Cells["DGVTamano"].Value = decimal.TryParse(dr["Tamaño"].ToString(), out aux) ? (object)aux : DBNull.Value;
                    dgr.Cells["DGVMedida"].Value = dr["Unidad Medida"].ToString();
                    dgr.Cells["DGVCantidad"].Value = decimal.TryParse(dr["Cantidad"].ToString(), out aux) ? (object)aux : DBNull.Value;
                    dgr.Cells["DGVPrecioNeto"].Value = decimal.TryParse(dr["Precio"].ToString(), out aux) ? (object)aux : DBNull.Value;
                    dgr.Cells["DGVSubTotal"].Value = decimal.TryParse(dr["SubTotal"].ToString(), out aux) ? (object)aux : DBNull.Value;
                    // bool.TryParse accepts only "True" or "False", in any case. Any other text,
                    // such as "1" or "", leaves aux2 false, so the cell is marked not exempt.
                    bool.TryParse(dr["Exento"].ToString(), out aux2);
                    dgr.Cells["DGVExento"].Value = aux2;
                    dgr.Cells["DGVCantidadReferencia"].Value = decimal.TryParse(dr["Cantidad Referencia"].ToString(), out aux) ? (object)aux : DBNull.Value;
                    dgr.Cells["DGVUnidadReferencia"].Value = dr["Unidad Referencia"].ToString();
                    dgr.Cells["DGVPrecioReferencia"].Value = decimal.TryParse(dr["Precio Referencia"].ToString(), out aux) ? (object)aux : DBNull.Value;
                    // Only a retention code that parses as an int goes into the description cell;
                    // empty or non-numeric text puts 0 there. The raw text is kept separately in
                    // DGVCodigoRetItem on the next line.
                    int id = 0; if(int.TryParse(codDesc,out id)) dgr.Cells["DGVDescripcionRetItem"].Value = id; else dgr.Cells["DGVDescripcionRetItem"].Value = 0;
                    dgr.Cells["DGVCodigoRetItem"].Value = codDesc;
                    bool.TryParse(dr["Indicador Agente Retenedor"].ToString(), out aux2);
                    dgr.Cells["DGVAgenteRet"].Value = aux2;
                    dgr.Cells["DGVTipoCodigo"].Value = dr["Tipo Código"].ToString();
                    dgr.Cells["DGVValorCodigo"].Value = dr["Valor Código"].ToString();
                    // Discount and surcharge amounts are copied as plain text, not parsed to
                    // decimal as the other amounts are.
                    dgr.Cells["DGVMontoDescuentoItem"].Value = dr["Monto Descuento Item"].ToString();
                    dgr.Cells["DGVMontoRecargoItem"].Value = dr["Monto Recargo Item"].ToString();
                    dgr.Cells["DGVPrecioOtraMoneda"].Value = decimal.TryParse(dr["Precio Otra Moneda"].ToString(), out aux) ? (object)aux : DBNull.Value;
                    dgr.Cells["DGVCodOtraMoneda"].Value = dr["Código Otra Moneda"].ToString();
                    dgr.Cells["DGVFactorOtraMoneda"].Value = decimal.TryParse(dr["Factor Otra Moneda"].ToString(), out aux) ? (object)aux : DBNull.Value;
                    dgr.Cells["DGVMontoOtraMoneda"].Value = decimal.TryParse(dr["Subtotal Otra Moneda"].ToString(), out aux) ? (object)aux : DBNull.Value;
                }
                // Called once after all rows are added, not once per row.
                Utilidades.FillAllCells(detalleDestino,false);
            }
            catch { }
        }

        /// <summary>
        /// Agrega una devolución al detalle de la factura.
        /// </summary>
        internal void agregaDevolucion(DataGridView dataGridView_detalleFactura) {
            // Collects the guide code of every real grid row into a comma-led list. For example,
            // codes 15, "null" and 22 give ",15,null,22". A code that is not a long is written as
            // null, so the SQL IN list stays well formed.
            string codGuias = "";
            foreach (DataGridViewRow dgr in dataGridView_detalleFactura.Rows) if (!dgr.IsNewRow) if (dgr.Cells["DGVCodGuia"].Value.ToString() != String.Empty) { long codGuia; codGuias += "," + (long.TryParse(dgr.Cells["DGVCodGuia"].Value.ToString(), out codGuia) ? codGuia.ToString() : "null"); }
            // With no guide rows there is nothing to search returns for.
            if (codGuias == "") return;
            // Drops the leading comma: ",15,null,22" becomes "15,null,22".
            codGuias = codGuias.Remove(0, 1);
            // Fetches current (Vigente=1) dispatch guides whose code appears as COD_GUIA in the
            // devolucion table against any of the listed guides. In other words, it finds the
            // return guides linked to the guides already on the invoice.
            DataTable dtDevolucion = new BD_GuiaDespacho().getGuiaDespacho("", "Cualquiera", true, " and Vigente=1 and [Código Guía] in (select COD_GUIA from devolucion where COD_GUIA_DEVUELTA in (" + codGuias + "))", "", false);
            DataTable dtDetalleGuia = getDTDetalleFactura();
            foreach (DataRow drDevolucion in dtDevolucion.Rows) {
                bool existe = false;
                // A return guide whose code already matches a grid row's DGVCodGuia text is
                // skipped. This keeps repeated calls from adding the same deduction twice.
                foreach (DataGridViewRow dgr in dataGridView_detalleFactura.Rows) if (!dgr.IsNewRow) if (dgr.Cells["DGVCodGuia"].Value.ToString() != String.Empty) if (dgr.Cells["DGVCodGuia"].Value.ToString().Equals(drDevolucion["Código Guía"].ToString())) existe = true;
                if (!existe) {
                    DataRow dr = dtDetalleGuia.NewRow();
                    dr["Código Guía"] = drDevolucion["Código Guía"].ToString();
                    dr["Tipo Documento"] = drDevolucion["Tipo Documento"].ToString();
                    dr["Número Guía"] = drDevolucion["Número Guía"].ToString();
                    dr["Fecha Guía"] = drDevolucion["Fecha Guía"].ToString();
                    dr["Código Cliente"] = drDevolucion["Código Cliente"].ToString();
                    dr["Código Punto"] = string.Empty;
                    dr["Rut Cliente"] = drDevolucion["Rut Cliente"].ToString();
                    dr["Código Formato"] = string.Empty;
                    // Each return becomes one text-only line naming the returned guide's number,
                    // with no product format.
                    dr["Descripción"] = "Menos devolución según guía de despacho número: " + drDevolucion["Número Guía"].ToString();
                    // Quantity 1 with a negated price subtracts the return guide's full net
                    // amount. Because the column is a string column, the value is stored as "1".
                    dr["Cantidad"] = 1;
                    // The minus sign is added as text. For example, Neto 5000 becomes "-5000",
                    // which setDetalleFactura later parses to -5000m.
                    dr["Precio"] = "-" + drDevolucion["Neto"].ToString();
                    dr["Exento"] = false;
                    dr["Tamaño"] = string.Empty;
                    dr["Unidad Medida"] = string.Empty;
                    dr["Unidad Referencia"] = string.Empty;
                    dr["Cantidad Referencia"] = string.Empty;
                    dr["Precio Referencia"] = string.Empty;
                    dr["SubTotal"] = string.Empty;
                    dr["Descripción Impuesto"] = string.Empty;
                    dr["Código Retención Item"] = string.Empty;
                    dr["Indicador Agente Retenedor"] = string.Empty;
                    dr["Tipo Código"] = string.Empty;
                    dr["Valor Código"] = string.Empty;
                    dr["Monto Descuento Item"] = string.Empty;
                    dr["Monto Recargo Item"] = string.Empty;
                    dr["Precio Otra Moneda"] = string.Empty;
                    dr["Código Otra Moneda"] = string.Empty;
                    dr["Factor Otra Moneda"] = string.Empty;
                    dr["Subtotal Otra Moneda"] = string.Empty;
                    dtDetalleGuia.Rows.Add(dr);
                }
            }
            // Reuses the grid-filling path, so the empty SubTotal and the other empty numeric
            // fields become DBNull there.
            setDetalleFactura(dtDetalleGuia, dataGridView_detalleFactura);
        }

        /// <summary>
        /// Appends reference documents to the grid, taking either a DataTable or a ready list. A
        /// null source does nothing, and any other type throws ArgumentException.
        /// </summary>
        internal void setDocumentosReferencia(object origenDocumentosReferencia, DataGridView destinoDocumentosReferencia) {
            if (origenDocumentosReferencia == null) return;
            List<Obj_Factura_DocumentosReferencia> documentoReferencias = null;
            if (origenDocumentosReferencia is DataTable dtReferencias) {
                documentoReferencias = new List<Obj_Factura_DocumentosReferencia>();
                foreach (DataRow dr in dtReferencias.Rows) {
                    // Each DBNull column becomes null on the object. The PDF column is kept as its
                    // raw object, not converted to text.
                    documentoReferencias.Add(new Obj_Factura_DocumentosReferencia {
                        CodGuia = dr["Código Guía"] == DBNull.Value ? null : dr["Código Guía"].ToString(),
                        TipoDTReferencia = dr["Tipo Documento"] == DBNull.Value ? null : dr["Tipo Documento"].ToString(),
                        FolioReferencia = dr["Número Guía"] == DBNull.Value ? null : dr["Número Guía"].ToString(),
                        FechaReferencia = dr["Fecha Guía"] == DBNull.Value ? null : dr["Fecha Guía"].ToString(),
                        RazonReferencia = dr["Razón Referencia"] == DBNull.Value ? null : dr["Razón Referencia"].ToString(),
                        NombreArchivoReferencia = dr["Nombre Archivo"] == DBNull.Value ? null : dr["Nombre Archivo"].ToString(),
                        ArchivoPDF = dr["Archivo PDF"] == DBNull.Value ? null : dr["Archivo PDF"]
                    });
                }
            } else if (origenDocumentosReferencia is List<Obj_Factura_DocumentosReferencia> refList) {
                // The caller's list is used as is, not copied.
                documentoReferencias = refList;
            } else {
                throw new ArgumentException("El origen de datos debe ser DataTable o List<Obj_Factura_DocumentosReferencia>.");
            }
            // A reference is skipped when a grid row already has the same document type and folio
            // after trimming. For example, a row with " 52" and "1001 " matches a reference of
            // "52" and "1001".
            foreach (var referencia in documentoReferencias) {
                bool existe = false;
                foreach (DataGridViewRow dgr in destinoDocumentosReferencia.Rows) {
                    if (dgr.IsNewRow) continue;
                    // The duplicate check reads cells by position, 1 and 2, while new rows are
                    // written by column name. Columns 1 and 2 must therefore stay the type and
                    // folio columns, or duplicates will no longer be detected.
                    string tipoDocDoc = dgr.Cells[1].Value?.ToString()?.Trim();
                    string folioDoc = dgr.Cells[2].Value?.ToString()?.Trim();
                    if (tipoDocDoc == referencia.TipoDTReferencia?.ToString()?.Trim() && folioDoc == referencia.FolioReferencia?.ToString()?.Trim()) {
                        existe = true;
                        break;
                    }
                }
                if (!existe) {
                    int fila = destinoDocumentosReferencia.Rows.Add();
                    DataGridViewRow dgr = destinoDocumentosReferencia.Rows[fila];
                    dgr.Cells["DGVRFCodGuia"].Value = referencia.CodGuia;
                    dgr.Cells["DGVRFTipoDoc"].Value = referencia.TipoDTReferencia;
                    dgr.Cells["DGVRFNumeroGuia"].Value = referencia.FolioReferencia;
                    dgr.Cells["DGVRFFecha"].Value = referencia.FechaReferencia;
                    dgr.Cells["DGVRFRazon"].Value = referencia.RazonReferencia;
                    dgr.Cells["DGVRFNombreArchivo"].Value = referencia.NombreArchivoReferencia;
                    dgr.Cells["DGVRFArchivo"].Value = referencia.ArchivoPDF;
                }
            }
        }

        /// <summary>
        /// Obtiene el objeto EnvioDTE con la factura para enviar al SII.
        /// </summary>
        internal dte.EnvioDTE getEnvioDTE(Obj_Factura f, Obj_Cliente cl, DataTable empresa) {
            // Three preconditions are checked in order before anything is built: a company row, an
            // in-date certificate, and a folio authorization. Each missing one throws an Exception
            // with a user-facing message.
            EnvioDTE eDTE = new EnvioDTE();
            if (empresa.Rows.Count < 1) throw new Exception("No se encuentra la empresa emisora.");
            // Only certificates whose validity range contains the database server's current time
            // (getdate()) are returned. The first one is used.
            DataTable dtVarias = new BD_Certificado().getCertificados(empresa.Rows[0]["Código Certificado"].ToString(), "Código Certificado", true, " and getdate() between [Válido Desde] and [Válido Hasta]");
            if (dtVarias.Rows.Count < 1) throw new Exception("El certificado para la empresa emisora no se encuentra o esta caduco.");
            // The authorization must match the company's Nombre Fantasía, the document type, and a
            // folio range containing NumeroFactura. For example, folio 1234 of type 33 needs a
            // range such as 1000 to 2000 for type 33.
            DataTable dtAutorizacion = new BD_Autorizacion().getAutorizaciones(empresa.Rows[0]["Nombre Fantasía"].ToString(), "Empresa", true, " and [Tipo DT]=" + f.TipoDT + " and " + f.NumeroFactura + " between [Folio Desde] and [Folio Hasta] ");
            if (dtAutorizacion.Rows.Count < 1) throw new Exception("No se encuentra la autorización del SII para la empresa, folio y tipo de documento que esta usando.");
            // The certificate password is stored encrypted and is decrypted with S_Cifrado before
            // the certificate bytes are loaded.
            eDTE.Certificado = new BD_Certificado().getCertificado((byte[])dtVarias.Rows[0]["Certificado"], new S_Cifrado().Desencriptar(dtVarias.Rows[0]["Contraseña Certificado"].ToString()));
            Autorizacion a = new Autorizacion();
            // The authorization's stored XML is passed later to crearDTEXML together with the
            // certificate.
            a.setAutorizacion(dtAutorizacion.Rows[0]["XML"].ToString());
            DTE_EncabezadoDocumento e = new DTE_EncabezadoDocumento(true);
            // Builds the document id from folio and type. For example, folio 1234 and type 33 give
            // "F1234T33".
            e.DTEid = "F" + f.NumeroFactura + "T" + f.TipoDT;
            e.TipoDTE = f.TipoDT;
            e.Folio = f.NumeroFactura;
            e.Fecha = f.Fecha;
            e.IndicadorServicio = f.IndicadorServicio;
            e.TipoTransaccionVenta = f.TipoVenta;
            e.TipoDespacho = f.TipoDespacho;
            e.FormaPago = f.FormaPago;
            e.TerminosPagoDias = f.DiasCredito;
            e.FechaVencimiento = f.FechaVencimiento;
            e.RutEmisor = empresa.Rows[0]["Rut"].ToString();
            e.RazonSocialEmisor = empresa.Rows[0]["Razón Social"].ToString();
            e.GiroEmisor = empresa.Rows[0]["Giro"].ToString();
            e.CodigoActividadEconomica = empresa.Rows[0]["Código Actividad Económica"].ToString();
            e.CodigoSucursalSII = empresa.Rows[0]["Código Sucursal SII"].ToString();
            e.DireccionEmisor = empresa.Rows[0]["Dirección Facturación"].ToString();
            e.ComunaEmisor = empresa.Rows[0]["Comuna Facturación"].ToString();
            e.CiudadEmisor = empresa.Rows[0]["Comuna Facturación"].ToString();
            // The receiver RUT is joined from number and check digit. For example, 76123456 and
            // "K" give "76123456-K".
            e.RutReceptor = cl.Rut + "-" + cl.Dv;
            e.RazonSocialReceptor = cl.RazonSocial;
            e.GiroReceptor = cl.Giro;
            e.DireccionReceptor = cl.DireccionFacturacion;
            e.ComunaReceptor = cl.ComunaFacturacion;
            e.CiudadReceptor = cl.CiudadFacturacion;
            // The exempt amount is set only when its text is not "0"; a zero leaves MontoExento
            // unset on the header.
            if (f.TotalExento.ToString() != "0") e.MontoExento = f.TotalExento;
            e.MontoNeto = f.Neto;
            e.IVA = f.Iva;
            // The VAT rate is set only when the VAT text is neither "0" nor empty. It is the
            // configured fraction times 100, truncated to int: 0.19 gives 19.
            if (f.Iva.ToString() != "0" & f.Iva.ToString() != String.Empty) e.TasaIVA = (int)(Obj_Parametros.Iva * 100);
            e.MontoTotal = f.Total;
            e.ValorNetoComisionesOtrosCargos = f.ValorNetoComision;
            e.ValorExentoComisionesOtrosCargos = f.ValorExentoComision;
            e.IVAComisionesOtrosCargos = f.IvaComision;
            e.TimeStamp = f.FechaImpresion;
            e.Patente = f.Patente;
            e.PatenteCarro = f.PatenteCarro;
            e.RutTransportista = f.RutTransportista;
            e.NombreChofer = f.Chofer;
            e.RutChofer = f.RutChofer;
            e.ComunaDestino = f.ComunaCliente;
            e.DireccionDestino = f.DireccionCliente;
            e.FechaSalida = f.FechaSalida;
            e.FechaLlegada = f.FechaLlegada;
            List<DTE_DetalleDocumento> dtes = new List<DTE_DetalleDocumento>();
            List<DTE_DescuentosRecargos> descuentosRecargos = new List<DTE_DescuentosRecargos>();
            List<DTE_ReferenciaDocumento> referencias = new List<DTE_ReferenciaDocumento>();
            List<DTE_TablaImpuestosAdicionalesRetenciones> timpuestos = new List<DTE_TablaImpuestosAdicionalesRetenciones>();
            // Detail lines and reference lines are numbered separately, each starting at 1 and
            // increasing once per added line.
            int numLinea = 1;
            int numLineaReferencias = 1;
            foreach (Obj_Factura_DetalleFactura d in f.DetallesFactura) {
                // A null or DBNull unit price counts as 0. Such a line then takes the
                // description-only branch below.
                decimal precioNeto = d.PrecioUnitarioNeto == null || d.PrecioUnitarioNeto == DBNull.Value ? 0 : Convert.ToDecimal(d.PrecioUnitarioNeto);
                dte.Tipos.IndicadorExencion exento = Convert.ToBoolean(d.DetalleExento) ? dte.Tipos.IndicadorExencion.No_Afecto : dte.Tipos.IndicadorExencion.Afecto;
                // Only a price above zero produces a full priced line. A zero or negative price
                // produces a line carrying just the description and a MontoItem of 0.
                if (precioNeto > 0) {
                    // MontoItem is quantity times price, minus the discount, plus the surcharge,
                    // rounded to whole units away from zero. For example, 3 × 1250.5 = 3751.5,
                    // minus a discount of 500 gives 3251.5, which rounds to 3252.
                    DTE_DetalleDocumento detalle = new DTE_DetalleDocumento(true) {
                        NombreItem = d.Descripcion,
                        NumeroLineaDetalle = numLinea++.ToString(),
                        PrecioUnitarioItem = precioNeto,
                        CantidadItem = d.Cantidad.ToString(),
                        MontoItem = Decimal.Round(Convert.ToDecimal(d.Cantidad) * precioNeto -
                                    (d.MontoDescuentoItem == null || d.MontoDescuentoItem == DBNull.Value ? 0 : Convert.ToDecimal(d.MontoDescuentoItem)) +
                                    (d.MontoRecargoItem == null || d.MontoRecargoItem == DBNull.Value ? 0 : Convert.ToDecimal(d.MontoRecargoItem)), 0, MidpointRounding.AwayFromZero),
                        MontoDescuento = d.MontoDescuentoItem,
                        MontoRecargo = d.MontoRecargoItem,
                        UnidadMedida = d.UnidadMedida,
                        IndicadorExencion = exento,
                        CodigoImpuestoAdicional = d.CodigoRetencionItem,
                        StandardTipoCodigo = d.TipoCodigo,
                        StandardCodigo = d.ValorCodigo,
                        PrecioUnitarioOtraMoneda = d.PrecioOtraMoneda,
                        CodigoMoneda = d.CodigoOtraMoneda,
                        FactorConversion = d.FactorOtraMoneda,
                        MontoItemOtraMoneda = d.SubtotalOtraMoneda
                    };
                    // The cast requires IndicadorAgenteRetenedor to hold a boxed bool. Retention
                    // details and reference quantity, unit and price are only sent for lines
                    // marked as retaining-agent products.
                    if ((bool)d.IndicadorAgenteRetenedor) {
                        detalle.IndicadorAgenteRetenedor = dte.Tipos.IndicadorAgenteRetendor.Producto_Agente_Retenedor;
                        // Empty text counts as 0, so only a positive code replaces
                        // CodigoImpuestoAdicional with its text form. Non-numeric text makes
                        // Convert.ToInt32 throw.
                        if(d.CodigoRetencionItem != null && (d.CodigoRetencionItem.ToString() == string.Empty ? 0 : Convert.ToInt32(d.CodigoRetencionItem)) > 0) {
                            detalle.CodigoImpuestoAdicional = d.CodigoRetencionItem.ToString();
                        }
                        // Reference quantity, unit and price are attached only when the reference
                        // quantity is above zero; empty text counts as 0.
                        if ((d.CantidadReferencia.ToString() == string.Empty ? 0M : Convert.ToDecimal(d.CantidadReferencia)) > 0) {
                            detalle.CantidadReferencia = d.CantidadReferencia;
                            // A blank reference unit defaults to "UNID".
                            detalle.UnidadReferencia = string.IsNullOrWhiteSpace(d.UnidadMedidaReferencia.ToString()) ? "UNID" : d.UnidadMedidaReferencia;
                            detalle.PrecioReferencia = d.PrecioReferencia;
                        }
                    }
                    dtes.Add(detalle);
                } else {
                    dtes.Add(new DTE_DetalleDocumento(true) {
                        NombreItem = d.Descripcion,
                        NumeroLineaDetalle = numLinea++.ToString(),
                        MontoItem = 0
                    });
                }
            }
            // Each stored reference becomes a numbered reference line, with CodigoReferencia set
            // to the text "null".
            foreach (Obj_Factura_DocumentosReferencia dr in f.Referencias) {
                referencias.Add(new DTE_ReferenciaDocumento(true) {
                    NumeroLineaReferencia = numLineaReferencias++,
                    RazonReferencia = dr.RazonReferencia,
                    TipoDocumentoReferencia = dr.TipoDTReferencia,
                    FolioReferencia = dr.FolioReferencia,
                    FechaReferencia = dr.FechaReferencia,
                    CodigoReferencia = "null"
                });
            }
            foreach (Obj_Factura_ImpuestosRetenciones ir in f.ImpuestosRetenciones) {
                DTE_TablaImpuestosAdicionalesRetenciones t = new DTE_TablaImpuestosAdicionalesRetenciones();
                t.TipoImpuestoRetencionAdicional = ir.TipoImpuesto;
                t.TasaImpuestoRetencionAdicional = ir.TasaImpuesto;
                t.ValorImpuestoRetencionAdicional = ir.MontoImpuesto;
                timpuestos.Add(t);
            }
            // The tax table must be on the header before crearDTEXML reads it below.
            e.TablaImpuestosAdicORetenciones = timpuestos;
            foreach (Obj_Factura_DescuentosRecargos drec in f.DescuentosRecargos) {
                descuentosRecargos.Add(new DTE_DescuentosRecargos() {
                    NumeroLinea = drec.NumeroLinea,
                    TipoMovimiento = drec.TipoMovimiento,
                    Glosa = drec.Glosa,
                    TipoValor = drec.TipoValor,
                    Valor = drec.Valor,
                    ValorOtraMoneda = drec.ValorOtraMoneda,
                    IndicadorExencion = drec.IndicadorExencion
                });
            }
            DTE documento = new DTE();
            // Needs every list above to be complete, since it builds the document XML from the
            // header, details, discounts, references, authorization and certificate.
            documento.crearDTEXML(e, dtes, descuentosRecargos, referencias, a, eDTE.Certificado);
            EnvioDTE_Caratula c = new EnvioDTE_Caratula();
            c.RutEmisor = e.RutEmisor.ToString();
            // The cover's receiver RUT is a fixed value, independent of the client on the
            // document.
            c.RutReceptor = "60803000-K";
            // The sender RUT is taken from the certificate row found above.
            c.RutEnvia = dtVarias.Rows[0]["Rut Certificado"].ToString();
            c.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
            // DateTime.Parse uses the current culture, and text that is not a date throws.
            c.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());
            // The envelope id is "SetDoc" when there is no CodEnvioDTE; otherwise it is "Codigo"
            // followed by the code, for example 87 gives "Codigo87".
            // ImprimiryEnviarFacturaElectronica repeats this rule, so the two must stay in sync.
            eDTE.IDEnvioDTE = f.CodEnvioDTE.ToString() == string.Empty ? "SetDoc" : "Codigo" + f.CodEnvioDTE.ToString();
            List<DTE> dtel = new List<DTE>();
            dtel.Add(documento);
            eDTE.Caratula = c;
            eDTE.DTEincluidos = dtel;
            // ImprimiryEnviarFacturaElectronica later reads Certificado, Caratula.RutEnvia and
            // EnvioDTEFirmado from the returned object.
            eDTE.crearEnvioDTEXML(eDTE);
            return eDTE;
        }

        /// <summary>
        /// Obtiene el DataTable con los datos de la factura necesarios para la impresión del documento electrónico.
        /// </summary>
        internal DataTable getDatosImprime(Obj_Factura f, P_DocumentoElectronico pde) {
            // Produces one print row per row that getFacturaImprime returns, repeating the header
            // fields on every detail row. Reading Rows[0] requires at least one row.
            DataTable dtf = new BD_Factura().getFacturaImprime(f);
            DataTable dt = pde.getDTDocumento();
            DataTable dtPC = new DataTable();
            // The customer's own product codes are loaded only when the invoice has a delivery
            // point; otherwise dtPC stays empty.
            if (dtf.Rows[0]["Código Punto"].ToString() != string.Empty) dtPC = new BD_Cliente().getCodigoProductoCliente(dtf.Rows[0]["Código Punto"].ToString(), "Código Punto", string.Empty, string.Empty, true);
            foreach (DataRow drf in dtf.Rows) {
                DataRow dr = dt.NewRow();
                dr["Tipo Documento"] = drf["Tipo Documento"];
                dr["Unidad SII"] = drf["Nombre Sucursal SII"];
                dr["Número Documento"] = drf["Número Factura"];
                dr["Fecha Documento"] = drf["Fecha Factura"];
                dr["Razón Social Emisor"] = drf["Razón Social Empresa"];
                dr["Giro Emisor"] = drf["Giro Empresa"];
                dr["Dirección Emisor"] = drf["Dirección Empresa"];
                dr["Rut Emisor"] = drf["Rut Empresa"];
                dr["Total Neto"] = drf["Neto"];
                dr["Total Iva"] = drf["Iva"];
                dr["Total Otros Impuestos"] = drf["Otros Impuestos"];
                dr["Total Otros Impuestos Recuperables"] = drf["Otros Impuestos Recuperables"];
                dr["Total"] = drf["Total"];
                dr["Total Exento"] = drf["Total Exento"];
                dr["¿Exento?"] = drf["Exenta"];
                dr["Observación"] = drf["Observación"];
                dr["Fecha Vencimiento"] = drf["Fecha Vencimiento"];
                dr["Orden Compra"] = drf["Orden Compra"];
                dr["Nota Pedido"] = drf["Nota Pedido"];
                dr["DTE"] = drf["DTE"];
                dr["TED"] = drf["TED"];
                dr["Vigente"] = drf["Vigente"];
                dr["Nombre Receptor"] = drf["Nombre Cliente"];
                dr["Razón Social Receptor"] = drf["Razón Social"];
                dr["Giro Receptor"] = drf["Giro"];
                dr["Rut Receptor"] = drf["Rut"];
                dr["Dirección Receptor"] = drf["Dirección Facturación"];
                dr["Comuna Receptor"] = drf["Comuna Facturación"];
                dr["Teléfono Receptor"] = drf["Teléfono"];
                dr["Email Receptor"] = drf["Email"];
                dr["Chofer"] = drf["Chofer"];
                dr["Rut Chofer"] = drf["Rut Chofer"];
                dr["Patente"] = drf["Patente"];
                dr["Patente Acoplado"] = drf["Patente Acoplado"];
                dr["Rut Transportista"] = drf["Rut Transportista"];
                dr["Fecha Salida"] = drf["Fecha Salida"];
                dr["Fecha Llegada"] = drf["Fecha Llegada"];
                dr["Código Documento Referencia"] = drf["Código Guía"];
                dr["Número Documento Referencia"] = drf["Número Guía"];
                dr["Fecha Documento Referencia"] = drf["Fecha Guía"];
                dr["Código Formato"] = drf["Código Formato"];
                dr["Cantidad"] = drf["Cantidad"];
                dr["Descripción"] = drf["Descripción"];
                dr["Precio Neto"] = drf["Precio Neto"];
                dr["Total Unitario"] = drf["Total Unitario"];
                dr["Cantidad Referencia"] = drf["Cantidad Referencia"];
                dr["Unidad Referencia"] = drf["Unidad Referencia"];
                dr["Precio Referencia"] = drf["Precio Referencia"];
                dr["Valor Neto Comisión"] = drf["Valor Neto Comisión"];
                dr["Valor Exento Comisión"] = drf["Valor Exento Comisión"];
                dr["IVA Comisión"] = drf["IVA Comisión"];
                dr["IVA Retenido"] = drf["Iva Retenido"];
                dr["IVA No Retenido"] = drf["Iva No Retenido"];
                dr["Precio Otra Moneda"] = drf["Precio Otra Moneda"];
                dr["Código Otra Moneda"] = drf["Código Otra Moneda"];
                dr["Factor Otra Moneda"] = drf["Factor Otra Moneda"];
                dr["Subtotal Otra Moneda"] = drf["Subtotal Otra Moneda"];
                if (dtPC.Rows.Count > 0) {
                    // When the customer has its own code for this product format, that code
                    // replaces Código Formato on the printout. The first match wins.
                    foreach (DataRow drPC in dtPC.Rows) if (drPC["Código Formato"].ToString() == drf["Código Formato"].ToString()) {
                            dr["Código Formato"] = drPC["Código Producto Cliente"]; break;
                        }
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// The option text must match one of the three literals exactly. Printing happens for
        /// "Guardar, Enviar e Imprimir" and "Guardar, NO Enviar e Imprimir"; sending happens for
        /// "Guardar, Enviar e Imprimir" and "Guardar, Enviar y NO Imprimir". Any other text only
        /// queries the print tables.
        /// </summary>
        internal void ImprimiryEnviarFacturaElectronica(Obj_Factura f, DataTable empresa, Obj_EnvioDTE edte, dte.EnvioDTE envioDTE, G_Principal prin, string opcion) {
            P_DocumentoElectronico pde = new P_DocumentoElectronico();
            // The print tables are built before the option is checked, since both printing and the
            // PDF sent to the client use them.
            DataTable dt = getDatosImprime(f, pde);
            DataTable dtRef = getReferenciasImprime(f, pde);
            DataTable dtImpRet = getImpuestosRetencionesImprime(f, pde);
            DataTable dtDescRec = getDescuentosRecargosImprime(f, pde);
            if (opcion == "Guardar, Enviar e Imprimir" | opcion == "Guardar, NO Enviar e Imprimir") {
                pde.Imprimir(dt, empresa, dtRef, dtImpRet, dtDescRec, true, prin);
            }
            if (opcion == "Guardar, Enviar e Imprimir" | opcion == "Guardar, Enviar y NO Imprimir") {
                System.Windows.Forms.DialogResult dialog = System.Windows.Forms.DialogResult.Yes;
                System.Xml.XmlDocument oDocEnvio = new System.Xml.XmlDocument();
                // Keeps whitespace unchanged when the stored envelope is loaded, so the signed XML
                // text is not altered before upload.
                oDocEnvio.PreserveWhitespace = true;
                // The XML that is sent comes from the stored EnvioDTE record for CodEnvioDTE, not
                // from the envioDTE parameter.
                edte.EnvioDTEXML = new BD_EnvioDTE().getEnvioDTE(f.CodEnvioDTE.ToString(), "Código EnvioDTE", true, "", "", null).Rows[0]["EnvioDTE"].ToString();
                oDocEnvio.LoadXml(edte.EnvioDTEXML.ToString());
                // Loops until an upload succeeds or the user declines to retry. Each attempt
                // requests a new token with the certificate, and any exception asks the user
                // whether to try again.
                while (dialog == System.Windows.Forms.DialogResult.Yes) {
                    try {
                        List<string> r = dte.Helper.EnviarDocumento(oDocEnvio, new BD_EnvioDTE().getToken(envioDTE.Certificado), empresa.Rows[0]["Sitio Web"].ToString(), default(dte.Tipos.TipoDocumentoEnvioSII));
                        // The first returned string is stored as the response XML and the second
                        // is shown as the message. Status, TrackID and Errores are read from edte
                        // after setEnvioDTE has stored it.
                        edte.RespuestaXML = r[0];
                        new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
                        dialog = System.Windows.Forms.DialogResult.No;
                        string errores = string.Empty; foreach (string s in edte.Errores) errores += "\nError: " + s;
                        new Mensaje(TipoMensaje.Actualizar, r[1], new Exception("Mensaje: " + r[1] + "\nStatus: " + edte.Status + "\nTrack ID: " + edte.TrackID + "\nFecha: " + edte.FechaEnvio + errores), prin);
                    } catch { dialog = new S_Excepcion().Pregunta("Ocurrió un error al intentar subir el DTE al SII,\n¿Desea intentarlo nuevamente?", "¿Intentarlo de nuevo?"); }
                }
                // Only a status whose text is "0" continues to results checking, PDF generation
                // and client email. If the user stops retrying, edte keeps whatever status it held
                // before.
                if (edte.Status.ToString() == "0") {
                    prin.ComprobarResultadosEnvioDTE();
                    // Rebuilds the signed envelope for the client. The cover takes the receiver
                    // RUT from the print data instead of the fixed value used in getEnvioDTE, and
                    // the envelope is re-signed with the same certificate.
                    dte.EnvioDTE rEDTE = new EnvioDTE().leerEnvioDTEXML(envioDTE.EnvioDTEFirmado.OuterXml, false);
                    EnvioDTE_Caratula c = new EnvioDTE_Caratula();
                    c.RutEmisor = dt.Rows[0]["Rut Emisor"].ToString();
                    c.RutReceptor = dt.Rows[0]["Rut Receptor"].ToString();
                    c.RutEnvia = envioDTE.Caratula.RutEnvia;
                    c.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
                    c.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());
                    rEDTE.IDEnvioDTE = f.CodEnvioDTE.ToString() == string.Empty ? "SetDoc" : "Codigo" + f.CodEnvioDTE.ToString();
                    rEDTE.Caratula = c;
                    rEDTE.Certificado = envioDTE.Certificado;
                    rEDTE.crearEnvioDTEXML(rEDTE);
                    edte.EnvioDTEXML = rEDTE.EnvioDTEFirmado.OuterXml;
                    // The temporary PDF name joins folio, type and a 14-digit yyyyMMddHHmmss
                    // timestamp. For example, folio 1234 of type 33 gives "DTE_F1234T33P" followed
                    // by the timestamp.
                    Obj_Archivo pdf = new Obj_Archivo(System.IO.Path.GetTempPath(),
                        "DTE_F" + dt.Rows[0]["Número Documento"].ToString() + "T" + dt.Rows[0]["Tipo Documento"].ToString() + "P" + DateTime.Now.ToString("yyyyMMddHHmmss"), "pdf");
                    pdf.NumeroDocumento = dt.Rows[0]["Número Documento"].ToString();
                    pdf.TipoDocumento = dt.Rows[0]["Tipo Documento"].ToString();
                    // The numeric document type is cast to the TipoDT enum, and its member name is
                    // spaced for display.
                    pdf.DescripcionTipoDocumento = Utilidades.AgregarEspaciosEnLetraCapital(((dte.Tipos.TipoDT)int.Parse(dt.Rows[0]["Tipo Documento"].ToString())).ToString(), false);
                    pdf.FechaDocumento = dt.Rows[0]["Fecha Documento"].ToString();
                    pdf.MontoTotal = dt.Rows[0]["Total"].ToString();
                    new P_DocumentoElectronicoPDF().Imprimir(dt, empresa, dtRef, dtImpRet, dtDescRec, false, pdf.RutaCompleta);
                    // The PDF must already be written at RutaCompleta by the previous line before
                    // its bytes are read.
                    pdf.DatosArchivo = Utilidades.GetBytesDesdeArchivo(pdf.RutaCompleta);
                    edte.ArchivosPDF = new List<Obj_Archivo> { pdf };
                    // The email is started on the thread pool and not awaited, so this method
                    // returns before it finishes. Failures are reported through Mensaje from the
                    // background task.
                    if (!string.IsNullOrEmpty(edte.EmailCliente.ToString())) { System.Threading.Tasks.Task.Run(async () => { try { await new BD_EnvioDTE().notificarCliente(edte, false); } catch (Exception ex) { new Mensaje(TipoMensaje.Error, "Ocurrió un error al intentar enviar el correo al cliente.", ex, prin); } }); }
                }
            }
        }

        /// <summary>
        /// Calula el valor y unidad de medida de la referencia de un item.
        /// </summary>
        /// <param name="dgr">DataGridViewRow del detalle de una factura con los datos de la unidad de medida y precio.</param>
        /// <param name="conversiones">DataTable con las unidades de medida de las conversiones que se conocen</param>
        internal void CalculaReferencia(DataGridViewRow dgr, DataTable conversiones) {
            // Loads the conversions only when none are passed, so a caller handling many rows can
            // load them once and reuse them.
            if (conversiones == null) conversiones = new BD_UnidadMedida().getConversiones();
            // Nothing changes unless price, reference unit, quantity, size and unit of measure all
            // have non-empty text.
            if (dgr.Cells["DGVPrecioNeto"].Value.ToString() != string.Empty && dgr.Cells["DGVUnidadReferencia"].Value.ToString() != string.Empty && dgr.Cells["DGVCantidad"].Value.ToString() != string.Empty && dgr.Cells["DGVTamano"].Value.ToString() != string.Empty && dgr.Cells["DGVMedida"].Value.ToString() != string.Empty) {
                decimal p = decimal.Parse(dgr.Cells["DGVPrecioNeto"].Value.ToString());
                // KG and LT are tested before UN, using substring matches on the unit text. For
                // example, 10 units with a bulk size a of 0.5 give a reference quantity of 5.00,
                // and a price of 1000 gives a reference price of 2000. An a of 0 would make the
                // division throw.
                if (dgr.Cells["DGVUnidadReferencia"].Value.ToString().Contains("KG") | dgr.Cells["DGVUnidadReferencia"].Value.ToString().Contains("LT")) {
                    decimal c = decimal.Parse(dgr.Cells["DGVCantidad"].Value.ToString());
                    decimal a = Utilidades.GetTamanoGranel(conversiones, dgr.Cells["DGVTamano"].Value.ToString(), dgr.Cells["DGVMedida"].Value.ToString());
                    dgr.Cells["DGVCantidadReferencia"].Value = Math.Round(c * a, 2);
                    dgr.Cells["DGVPrecioReferencia"].Value = Math.Round(p / a, 0, MidpointRounding.AwayFromZero);
                } else if (dgr.Cells["DGVUnidadReferencia"].Value.ToString().Contains("UN")) {
                    dgr.Cells["DGVCantidadReferencia"].Value = dgr.Cells["DGVCantidad"].Value;
                    // The cast requires the price cell to hold a boxed decimal, as
                    // setDetalleFactura stores when parsing succeeds. A string value there would
                    // throw InvalidCastException.
                    dgr.Cells["DGVPrecioReferencia"].Value = Math.Round((decimal)dgr.Cells["DGVPrecioNeto"].Value, 0, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// Maps the invoice's stored references into the print layout. The guide code is not
        /// copied.
        /// </summary>
        internal DataTable getReferenciasImprime(Obj_Factura f, P_DocumentoElectronico pde) {
            DataTable dtf = new BD_Factura().getFacturaReferencias(f);
            DataTable dt = pde.getDTReferenciasAdicionales();
            foreach (DataRow drf in dtf.Rows) {
                DataRow dr = dt.NewRow();
                dr["Número Documento"] = drf["Número Guía"];
                dr["Tipo Documento"] = drf["Tipo Documento"];
                dr["Fecha Documento"] = drf["Fecha Guía"];
                dr["Razón Referencia"] = drf["Razón Referencia"];
                dr["Nombre Archivo"] = drf["Nombre Archivo"];
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// Maps the invoice's stored taxes and retentions into the print layout, with Tipo Impuesto
        /// becoming the tax code column.
        /// </summary>
        internal DataTable getImpuestosRetencionesImprime(Obj_Factura f, P_DocumentoElectronico pde) {
            DataTable dtf = new BD_Factura().getFacturaImpuestosRetenciones(f.CodFactura.ToString(), "Código Factura", string.Empty, false, string.Empty);
            DataTable dt = pde.getDTImpuestosRetenciones();
            foreach (DataRow drf in dtf.Rows) {
                DataRow dr = dt.NewRow();
                dr["Código Impuesto"] = drf["Tipo Impuesto"];
                dr["Descripción Impuesto"] = drf["Descripción Impuesto"];
                dr["Tasa (%)"] = drf["Tasa Impuesto"];
                dr["Base Imponible"] = drf["Base Imponible"];
                dr["Monto Impuesto"] = drf["Monto Impuesto"];
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// Maps the invoice's stored global discounts and surcharges into the print layout. Line
        /// numbers are not copied.
        /// </summary>
        internal DataTable getDescuentosRecargosImprime(Obj_Factura f, P_DocumentoElectronico pde) {
            DataTable dtf = new BD_Factura().getFacturaDescuentos(f);
            DataTable dt = pde.getDTDescuentosRecargos();
            foreach (DataRow drf in dtf.Rows) {
                DataRow dr = dt.NewRow();
                dr["Tipo Movimiento"] = drf["Tipo Movimiento"];
                dr["Glosa"] = drf["Glosa"];
                dr["Tipo Valor"] = drf["Tipo Valor"];
                dr["Valor"] = drf["Valor"];
                dr["Valor Otra Moneda"] = drf["Valor Otra Moneda"];
                dr["Indicador Exención"] = drf["Indicador Exención"];
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Ubica el detalle de los impuestos retenciones en los objetos correspondientes
        /// </summary>
        /// <param name="impuestosRetenciones">DataTable con los datos origen.</param>
        internal void setDetalleImpuestosRetenciones(DataTable impuestosRetenciones, DataGridView dataGridView_impuestosRetenciones) {
            // Appends rows without clearing the grid, so calling it twice shows each tax twice.
            // DBNull becomes null, except the description, which becomes empty text.
            foreach (DataRow dr in impuestosRetenciones.Rows) {
                int fila = dataGridView_impuestosRetenciones.Rows.Add();
                DataGridViewRow dgr = dataGridView_impuestosRetenciones.Rows[fila];
                dgr.Cells["DGVIRTipoImpuesto"].Value = dr["Tipo Impuesto"] == DBNull.Value ? null : dr["Tipo Impuesto"];
                dgr.Cells["DGVIRDescripcionIR"].Value = dr["Descripción Impuesto"].ToString();
                dgr.Cells["DGVIRTasaImpuesto"].Value = dr["Tasa Impuesto"] == DBNull.Value ? null : dr["Tasa Impuesto"];
                dgr.Cells["DGVIRMontoImpuesto"].Value = dr["Monto Impuesto"] == DBNull.Value ? null : dr["Monto Impuesto"];
            }
        }
        internal void setDetalleDescuentosRecargos(DataTable descuentosRecargos, DataGridView dataGridView_descuentosRecargos) {
            // Also appends without clearing. DBNull becomes null except Glosa, which becomes empty
            // text, and an indicator that is missing or not an int becomes 0.
            foreach (DataRow dr in descuentosRecargos.Rows) {
                int fila = dataGridView_descuentosRecargos.Rows.Add();
                DataGridViewRow dgr = dataGridView_descuentosRecargos.Rows[fila];
                dgr.Cells["DGVDRNumeroLinea"].Value = dr["Número Línea"] == DBNull.Value ? null : dr["Número Línea"];
                dgr.Cells["DGVDRTipoMovimiento"].Value = dr["Tipo Movimiento"] == DBNull.Value ? null : dr["Tipo Movimiento"].ToString();
                dgr.Cells["DGVDRGlosa"].Value = dr["Glosa"] == DBNull.Value ? string.Empty : dr["Glosa"].ToString();
                dgr.Cells["DGVDRTipoValor"].Value = dr["Tipo Valor"] == DBNull.Value ? null : dr["Tipo Valor"].ToString();
                dgr.Cells["DGVDRValor"].Value = dr["Valor"] == DBNull.Value ? null : dr["Valor"];
                dgr.Cells["DGVDRValorOtraMoneda"].Value = dr["Valor Otra Moneda"] == DBNull.Value ? null : dr["Valor Otra Moneda"];
                int iaux;
                if (dr["Indicador Exención"] != DBNull.Value && int.TryParse(dr["Indicador Exención"].ToString(), out iaux)) dgr.Cells["DGVDRIndicadorExencion"].Value = iaux; else dgr.Cells["DGVDRIndicadorExencion"].Value = 0;
            }
        }

        /// <summary>
        /// Returns null when there is no client code, when the code is the text "null", or when any
        /// exception occurs; the exception message only goes to the console. With a point code, the
        /// result holds conditions for that point plus general ones; without one, only general
        /// ones. In both cases only rows of Tipo Valor 'Otro' whose date range contains the
        /// document date are kept.
        /// </summary>
        internal DataTable CargarCondicionesComerciales(string codCliente, string codPunto, DateTime fechaDocumento) {
            DataTable consultado = null;
            try {
                if (string.IsNullOrEmpty(codCliente) || codCliente == "null") return null;
                // Formatear la fecha del documento a dd-MM-YYYY
                string fechaDocumentoFormateada = fechaDocumento.ToString("dd-MM-yyyy");
                // Construir la condición del filtro
                string condicion = string.IsNullOrEmpty(codPunto) || codPunto == "null"
                    ? $" and [Código Punto] is null and '{fechaDocumentoFormateada}' between [Fecha Desde] and [Fecha Hasta] and [Tipo Valor] ='Otro'"
                    : $" and ([Código Punto] = {long.Parse(codPunto)} or [Código Punto] is null) and '{fechaDocumentoFormateada}' between [Fecha Desde] and [Fecha Hasta] and [Tipo Valor] = 'Otro'";

                // Sorted by Concepto. A point code that is not a long makes long.Parse throw
                // above, so the method returns null.
                consultado = new BD_Cliente().GetCondicionesCliente(codCliente, "Código Cliente", true, condicion, " order by [Concepto]");
            } catch (Exception e) { Console.WriteLine(e.Message); }
            return consultado;

        }
    }
}
