/*
 * Holds the four connection values (server, database, user name and Contrasena) as plain get/set
 * properties over private fields, without checks, so whatever is assigned, null included, comes
 * back unchanged.
 */
namespace Util
{
    /// <summary>
    /// Datos de conexión al servidor SQL que ingresa el usuario.
    /// </summary>
    public class Obj_Conectar
    {
        private string _Servidor;
        private string _Base_Datos;
        private string _Nombre_Usuario;
        private string _Contrasena;

        public string Servidor { get { return _Servidor; } set { _Servidor = value; } }
        public string Base_Datos { get { return _Base_Datos; } set { _Base_Datos = value; } }
        public string Nombre_Usuario { get { return _Nombre_Usuario; } set { _Nombre_Usuario = value; } }
        public string Contrasena { get { return _Contrasena; } set { _Contrasena = value; } }
    }
}
