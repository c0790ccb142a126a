/*
 * Opens the user's session: passes the connection settings to S_ConexionBD and, only if a
 * connection comes back, records the user name, loads the parametros table into Obj_Parametros and
 * keeps the settings and permissions on StaticHelper.
 */
using System.Data;
using System.Data.SqlClient;

using Obj_Produccion;
using Util;

namespace Produccion
{
    public  class BD_Conectar
    {
        public void Conectar(Obj_Conectar con)
        {
            S_ConexionBD.setConnectionStringBuilder(con);
            //Comprobar que se ha podido establecer conexión
            if (S_ConexionBD.getConexion() != null)
            {
                S_NivelAcceso.Nombre_Usuario = con.Nombre_Usuario;
                //Cargar parametros
                DataTable parametros_carga = ConsultaBD.GetTabla(new SqlCommand("select * from parametros", S_ConexionBD.getConexion()));
                Obj_Parametros.setParametros(parametros_carga);

                StaticHelper.DatosConexion = con;
                var bd_Usuario = new BD_Usuario();
                // Permissions are looked up by the Nombre Usuario column for the name just logged
                // in.
                StaticHelper.permisosUsuario = bd_Usuario.getPermisosUsuario(con.Nombre_Usuario, "Nombre Usuario", string.Empty, true, false, string.Empty);
            }
        }
    }
}
