/*
 * Handles user, permission and operator data in the database. It changes a SQL Server login
 * password and stamps the running assembly version on the current user's row. It lists users,
 * permissions, user permissions and operators through a shared column search helper, differing
 * only in view, key column and how the validity flag becomes a filter. It also saves permission
 * sets and operators. Both transactional saves open a connection from S_ConexionBD, roll back and
 * rethrow an Exception with a Spanish message on failure, and close the connection in finally.
 */
using Obj_Produccion;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Util;

namespace Produccion
{
    /// <summary>
    /// clase de base de datos que contiene los métodos de consulta a la base de datos
    /// en lo que se refiere a la información de usuarios y operario
    /// </summary>
    public class BD_Usuario
    {
        /// <summary>
        /// Actualiza/crea/elimina el login/contraseña en la base
        /// </summary>
        /// <param name="con_str">cadena de conexion con db</param>
        /// <param name="nueva">usuario a modificar</param>
        public void setCambiaContrasena(string con_str, Obj_Usuario nueva)
        {
            // No connection is opened here. SqlConnection.ChangePassword connects using con_str
            // and sets the new password for the login named in it, so con_str must carry the
            // current credentials. Only Contrasena is read from nueva.
            try
            {
                SqlConnection.ChangePassword(con_str, nueva.Contrasena);
            }
            catch (SqlException sqlex)
            {
                Console.WriteLine(sqlex.Message);
                // Server errors 15025 and 15118 get their own user-facing messages, and any other
                // SqlException gets a generic one. The original exception is not chained into the
                // S_Excepcion.
                if (sqlex.Number == 15025)
                    throw new S_Excepcion("E", "Ese nombre de usuario ya existe");
                else if (sqlex.Number == 15118)
                    throw new S_Excepcion("E", "La contraseña es muy simple\nÉsta debe tener:\n- 8 carácteres mínimo" +
                    "\n- No debe ser parecida al nombre de usuario\n- Debe contener números\n- Debe contener carácteres alfanuméricos" +
                    "\n- Debe contener un punto");
                else
                    throw new S_Excepcion("E", "No se puede guardar el nombre de usuario");
            }
            catch (Exception ex)
            {
                // Any other exception ends here. Like the SQL branch, it is logged to the console
                // and replaced by a message without the original.
                Console.WriteLine(ex.Message);
                throw new S_Excepcion("E", "No se puede actualizar/eliminar el nombre de usuario");
            }
        }

