/*
 * Reads and writes equipment records. The two list methods pass filter text, a validity flag and
 * an ordering to a shared search helper, naming a fixed view and key column. The two save methods
 * send one object's fields to a stored procedure. Each save gets its own connection from
 * S_ConexionBD and runs its single call inside a transaction, committing only if the call returns.
 * On failure it rolls back, writes to the console and rethrows an Exception with a Spanish message
 * chosen by the SQL error number, and finally closes the connection.
 */
using Obj_Produccion;
using static Obj_Produccion.Listados;
using System;
using System.Data;
using System.Data.SqlClient;
using Util;

namespace Produccion
{
    /// <summary>
    /// clase de base de datos que contiene los métodos de consulta a la base de datos
    /// en lo que se refiere a la información de los equipos
    /// </summary>
    public class BD_Equipo
    {
        /// <summary>
        /// Obtiene el listado de equipos que van en las cámaras de vacío
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="vigente"></param>
        /// <param name="filtroAdicional"></param>
        /// <returns></returns>
        internal DataTable getEquipos(string filtroValor, string columna, bool vigente,
            string filtroAdicional, string orderBy)
        {
            // An empty string leaves the validity filter off. When vigente is true, the column
            // name Vigente is handed to the helper instead.
            string filtroAd = string.Empty;
            if (vigente)
                filtroAd = "Vigente";
            // The view name and the key column Código Equipo are fixed here, and the top-200 flag
            // is always false for this list.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, filtroAd,
                filtroAdicional, orderBy, "getEquipos", "Código Equipo", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Metodo para guardar, modificar o eliminar un equipo
        /// </summary>
        /// <param name="e">Equipo</param>
        internal void setEquipo(Obj_Equipo e, Opciones opcion)
        {
            // Declared outside the try so the catch blocks and finally can reach them. Both stay
            // null if getConexion or Open throws.
            SqlConnection conection = null;
            SqlTransaction transaction = null;
            try
            {
                conection = S_ConexionBD.getConexion();
                conection.Open();
                // SqlClient will not run a command on a connection with a pending local
                // transaction unless the command carries that transaction, so it is assigned to
                // the command below before executing.
                transaction = conection.BeginTransaction();

                //querystring
                SqlCommand insert = new SqlCommand();
                insert.Connection = conection;
                insert.Transaction = transaction;
                // With StoredProcedure, no exec text is built, and the parameter names below must
                // match the procedure's declared parameters.
                insert.CommandType = CommandType.StoredProcedure;
                insert.CommandText = @"dbo.setEquipo";

                insert.Parameters.Add("@COD_EQUIPO", SqlDbType.Decimal).Value = e.CodEquipo;
                insert.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar).Value = e.Descripcion;
                insert.Parameters.Add("@CAPACIDAD_MAXIMA", SqlDbType.Decimal).Value = e.CapacidadMaxima;
                insert.Parameters.Add("@CAPACIDAD_MINIMA", SqlDbType.Decimal).Value = e.CapacidadMinima;
                insert.Parameters.Add("@CANTIDAD_BOLSAS", SqlDbType.SmallInt).Value = e.CantidadBolsas;
                insert.Parameters.Add("@TIPO", SqlDbType.VarChar).Value = e.Tipo;
                insert.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = e.Vigente;
                // The enum member's name, not its numeric value, is sent, so renaming an Opciones
                // member changes what the procedure receives.
                insert.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();

                insert.ExecuteNonQuery();

                transaction.Commit();
            }
            #region excepciones
            catch (SqlException ex)
            {
                // Rollback sits in its own try so that a failure there does not replace the
                // original error. That includes a null transaction when opening the connection
                // failed.
                try
                {
                    transaction.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);
                // Error 2627 becomes the duplicate-equipment message, 50000 passes the server's
                // own text through, and any other number gets the generic save message. The
                // SqlException is kept as the inner exception in every case.
                if (ex.Number == 2627)
                    throw new Exception("El equipo ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el equipo", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    transaction.Rollback();
                }
                catch { }

                // Any other exception type gets only the generic message, still wrapping the
                // original.
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el equipo", ex);
            }
            finally
            {
                // Close runs after either commit or rollback. It is skipped only when no
                // connection object was obtained.
                if (conection != null)
                    conection.Close();
            }
            #endregion
        }

    

        /// <summary>
        /// Obtiene el listado de equipos de frío
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="vigente"></param>
        /// <param name="filtroAdicional"></param>
        /// <returns></returns>
        internal DataTable GetEquiposFrio(string filtroValor, string columna,
            bool vigente, string filtroAdicional, string orderBy)
        {
            string filtroAd = string.Empty;
            if (vigente)
                filtroAd = "Vigente";
            // Same search path as getEquipos, but over the getEquiposFrio view keyed by Código
            // Equipo Frio.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, filtroAd,
                filtroAdicional, orderBy, "getEquiposFrio", "Código Equipo Frio", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Metodo para guardar o modificar un equipo de frío
        /// </summary>
        /// <param name="e">Equipo</param>
        internal void SetEquiposFrio(Obj_Equipo e)
        {
            SqlConnection conection = null;
            SqlTransaction transaction = null;
            try
            {
                conection = S_ConexionBD.getConexion();
                conection.Open();
                transaction = conection.BeginTransaction();

                //querystring
                SqlCommand insert = new SqlCommand();
                insert.Connection = conection;
                insert.Transaction = transaction;
                insert.CommandType = CommandType.StoredProcedure;
                insert.CommandText = @"dbo.setEquipoFrio";

                // Unlike setEquipo, no option argument is sent. The key comes from CodEquipoFrio,
                // and the object's Tipo is sent as @TIPO_FRIO.
                insert.Parameters.Add("@COD_EQUIPO_FRIO", SqlDbType.Decimal).Value = e.CodEquipoFrio;
                insert.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar).Value = e.Descripcion;
                insert.Parameters.Add("@TIPO_FRIO", SqlDbType.VarChar).Value = e.Tipo;
                insert.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = e.Vigente;

                insert.ExecuteNonQuery();

                transaction.Commit();
            }
            #region excepciones
            catch (SqlException ex)
            {
                try
                {
                    transaction.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);
                // Same mapping as in setEquipo, with a shorter duplicate message.
                if (ex.Number == 2627)
                    throw new Exception("Equipo ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el equipo", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    transaction.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el equipo", ex);
            }
            finally
            {
                if (conection != null)
                    conection.Close();
            }
            #endregion
        }

    

    }
}
