using System.Data;
using Util;

namespace Produccion
{
    /// <summary>Autorizaciones de folios (CAF) que el SII entrega a las empresas por tipo de documento.</summary>
    public class BD_Autorizacion
    {
        internal DataTable getAutorizaciones(string filtroValor, string columna, bool vigente, string filtroAdicional)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vigente ? "Vigente" : string.Empty, filtroAdicional, string.Empty,
                "getAutorizaciones", "Código Autorización", false, S_ConexionBD.getConexion());
        }
    }
}
