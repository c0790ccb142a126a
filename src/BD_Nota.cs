/*
 * Saves a credit or debit note and its child rows to SQL Server, and reads notes back through
 * database views and stored procedures. setNota writes the header first through a stored procedure
 * whose result supplies the note code. It then reuses one command inside one transaction to write
 * detail lines, reference documents, taxes and, when present, discounts and surcharges, each keyed
 * by that code. Each read method either builds a query filtered by the note code or hands its
 * filters to ConsultaBD.BuscarCualquierColumna with a view name and key column.
 * getNumeroNotaElectronica asks the database for the next electronic number and rejects an empty
 * or zero answer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Obj_Produccion;
using SqlTrans = System.Data.SqlClient.SqlTransaction;
using static Obj_Produccion.Listados;
namespace Produccion
{
    /// <summary>
    /// Holds no state; each method gets its own connection from S_ConexionBD.getConexion, so calls
    /// share nothing between them.
    /// </summary>
    public class BD_Nota
    {
        internal string setNota(Obj_Nota n, Obj_Cliente c, Opciones contexto)
        {
            // Declared outside the try so the catch blocks can roll back and finally can close. If
            // getConexion or Open fails, tran is still null, the Rollback call throws, and the
            // empty catch swallows that error before the original one is rethrown.
            SqlConnection conn = null;
            SqlTrans tran = null;

            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                // Every later command joins this transaction, so the header and all child rows are
                // committed together or not at all.
                tran = conn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.Transaction = tran;

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setNota";

                cmd.Parameters.Add("@COD_NOTA", SqlDbType.Decimal).Value = n.CodNota;
                cmd.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = c.CodCliente;
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = n.CodEnvioDTE;
                cmd.Parameters.Add("@NUMERO_NOTA", SqlDbType.Int).Value = n.NumeroNota;
                cmd.Parameters.Add("@NOTA_ELECTRONICA", SqlDbType.Bit).Value = n.Electronica;
                cmd.Parameters.Add("@NETO", SqlDbType.BigInt).Value = n.Neto;
                cmd.Parameters.Add("@IVA", SqlDbType.BigInt).Value = n.Iva;
                cmd.Parameters.Add("@EXENTA", SqlDbType.Bit).Value = n.Exenta;
                cmd.Parameters.Add("@OTROS_IMPUESTOS", SqlDbType.BigInt).Value = n.OtrosImpuestos;
                cmd.Parameters.Add("@OTROS_IMPUESTOS_RECUPERABLES", SqlDbType.BigInt).Value = n.OtrosImpuestosRecuperables;
                cmd.Parameters.Add("@TOTAL", SqlDbType.BigInt).Value = n.Total;
                cmd.Parameters.Add("@FECHA_NOTA", SqlDbType.DateTime).Value = n.Fecha;
                cmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = n.Observacion;
                cmd.Parameters.Add("@DEBITO_CREDITO", SqlDbType.Char).Value = n.DebitoCredito;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = n.Vigente;
                cmd.Parameters.Add("@TIPO_DT",SqlDbType.SmallInt).Value = n.TipoDT;
                cmd.Parameters.Add("@DTE", SqlDbType.VarChar).Value = n.DTE_SinDeclaracion;
                cmd.Parameters.Add("@TED", SqlDbType.VarChar).Value = n.TED;
                cmd.Parameters.Add("@TOTAL_EXENTO", SqlDbType.BigInt).Value = n.TotalExento;
                cmd.Parameters.Add("@AJUSTE_IVA", SqlDbType.SmallInt).Value = n.AjusteIva;
                cmd.Parameters.Add("@DIRECCION", SqlDbType.VarChar).Value = n.Direccion;
                cmd.Parameters.Add("@COMUNA", SqlDbType.VarChar).Value = n.Comuna;
                cmd.Parameters.Add("@FECHA_IMPRESION", SqlDbType.DateTime).Value = n.FechaImpresion;
                cmd.Parameters.Add("@NUMERO_DESIGNADO", SqlDbType.Int).Value = n.NumeroDesignado;
                cmd.Parameters.Add("@IVA_NO_RETENIDO", SqlDbType.BigInt).Value = n.IvaNoRetenido;
                cmd.Parameters.Add("@VALOR_NETO_COMISION", SqlDbType.BigInt).Value = n.ValorNetoComision;
                cmd.Parameters.Add("@VALOR_EXENTO_COMISION", SqlDbType.BigInt).Value = n.ValorExentoComision;
                cmd.Parameters.Add("@IVA_COMISION", SqlDbType.BigInt).Value = n.IvaComision;
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = contexto.ToString();

                // The header procedure returns the note code as a result set, and the loop keeps
                // the first column of the last row read. If no row comes back, CodNota keeps the
                // value it had on entry. For example, an incoming code of 0 with one returned row
                // of 1532 leaves CodNota as "1532", and every child row below uses 1532.
                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    n.CodNota = rdr[0].ToString();
                }
                // The reader must be closed before the same connection runs another command,
                // because by default a connection allows only one open reader.
                rdr.Close();

                // Clearing is required because the same command object is reused; otherwise the
                // header parameters would be sent along to setDetalleNota.
                cmd.Parameters.Clear();
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "setDetalleNota";
                // Parameters are declared once and only their values change per item, so there is
                // one procedure call per detail line, each tagged with the code read back from the
                // header.
                cmd.Parameters.Add("@COD_NOTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@PRECIO_UNITARIO", SqlDbType.Decimal);
                cmd.Parameters.Add("@EXENTO", SqlDbType.Bit);
                cmd.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@INDICADOR_AGENTE_RET", SqlDbType.Bit);
                cmd.Parameters.Add("@TIPO_CODIGO", SqlDbType.VarChar, 10);
                cmd.Parameters.Add("@VALOR_CODIGO", SqlDbType.VarChar, 35);
                cmd.Parameters.Add("@COD_RETENCION_ITEM", SqlDbType.Int);
                cmd.Parameters.Add("@PRECIO_OTRA_MONEDA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_OTRA_MONEDA", SqlDbType.VarChar, 3);
                cmd.Parameters.Add("@FACTOR_CONVERSION", SqlDbType.Decimal);
                cmd.Parameters.Add("@MONTO_ITEM_OTRA_MONEDA", SqlDbType.Decimal);
                foreach (Obj_Nota_DetalleNota det in n.DetalleNotas)
                {
                    cmd.Parameters["@COD_NOTA"].Value = n.CodNota;
                    cmd.Parameters["@DESCRIPCION"].Value = det.Descripcion;
                    cmd.Parameters["@CANTIDAD"].Value = det.Cantidad;
                    cmd.Parameters["@PRECIO_UNITARIO"].Value = det.PrecioUnitario;
                    cmd.Parameters["@EXENTO"].Value = det.DetalleExento;
                    cmd.Parameters["@UNIDAD_MEDIDA"].Value = det.UnidadMedida;
                    cmd.Parameters["@INDICADOR_AGENTE_RET"].Value = det.IndicadorAgenteRetenedor;
                    cmd.Parameters["@TIPO_CODIGO"].Value = det.TipoCodigo;
                    cmd.Parameters["@VALOR_CODIGO"].Value = det.ValorCodigo;
                    cmd.Parameters["@COD_RETENCION_ITEM"].Value = det.CodigoRetencionItem;
                    cmd.Parameters["@PRECIO_OTRA_MONEDA"].Value = det.PrecioOtraMoneda;
                    cmd.Parameters["@COD_OTRA_MONEDA"].Value = det.CodigoOtraMoneda;
                    cmd.Parameters["@FACTOR_CONVERSION"].Value = det.FactorOtraMoneda;
                    cmd.Parameters["@MONTO_ITEM_OTRA_MONEDA"].Value = det.SubtotalOtraMoneda;
                    cmd.ExecuteNonQuery();
                }

                // Reference documents follow the same pattern. Each row sends both CodFactura and
                // CodNotaReferencia, plus a file name and its binary content.
                cmd.Parameters.Clear();
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "setNotaReferencia";
                cmd.Parameters.Add("@COD_NOTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_NOTA_REFERENCIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_REFERENCIA_SII", SqlDbType.SmallInt);
                cmd.Parameters.Add("@TIPODT_REF", SqlDbType.SmallInt);
                cmd.Parameters.Add("@FOLIO_REF", SqlDbType.VarChar, 18);
                cmd.Parameters.Add("@FECHA_REF", SqlDbType.DateTime);
                cmd.Parameters.Add("@RAZON_REF", SqlDbType.VarChar, 90);
                cmd.Parameters.Add("@NOMBRE_ARCHIVO", SqlDbType.VarChar, 250);
                // Size -1 maps to varbinary(max), so the attached file is not cut to a fixed
                // length.
                cmd.Parameters.Add("@ARCHIVO", SqlDbType.VarBinary, -1);
                foreach (Obj_Nota_DocumentosReferencia docRef in n.DocumentosReferencia)
                {
                    cmd.Parameters["@COD_NOTA"].Value = n.CodNota;
                    cmd.Parameters["@COD_FACTURA"].Value = docRef.CodFactura;
                    cmd.Parameters["@COD_NOTA_REFERENCIA"].Value = docRef.CodNotaReferencia;
                    cmd.Parameters["@COD_REFERENCIA_SII"].Value = docRef.CodigoReferenciaSII;
                    cmd.Parameters["@TIPODT_REF"].Value = docRef.TipoDTReferencia;
                    cmd.Parameters["@FOLIO_REF"].Value = docRef.FolioReferencia;
                    cmd.Parameters["@FECHA_REF"].Value = docRef.FechaReferencia;
                    cmd.Parameters["@RAZON_REF"].Value = docRef.RazonReferencia;
                    cmd.Parameters["@NOMBRE_ARCHIVO"].Value = docRef.NombreArchivoReferencia;
                    cmd.Parameters["@ARCHIVO"].Value = docRef.ArchivoPDF;
                    cmd.ExecuteNonQuery();
                }

                // Taxes and withholdings are written with one procedure call per entry, again
                // keyed by the saved note code.
                cmd.Parameters.Clear();
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "setNotaImpuestos";
                cmd.Parameters.Add("@COD_NOTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@TIPO_IMPUESTO", SqlDbType.SmallInt);
                cmd.Parameters.Add("@DESCRIPCION_IMPUESTO", SqlDbType.VarChar, 80);
                cmd.Parameters.Add("@TASA_IMPUESTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@MONTO_IMPUESTO", SqlDbType.BigInt);
                foreach (Obj_Nota_ImpuestosRetenciones imp in n.ImpuestosRetenciones)
                {
                    cmd.Parameters["@COD_NOTA"].Value = n.CodNota;
                    cmd.Parameters["@TIPO_IMPUESTO"].Value = imp.TipoImpuesto;
                    cmd.Parameters["@DESCRIPCION_IMPUESTO"].Value = imp.DescripcionImpuesto;
                    cmd.Parameters["@TASA_IMPUESTO"].Value = imp.TasaImpuesto;
                    cmd.Parameters["@MONTO_IMPUESTO"].Value = imp.MontoImpuesto;
                    cmd.ExecuteNonQuery();
                }

                // Discounts and surcharges are the only child list checked for null, so a note
                // without them skips this procedure entirely.
                if (n.DescuentosRecargos != null && n.DescuentosRecargos.Count > 0)
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.CommandText = "dbo.setNotaDescuentos";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("@COD_NOTA", SqlDbType.Decimal);
                    cmd.Parameters.Add("@NUMERO_LINEA", SqlDbType.SmallInt);
                    cmd.Parameters.Add("@TIPO_MOVIMIENTO", SqlDbType.VarChar, 10);
                    cmd.Parameters.Add("@GLOSA", SqlDbType.VarChar, 45);
                    cmd.Parameters.Add("@TIPO_VALOR", SqlDbType.VarChar, 10);
                    cmd.Parameters.Add("@VALOR", SqlDbType.Decimal);
                    cmd.Parameters.Add("@VALOR_OTRA_MONEDA", SqlDbType.Decimal);
                    cmd.Parameters.Add("@INDICADOR_EXENCION", SqlDbType.SmallInt);
                    foreach (Obj_Nota_DescuentosRecargos desc in n.DescuentosRecargos)
                    {
                        cmd.Parameters["@COD_NOTA"].Value = n.CodNota;
                        cmd.Parameters["@NUMERO_LINEA"].Value = desc.NumeroLinea;
                        // TipoMovimiento and TipoValor are sent as their ToString text, so the
                        // stored values depend on how those types render as text.
                        cmd.Parameters["@TIPO_MOVIMIENTO"].Value = desc.TipoMovimiento.ToString();
                        cmd.Parameters["@GLOSA"].Value = desc.Glosa;
                        cmd.Parameters["@TIPO_VALOR"].Value = desc.TipoValor.ToString();
                        cmd.Parameters["@VALOR"].Value = desc.Valor;
                        cmd.Parameters["@VALOR_OTRA_MONEDA"].Value = desc.ValorOtraMoneda;
                        // IndicadorExencion is cast to a nullable short and rendered as text. When
                        // the cast yields no value it renders as empty text and DBNull is sent;
                        // otherwise the value is sent as a short.
                        cmd.Parameters["@INDICADOR_EXENCION"].Value = ((short?)desc.IndicadorExencion).ToString() != string.Empty ? (short)desc.IndicadorExencion : (object)DBNull.Value;
                        cmd.ExecuteNonQuery();
                    }
                }

                // Commit runs only after every child list has been written; any exception before
                // this point leaves nothing committed.
                tran.Commit();
            }
            catch (SqlException e)
            {
                // A rollback failure is ignored so that the original error, not the rollback
                // error, reaches the caller.
                try { tran.Rollback(); }
                catch { /*Se ignora*/ }
                Console.WriteLine(e.Message);
                // SQL Server error 2627 is a primary key or unique constraint violation, reported
                // here as a note that already exists; any other SQL error gets a generic save
                // message. The text goes into Source, while Message keeps the driver's own text.
                if (e.Number == 2627) e.Source = "La nota ya existe!";
                else e.Source = "Error al guardar la nota";
                throw e;
            }
            catch (Exception e)
            {
                try { tran.Rollback(); }
                catch { /*Se ignora*/ }
                Console.WriteLine(e.Message);
                // Non-SQL failures, such as a null child list or a parameter value that cannot be
                // converted, get the generic message.
                e.Source = "Error al guardar la nota";
                throw e;
            }
            finally
            {
                // Closing the connection also rolls back a transaction that was neither committed
                // nor rolled back.
                if (conn != null)
                    conn.Close();
            }
            // Reached only after a successful commit; returns the code as it was set from the
            // header result.
            return n.CodNota.ToString();
        }
        /// <summary>
        /// Loads the print data for one note from the getNotaImprime view, matched on its Código
        /// Nota column; only CodNota of the argument is used. The command is handed to
        /// ConsultaBD.GetTabla with a connection that has not been opened here.
        /// </summary>
        internal DataTable getNotaImprime(Obj_Nota codNota)
        {
            SqlCommand getQuery = new SqlCommand(@"select * from dbo.getNotaImprime where [Código Nota]=@COD_NOTA", S_ConexionBD.getConexion());
            getQuery.Parameters.Add("@COD_NOTA", SqlDbType.Decimal).Value = codNota.CodNota;
            return ConsultaBD.GetTabla(getQuery);
        }

        internal List<string> ColumnasXML()
        {
            return new List<string>() { "DTE", "TED" };
        }

        /// <summary>
        /// Searches the getNota view through ConsultaBD.BuscarCualquierColumna with Código Nota as
        /// key column. When vigente is true the text Vigente is passed as the extra filter;
        /// otherwise an empty filter is passed. primeros200 is handed through unchanged.
        /// </summary>
        internal DataTable getNota(string filtroValor, string columna, bool vigente, string filtroAdicional, string orderBy, bool primeros200)
        {
            string filtroNota = string.Empty;
            if (vigente)
                filtroNota = "Vigente";
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, filtroNota, filtroAdicional, orderBy, "getNota", "Código Nota", primeros200, S_ConexionBD.getConexion());
        }
        /// <summary>
        /// Returns the detail lines of one note from the getDetalleNota view, filtered by CodNota.
        /// </summary>
        internal DataTable getDetalleNota(Obj_Nota codNota)
        {
            SqlCommand getQuery = new SqlCommand(@"select * from getDetalleNota where [Código Nota]=@COD_NOTA", S_ConexionBD.getConexion());
            getQuery.Parameters.Add("@COD_NOTA", SqlDbType.Decimal).Value = codNota.CodNota;
            return ConsultaBD.GetTabla(getQuery);
        }
        /// <summary>
        /// Searches the getNotaCorta view keyed by Número Nota, with no vigente filter, no ordering
        /// and false for the row-limit flag. Any failure is rethrown with Source set to a message
        /// about loading notes.
        /// </summary>
        internal DataTable getNotaCorta(string filtroValor, string columna, string filtroAdicional)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, "", "getNotaCorta", "Número Nota", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las notas";
                throw ex;
            }
        }
        /// <summary>
        /// Reads the reference documents of one note, ordered by the Tipo Documento column, and
        /// sets a descriptive Source on any failure.
        /// </summary>
        internal DataTable getNotaReferencias(Obj_Nota codNota)
        {
            try
            {
                SqlCommand query = new SqlCommand();
                query.Connection = S_ConexionBD.getConexion();
                query.CommandText = @" select * from dbo.getNotaReferencias where [Código Nota]=@COD_NOTA order by [Tipo Documento]";
                query.Parameters.Add("@COD_NOTA", SqlDbType.Decimal).Value = codNota.CodNota;
                return ConsultaBD.GetTabla(query);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las notas de referencia";
                throw ex;
            }
        }
        /// <summary>
        /// Reads the tax and withholding rows of one note from the getNotaImpuestos view, filtered
        /// by CodNota.
        /// </summary>
        internal DataTable getNotaImpuestosRetenciones(Obj_Nota codNota)
        {
            try
            {
                SqlCommand query = new SqlCommand();
                query.Connection = S_ConexionBD.getConexion();
                query.CommandText = @" select * from dbo.getNotaImpuestos where [Código Nota]=@COD_NOTA";
                query.Parameters.Add("@COD_NOTA", SqlDbType.Decimal).Value = codNota.CodNota;
                return ConsultaBD.GetTabla(query);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los impuestos y retenciones";
                throw ex;
            }
        }
        /// <summary>
        /// Reads the discount and surcharge rows of one note from the getNotaDescuentos view,
        /// filtered by CodNota.
        /// </summary>
        internal DataTable getNotaDescuentos(Obj_Nota codNota)
        {
            try
            {
                SqlCommand query = new SqlCommand();
                query.Connection = S_ConexionBD.getConexion();
                query.CommandText = @" select * from dbo.getNotaDescuentos where [Código Nota]=@COD_NOTA";
                query.Parameters.Add("@COD_NOTA", SqlDbType.Decimal).Value = codNota.CodNota;
                return ConsultaBD.GetTabla(query);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los descuentos y recargos";
                throw ex;
            }
        }
        /// <summary>
        /// Searches the getNotasFacturas view keyed by Código Documento; the vigente and top200
        /// flags work as in getNota.
        /// </summary>
        internal DataTable getNotasFacturas(string filtroValor, string columna, bool top200, bool vigente, string filtroAdicional, string orderBy)
        {
            try
            {
                string filtroNota = "";
                if (vigente)
                    filtroNota = "Vigente";
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, filtroNota, filtroAdicional, orderBy, "getNotasFacturas", "Código Documento", top200, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los documentos de referencia";
                throw ex;
            }
        }
        /// <summary>
        /// Calls obtenerNumeroDTE with the note code and document type and returns the list it
        /// yields. The first entry is treated as the number: an empty list, a blank first entry or
        /// the text 0 each raise an error asking to check that valid authorizations exist. The bare
        /// rethrow keeps the original stack, so errors reach the caller unchanged.
        /// </summary>
        internal List<string> getNumeroNotaElectronica(Obj_Nota n)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = S_ConexionBD.getConexion();
                cmd.CommandText = "dbo.obtenerNumeroDTE ";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@CODIGO", System.Data.SqlDbType.Decimal).Value = n.CodNota;
                cmd.Parameters.Add("@TIPO_DT",System.Data.SqlDbType.SmallInt).Value = n.TipoDT;
                List<string> lista = new List<string>();
                lista = ConsultaBD.GetLista(cmd, null);
                if (lista.Count == 0 || string.IsNullOrWhiteSpace(lista[0]) || lista[0] == "0")
                    throw new Exception("Error al obtener el número de nota.\nRevise que existan autorizaciones (Timbres) válidos.");
                return lista;
            }
            catch
            {
                throw;
            }
        }
    }
}
