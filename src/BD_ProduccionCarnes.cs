/*
 * Writes and reads production detail rows in SQL Server. SetDetalleProduccionCarnes sends each
 * item of a list to the setDetalleProduccionCarnes stored procedure inside one transaction, so the
 * list is saved as a whole or not at all. The two read methods pass their filters to
 * ConsultaBD.BuscarCualquierColumna with a view name and key column, and always pass an empty
 * extra filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util;
using Obj_Produccion;
using SqlTrans = System.Data.SqlClient.SqlTransaction;
using static Obj_Produccion.Listados;
namespace Produccion
{
    public class BD_ProduccionCarnes
    {
        /// <summary>
        /// Each item becomes one call to the stored procedure. The Eliminar flag is passed per row,
        /// so the same call carries both saves and removals as the procedure decides. An empty list
        /// opens a transaction and commits without any calls.
        /// </summary>
        internal void SetDetalleProduccionCarnes(List<Obj_ProduccionCarnes> detalle)
        {
            SqlConnection conn = null;
            SqlTransaction tran = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                tran = conn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.Transaction = tran;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = @"setDetalleProduccionCarnes";

                cmd.Parameters.Clear();
                // Parameters are created once and only their values are replaced per item, so each
                // call sends all twenty parameters.
                cmd.Parameters.Add("@COD_PRODUCTOPC", SqlDbType.Decimal);
                cmd.Parameters.Add("@NUMERO_OPERACION", SqlDbType.BigInt);
                cmd.Parameters.Add("@SEMANA_PRODUCCION", SqlDbType.SmallInt);
                cmd.Parameters.Add("@ANIO_PRODUCCION", SqlDbType.SmallInt);
                cmd.Parameters.Add("@FECHA_PRODUCCION", SqlDbType.DateTime);
                cmd.Parameters.Add("@FECHA_ENTREGA", SqlDbType.DateTime);
                cmd.Parameters.Add("@DESTINO_ENTREGA", SqlDbType.VarChar);
                cmd.Parameters.Add("@FECHA_LIMITE", SqlDbType.DateTime);
                cmd.Parameters.Add("@CANTIDAD_BATCH", SqlDbType.SmallInt);
                cmd.Parameters.Add("@PESO_BATCH", SqlDbType.Decimal);
                cmd.Parameters.Add("@PESO_TOTAL", SqlDbType.Decimal);
                cmd.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar);
                cmd.Parameters.Add("@AREA_DESTINO", SqlDbType.VarChar);
                cmd.Parameters.Add("@PESO_FORMATO", SqlDbType.Decimal);
                cmd.Parameters.Add("@CANTIDAD_FORMATO", SqlDbType.SmallInt);
                cmd.Parameters.Add("@POST_PROCESO", SqlDbType.VarChar);
                cmd.Parameters.Add("@ETIQUETADO", SqlDbType.Bit);
                cmd.Parameters.Add("@ORIGEN_NECESIDAD", SqlDbType.VarChar);
                cmd.Parameters.Add("@REFERENCIA_ORIGEN", SqlDbType.VarChar);
                cmd.Parameters.Add("@ELIMINAR", SqlDbType.Bit);

                foreach (var item in detalle)
                {
                    cmd.Parameters["@COD_PRODUCTOPC"].Value = item.CodProducto;
                    cmd.Parameters["@NUMERO_OPERACION"].Value = item.NumeroOperacion;
                    cmd.Parameters["@SEMANA_PRODUCCION"].Value = item.Semana;
                    cmd.Parameters["@ANIO_PRODUCCION"].Value = item.Año;
                    cmd.Parameters["@FECHA_PRODUCCION"].Value = item.FechaProduccion;
                    cmd.Parameters["@FECHA_ENTREGA"].Value = item.FechaEntrega;
                    cmd.Parameters["@DESTINO_ENTREGA"].Value = item.DestinoEntrega;
                    cmd.Parameters["@FECHA_LIMITE"].Value = item.FechaLimite;
                    cmd.Parameters["@CANTIDAD_BATCH"].Value = item.CantidadBatch;
                    cmd.Parameters["@PESO_BATCH"].Value = item.PesoBatch;
                    cmd.Parameters["@PESO_TOTAL"].Value = item.PesoTotal;
                    cmd.Parameters["@UNIDAD_MEDIDA"].Value = item.UnidadMedida;
                    cmd.Parameters["@AREA_DESTINO"].Value = item.AreaDestino;
                    cmd.Parameters["@PESO_FORMATO"].Value = item.PesoFormato;
                    cmd.Parameters["@CANTIDAD_FORMATO"].Value = item.CantidadFormato;
                    cmd.Parameters["@POST_PROCESO"].Value = item.PostProceso;
                    cmd.Parameters["@ETIQUETADO"].Value = item.Etiquetado;
                    cmd.Parameters["@ORIGEN_NECESIDAD"].Value = item.OrigenNecesidad;
                    cmd.Parameters["@REFERENCIA_ORIGEN"].Value = item.ReferenciaOrigen;
                    cmd.Parameters["@ELIMINAR"].Value = item.Eliminar;

                    cmd.ExecuteNonQuery();

                }

                // Commit runs only after every item has succeeded; a failure on any item rolls
                // back the ones already sent.
                tran.Commit();
            }
            catch (SqlException ex)
            {
                // If the connection failed before the transaction began, tran is null and this
                // rollback attempt throws, which the empty catch swallows.
                try { tran.Rollback(); }
                catch { /*Se ignora*/ }
                Console.WriteLine(ex.Message);
                // Error 2627 is a primary key or unique constraint violation. Error 50000 is the
                // number SQL Server gives to custom errors raised with a message text, so that
                // text is passed on as the new message. Any other SQL error becomes a generic save
                // message, and the original exception is kept as InnerException in each case.
                if(ex.Number == 2627)
                    throw new Exception("leyenda ya existe!", ex);
                if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                throw new Exception("Error al guardar", ex);
            }
            catch(Exception ex)
            {
                // Non-SQL failures are wrapped in the same generic message, with the original
                // exception as InnerException.
                try { tran.Rollback(); }
                catch { /*Se ignora*/ }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar", ex);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }
        /// <summary>
        /// Searches the getDetalleProduccionCarnes view keyed by Número Operación; primeros200 is
        /// passed through unchanged.
        /// </summary>
        internal DataTable GetDetalleProduccionCarnes(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getDetalleProduccionCarnes", "Número Operación", primeros200, S_ConexionBD.getConexion());
        }
        /// <summary>
        /// Searches the getPlanificacionAlimentosCarnes view keyed by Código Material, in the same
        /// way as the method above.
        /// </summary>
        internal DataTable GetPlanificacionAlimentosCarnes(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        { 
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getPlanificacionAlimentosCarnes", "Código Material", primeros200, S_ConexionBD.getConexion());
        }
    }
}
