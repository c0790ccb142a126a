using System;
using System.IO;

namespace Obj_Produccion
{
    /// <summary>Archivo generado para un documento (p. ej. el PDF de un DTE que se envía al cliente).</summary>
    public class Obj_Archivo
    {
        #region constructores
        /// <param name="ruta">Carpeta donde queda el archivo.</param>
        /// <param name="nombre">Nombre del archivo sin extensión.</param>
        /// <param name="extension">Extensión sin punto.</param>
        public Obj_Archivo(string ruta, string nombre, string extension)
        {
            RutaCompleta = Path.Combine(ruta, nombre + "." + extension);
        }
        #endregion

        #region propiedades
        public string RutaCompleta { get; private set; }
        public byte[] DatosArchivo { get; set; }
        public string NumeroDocumento { get; set; }
        public string TipoDocumento { get; set; }
        public string DescripcionTipoDocumento { get; set; }
        public string FechaDocumento { get; set; }
        public string MontoTotal { get; set; }
        #endregion
    }
}