        /// <summary>
        /// Actualiza la version utilizada del producto
        /// </summary>
        public void setVersion()
        {
            System.Data.SqlClient.SqlConnection con = null;
            try
            {
                //Asignar version utilizada
                con = S_ConexionBD.getConexion();
                con.Open();
                // Parameters keep the version and the user name out of the SQL text.
                string sql3 = " update usuario set version=@version where nombre_usuario=@nombre_usuario";
                SqlCommand cmd3 = new SqlCommand(sql3, con);
                // This is the version of the assembly containing this code, in dotted form such as
                // 1.0.0.0.
                cmd3.Parameters.Add("@version", SqlDbType.VarChar).Value =
                    Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // A null user name becomes an empty string, because a parameter whose Value is
                // null is not sent and the command would fail. With an empty name, the update
                // matches only rows whose name is empty.
                cmd3.Parameters.Add("@nombre_usuario", SqlDbType.VarChar).Value =
                    (object)S_NivelAcceso.Nombre_Usuario ?? string.Empty;
                // Any failure, from opening to executing, is swallowed by the empty catch, so the
                // caller never learns whether the version was stored.
                cmd3.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }
        
        /// <summary>
        /// Metodo para buscar permisos
        /// por columna con filtro de texto
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="filtroAdicional"></param>
        /// <param name="vigentes"></param>
        /// <param name="primeros200"></param>
        /// <returns></returns>
        internal DataTable getPermisos(string filtroValor, string columna,
            string filtroAdicional, bool vigentes, bool primeros200, string orderBy)
        {
            string filtroAd = string.Empty;
            // When vigentes is true, the column name Vigente goes to the helper as its validity
            // filter. Here primeros200 is forwarded as given.
            if (vigentes)
                filtroAd = "Vigente";
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, filtroAd,
                filtroAdicional, orderBy, "getPermisos", "Código Permiso", primeros200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Metodo para buscar permisos de los usuarios
        /// por columna con filtro de texto
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="filtroAdicional"></param>
        /// <param name="vigentes"></param>
        /// <param name="primeros200"></param>
        /// <returns></returns>
        internal DataTable getPermisosUsuario(string filtroValor, string columna,
            string filtroAdicional, bool vigentes, bool primeros200, string orderBy)
        {
            string filtroAd = string.Empty;
            // The getAccesoUsuario view has two validity columns. So instead of a column name, a
            // literal SQL fragment requiring both to be 1 is appended to filtroAdicional, and the
            // helper's own validity argument stays empty. A null filtroAdicional concatenates to
            // just this fragment.
            if (vigentes)
                filtroAd = " and [Usuario Vigente]=1 and [Permiso Vigente]=1";
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty,
                filtroAdicional + filtroAd, orderBy, "getAccesoUsuario","Código Permiso", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Metodo para buscar usuarios
        /// por columna con filtro de texto
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="filtroAdicional"></param>
        /// <param name="vigentes"></param>
        /// <param name="primeros200"></param>
        /// <returns></returns>
        internal DataTable getUsuarios(string filtroValor, string columna,
            string filtroAdicional, bool vigentes, bool primeros200, string orderBy)
        {
            string filtroAd = string.Empty;
            if (vigentes)
                filtroAd = "Vigente";
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, filtroAd,
                filtroAdicional, orderBy, "getUsuarios", "Nombre Usuario", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Metodo para asociar a un usuario con determinado permiso
        /// </summary>
        /// <param name="us">usuario</param>
        /// <param name="permisos">permiso</param>
        internal void setPermisosUsuario(Obj_Usuario us, List<Obj_Usuario> permisos)
        {
            SqlConnection conection = null;
            SqlTransaction transaction = null;
            try
            {
                conection = S_ConexionBD.getConexion();
                conection.Open();
                // The delete and the inserts share this transaction, so a failed insert also
                // undoes the delete and the user keeps the previous permissions.
                transaction = conection.BeginTransaction();

                SqlCommand delete = new SqlCommand();
                delete.Connection = conection;
                delete.Transaction = transaction;
                delete.CommandType = CommandType.Text;
                // Every access row for us is removed first, so the list replaces the user's
                // permissions instead of adding to them. An empty list leaves the user with none
                // once committed.
                delete.CommandText = @"delete from acceso where NOMBRE_USUARIO=@NOMBRE_USUARIO";

                delete.Parameters.Add("@NOMBRE_USUARIO", System.Data.SqlDbType.VarChar).Value = us.Nombre_usuario;

                delete.ExecuteNonQuery();

                // The same command object is reused. It switches to the stored procedure, its
                // delete parameter is cleared, and the two insert parameters are declared once,
                // after which only their values change per item.
                if (permisos.Count > 0)
                {
                    #region variables
                    delete.CommandType = CommandType.StoredProcedure;
                    delete.CommandText = @"setPermisosUsuario";
                    delete.Parameters.Clear();
                    delete.Parameters.Add("@NOMBRE_USUARIO", System.Data.SqlDbType.VarChar);
                    delete.Parameters.Add("@COD_PERMISO", System.Data.SqlDbType.Decimal);
                    #endregion

                    foreach (var per in permisos)
                    {
                        // The user name comes from each list element, not from us. For the rows to
                        // belong to us, every element's Nombre_usuario must match it. A repeated
                        // pair in the list is sent twice.
                        delete.Parameters["@NOMBRE_USUARIO"].Value = per.Nombre_usuario;
                        delete.Parameters["@COD_PERMISO"].Value = per.CodPermiso;
                        delete.ExecuteNonQuery();
                    }
                }
                // Commit is reached only after every insert has returned.
                transaction.Commit();

            }
            #region excepciones
            catch (SqlException ex)
            {
                // Rollback failures, including a null transaction when opening failed, are ignored
                // so that the original error is the one rethrown.
                try
                {
                    transaction.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);
                // Error 2627 maps to the already-associated message, 50000 passes the server's
                // text through, and others get the generic message. The SqlException is kept as
                // the inner exception.
                if (ex.Number == 2627)
                    throw new Exception("El permiso ya esta asociado al usuario", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el permiso para el usuario indicado", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    transaction.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el permiso para el usuario indicado", ex);
            }
            finally
            {
                if (conection != null)
                    conection.Close();
            }
            #endregion
        }

        /// <summary>
        /// Metodo para buscar operarios
        /// por columna con filtro de texto
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="filtroAdicional"></param>
        /// <param name="vigentes"></param>
        /// <param name="primeros200"></param>
        /// <returns></returns>
        internal DataTable GetOperarios(string filtroValor, string columna,
            string filtroAdicional, bool vigentes, bool primeros200, string orderBy)
        {
            string filtroAd = string.Empty;
            if (vigentes)
                filtroAd = "Vigente";
            // Operators are keyed by Nombre Completo rather than by a numeric code.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, filtroAd,
                filtroAdicional, orderBy, "getOperarios", "Nombre Completo", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Metodo para guardar Operarios
        /// </summary>
        /// <param name="o">Operario</param>
        internal void SetOperarios(Obj_Operario o)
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
                // The procedure name has no schema prefix, so SQL Server resolves it through the
                // connecting login's default schema.
                insert.CommandText = @"setOperarios";

                insert.Parameters.Add("@COD_OPERARIO", SqlDbType.Decimal).Value = o.CodOperario;
                insert.Parameters.Add("@NOMBRE_COMPLETO", SqlDbType.VarChar).Value = o.NombreCompleto;
                insert.Parameters.Add("@CONTRASENA", SqlDbType.VarChar).Value = o.Contraseña;
                insert.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = o.Vigente;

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
                // Same mapping as in setPermisosUsuario, with error 2627 reported as an existing
                // operator.
                if (ex.Number == 2627)
                    throw new Exception("El operario ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el operario", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    transaction.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el operario", ex);
            }
            finally
            {
                // The connection is closed after commit or rollback, whenever one was obtained.
                if (conection != null)
                    conection.Close();
            }
            #endregion
        }
    }
}
