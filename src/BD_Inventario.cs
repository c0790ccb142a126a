/*
 * Data access for finished-product inventory: it starts a monthly inventory calculation, reads
 * inventory, movements and per-warehouse balances, and saves entries (ingresos) and exits
 * (egresos). Every write method follows the same path: get a connection from
 * S_ConexionBD.getConexion, open it, begin a transaction, call a stored procedure, and commit. On
 * failure each write method rolls back, prints the message to the console and rethrows a wrapped
 * Exception with a Spanish message. The grid reads go through
 * Util.ConsultaBD.BuscarCualquierColumna with a source object, a search column and the caller's
 * filter and order. Month and year come from an Obj_Tiempo.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Produccion;

namespace Produccion
{
    /// <summary>
    /// Keeps no fields; each method asks S_ConexionBD.getConexion for the connection it uses, so
    /// the methods share no state and need no call order.
    /// </summary>
    public class BD_Inventario
    {

        //metodos para Inventario
        #region Inventario

        internal void calculaInventarioPT(Obj_Produccion.Obj_Tiempo t)
        {
            // Runs the calculaInventarioPT procedure for the month and year in t and returns
            // nothing, so any result stays in the database. Both variables start as null outside
            // the try so the catch and finally blocks can reach them; if getConexion or Open
            // fails, transaccion is still null at that point.
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();

                // The transaction is begun before the command is built, so the procedure's work is
                // committed or rolled back as one unit.
                transaccion = conexion.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conexion;
                // A command on a connection with a pending local transaction must carry that
                // transaction, otherwise ADO.NET refuses to execute it.
                cmd.Transaction = transaccion;

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "calculaInventarioPT";

                // Month and year go as Decimal parameters; for example t.Mes 3 sends @MES = 3.
                cmd.Parameters.Add("@MES", SqlDbType.Decimal).Value = t.Mes;
                cmd.Parameters.Add("@ANIO", SqlDbType.Decimal).Value = t.Anio;


                // The count of affected rows is ignored; only an exception signals failure.
                cmd.ExecuteNonQuery();

                // Commit is reached only when the procedure ran without throwing, so nothing is
                // kept after a failure.
                transaccion.Commit();

            }
            catch (SqlException e)
            {
                // The rollback sits in its own try with an empty catch, so a null transaccion or a
                // failed rollback is dropped and the message built below is still thrown.
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                // SQL Server error 2627 is a unique-key violation and becomes "already exists".
                // Number 50000 is what RAISERROR with a message string reports, so the procedure's
                // own text is passed on unchanged. Any other number gets the generic text. The
                // original exception is always kept as the inner exception.
                if (e.Number == 2627)
                    throw new Exception("Inventario ya existe!", e);
                else if (e.Number == 50000)
                    throw new Exception(e.Message, e);
                else
                    throw new Exception("Error al calcular el inventario", e);
            }
            catch (Exception e)
            {
                // Non-SQL failures, such as an error thrown by Open or by parameter handling, get
                // the same rollback and the generic message.
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                // Only the message goes to the console; the full exception travels as the inner
                // exception of the one thrown next.
                Console.WriteLine(e.Message);
                throw new Exception("Error al calcular el inventario", e);
            }
            finally
            {
                // Runs whether the method succeeded or threw; the null check covers getConexion
                // failing before conexion was assigned.
                if (conexion != null)
                    conexion.Close();
            }
        }

        /// <summary>
        /// Searches the rows of the table function dbo.getInventarioPTfuncion for the month and
        /// year of t. The search column is the concatenation of code and name, so one filter value
        /// can match text in either.
        /// </summary>
        internal DataTable getInventarioPT(string filtroValor, string filtroAdicional, string orderBy, bool primeros200,  Obj_Produccion.Obj_Tiempo t)
        {
            // The source text is built from the numbers; with Mes 3 and Anio N it becomes
            // dbo.getInventarioPTfuncion(3,N). The third argument is left empty and "[Código
            // Producto]" is passed after the source.
            return Util.ConsultaBD.BuscarCualquierColumna(
                "[Código Producto]+[Producto]",
                filtroValor,
                string.Empty,
                filtroAdicional,
                orderBy,
                      "dbo.getInventarioPTfuncion(" + t.Mes + "," + t.Anio + ")",
                "[Código Producto]",
                primeros200,
                S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Like getInventarioPT, but the caller picks the search column. The source
        /// getMovimientosPT is restricted to the month and year of t by an extra filter clause. The
        /// return type is object, whatever BuscarCualquierColumna returns.
        /// </summary>
        internal object getMovimientosPT(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200,  Obj_Produccion.Obj_Tiempo t)
        {
            // The clause starts with " and " so it can follow filtroAdicional; with Mes 3 it reads
            // " and datepart(Month, Fecha)=3 and datepart(Year, Fecha)=" followed by the year. It
            // needs a Fecha column in the source.
            string filtroPorFecha = " and datepart(Month, Fecha)=" + t.Mes + " and datepart(Year, Fecha)="+t.Anio;

            // The caller's extra filter comes first and the date clause is appended after it, so
            // both always apply.
            return Util.ConsultaBD.BuscarCualquierColumna(
                columna,
                filtroValor,
                string.Empty,
                filtroAdicional + filtroPorFecha,
                orderBy,
                      "getMovimientosPT",
                "[Código Producto]",
                primeros200,
                S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Returns the warehouse balances of the month and year in t from a raw T-SQL batch.
        /// codigosBodegas is inserted verbatim inside IN (...), so it must be a comma-separated
        /// list that is valid SQL: "1,4" gives in (1,4). An empty string gives "in ()", which SQL
        /// Server rejects, so at least one code is needed.
        /// </summary>
        internal DataTable getUltimosInventarios(Obj_Produccion.Obj_Tiempo t, string codigosBodegas)
        {
            // The select runs under the named database user between "execute as user" and
            // "revert". It reads Compras.dbo.getUltimoInventario, keeps only rows with Saldo above
            // zero and sums Saldo*[Tamaño Granel] per material, derived code, product, month, year
            // and warehouse, cast to decimal(10,3). For example, Saldo 2 and 3 with Tamaño Granel
            // 1.5 in one group give 7.500.
            string query = " execute as user='app_reader' "+
                    " select [Código Material], [Código Derivado], Producto, Mes, Año, [Código Bodega], Bodega, convert(decimal(10,3), sum(Saldo*[Tamaño Granel])) as [Saldo Granel] from Compras.dbo.getUltimoInventario "+
                    " where mes=" + t.Mes + " and año=" + t.Anio + " and saldo>0 and [Código Bodega] in (" + codigosBodegas + ") "+
                    " group by [Código Material], [Código Derivado], Producto, Mes, Año, [Código Bodega], Bodega revert ";

            // The connection from getConexion goes into GetTabla together with the command; this
            // method neither opens nor closes it.
            SqlCommand myCommand = new SqlCommand(query, S_ConexionBD.getConexion());
            return Util.ConsultaBD.GetTabla(myCommand);
        }
        #endregion


        #region MetodosIngreso
        /// <summary>
        /// Saves every row of ingresos through dbo.setIngreso in one transaction, one call per row,
        /// so a failure on any row rolls back the rows already sent. Each row must contain every
        /// column read below; a missing column makes the DataRow indexer throw, and that ends in
        /// the generic "Error al guardar al ingreso". An empty table commits an empty transaction.
        /// </summary>
        internal void setIngreso(DataTable ingresos)
        {
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();

                transaccion = conexion.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conexion;
                cmd.Transaction = transaccion;

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setIngreso";
                // Parameters are declared once without values and reused for every row; the loop
                // below only replaces their values.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@COD_INGRESO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_EQUIPO", SqlDbType.Decimal);
                cmd.Parameters.Add("@NUMERO_BATCH", SqlDbType.Decimal);
                cmd.Parameters.Add("@HORA_INI_COCIMIENTO", SqlDbType.DateTime);
                cmd.Parameters.Add("@HORA_FIN_COCIMIENTO", SqlDbType.DateTime);
                cmd.Parameters.Add("@TEMPERATURA_SALIDA", SqlDbType.Decimal);
                cmd.Parameters.Add("@HORA_INI_SALIDA", SqlDbType.DateTime);
                cmd.Parameters.Add("@HORA_FIN_SALIDA", SqlDbType.DateTime);
                cmd.Parameters.Add("@NUMERO_ENFRIADOR", SqlDbType.Decimal);
                cmd.Parameters.Add("@HORA_ENTRADA_ENFRIADOR", SqlDbType.DateTime);
                cmd.Parameters.Add("@HORA_SALIDA_ENFRIADOR", SqlDbType.DateTime);
                cmd.Parameters.Add("@TEMPERATURA_SALIDA_ENFRIADOR", SqlDbType.Decimal);
                cmd.Parameters.Add("@TURNO", SqlDbType.Decimal);
                cmd.Parameters.Add("@FECHA_PRODUCCION", SqlDbType.DateTime);
                cmd.Parameters.Add("@FECHA_VENCIMIENTO", SqlDbType.DateTime);
                cmd.Parameters.Add("@FECHA_INGRESO", SqlDbType.DateTime);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@ENCARGADO", SqlDbType.VarChar);
                cmd.Parameters.Add("@OBSERVACIONES", SqlDbType.VarChar);
                cmd.Parameters.Add("@MOTIVO", SqlDbType.VarChar);
                cmd.Parameters.Add("@COD_TRAZABILIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@ELIMINAR", SqlDbType.Bit);

                // Rows are sent in table order within the shared transaction.
                foreach (DataRow item in ingresos.Rows)
                {
                    // Row values pass through the properties of these objects before reaching the
                    // parameters, so whatever those setters do to a value applies here too.
                    // DataRow cells that hold DBNull are assigned as they are.
                    Obj_Produccion.Obj_InvIngreso oIngreso = new Obj_Produccion.Obj_InvIngreso(true);
                    Obj_Produccion.Obj_Producto oProducto = new Obj_Produccion.Obj_Producto();
                    Obj_Produccion.Obj_Equipo oEquipo = new Obj_Produccion.Obj_Equipo(true);


                    oIngreso.CodIngreso = item["Código Ingreso"];
                    oProducto.CodFormato = item["Código Formato"];
                    oEquipo.CodEquipo = item["Código Equipo"];
                    oIngreso.NumeroBatch = item["Número Batch"];
                    oIngreso.HoraIniCocimiento = item["Hora Inicio Cocimiento"];
                    oIngreso.HoraFinCocimiento = item["Hora Fin Cocimiento"];
                    oIngreso.TemperaturaSalida = item["Temperatura Salida"];
                    oIngreso.HoraIniSalida = item["Hora Inicio Salida"];
                    oIngreso.HoraFinSalida = item["Hora Fin Salida"];
                    oIngreso.HoraEntradaEnfriador = item["Hora Entrada Enfriador"];
                    oIngreso.HoraSalidaEnfriador = item["Hora Salida Enfriador"];
                    oIngreso.TemperaturaSalidaEnfriador = item["Temperatura Salida Enfriador"];
                    oIngreso.Turno = item["Turno"];
                    oIngreso.FechaProduccion = item["Fecha Producción"];
                    oIngreso.FechaVencimiento = item["Fecha Vencimiento"];
                    oIngreso.FechaIngreso = item["Fecha Ingreso"];
                    oIngreso.Cantidad = item["Cantidad"];
                    oIngreso.Encargado = item["Encargado"];
                    oIngreso.Observacion = item["Observación"];
                    oIngreso.Motivo = item["Motivo"];
                    oIngreso.CodTrazabilidad = item["Código Trazabilidad"];
                    oIngreso.Eliminar = item["Eliminar"];


                    // Each row overwrites the values left by the previous row before the call is
                    // made.
                    cmd.Parameters["@COD_INGRESO"].Value = oIngreso.CodIngreso;
                    cmd.Parameters["@COD_FORMATO"].Value = oProducto.CodFormato;
                    cmd.Parameters["@COD_EQUIPO"].Value = oEquipo.CodEquipo;
                    cmd.Parameters["@NUMERO_BATCH"].Value = oIngreso.NumeroBatch;
                    cmd.Parameters["@HORA_INI_COCIMIENTO"].Value = oIngreso.HoraIniCocimiento;
                    cmd.Parameters["@HORA_FIN_COCIMIENTO"].Value = oIngreso.HoraFinCocimiento;
                    cmd.Parameters["@TEMPERATURA_SALIDA"].Value = oIngreso.TemperaturaSalida;
                    cmd.Parameters["@HORA_INI_SALIDA"].Value = oIngreso.HoraIniSalida;
                    cmd.Parameters["@HORA_FIN_SALIDA"].Value = oIngreso.HoraFinSalida;
                    cmd.Parameters["@HORA_ENTRADA_ENFRIADOR"].Value = oIngreso.HoraEntradaEnfriador;
                    cmd.Parameters["@HORA_SALIDA_ENFRIADOR"].Value = oIngreso.HoraSalidaEnfriador;
                    cmd.Parameters["@TEMPERATURA_SALIDA_ENFRIADOR"].Value = oIngreso.TemperaturaSalidaEnfriador;
                    cmd.Parameters["@TURNO"].Value = oIngreso.Turno;
                    cmd.Parameters["@FECHA_PRODUCCION"].Value = oIngreso.FechaProduccion;
                    cmd.Parameters["@FECHA_VENCIMIENTO"].Value = oIngreso.FechaVencimiento;
                    cmd.Parameters["@FECHA_INGRESO"].Value = oIngreso.FechaIngreso;
                    cmd.Parameters["@CANTIDAD"].Value = oIngreso.Cantidad;
                    cmd.Parameters["@ENCARGADO"].Value = oIngreso.Encargado;
                    cmd.Parameters["@OBSERVACIONES"].Value = oIngreso.Observacion;
                    cmd.Parameters["@MOTIVO"].Value = oIngreso.Motivo;
                    cmd.Parameters["@COD_TRAZABILIDAD"].Value = oIngreso.CodTrazabilidad;
                    cmd.Parameters["@ELIMINAR"].Value = oIngreso.Eliminar;


                    // One procedure call per row; its row count is ignored.
                    cmd.ExecuteNonQuery();
                }
                // Commit happens only after the last row has run, which makes the whole batch all
                // or nothing.
                transaccion.Commit();

            }
            catch (SqlException e)
            {
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                // Same error mapping as calculaInventarioPT: 2627 gives "ya existe", 50000 passes
                // the procedure's text through, and anything else gets the generic text.
                if (e.Number == 2627)
                    throw new Exception("El ingreso ya existe!", e);
                else if (e.Number == 50000)
                    throw new Exception(e.Message, e);
                else
                    throw new Exception("Error al guardar al ingreso", e);
            }
            catch (Exception e)
            {
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                throw new Exception("Error al guardar al ingreso", e);
            }
            finally
            {
                // Closes the connection on both success and failure.
                if (conexion != null)
                    conexion.Close();
            }
        }
        internal string setIngreso(Obj_Produccion.Obj_InvIngreso oIngreso, Obj_Produccion.Obj_Producto oProducto, Obj_Produccion.Obj_Equipo oEquipo)
        {
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();

                transaccion = conexion.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conexion;
                cmd.Transaction = transaccion;

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setIngreso";

                cmd.Parameters.Add("@COD_INGRESO", SqlDbType.Decimal).Value = oIngreso.CodIngreso;
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal).Value = oProducto.CodFormato;
                // Equipment, batch, shift and quantity go as SmallInt here, so they must fit in
                // -32768..32767; larger values fail when the command runs and end up in the
                // generic error.
                cmd.Parameters.Add("@COD_EQUIPO", SqlDbType.SmallInt).Value = oEquipo.CodEquipo;
                cmd.Parameters.Add("@COD_EQUIPO_FRIO", SqlDbType.SmallInt).Value = oEquipo.CodEquipoFrio;
                cmd.Parameters.Add("@NUMERO_BATCH", SqlDbType.SmallInt).Value = oIngreso.NumeroBatch;
                cmd.Parameters.Add("@HORA_INI_COCIMIENTO", SqlDbType.DateTime).Value = oIngreso.HoraIniCocimiento;
                cmd.Parameters.Add("@HORA_FIN_COCIMIENTO", SqlDbType.DateTime).Value = oIngreso.HoraFinCocimiento;
                cmd.Parameters.Add("@TEMPERATURA_SALIDA", SqlDbType.Decimal).Value = oIngreso.TemperaturaSalida;
                cmd.Parameters.Add("@HORA_INI_SALIDA", SqlDbType.DateTime).Value = oIngreso.HoraIniSalida;
                cmd.Parameters.Add("@HORA_FIN_SALIDA", SqlDbType.DateTime).Value = oIngreso.HoraFinSalida;
                // @NUMERO_ENFRIADOR is always sent as DBNull, whatever the objects hold.
                cmd.Parameters.Add("@NUMERO_ENFRIADOR", SqlDbType.SmallInt).Value = DBNull.Value;
                cmd.Parameters.Add("@HORA_ENTRADA_ENFRIADOR", SqlDbType.DateTime).Value = oIngreso.HoraEntradaEnfriador;
                cmd.Parameters.Add("@HORA_SALIDA_ENFRIADOR", SqlDbType.DateTime).Value = oIngreso.HoraSalidaEnfriador;
                cmd.Parameters.Add("@TEMPERATURA_SALIDA_ENFRIADOR", SqlDbType.Decimal).Value = oIngreso.TemperaturaSalidaEnfriador;
                cmd.Parameters.Add("@TURNO", SqlDbType.SmallInt).Value = oIngreso.Turno;
                cmd.Parameters.Add("@FECHA_PRODUCCION", SqlDbType.DateTime).Value = oIngreso.FechaProduccion;
                cmd.Parameters.Add("@FECHA_VENCIMIENTO", SqlDbType.DateTime).Value = oIngreso.FechaVencimiento;
                cmd.Parameters.Add("@FECHA_INGRESO", SqlDbType.DateTime).Value = oIngreso.FechaIngreso;
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.SmallInt).Value = oIngreso.Cantidad;
                cmd.Parameters.Add("@ENCARGADO", SqlDbType.VarChar).Value = oIngreso.Encargado;
                cmd.Parameters.Add("@OBSERVACIONES", SqlDbType.VarChar).Value = oIngreso.Observacion;
                cmd.Parameters.Add("@MOTIVO", SqlDbType.VarChar).Value = oIngreso.Motivo;
                cmd.Parameters.Add("@COD_TRAZABILIDAD", SqlDbType.Decimal).Value = oIngreso.CodTrazabilidad;
                cmd.Parameters.Add("@ELIMINAR", SqlDbType.Bit).Value = oIngreso.Eliminar;

                // The procedure is read as a result set because it returns the entry's code in its
                // first column.
                SqlDataReader dr = cmd.ExecuteReader();
                // Every returned row overwrites CodIngreso, so the last row wins. If no row comes
                // back, CodIngreso keeps the value the caller passed in. For example, a new entry
                // passed with code 0 whose procedure selects 57 ends with CodIngreso "57".
                while (dr.Read())
                    oIngreso.CodIngreso = dr[0].ToString();
                // The reader is closed first because, while a reader is open on the connection,
                // other operations on it such as the commit are refused.
                dr.Close();
                transaccion.Commit();

            }
            catch (SqlException e)
            {
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                // Same mapping as the other writers, with messages that name the finished-product
                // entry.
                if (e.Number == 2627)
                    throw new Exception("El ingreso del producto terminado ya existe!", e);
                else if (e.Number == 50000)
                    throw new Exception(e.Message, e);
                else
                    throw new Exception("Error al guardar el ingreso del producto terminado", e);
            }
            catch (Exception e)
            {
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                throw new Exception("Error al guardar el ingreso del producto terminado", e);
            }
            finally
            {
                if (conexion != null)
                    conexion.Close();
            }

            // Reached only when no exception was thrown, because both catch blocks rethrow.
            return oIngreso.CodIngreso.ToString();
        }
        /// <summary>
        /// Searches the getIngreso source by the caller's column, value, extra filter and order,
        /// and passes "Código Ingreso" after the source.
        /// </summary>
        internal DataTable getIngresoProductoTerminado(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            return Util.ConsultaBD.BuscarCualquierColumna(
                          columna,
                          filtroValor,
                          string.Empty,
                          filtroAdicional,
                          orderBy,
                          "getIngreso",
                          "Código Ingreso",
                          primeros200,
                          S_ConexionBD.getConexion());
        }
        #endregion

        #region MetodosEgreso
        /// <summary>
        /// Saves every row of egresos through dbo.setEgreso in one transaction, one call per row,
        /// so any failing row undoes the whole batch. Rows must contain each column read in the
        /// loop, or the DataRow indexer throws and the generic "Error al guardar el egreso"
        /// follows.
        /// </summary>
        internal void setEgreso(DataTable egresos)
        {
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();

                transaccion = conexion.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conexion;
                cmd.Transaction = transaccion;

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setEgreso";
                // The ten parameters are declared once and their values are replaced for each row.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@COD_EGRESO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_PUNTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar);
                cmd.Parameters.Add("@FECHA_EGRESO", SqlDbType.DateTime);
                cmd.Parameters.Add("@SOLICITADO_POR", SqlDbType.VarChar);
                cmd.Parameters.Add("@MOTIVO", SqlDbType.VarChar);
                cmd.Parameters.Add("@ELIMINAR", SqlDbType.Bit);

                foreach (DataRow item in egresos.Rows)
                {
                    // A fresh set of objects is built for every row, so no property value carries
                    // over from the previous row.
                    Obj_Produccion.Obj_InvEgreso oEgreso = new Obj_Produccion.Obj_InvEgreso();
                    Obj_Produccion.Obj_Producto oProducto = new Obj_Produccion.Obj_Producto();
                    Obj_Produccion.Obj_Cliente oCliente = new Obj_Produccion.Obj_Cliente(true);
                    Obj_Produccion.Obj_PuntoConsumo oPunto = new Obj_Produccion.Obj_PuntoConsumo(true);

                    oEgreso.CodEgreso = item["Código Egreso"];
                    oProducto.CodFormato = item["Código Formato"];
                    oPunto.CodPunto = item["Código Punto"];
                    oCliente.CodCliente = item["Código Cliente"];
                    oEgreso.Cantidad = item["Cantidad"];
                    oEgreso.Observación = item["Observación"];
                    oEgreso.FechaEgreso = item["Fecha Egreso"];
                    oEgreso.SolicitadorPor = item["Solicitado Por"];
                    oEgreso.Motivo = item["Motivo"];
                    oEgreso.Eliminar = item["Eliminar"];

                    // Parameter values come from the object properties, not straight from the row,
                    // so any conversion done by those setters is applied.
                    cmd.Parameters["@COD_EGRESO"].Value = oEgreso.CodEgreso;
                    cmd.Parameters["@COD_FORMATO"].Value = oProducto.CodFormato;
                    cmd.Parameters["@COD_PUNTO"].Value = oPunto.CodPunto;
                    cmd.Parameters["@COD_CLIENTE"].Value = oCliente.CodCliente;
                    cmd.Parameters["@CANTIDAD"].Value = oEgreso.Cantidad;
                    cmd.Parameters["@OBSERVACION"].Value = oEgreso.Observación;
                    cmd.Parameters["@FECHA_EGRESO"].Value = oEgreso.FechaEgreso;
                    cmd.Parameters["@SOLICITADO_POR"].Value = oEgreso.SolicitadorPor;
                    cmd.Parameters["@MOTIVO"].Value = oEgreso.Motivo;
                    cmd.Parameters["@ELIMINAR"].Value = oEgreso.Eliminar;

                    // One call per row inside the shared transaction; the row count is ignored.
                    cmd.ExecuteNonQuery();
                }
                // Commit only after all rows succeeded.
                transaccion.Commit();

            }
            catch (SqlException e)
            {
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                // 2627 means a duplicate key, 50000 passes the procedure's own message through,
                // and anything else gets the generic text.
                if (e.Number == 2627)
                    throw new Exception("El egreso ya existe!", e);
                else if (e.Number == 50000)
                    throw new Exception(e.Message, e);
                else
                    throw new Exception("Error al guardar el egreso", e);
            }
            catch (Exception e)
            {
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                throw new Exception("Error al guardar el egreso", e);
            }
            finally
            {
                if (conexion != null)
                    conexion.Close();
            }
        }
        /// <summary>
        /// Saves one exit through dbo.setEgreso and returns nothing. Unlike the single-entry
        /// setIngreso, it reads no code back, so the caller's oEgreso is left as it was.
        /// </summary>
        internal void setEgreso(Obj_Produccion.Obj_InvEgreso oEgreso, Obj_Produccion.Obj_Producto oProducto, Obj_Produccion.Obj_Cliente oCliente, Obj_Produccion.Obj_PuntoConsumo oPunto)
        {
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();

                transaccion = conexion.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conexion;
                cmd.Transaction = transaccion;

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setEgreso";

                cmd.Parameters.Add("@COD_EGRESO", SqlDbType.Decimal).Value = oEgreso.CodEgreso;
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal).Value = oProducto.CodFormato;
                cmd.Parameters.Add("@COD_PUNTO", SqlDbType.Decimal).Value = oPunto.CodPunto;
                cmd.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = oCliente.CodCliente;
                // Quantity goes as SmallInt here, while the batch version sends Decimal. Values
                // outside -32768..32767, or with a fraction that SmallInt cannot hold, fail when
                // the command runs and end up in the generic error.
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.SmallInt).Value = oEgreso.Cantidad;
                cmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = oEgreso.Observación;
                cmd.Parameters.Add("@FECHA_EGRESO", SqlDbType.DateTime).Value = oEgreso.FechaEgreso;
                cmd.Parameters.Add("@SOLICITADO_POR", SqlDbType.VarChar).Value = oEgreso.SolicitadorPor;
                cmd.Parameters.Add("@MOTIVO", SqlDbType.VarChar).Value = oEgreso.Motivo;
                cmd.Parameters.Add("@ELIMINAR", SqlDbType.Bit).Value = oEgreso.Eliminar;

                // Executed within the transaction; a failure skips the commit and goes to the
                // rollback below.
                cmd.ExecuteNonQuery();
                transaccion.Commit();

            }
            catch (SqlException e)
            {
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                // Same mapping: 2627 is reported as "already exists", 50000 passes the procedure's
                // text through, and anything else gets the generic text.
                if (e.Number == 2627)
                    throw new Exception("El egreos ya existe!", e);
                else if (e.Number == 50000)
                    throw new Exception(e.Message, e);
                else
                    throw new Exception("Error al guardar al egreso", e);
            }
            catch (Exception e)
            {
                try
                {
                    transaccion.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);
                throw new Exception("Error al guardar al egreso", e);
            }
            finally
            {
                // The connection is closed whether the save succeeded or threw.
                if (conexion != null)
                    conexion.Close();
            }
        }
        /// <summary>
        /// Searches the getEgreso source by the caller's column, value, extra filter and order, and
        /// passes "Código Egreso" after the source, mirroring getIngresoProductoTerminado.
        /// </summary>
        internal DataTable getEgresoProductoTerminado(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            return Util.ConsultaBD.BuscarCualquierColumna(
                          columna,
                          filtroValor,
                          string.Empty,
                          filtroAdicional,
                          orderBy,
                          "getEgreso",
                          "Código Egreso",
                          primeros200,
                          S_ConexionBD.getConexion());
        }
        #endregion

    }
}
