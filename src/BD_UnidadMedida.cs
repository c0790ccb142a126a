using System.Data;
using System.Data.SqlClient;
using Util;

namespace Produccion
{
    public class BD_UnidadMedida
    {
        // OBTENER LAS UNIDADES DE MEDIDA CON SU FACTOR DE CONVERSIÓN A GRANEL (KG O LT).
        internal DataTable getConversiones()
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            cmd.CommandText = "select [Unidad Medida], [Descripción], [Factor], [Operando], [Estado] from getConversiones where Vigente=1";
            return ConsultaBD.GetTabla(cmd);
        }

        // CONVERTIR UN TAMAÑO DE UNA UNIDAD DE MEDIDA A OTRA.
        internal static decimal convertirUnidadMedida(string tamano, string unidadOrigen, string unidadDestino)
        {
            return new S_Convertir().convertirUnidadMedida(new BD_UnidadMedida().getConversiones(), tamano, unidadOrigen, unidadDestino);
        }
    }
}
