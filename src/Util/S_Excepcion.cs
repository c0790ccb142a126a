using System;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Excepción del programa: al crearla con un tipo ("E": error) muestra su mensaje al usuario.
    /// </summary>
    public class S_Excepcion : Exception
    {
        public S_Excepcion()
        {
        }

        public S_Excepcion(string tipo, string mensaje)
            : base(mensaje)
        {
            new Mensaje(tipo == "E" ? TipoMensaje.ERROR_USUARIO : TipoMensaje.INFORMACION, mensaje);
        }

        /// <summary>
        /// Pregunta Sí/No al usuario.
        /// </summary>
        public DialogResult Pregunta(string texto, string titulo)
        {
            return MessageBox.Show(texto, titulo, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
