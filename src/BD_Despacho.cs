/*
 * Data-access layer for dispatches, packing lists and their detail rows, all run against the
 * connection from S_ConexionBD.getConexion(). The read methods turn a few flags into arguments for
 * the shared ConsultaBD.BuscarCualquierColumna helper, each aimed at its own view, and return its
 * DataTable. GetUltimoPalletDespachoAnteriores runs its own scalar query to find the highest
 * pallet number already used. SetDespacho writes a whole dispatch tree in one transaction: first
 * the dispatch, then each packing list, then each detail line. Each level reads back the code the
 * database assigns and copies it into the children before they are saved.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Obj_Produccion;
using Util;
using static Obj_Produccion.Listados;

namespace Produccion
{
    /// <summary>
    /// Holds no state, so every method opens its own connection and an instance can be reused
    /// freely.
    /// </summary>
    class BD_Despacho
    {
        /// <summary>
        /// Lists dispatches from the getDespacho view, keyed by "Código Despacho", passing the
        /// search column and value through to the shared helper.
        /// </summary>
        internal DataTable GetDespacho(string filtroValor, string columna, bool vigente, string filtroAdicional, bool primeros200)
        {

            // The helper is given the name of the validity column only when filtering is wanted;
            // an empty string means no validity filter.
            string _Vigente = string.Empty;
            if (vigente)
                _Vigente = "Vigente";
            // A null extra filter becomes empty so the helper never receives null for it.
            if (filtroAdicional == null)
                filtroAdicional = "";
            try
            {
                // Arguments in order: search column, value, validity column, extra filter, empty
                // order-by, view name, key column, top-200 flag and a fresh connection.
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, _Vigente, filtroAdicional, string.Empty, "getDespacho", "Código Despacho", primeros200, S_ConexionBD.getConexion());

            }
            catch (Exception ex)
            {
                // Only the Source text is replaced before rethrowing, so callers can show a
                // readable context while keeping the original message and type.
                ex.Source = "Error al obtener los despachos";
                throw ex;
            }
        }

        // Listado De Packing Lists
        internal DataTable GetPackingList(string filtroValor, string columna, string filtroAdicional, bool primeros200, bool vigente)
        {
            // Same pattern as GetDespacho but over the getPackingList view; note that here the
            // vigente flag comes last in the parameter list.
            if (filtroAdicional == null)
                filtroAdicional = "";

            string _Vigente = string.Empty;
            if (vigente)
                _Vigente = "Vigente";
            try
            {
                return ConsultaBD.BuscarCualquierColumna(
                    columna,
                    filtroValor,
                    _Vigente,
                    filtroAdicional,
                    string.Empty, //orderBy
                    "getPackingList",
                    "Código Packing List",
                    primeros200,
                    S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los packing lists (getPackingList)";
                throw ex;
            }
        }

        //Imprime packing list
        internal DataTable GetPackingListImprime(long codPackingList)
        {
            try
            {
                // Looks up one packing list by its code, with no validity filter and no row limit,
                // and orders the print rows by pallet number.
                return ConsultaBD.BuscarCualquierColumna("CodigoPackingList", codPackingList.ToString(), string.Empty, string.Empty, "order by NumeroPallet", "dbo.getPackingListImprime", "NumeroPallet", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener datos para impresión de Packing List (getPackingListImprime)";
                throw ex;
            }
        }

        //Imprime packing list
        internal DataTable GetPackingListImprime(string nombreColumnaABuscar, string valorEnColumna, string filtroAdicional, string orderBy)
        {
            try
            {
                // This overload lets the caller choose the search column, but it always filters on
                // Vigente and always orders by Producto.
                return ConsultaBD.BuscarCualquierColumna(nombreColumnaABuscar, valorEnColumna, "Vigente", filtroAdicional, "order by Producto", "dbo.getPackingListImprime", "NumeroPallet", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener datos para impresión de Packing List (getPackingListImprime)";
                throw ex;
            }
        }

        // imprime resumen packing list
        internal DataTable GetPackingListResumenCliente(string nombreColumnaABuscar, string valorEnColumna, string filtroAdicional, string orderBy, bool top200, bool vigente)
        {
            // Unlike the other readers this has no try/catch, so errors reach the caller with
            // their original Source.
            String _vigente = string.Empty;

            if (vigente)
                _vigente = "Vigente";
            // Both the order-by text and the top-200 flag come from the caller here.
            return ConsultaBD.BuscarCualquierColumna(nombreColumnaABuscar, valorEnColumna, _vigente, filtroAdicional, orderBy, "getPackingListResumenCliente", "Código Packing List", top200, S_ConexionBD.getConexion());
        }

        // Buscar detalle de packing list
        internal DataTable GetDetallePackingList(Obj_PackingList pl)
        {
            try
            {
                // Searches the detail view by the packing list's own code; the column name is
                // passed already bracketed.
                return ConsultaBD.BuscarCualquierColumna("[Código Packing List]", pl.CodPackingList.ToString(), string.Empty, string.Empty, string.Empty, "dbo.getDetallePackingList", "Código Packing List", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el detalle de packing list (getDetallePackingList)";
                throw ex;
            }
        }

        internal DataTable GetDetallePackingList(string filtroValor, string columna, string filtroAdicional, bool primeros200)
        {
            try
            {
                // Passes false for the row limit, so all matching detail rows come back whatever
                // primeros200 holds.
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, string.Empty, "dbo.getDetallePackingList", "Código Packing List", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el detalle de packing list (getDetallePackingList)";
                throw ex;
            }
        }

        /// Obtiene el número de pallet más alto de los Packing Lists asociados a un despacho, 
        /// excluyendo opcionalmente un Packing List específico (útil cuando se edita un PL existente)
        public int GetUltimoPalletDespachoAnteriores(long codDespacho, long codPackingListActual)
        {
            // Stays 0 when the query yields nothing usable, so callers can number the next pallet
            // as ultimoPallet + 1.
            int ultimoPallet = 0; 

            // Takes the highest pallet number among the valid packing lists of the dispatch. A
            // current code of 0 or less counts every list; otherwise only lists with a lower code
            // count. Example: lists 10, 12 and 15 with current 12 means only list 10's pallets.
            // ISNULL turns the no-row case into 0.
            string sql = @"
                SELECT ISNULL(MAX(d.[Número Pallet]), 0)
                FROM dbo.getDetallePackingList d WITH (NOLOCK)
                INNER JOIN dbo.getPackingList pl WITH (NOLOCK) ON d.[Código Packing List] = pl.[Código Packing List]
                WHERE pl.[Código Despacho] = @CodDespacho AND pl.[Vigente] = 1 
                  AND (@CodPackingListActual <= 0 OR pl.[Código Packing List] < @CodPackingListActual)";


            // The using block disposes the connection even when the catch rethrows.
            using (SqlConnection cnn = S_ConexionBD.getConexion())
            {
                try
                {
                    using (SqlCommand cmd = new SqlCommand(sql, cnn))
                    {
                        // Both long codes are sent as Decimal parameters, matching how the write
                        // procedures below type these codes.
                        cmd.Parameters.Add("@CodDespacho", SqlDbType.Decimal).Value = codDespacho;
                        cmd.Parameters.Add("@CodPackingListActual", SqlDbType.Decimal).Value = codPackingListActual;

                        cnn.Open();
                        // ExecuteScalar reads only the first column of the first row, which here
                        // is the single aggregate value.
                        object resultado = cmd.ExecuteScalar();
                        // Guards against null and DBNull before converting, even though ISNULL
                        // should already yield 0.
                        if (resultado != null && resultado != DBNull.Value)
                        {
                            ultimoPallet = Convert.ToInt32(resultado);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.Source = "Error al obtener último pallet de Packing Lists anteriores";
                    throw ex;
                }
            }

            return ultimoPallet;
        }


        /// <summary>
        /// Saves a dispatch with its packing lists and detail lines, or deletes it when contexto is
        /// eliminar. It returns the dispatch code as a string and fills the generated codes back
        /// into the passed objects.
        /// </summary>
        internal string SetDespacho(Obj_Despacho d, Opciones contexto)
        {
            SqlConnection cnn = null;
            SqlTransaction tran = null;
            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();
                // A single transaction covers the dispatch, its packing lists and their details,
                // so a failure at any level undoes all of them.
                tran = cnn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setDespacho";

                cmd.Parameters.Add("@COD_DESPACHO", SqlDbType.Decimal).Value = d.CodDespacho;
                cmd.Parameters.Add("@FECHA_DESPACHO", SqlDbType.DateTime).Value = d.FechaDespacho;
                cmd.Parameters.Add("@COD_PUNTO", SqlDbType.Decimal).Value = d.CodPunto;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = d.Vigente;
                
                // TIPO DESPACHO (Enum) Manejo nulls
                if (d.TipoDespacho == null || d.TipoDespacho == DBNull.Value)
                {
                    // Null or DBNull is sent as SQL NULL; any other value is sent as its ToString
                    // text, limited to VarChar(20).
                    cmd.Parameters.Add("@TIPO_DESPACHO", SqlDbType.VarChar, 20).Value = DBNull.Value;
                }
                else
                {
                    // Convertir enum a string
                    cmd.Parameters.Add("@TIPO_DESPACHO", SqlDbType.VarChar, 20).Value = d.TipoDespacho.ToString();
                }
                
                // The same procedure handles both saving and deleting, switched by the @ELIMINAR
                // bit.
                bool eliminar = (contexto == Opciones.eliminar);

                cmd.Parameters.Add("@ELIMINAR", SqlDbType.Bit).Value = eliminar;

                if (eliminar)
                {
                    // Delete path: one procedure call, then commit. Packing lists are not sent,
                    // and the incoming code is returned unchanged; the finally block still closes
                    // the connection.
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                    return d.CodDespacho.ToString();
                }

                else
                {
                    // On save the procedure returns the dispatch code. If several rows come back,
                    // the last one read wins.
                    SqlDataReader drDespacho = cmd.ExecuteReader();

                    while (drDespacho.Read())
                    {
                        d.CodDespacho = Convert.ToInt64(drDespacho[0]);
                    }
                    // The reader must be closed before the same connection runs another command,
                    // since a connection normally allows only one open reader.
                    drDespacho.Close();

                    // A dispatch with no packing lists is still committed, with just its header
                    // row.
                    if (d.PackingList != null && d.PackingList.Count > 0)
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "dbo.setPackingList";
                        // The parameters are cleared and declared once, then only their values are
                        // reassigned for each packing list in the loop.
                        cmd.Parameters.Clear();

                        cmd.Parameters.Add("@COD_PACKING_LIST", SqlDbType.Decimal);
                        cmd.Parameters.Add("@COD_DESPACHO", SqlDbType.Decimal);
                        cmd.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal);
                        cmd.Parameters.Add("@COD_GUIA", SqlDbType.Decimal);
                        cmd.Parameters.Add("@ORDEN_COMPRA", SqlDbType.VarChar, 20);
                        cmd.Parameters.Add("@NUMERO_CAMION", SqlDbType.VarChar, 20);
                        cmd.Parameters.Add("@TEMPERATURA_CAMION", SqlDbType.Decimal);
                        cmd.Parameters.Add("@ESTADO", SqlDbType.VarChar, 20);
                        cmd.Parameters.Add("@TOTAL_PALLETS", SqlDbType.SmallInt);
                        cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit);
                        cmd.Parameters.Add("@ELIMINAR", SqlDbType.Bit);
                        cmd.Parameters.Add("@RUT_TRANSPORTISTA", SqlDbType.VarChar, 20);
                        cmd.Parameters.Add("@CHOFER", SqlDbType.VarChar, 100);
                        cmd.Parameters.Add("@RUT_CHOFER", SqlDbType.VarChar, 20);
                        cmd.Parameters.Add("@PATENTE", SqlDbType.VarChar, 20);
                        cmd.Parameters.Add("@PATENTE_CARRO", SqlDbType.VarChar, 20);
                        cmd.Parameters.Add("@FECHA_SALIDA", SqlDbType.DateTime);
                        cmd.Parameters.Add("@FECHA_LLEGADA", SqlDbType.DateTime);
                        cmd.Parameters.Add("@PRECARGAS", SqlDbType.VarChar, 500);

                        foreach (Obj_PackingList pl in d.PackingList)
                        {
                            // Copies the dispatch code, which may be newly generated, into each
                            // packing list so new lists are linked to it.
                            pl.CodDespacho = d.CodDespacho;

                            cmd.Parameters["@COD_PACKING_LIST"].Value = pl.CodPackingList;
                            cmd.Parameters["@COD_DESPACHO"].Value = pl.CodDespacho;
                            cmd.Parameters["@COD_PEDIDO"].Value = pl.CodPedido;
                            cmd.Parameters["@COD_GUIA"].Value = pl.CodGuia;
                            cmd.Parameters["@ORDEN_COMPRA"].Value = pl.OrdenCompra;
                            cmd.Parameters["@NUMERO_CAMION"].Value = pl.NumeroCamion;
                            cmd.Parameters["@TEMPERATURA_CAMION"].Value = pl.TemperaturaVehiculo;
                            cmd.Parameters["@ESTADO"].Value = pl.Estado;
                            cmd.Parameters["@TOTAL_PALLETS"].Value = pl.TotalPallets;
                            cmd.Parameters["@VIGENTE"].Value = pl.Vigente;
                            cmd.Parameters["@ELIMINAR"].Value = pl.Eliminar;

                            // nuevoss campos//---------------
                            cmd.Parameters["@RUT_TRANSPORTISTA"].Value = pl.RutTransportista;
                            cmd.Parameters["@CHOFER"].Value = pl.Chofer;
                            cmd.Parameters["@RUT_CHOFER"].Value = pl.RutChofer;
                            cmd.Parameters["@PATENTE"].Value = pl.Patente;
                            cmd.Parameters["@PATENTE_CARRO"].Value = pl.PatenteCarro;
                            cmd.Parameters["@FECHA_SALIDA"].Value = pl.FechaSalida;
                            cmd.Parameters["@FECHA_LLEGADA"].Value = pl.FechaLlegada;
                            cmd.Parameters["@PRECARGAS"].Value = pl.Precargas;
                            //------------------------------

                            drDespacho = cmd.ExecuteReader();
                            // Stores the code returned by setPackingList back into the object so
                            // the detail lines below can reference it.
                            while (drDespacho.Read())
                            {
                                pl.CodPackingList = Convert.ToInt64(drDespacho[0]);
                            }
                            // Closed before the next ExecuteReader, for the same
                            // one-reader-per-connection reason.
                            drDespacho.Close();

                            // Packing lists without details skip this block; their header is
                            // already written.
                            if (pl.DetallePackingList != null && pl.DetallePackingList.Count > 0)
                            {
                                // A separate command is built for each packing list that has
                                // details, and it shares the connection and transaction.
                                SqlCommand cmdDetalle = new SqlCommand();
                                cmdDetalle.Connection = cnn;
                                cmdDetalle.Transaction = tran;
                                cmdDetalle.CommandType = CommandType.StoredProcedure;
                                cmdDetalle.CommandText = "dbo.setDetallePackingList";

                                cmdDetalle.Parameters.Add("@ID_PL_DETALLE", SqlDbType.Decimal);
                                cmdDetalle.Parameters.Add("@COD_PACKING_LIST", SqlDbType.Decimal);
                                cmdDetalle.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                                cmdDetalle.Parameters.Add("@COD_INGRESO", SqlDbType.Decimal);
                                cmdDetalle.Parameters.Add("@LOTE_MANUAL", SqlDbType.VarChar, 50);
                                cmdDetalle.Parameters.Add("@CANTIDAD_UNIDADES", SqlDbType.Decimal);
                                cmdDetalle.Parameters.Add("@CAJAS", SqlDbType.SmallInt);
                                cmdDetalle.Parameters.Add("@UNIDADES_SUELTAS", SqlDbType.SmallInt);
                                cmdDetalle.Parameters.Add("@NUMERO_PALLET", SqlDbType.SmallInt);
                                cmdDetalle.Parameters.Add("@FECHA_ELABORACION", SqlDbType.DateTime);
                                cmdDetalle.Parameters.Add("@FECHA_VENCIMIENTO", SqlDbType.DateTime);
                                cmdDetalle.Parameters.Add("@ELIMINAR", SqlDbType.Bit);

                                foreach (Obj_DetallePackingList detaPl in pl.DetallePackingList)
                                {
                                    // Links each detail line to its parent list's current code,
                                    // which may just have been assigned above.
                                    detaPl.CodPackingList = pl.CodPackingList;

                                    cmdDetalle.Parameters["@ID_PL_DETALLE"].Value = detaPl.IdDetallePackingList;
                                    cmdDetalle.Parameters["@COD_PACKING_LIST"].Value = detaPl.CodPackingList;
                                    cmdDetalle.Parameters["@COD_FORMATO"].Value = detaPl.CodFormato;
                                    cmdDetalle.Parameters["@COD_INGRESO"].Value = detaPl.CodIngreso;
                                    cmdDetalle.Parameters["@LOTE_MANUAL"].Value = detaPl.LoteManual;                                    
                                    cmdDetalle.Parameters["@CANTIDAD_UNIDADES"].Value = detaPl.CantidadUnidades;
                                    cmdDetalle.Parameters["@CAJAS"].Value = detaPl.CantidadCajas;
                                    cmdDetalle.Parameters["@UNIDADES_SUELTAS"].Value = detaPl.UnidadesSueltas;
                                    cmdDetalle.Parameters["@NUMERO_PALLET"].Value = detaPl.NumeroPallet;
                                    cmdDetalle.Parameters["@FECHA_ELABORACION"].Value = detaPl.FechaElaboracion;
                                    cmdDetalle.Parameters["@FECHA_VENCIMIENTO"].Value = detaPl.FechaVencimiento;
                                    cmdDetalle.Parameters["@ELIMINAR"].Value = detaPl.Eliminar;

                                    // The returned id is written back into the detail object, so a
                                    // later save updates the row instead of inserting it again.
                                    drDespacho = cmdDetalle.ExecuteReader();
                                    while (drDespacho.Read())
                                    {
                                        detaPl.IdDetallePackingList = Convert.ToInt64(drDespacho[0]);
                                    }
                                    drDespacho.Close();
                                }
                            }
                        }
                    }

                    // Committed only after every level has been written; an exception before this
                    // point leaves nothing saved.
                    tran.Commit();
                }
            }
            catch (SqlException ex)
            {
                // A failure during rollback is swallowed so the original SQL error is the one
                // reported.
                try
                {
                    if (tran != null)
                        tran.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);

                // 2627 is SQL Server's primary-key/unique violation and gets a fixed message.
                // 50000 is the number for errors raised with a custom message, so that message is
                // passed through. Every path wraps the original as InnerException.
                if (ex.Number == 2627) // Error de Duplicado (La Tabla se supone tiene un primary key, entonces llave duplicada es que ya ingrese algo primero
                    throw new Exception("¡El despacho o uno de sus registros asociados ya existe en la base de datos!", ex);
                else if (ex.Number == 50000) // Error de Despacho Vacío
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el despacho o sus registros relacionados.", ex);
            }
            // 2) Otros errores
            catch (Exception ex)
            {
                // Non-SQL errors, such as a failed Convert on a returned value, also roll back and
                // are rethrown with a generic message.
                try
                {
                    if (tran != null) tran.Rollback();  
                }
                catch { }

                Console.WriteLine(ex.Message);

                throw new Exception("Error en la capa de datos al procesar el despacho.", ex);
            }
            finally
            {
                // Runs on every path, including the early return after a delete.
                if (cnn != null)
                    cnn.Close();
            }

            // Reached only on the save path, after commit, with the code read back from the
            // database.
            return d.CodDespacho.ToString();
        }
    }
}
