using System.Data;

namespace Produccion
{
    /// <summary>
    /// Datos de la sesión compartidos por todo el programa.
    /// </summary>
    public static class StaticHelper
    {
        private static Util.Obj_Conectar _DatosConexion;
        private static G_Principal _VentanaPrincipal;
        private static DataTable _permisosUsuario;

        public static Util.Obj_Conectar DatosConexion { get { return _DatosConexion; } set { _DatosConexion = value; } }
        public static G_Principal VentanaPrincipal { get { return _VentanaPrincipal; } set { _VentanaPrincipal = value; } }
        public static DataTable permisosUsuario { get { return _permisosUsuario; } set { _permisosUsuario = value; } }

        /// <summary>
        /// Energía (kcal) según los factores generales de Atwater: 4 por gramo de proteínas y de carbohidratos, 9 por gramo de grasas.
        /// </summary>
        public static decimal getFactorAtwater(decimal proteinas, decimal grasas, decimal carbohidratos)
        {
            return proteinas * 4 + grasas * 9 + carbohidratos * 4;
        }
    }
}
