/*
 * Reads product-related views for the production screens. Most methods pass the filter value,
 * column, vigencia, extra filter and order to the shared column search helper, together with a
 * view name and that view's key column. Only the formats lookup builds its own parameterized
 * query.
 */
using System.Data;
using System.Data.SqlClient;
using Obj_Produccion;
using Util;

namespace Produccion
{
    public class BD_Producto
    {
        // OBTENER LOS PRODUCTOS TERMINADOS.
        internal DataTable getProductoTerminado(string filtroValor, string columna, bool vigente, string filtroAdicional, string orderBy, bool primeros200, bool distintos)
        {
            // This search also passes the distintos flag to the helper, which the other searches
            // here do not.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vigente ? "Vigente" : string.Empty, filtroAdicional, orderBy, "getProductoTerminado", "Código Producto", primeros200, distintos, S_ConexionBD.getConexion());
        }

        // OBTENER LOS FORMATOS DE VENTA DE UN PRODUCTO.
        internal DataTable getProductoFormato(Obj_Producto p, bool vigente)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // Only the fixed Vigente condition is concatenated into the text, and the product code
            // goes as a parameter; rows come sorted by size, then by format.
            cmd.CommandText = "select * from getProductoFormato where [Código Producto]=@COD_PRODUCTO" + (vigente ? " and Vigente=1" : string.Empty) + " order by [Tamaño], Formato";
            cmd.Parameters.AddWithValue("@COD_PRODUCTO", p.CodProducto);
            return ConsultaBD.GetTabla(cmd);
        }

        // OBTENER LOS MATERIALES Y SUS DERIVADOS EN UNA SOLA LISTA.
        internal DataTable getProductoMaterialDerivadoUnificado(string filtroValor, string columna, bool vigente, string filtroAdicional, string orderBy, bool primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vigente ? "Vigente" : string.Empty, filtroAdicional, orderBy, "getProductoMaterialDerivadoUnificado", "Código Material", primeros200, S_ConexionBD.getConexion());
        }

        // OBTENER EL HISTORIAL DE PRECIOS DE UN INSUMO.
        internal DataTable getPrecioInsumo(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            // The empty vigencia value is the same one the other searches pass when vigente is
            // false, so price history is never limited to current records.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getPrecioInsumo", "Código Insumo", primeros200, S_ConexionBD.getConexion());
        }
    }
}
