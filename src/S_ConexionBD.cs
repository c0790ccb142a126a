/*
 * Holds one process-wide SQL Server connection string and up to two cached SqlConnection objects
 * that the rest of the program fetches through static getters. A caller first builds the string
 * with setConnectionStringBuilder or setConnectionString, then calls getConexion or getConexion2,
 * which create the connection once, test it by opening and closing it, and hand back the closed
 * object. Any failed test clears the shared string, so callers must set it again before the next
 * attempt. Desconectar disposes both connections and clears the string, returning the class to its
 * initial state.
 */
using System;
using System.Data.SqlClient;
using Util;

namespace Produccion
{
   public static class S_ConexionBD
    {
        /// <summary>
        /// Shared by both getters; null means no credentials are set or the last connection test
        /// failed.
        /// </summary>
        private static string StringConexion;
        /// <summary>
        /// Cached after the first successful test and returned unchanged on every later call, so it
        /// is closed and callers must open it themselves.
        /// </summary>
        private static SqlConnection ConexionSQL;
        private static SqlConnection ConexionSQL2;
        /// <summary>
        /// Only setConnectionStringBuilder assigns this, so after setConnectionString it still
        /// holds whatever was set before, possibly null.
        /// </summary>
        private static Obj_Conectar _DatosConexion;

        public static Util.Obj_Conectar DatosConexion
        {
            get { return _DatosConexion; }
        }

        /// <summary>
        /// Settea la cadena de conexion.
        /// </summary>
        /// <param name="c">Objeto con los datos de conexion</param>
        /// <returns></returns>
        public static string setConnectionStringBuilder(Obj_Conectar c)
        {
            // Uses SQL authentication with user and password; no integrated-security option is set
            // here.
            SqlConnectionStringBuilder scs = new SqlConnectionStringBuilder();
            scs.DataSource = c.Servidor;
            scs.InitialCatalog = c.Base_Datos;
            scs.UserID = c.Nombre_Usuario;

            scs.Password = c.Contrasena;
            StringConexion = scs.ConnectionString;
            _DatosConexion = c;
            return StringConexion;
        }

        /// <summary>
        /// Settea la cadena de conexion desde un archivo de configuración, asignándole el password aparte.
        /// </summary>
        /// <param name="cadena"></param>
        /// <param name="password"></param>
        public static void setConnectionString(string cadena, string password)
        {
            SqlConnectionStringBuilder scs = new SqlConnectionStringBuilder();
            // The stored string's own password, if any, is overridden by the one passed in.
            scs.ConnectionString = cadena;
            scs.Password = password;

            StringConexion = scs.ConnectionString;
        }

        /// <summary>
        /// Retorna un objeto conexion para el manejo del motor SQL.
        /// </summary>
        /// <returns>Objeto SQLConnection</returns>
        public static SqlConnection getConexion()
        {
           
                // With no string set, no connection is built and the cached field is returned as
                // is, which can be null or a connection assigned through setConexion.
                if (StringConexion != null)
                {
                    if (ConexionSQL == null)
                    {
                        try
                        {
                            // Open followed at once by Close only checks that the server and
                            // credentials are accepted; the connection is left closed.
                            ConexionSQL = new SqlConnection(StringConexion);
                            ConexionSQL.Open();
                            ConexionSQL.Close();
                        }
                        catch (SqlException sqle)
                        {
                            // For this one error number the original exception is rethrown before
                            // the fields are cleared, so the string and the unopened connection
                            // object stay cached; every other SQL error falls through to the
                            // clearing and generic message below.
                            if(sqle.Number ==  18488)
                                throw sqle;
                            else
                                ConexionSQL = null;
                                StringConexion = null;
                                throw new Exception("Error al conectar, verifique su nombre de usuario y contraseña." +
                                    "\n\nRecuerde que el punto del teclado numérico es reemplazado por el separador decimal.");
                        }
                        catch
                        {
                            // Non-SQL failures, such as a malformed connection string, also clear
                            // the shared string.
                            ConexionSQL = null;
                            StringConexion = null;
                            throw new Exception("Error al conectar, verifique su nombre de usuario y contraseña." +
                                "\n\nRecuerde que el punto del teclado numérico es reemplazado por el separador decimal.");
                        }
                    }
                }
                else
                    if (ConexionSQL == null)
                        ConexionSQL = null;
                return ConexionSQL;
            
        }

        /// <summary>
        /// Retorna un objeto conexion para el manejo del motor SQL.
        /// </summary>
        /// <returns>Objeto SQLConnection</returns>
        public static SqlConnection getConexion2()
        {

            // Same flow as getConexion, but it caches a separate second connection built from the
            // same string, so two independent connection objects can exist at once.
            if (StringConexion != null)
            {
                if (ConexionSQL2 == null)
                {
                    try
                    {
                        ConexionSQL2 = new SqlConnection(StringConexion);
                        ConexionSQL2.Open();
                        ConexionSQL2.Close();
                    }
                    catch (SqlException sqle)
                    {
                        if (sqle.Number == 18488)
                            throw sqle;
                        else
                            ConexionSQL2 = null;
                        // Clearing the shared string here also makes getConexion return only its
                        // already cached object until a new string is set.
                        StringConexion = null;
                        throw new Exception("Error al conectar, verifique su nombre de usuario y contraseña." +
                            "\n\nRecuerde que el punto del teclado numérico es reemplazado por el separador decimal.");
                    }
                    catch
                    {
                        ConexionSQL2 = null;
                        StringConexion = null;
                        throw new Exception("Error al conectar, verifique su nombre de usuario y contraseña." +
                            "\n\nRecuerde que el punto del teclado numérico es reemplazado por el separador decimal.");
                    }
                }
            }
            else
                if (ConexionSQL2 == null)
                ConexionSQL2 = null;
            return ConexionSQL2;

        }

        /// <summary>
        /// Replaces the cached connection without testing it; getConexion then returns this object
        /// as long as it is not null.
        /// </summary>
        public static void setConexion(SqlConnection con)
        {
            ConexionSQL = con;
        }

        public static void setConexion2(SqlConnection con)
        {
            ConexionSQL2 = con;
        }

        /// <summary>
        /// Destruye la conexion a la base de datos.
        /// </summary>
        public static void Desconectar()
        {
            // The string is cleared before disposing so that, once this finishes, both getters
            // return null until a connection string is set again.
            try
            {
                StringConexion = null;
                if(ConexionSQL != null)
                    ConexionSQL.Dispose();
                ConexionSQL = null;
                if(ConexionSQL2 != null)
                    ConexionSQL2.Dispose();
                ConexionSQL2 = null;
            }
            catch
            {
                new S_Excepcion("E", "Error al desconectar del servidor");
            }
        }
    }
}
