using System.Data;
using Util;

namespace Produccion
{
    public class BD_Receta
    {
        // OBTENER LA RECETA (INSUMOS) DE LOS PRODUCTOS TERMINADOS.
        internal DataTable getReceta(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getReceta", "Código Producto", primeros200, S_ConexionBD.getConexion());
        }

        // OBTENER LA RECETA (SUBPRODUCTOS) DE LOS FORMATOS DE PRODUCTOS COMPUESTOS.
        internal DataTable getRecetaProductoCompuesto(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getRecetaProductoCompuesto", "Código Formato", primeros200, S_ConexionBD.getConexion());
        }
    }
}
