/*
 * Reads and writes invoices in a SQL Server database: the read methods hand a view or function
 * name, a filter column, a value and flags to ConsultaBD.BuscarCualquierColumna, and each obtains
 * a connection from S_ConexionBD. setFactura saves one invoice in a single transaction. It runs
 * the header procedure first and takes the code it returns. That code is then passed to the
 * procedures that store the lines, references, taxes and global discounts or surcharges. The class
 * also runs the period invoice calculation, asks for the next electronic document number, detaches
 * a dispatch guide from its invoice and lists recent transport data.
 */
namespace Produccion
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using Obj_Produccion;
    using static Obj_Produccion.Listados;
    using Util;

    /// <summary>
    /// Holds no fields, so each call builds its own command and connection, and instances share no
    /// state between calls.
    /// </summary>
    internal class BD_Factura
    {
        /// <summary>
        /// Searches the getFactura source by any column, keyed on "Código Factura", returning a
        /// DataTable.
        /// </summary>
        internal DataTable getFactura(string filtroValor, string columna, bool vigente, string filtroAdicional, bool primeros200)
        {
            // The third search argument stays empty unless only valid invoices are wanted; then it
            // carries the text "Vigente".
            string u = String.Empty;
            if (vigente)
                u = "Vigente";
            // A null extra filter becomes an empty string, so the query helper never receives null
            // for this argument.
            if (filtroAdicional == null)
                filtroAdicional = "";
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, u, filtroAdicional, string.Empty, "getFactura", "Código Factura", primeros200, S_ConexionBD.getConexion());

        }

        /// <summary>
        /// Loads the reference documents of one invoice by matching its code, as text, against
        /// "Código Factura", with no row limit.
        /// </summary>
        internal DataTable getFacturaReferencias(Obj_Factura codFactura)
        {
            return ConsultaBD.BuscarCualquierColumna("Código Factura", codFactura.CodFactura.ToString(), string.Empty, string.Empty, string.Empty, "getReferenciasFactura", "Código Factura", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Loads the global discounts and surcharges of one invoice, filtered by its code in the
        /// same way as the references.
        /// </summary>
        internal DataTable getFacturaDescuentos(Obj_Factura codFactura)
        {
            return ConsultaBD.BuscarCualquierColumna("Código Factura", codFactura.CodFactura.ToString(), string.Empty, string.Empty, string.Empty, "getFacturaDescuentos", "Código Factura", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Lighter invoice search keyed on "Número Factura". The caller passes the sort order and
        /// the extra filter, and this method passes them on unchanged, including null.
        /// </summary>
        internal DataTable getFacturaCorta(string filtroValor, string columna, string filtroAdicional, bool primeros200, string orderBy)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getFacturaCorta", "Número Factura", primeros200, S_ConexionBD.getConexion());
            }
            catch (Exception x)
            {
                // Any failure keeps its own exception object, but its Source is replaced with a
                // label naming this query, so callers can tell where it came from.
                x.Source = "Error al obtener las facturas (getFacturaCorta)";
                throw x;
            }
        }

        /// <summary>
        /// Returns a new list on every call, so callers may modify it without affecting other
        /// callers.
        /// </summary>
        public List<string> ColumnasXML()
        {
            return new List<string>
            {
                "DTE", "Recibo XML", "TED"
            };
        }

        /// <summary>
        /// Invoice lines for one invoice; unlike the other lookups the source name carries the dbo
        /// schema prefix.
        /// </summary>
        internal DataTable getDetalleFactura(Obj_Factura codFactura)
        {
            return ConsultaBD.BuscarCualquierColumna("Código Factura", codFactura.CodFactura.ToString(), string.Empty, string.Empty, string.Empty, "dbo.getDetalleFactura", "Código Factura", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Data for printing one invoice; the filter column is passed in square brackets here,
        /// while the other lookups pass it bare.
        /// </summary>
        internal DataTable getFacturaImprime(Obj_Factura f)
        {
            return ConsultaBD.BuscarCualquierColumna("[Código Factura]", f.CodFactura.ToString(), string.Empty, string.Empty, string.Empty, "getFacturaImprime", "Código Factura", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Saves the header, lines, non-guide references, taxes and any discounts or surcharges
        /// inside one transaction. It returns the invoice code, which may be the one produced by
        /// the header procedure.
        /// </summary>
        internal string setFactura(Obj_Factura f, Obj_Cliente cl, Opciones contexto)
        {
            // Declared outside the try so the catch blocks can roll back and the finally block can
            // close them.
            SqlConnection con = null;
            SqlTransaction tr = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                // Every later command runs on this one transaction, so a failure at any stage
                // undoes the header and all child rows together.
                tr = con.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tr;

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setFactura";

                #region Parámetros Factura

                // The current invoice code is sent along with the header; whatever the procedure
                // returns replaces it further down.
                cmd.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal).Value = f.CodFactura;
                cmd.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = cl.CodCliente;

                cmd.Parameters.Add("@COD_PUNTO", SqlDbType.Decimal).Value = cl.CodPunto;

                cmd.Parameters.Add("@NUMERO_FACTURA", SqlDbType.Decimal).Value = f.NumeroFactura;
                cmd.Parameters.Add("@ELECTRONICA", SqlDbType.Bit).Value = f.Electronica;
                cmd.Parameters.Add("@FECHA", SqlDbType.DateTime).Value = f.Fecha;
                cmd.Parameters.Add("@NETO", SqlDbType.BigInt).Value = f.Neto;
                cmd.Parameters.Add("@IVA", SqlDbType.BigInt).Value = f.Iva;
                cmd.Parameters.Add("@OTROS_IMPUESTOS", SqlDbType.BigInt).Value = f.OtrosImpuestos;
                cmd.Parameters.Add("@OTROS_IMPUESTOS_RECUPERABLES", SqlDbType.BigInt).Value = f.OtrosImpuestosRecuperables;
                cmd.Parameters.Add("@TOTAL", SqlDbType.BigInt).Value = f.Total;
                cmd.Parameters.Add("@EXENTA", SqlDbType.Bit).Value = f.Exenta;

                cmd.Parameters.Add("@FECHA_IMPRESION", SqlDbType.DateTime).Value = f.FechaImpresion;
                cmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar, 200).Value = f.Observacion;
                cmd.Parameters.Add("@ORDEN_COMPRA", SqlDbType.VarChar, 20).Value = f.OrdenCompra;
                cmd.Parameters.Add("@FECHA_OC", SqlDbType.DateTime).Value = f.FechaOC;
                cmd.Parameters.Add("@NOTA_PEDIDO", SqlDbType.VarChar, 20).Value = f.NotaPedido;
                cmd.Parameters.Add("@FECHA_NOTA_PEDIDO", SqlDbType.DateTime).Value = f.FechaNotaPedido;
                cmd.Parameters.Add("@RUT_CLIENTE", SqlDbType.Decimal).Value = cl.Rut;
                cmd.Parameters.Add("@DV_CLIENTE", SqlDbType.VarChar, 1).Value = cl.Dv;
                cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar, 100).Value = cl.RazonSocial;
                cmd.Parameters.Add("@GIRO", SqlDbType.VarChar, 100).Value = cl.Giro;
                cmd.Parameters.Add("@TELEFONO", SqlDbType.VarChar, 30).Value = f.TelefonoCliente;
                cmd.Parameters.Add("@DIRECCION", SqlDbType.VarChar, 100).Value = f.DireccionCliente;
                cmd.Parameters.Add("@COMUNA", SqlDbType.VarChar, 50).Value = f.ComunaCliente;

                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = f.Vigente;

                // The procedure receives the text form of contexto, so the name or value of
                // Opciones becomes the operation mode.
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = contexto.ToString();
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = f.CodEnvioDTE;
                cmd.Parameters.Add("@TOTAL_EXENTO", SqlDbType.BigInt).Value = f.TotalExento;
                cmd.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = f.TipoDT.ToString();

                // A size of -1 maps these parameters to varchar(max), so the full DTE and TED XML
                // texts are not cut short.
                cmd.Parameters.Add("@DTE", SqlDbType.VarChar, -1).Value = f.DTE_SinDeclaracion;
                cmd.Parameters.Add("@TED", SqlDbType.VarChar, -1).Value = f.TED;
                // The receipt fields are always sent as database NULL when saving; this method
                // never fills them.
                cmd.Parameters.Add("@NOMBRE_RECIBE", SqlDbType.VarChar, 100).Value = DBNull.Value;
                cmd.Parameters.Add("@RUT_RECIBE", SqlDbType.VarChar, 10).Value = DBNull.Value;
                cmd.Parameters.Add("@RECINTO_RECIBE", SqlDbType.VarChar, 80).Value = DBNull.Value;
                cmd.Parameters.Add("@RECIBO_XML", SqlDbType.VarChar, -1).Value = DBNull.Value;

                cmd.Parameters.Add("@TIPO_VENTA", SqlDbType.SmallInt).Value = f.TipoVenta;
                cmd.Parameters.Add("@AJUSTE_IVA", SqlDbType.SmallInt).Value = f.AjusteIva;
                cmd.Parameters.Add("@IVA_NO_RETENIDO", SqlDbType.BigInt).Value = f.IvaNoRetenido;
                cmd.Parameters.Add("@VALOR_NETO_COMISION", SqlDbType.BigInt).Value = f.ValorNetoComision;
                cmd.Parameters.Add("@VALOR_EXENTO_COMISION", SqlDbType.BigInt).Value = f.ValorExentoComision;
                cmd.Parameters.Add("@IVA_COMISION", SqlDbType.BigInt).Value = f.IvaComision;
                cmd.Parameters.Add("@INDICADOR_SERVICIO", SqlDbType.SmallInt).Value = f.IndicadorServicio;

                cmd.Parameters.Add("@TIPO_DESPACHO", SqlDbType.SmallInt).Value = f.TipoDespacho;
                cmd.Parameters.Add("@CHOFER", SqlDbType.VarChar, 100).Value = f.Chofer;
                cmd.Parameters.Add("@RUT_CHOFER", SqlDbType.VarChar, 15).Value = f.RutChofer;
                cmd.Parameters.Add("@PATENTE", SqlDbType.VarChar, 10).Value = f.Patente;
                cmd.Parameters.Add("@PATENTE_CARRO", SqlDbType.VarChar, 10).Value = f.PatenteCarro;
                cmd.Parameters.Add("@RUT_TRANSPORTISTA", SqlDbType.VarChar, 15).Value = f.RutTransportista;
                cmd.Parameters.Add("@FECHA_SALIDA", SqlDbType.DateTime).Value = f.FechaSalida;
                cmd.Parameters.Add("@FECHA_LLEGADA", SqlDbType.DateTime).Value = f.FechaLlegada;
                cmd.Parameters.Add("@FORMA_PAGO", SqlDbType.SmallInt).Value = f.FormaPago;
                cmd.Parameters.Add("@DIAS_CREDITO", SqlDbType.SmallInt).Value = f.DiasCredito;
                cmd.Parameters.Add("@FECHA_VENCIMIENTO", SqlDbType.DateTime).Value = f.FechaVencimiento;

                #endregion Parámetros Factura

                // The header procedure answers with a result set, not a plain row count, so it is
                // read rather than run with ExecuteNonQuery.
                SqlDataReader dr = cmd.ExecuteReader();

                // Each row overwrites the code, so with several rows the last one wins; with none,
                // the code passed in is kept and used for all child rows.
                while (dr.Read())
                    f.CodFactura = dr[0].ToString();

                // The reader must be closed before the same connection can run the next command.
                dr.Close();

                // Detalles factura
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setDetalleFactura";

                // The same command object is reused, so the header parameters are cleared before
                // the line parameters are declared.
                cmd.Parameters.Clear();

                // Parameters are declared once without values; the loop below only reassigns
                // values, so one command serves every line.
                cmd.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_GUIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                cmd.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar, 100);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@PRECIO_NETO", SqlDbType.Decimal);
                cmd.Parameters.Add("@EXENTO", SqlDbType.Bit);

                cmd.Parameters.Add("@TAMANO", SqlDbType.Decimal);
                cmd.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar, 50);

                cmd.Parameters.Add("@UNIDAD_REFERENCIA", SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@CANTIDAD_REFERENCIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@PRECIO_REFERENCIA", SqlDbType.Decimal);

                // Identificador de Item
                cmd.Parameters.Add("@INDICADOR_AGENTE_RET", SqlDbType.Bit);
                cmd.Parameters.Add("@TIPO_CODIGO", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@VALOR_CODIGO", SqlDbType.VarChar, 35);

                cmd.Parameters.Add("@COD_RETENCION_ITEM", SqlDbType.Int);

                // Otra moneda
                cmd.Parameters.Add("@PRECIO_OTRA_MONEDA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_OTRA_MONEDA", SqlDbType.VarChar, 3);
                cmd.Parameters.Add("@FACTOR_CONVERSION", SqlDbType.Decimal);
                cmd.Parameters.Add("@MONTO_ITEM_OTRA_MONEDA", SqlDbType.Decimal);

                cmd.Parameters.Add("@MONTO_DESCUENTO_ITEM", SqlDbType.BigInt);
                cmd.Parameters.Add("@MONTO_RECARGO_ITEM", SqlDbType.BigInt);

                // Each line is inserted with the final invoice code, so the header step must have
                // finished first.
                foreach (Obj_Factura_DetalleFactura fd in f.DetallesFactura)
                {
                    cmd.Parameters["@COD_FACTURA"].Value = f.CodFactura;
                    cmd.Parameters["@COD_GUIA"].Value = fd.CodGuia;
                    cmd.Parameters["@COD_FORMATO"].Value = fd.CodFormato;
                    cmd.Parameters["@DESCRIPCION"].Value = fd.Descripcion;
                    cmd.Parameters["@CANTIDAD"].Value = fd.Cantidad;
                    cmd.Parameters["@PRECIO_NETO"].Value = fd.PrecioUnitarioNeto;
                    cmd.Parameters["@EXENTO"].Value = fd.DetalleExento;

                    cmd.Parameters["@TAMANO"].Value = fd.Tamano;
                    cmd.Parameters["@UNIDAD_MEDIDA"].Value = fd.UnidadMedida;

                    cmd.Parameters["@UNIDAD_REFERENCIA"].Value = fd.UnidadMedidaReferencia;
                    cmd.Parameters["@CANTIDAD_REFERENCIA"].Value = fd.CantidadReferencia;
                    cmd.Parameters["@PRECIO_REFERENCIA"].Value = fd.PrecioReferencia;

                    cmd.Parameters["@INDICADOR_AGENTE_RET"].Value = fd.IndicadorAgenteRetenedor;
                    cmd.Parameters["@TIPO_CODIGO"].Value = fd.TipoCodigo;
                    cmd.Parameters["@VALOR_CODIGO"].Value = fd.ValorCodigo;

                    cmd.Parameters["@COD_RETENCION_ITEM"].Value = fd.CodigoRetencionItem;

                    // Otra moneda
                    cmd.Parameters["@PRECIO_OTRA_MONEDA"].Value = fd.PrecioOtraMoneda;
                    cmd.Parameters["@COD_OTRA_MONEDA"].Value = fd.CodigoOtraMoneda;
                    cmd.Parameters["@FACTOR_CONVERSION"].Value = fd.FactorOtraMoneda;
                    cmd.Parameters["@MONTO_ITEM_OTRA_MONEDA"].Value = fd.SubtotalOtraMoneda;

                    cmd.Parameters["@MONTO_DESCUENTO_ITEM"].Value = fd.MontoDescuentoItem;
                    cmd.Parameters["@MONTO_RECARGO_ITEM"].Value = fd.MontoRecargoItem;

                    // Runs once per line; an empty line list inserts nothing, and a failing line
                    // rolls back the whole invoice.
                    cmd.ExecuteNonQuery();
                }

                // Referencias
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setReferenciasFactura";

                cmd.Parameters.Clear();
                cmd.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal);
                cmd.Parameters.Add("@TIPODT_REF", SqlDbType.SmallInt);
                // Folios are sent as text of at most 18 characters, and the attached PDF goes as
                // varbinary(max).
                cmd.Parameters.Add("@FOLIO_REF", SqlDbType.VarChar, 18);
                cmd.Parameters.Add("@FECHA_REF", SqlDbType.DateTime);
                cmd.Parameters.Add("@RAZON_REF", SqlDbType.VarChar, 90);
                cmd.Parameters.Add("@NOMBRE_ARCHIVO", SqlDbType.VarChar, 150);
                cmd.Parameters.Add("@ARCHIVO_PDF", SqlDbType.VarBinary, -1);

                // References that point to a dispatch guide are skipped. Only references whose
                // CodGuia is null, or turns into empty text, are stored here.
                foreach (Obj_Factura_DocumentosReferencia x in f.Referencias)
                {
                    if (string.IsNullOrEmpty(x.CodGuia?.ToString()))  // Si no es de Guía
                    {
                        cmd.Parameters["@COD_FACTURA"].Value = f.CodFactura;
                        cmd.Parameters["@TIPODT_REF"].Value = x.TipoDTReferencia;
                        cmd.Parameters["@FOLIO_REF"].Value = x.FolioReferencia;
                        cmd.Parameters["@FECHA_REF"].Value = x.FechaReferencia;
                        cmd.Parameters["@RAZON_REF"].Value = x.RazonReferencia;
                        cmd.Parameters["@NOMBRE_ARCHIVO"].Value = x.NombreArchivoReferencia;
                        cmd.Parameters["@ARCHIVO_PDF"].Value = x.ArchivoPDF;

                        cmd.ExecuteNonQuery();
                    }
                }

                //Facturas impuestos adicionales.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setFacturaImpuesto";

                cmd.Parameters.Clear();

                cmd.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal);
                cmd.Parameters.Add("@TIPO_IMPUESTO", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DESCRIPCION_IMPUESTO", SqlDbType.VarChar, 80);
                cmd.Parameters.Add("@TASA_IMPUESTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@MONTO_IMPUESTO", SqlDbType.BigInt);

                // Every additional tax or withholding becomes one row, linked to the same invoice
                // code.
                foreach (Obj_Factura_ImpuestosRetenciones i in f.ImpuestosRetenciones)
                {
                    cmd.Parameters["@COD_FACTURA"].Value = f.CodFactura;
                    cmd.Parameters["@TIPO_IMPUESTO"].Value = i.TipoImpuesto;
                    cmd.Parameters["@DESCRIPCION_IMPUESTO"].Value = i.DescripcionImpuesto;
                    cmd.Parameters["@TASA_IMPUESTO"].Value = i.TasaImpuesto;
                    cmd.Parameters["@MONTO_IMPUESTO"].Value = i.MontoImpuesto;

                    cmd.ExecuteNonQuery();
                }
                //Facturas impuestos adicionales.

                if (f.DescuentosRecargos != null && f.DescuentosRecargos.Count > 0)
                {
                    //Facturas descuentos recargos globales.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "dbo.setFacturaDescuentos";

                    cmd.Parameters.Clear();

                    cmd.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal);
                    cmd.Parameters.Add("@NUMERO_LINEA", SqlDbType.SmallInt);
                    cmd.Parameters.Add("@TIPO_MOVIMIENTO", SqlDbType.VarChar, 10);
                    cmd.Parameters.Add("@GLOSA", SqlDbType.VarChar, 45);
                    cmd.Parameters.Add("@TIPO_VALOR", SqlDbType.VarChar, 10);
                    cmd.Parameters.Add("@VALOR", SqlDbType.Decimal);
                    cmd.Parameters.Add("@VALOR_OTRA_MONEDA", SqlDbType.Decimal);
                    cmd.Parameters.Add("@INDICADOR_EXENCION", SqlDbType.SmallInt);

                    // Each entry sends its movement type and value type in their text form, as
                    // produced by ToString.
                    foreach (Obj_Factura_DescuentosRecargos dr2 in f.DescuentosRecargos)
                    {
                        cmd.Parameters["@COD_FACTURA"].Value = f.CodFactura;
                        cmd.Parameters["@NUMERO_LINEA"].Value = dr2.NumeroLinea;
                        cmd.Parameters["@TIPO_MOVIMIENTO"].Value = dr2.TipoMovimiento.ToString();
                        cmd.Parameters["@GLOSA"].Value = dr2.Glosa;
                        cmd.Parameters["@TIPO_VALOR"].Value = dr2.TipoValor.ToString();
                        cmd.Parameters["@VALOR"].Value = dr2.Valor;
                        cmd.Parameters["@VALOR_OTRA_MONEDA"].Value = dr2.ValorOtraMoneda;
                        // A missing exemption indicator goes to the database as NULL; otherwise
                        // the value is cast to Int16 to match the SmallInt parameter.
                        cmd.Parameters["@INDICADOR_EXENCION"].Value = !string.IsNullOrEmpty(dr2.IndicadorExencion?.ToString()) ? (object)(Int16)dr2.IndicadorExencion : DBNull.Value;

                        cmd.ExecuteNonQuery();
                    }
                    //Facturas descuentos recargos globales.
                }
                // Committing only here means partial writes are never kept: the invoice is stored
                // completely or not at all.
                tr.Commit();
            }
            catch (SqlException ex)
            {
                // Rollback errors are swallowed so the original error is the one reported. If
                // opening the connection failed, tr is null and the resulting error is swallowed
                // too.
                try { tr.Rollback(); }
                catch { }
                Console.WriteLine(ex.Message);
                // SQL Server reports a primary key or unique key violation as error 2627, so that
                // case is reported as a duplicate invoice.
                if (ex.Number == 2627)
                    throw new Exception("La factura ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar la factura", ex);
            }
            catch (Exception ex)
            {
                // Non-SQL failures, such as a null line or tax collection, also roll back and are
                // reported with the generic save message.
                try { tr.Rollback(); }
                catch { }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar la factura", ex);
            }
            finally
            {
                // The connection is closed on success and on failure, after the commit or rollback
                // has run.
                if (con != null) con.Close();
            }

            // The code is read only after a commit; every failure path has already thrown.
            return f.CodFactura.ToString();
        }

        /// <summary>
        /// Searches the invoice tax data in getFacturaImpuesto with a caller-chosen column, filter
        /// and sort, keyed on "Código Factura".
        /// </summary>
        internal DataTable getFacturaImpuestosRetenciones(string filtroValor, string columna, string filtroAdicional, bool primeros200, string orderBy)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getFacturaImpuesto", "Código Factura", primeros200, S_ConexionBD.getConexion());
            }
            catch (Exception x)
            {
                // As in getFacturaCorta, the same exception is rethrown with a Source that names
                // the failing query.
                x.Source = "Error al obtener las facturas (getFacturaImpuesto)";
                throw x;
            }
        }

        /// <summary>
        /// Runs the calcula_factura procedure for one period on its own connection, without an
        /// explicit transaction.
        /// </summary>
        internal void generarFacturas(string periodo)
        {
            SqlConnection con = null;

            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();

                SqlCommand datos = new SqlCommand("exec dbo.calcula_factura @PERIODO;", con);
                // A null period is sent as an empty string instead of as NULL.
                datos.Parameters.Add("@PERIODO", SqlDbType.VarChar).Value = periodo ?? string.Empty;
                datos.ExecuteNonQuery();
            }
            catch
            {
                // Every failure, whatever its cause, is replaced by an S_Excepcion with a fixed
                // message, and the original exception is not attached.
                throw new S_Excepcion("E", "No se pueden generar las facturas.");
            }
            finally
            {
                if (con != null) con.Close();
            }
        }

        /// <summary>
        /// Asks dbo.obtenerNumeroDTE for the next document number, using the invoice code and
        /// document type, and returns the values it lists.
        /// </summary>
        internal List<String> getNumeroFacturaElectronica(Obj_Factura f)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                // The connection is passed in unopened; GetLista receives the whole command and
                // runs it.
                cmd.Connection = S_ConexionBD.getConexion();

                cmd.CommandText = "dbo.obtenerNumeroDTE";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add("@CODIGO", SqlDbType.Decimal).Value = f.CodFactura;
                cmd.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = f.TipoDT;

                List<String> lista = new List<String>();
                lista = ConsultaBD.GetLista(cmd, null);

                // An empty answer counts as an error, because no number can be assigned to the
                // document.
                if (lista.Count == 0)
                    throw new Exception("Error al obtener el número de la factura.\nRevise que existan autorizaciones (Timbres) válidos.");

                return lista;
            }
            catch (Exception ex)
            {
                // The exception thrown above is also caught here, so the authorization message
                // ends up in both Message and Source.
                ex.Source = "Error al obtener el número de la factura.\nRevise que existan autorizaciones (Timbres) válidos.";
                throw ex;
            }
        }

        #region Guía de despacho

        /// <summary>
        /// Detaches a dispatch guide from its invoice by setting the guide's cod_factura to NULL.
        /// </summary>
        internal void QuitarGuiaReferenciada(Obj_GuiaDespacho g)
        {
            SqlConnection con = null;
            SqlTransaction tr = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tr = con.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tr;

                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "update guia_despacho set cod_factura=null where cod_guia=@COD_GUIA";
                // The guide code is turned into text and then bound to a Decimal parameter, so it
                // must hold a numeric value.
                cmd.Parameters.Add("@COD_GUIA", SqlDbType.Decimal).Value = g.CodGuia.ToString();

                cmd.ExecuteNonQuery();

                // The commit is the only step after the update; the catch blocks below do not roll
                // back, and closing the connection in finally ends the open transaction.
                tr.Commit();
            }
            catch (SqlException ex)
            {
                Console.WriteLine(ex.Message);
                // The error numbers are mapped as in setFactura: 2627 means a key violation, and
                // 50000 passes the message raised in SQL.
                if (ex.Number == 2627)
                    throw new Exception("Guia ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar", ex);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar", ex);
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }

        #endregion Guía de despacho

        #region Transporte

        /// <summary>
        /// Returns the driver, licence plate and carrier data of the 50 most recent invoices,
        /// newest first by invoice date. Rows are not made distinct, so the same data can appear
        /// more than once.
        /// </summary>
        internal DataTable GetDatosTransporte()
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();

            cmd.CommandText = @"select top 50 
                                    [Chofer], [Rut Chofer], [Patente], [Patente Carro], [Rut Transportista] 
                                from 
                                    getFactura 
                                order by [Fecha Factura] desc";

            // GetTabla receives the command with its connection still unopened and returns the
            // result as a DataTable.
            return ConsultaBD.GetTabla(cmd);
        }

        #endregion Transporte
    }
}
