namespace Util
{
    /// <summary>
    /// Tipos de mensaje que muestra la ventana Mensaje (definen su título e icono).
    /// </summary>
    public enum TipoMensaje
    {
        Actualizar,
        Advertencia,
        Alerta,
        Aprobacion,
        ERROR,
        ERROR_USUARIO,
        Error,
        INFORMACION,
        MENSAJE_ERROR_DESCONOCIDO
    }
}
