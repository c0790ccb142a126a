using System.Linq;
using System.Data.SqlClient;
using Util;

namespace Produccion
{
    /// <summary>
    /// Permission flags for the current user. They are loaded as a group whenever Nombre_Usuario is
    /// assigned.
    /// </summary>
    public static class S_NivelAcceso
    {
        /// <summary>
        /// Determina si el usuario es un usuario administrador
        /// </summary>
        private static bool administrador;
        /// <summary>
        /// Determina si el usuario es un usuario común
        /// </summary>
        private static bool usuario;
        /// <summary>
        /// Determina si el usuario es un usuario de tipo jefe (empresa propia)
        /// </summary>
        private static bool jefe;
        /// <summary>
        /// Determina si el usuario tiene acceso a la ventana de producción
        /// </summary>
        private static bool produccion;
        /// <summary>
        /// Determina si el usuario tiene acceso a la ventana de ventas
        /// </summary>
        private static bool ventas;
        /// <summary>
        /// Determina si el usuario tener acceso a las ventanas de entrada de facturas de compras
        /// (Solo tiene acceso a la ventana activa dependiendo de las determinantes de administrador, usuario o jefe
        /// </summary>
        private static bool facturas;
        /// <summary>
        /// Determina si tiene acceso a la configuración del programa
        /// </summary>
        private static bool configuracion;

        /// <summary>
        /// Determina si el usuario tiene acceso a las estadísticas. Filled from the estadisticas
        /// column.
        /// </summary>
        private static bool estadistica;

        private static string nombre_usuario;


        public static bool Administrador
        {
            get { return administrador; }
            set { administrador = value; }
        }


        public static bool Usuario
        {
            get { return usuario; }
            set { usuario = value; }
        }


        public static bool Jefe
        {
            get { return jefe; }
            set { jefe = value; }
        }

        public static bool Estadistica
        {
            get { return estadistica; }
            set { estadistica = value; }
        }


        public static bool Produccion
        {
            get { return produccion; }
            set { produccion = value; }
        }

        public static bool Ventas
        {
            get { return ventas; }
            set { ventas = value; }
        }

        public static bool Facturas
        {
            get { return facturas; }
            set { facturas = value; }
        }

        public static bool Configuracion
        {
            get { return configuracion; }
            set { configuracion = value; }
        }

        public static string Nombre_Usuario
        {
            get { return nombre_usuario; }
            set
            {
                // The name is stored before the lookup, so it keeps the new value even when
                // loading the profile fails.
                nombre_usuario = value;
                try
                {
                    // Every flag is reset first. A null name, or a lookup that fails, leaves the
                    // user with no permissions.
                    Administrador = false;
                    Jefe = false;
                    Usuario = false;
                    Estadistica = false;
                    Produccion = false;
                    Ventas = false;
                    Facturas = false;
                    Configuracion = false;
                    if (nombre_usuario != null)
                    {
                        System.Data.DataTable dt = new System.Data.DataTable();
                        // Usuario is 1 only when ADMINISTRADOR and JEFE are both 0. For example,
                        // 0/0 gives 1, 1/0 gives 0, and NULL/0 gives 0 because comparing with NULL
                        // is not true.
                        using (SqlCommand cmd = new SqlCommand("select  isnull(ADMINISTRADOR,0) as Administrador, ISNULL(JEFE,0) as Jefe, convert(bit,ISNULL(case when administrador=0 and jefe=0 then 1 else 0 end,1)) as Usuario, isnull(estadisticas,0) as Estadistica,  ISNULL(PRODUCCION,0) as Produccion, ISNULL(VENTAS,0) as Ventas, ISNULL(FACTURAS,0) as Facturas, ISNULL(CONFIGURACION,0) as Configuración from usuario where nombre_usuario=@nombre_usuario", S_ConexionBD.getConexion()))
                        {
                            // The name is sent as a parameter, never concatenated into the SQL
                            // text.
                            cmd.Parameters.AddWithValue("@nombre_usuario", nombre_usuario);
                            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                                da.Fill(dt);
                        }

                        // These are bit columns, and their ToString gives "True"/"False", which
                        // bool.Parse accepts. An unknown user returns no rows, so Rows[0] throws
                        // and the catch turns that into S_Excepcion. Only the first row is read.
                        Administrador = bool.Parse(dt.Rows[0]["Administrador"].ToString());
                        Jefe = bool.Parse(dt.Rows[0]["Jefe"].ToString());
                        Usuario = bool.Parse(dt.Rows[0]["Usuario"].ToString());
                        Estadistica = bool.Parse(dt.Rows[0]["Estadistica"].ToString());
                        Produccion = bool.Parse(dt.Rows[0]["Produccion"].ToString());
                        Ventas = bool.Parse(dt.Rows[0]["Ventas"].ToString());
                        Facturas = bool.Parse(dt.Rows[0]["Facturas"].ToString());
                        // The key must match the accented alias "Configuración" in the query.
                        Configuracion = bool.Parse(dt.Rows[0]["Configuración"].ToString());
                    }
                }
                catch
                {
                    throw new S_Excepcion("E", "Error al obtener el perfil del usuario.");
                }
            }
        }
    }
}
