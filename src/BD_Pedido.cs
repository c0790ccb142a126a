/*
 * Reads and writes pedidos, meaning order headers with their detail lines. The query methods
 * either build a filter string for ConsultaBD.BuscarCualquierColumna or prepare a parameterized
 * command for S_ConsultasGenericas or ConsultaBD.GetTabla. setPedido, MoverPedido and
 * SetImportarPedido each open their own connection and transaction, call the setPedido procedure
 * to obtain the order code, then call setDetallePedido once per detail line, committing only at
 * the end. The methods whose names end in ASP run their SQL under execute as user 'appuser'
 * against another database and end with revert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Obj_Produccion;
using Util;

namespace Produccion
{
    public class BD_Pedido
    {
        /// <summary>
        /// Builds an AND-joined filter from whichever of client, consumption point and week are
        /// supplied, then searches every column with an empty value so that only this filter
        /// restricts the rows.
        /// </summary>
        internal DataTable getPedidoCliente(Obj_Cliente cl, Obj_PuntoConsumo pc, Obj_Tiempo t)
        {
            string filtroAdicional = string.Empty;
            // Single quotes are doubled so that the value stays one SQL string literal. For
            // example, A'B becomes ' AND [Razón Social Cliente] = ''A''''B''' in text, that is, =
            // 'A''B'.
            if (cl != null && !string.IsNullOrEmpty(cl.RazonSocial.ToString())) filtroAdicional += " AND [Razón Social Cliente] = '" + cl.RazonSocial.ToString().Replace("'","''") + "'";
            if (pc != null && !string.IsNullOrEmpty(pc.NombrePunto.ToString())) filtroAdicional += " AND [Punto Consumo] = '" + pc.NombrePunto.ToString().Replace("'", "''") + "'";
            // Week and year are appended unquoted as numbers. For example, week 12 adds " AND
            // [Semana] = 12".
            if (t != null)
            {
                filtroAdicional += " AND [Semana] = "+t.NumeroSemana?.ToString();
                filtroAdicional += " AND [Año] = "+t.Anio?.ToString();
                
            }
            // The results are ordered by consumption date, and the false argument means the rows
            // are not limited to the first 200.
            return ConsultaBD.BuscarCualquierColumna("Cualquiera", string.Empty, string.Empty, filtroAdicional, "[Fecha Consumo]", "getPedidos", "[Código Pedido]", false, S_ConexionBD.getConexion());
        }
        
        /// <summary>
        /// When vigente is true, "Vigente" is passed as the third argument; otherwise an empty
        /// string is passed. This call uses the overload with an extra false argument before the
        /// connection.
        /// </summary>
        internal DataTable getPedidos(string filtroValor, string columna,bool vigente,string filtroAdicional,string orderBy, bool primeros200)
        {
            string v = string.Empty;
            if (vigente) v = "Vigente";
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, v, filtroAdicional, orderBy, "getPedidos", "Código Pedido", primeros200,false, S_ConexionBD.getConexion());
        }

        internal DataTable getPedidosCorto(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            // Same search as getPedidos but over getPedidosCorto, with no vigente filter.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor,string.Empty, filtroAdicional, orderBy, "getPedidosCorto", "Código Pedido", primeros200, false,S_ConexionBD.getConexion());
        }

        
        internal DataTable getPedidosTotalizado(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            // Always passes "Vigente", and uses "Código Formato" rather than the order code as the
            // key column.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "Vigente", filtroAdicional, orderBy, "getPedidosTotalizado", "Código Formato", primeros200,false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Returns per-product quantities for one week and year, leaving out rows where [Producto
        /// Compuesto] is not 0.
        /// </summary>
        internal DataTable getPedidosResumen(Obj_Tiempo t, Obj_Produccion.Obj_Produccion linea)
        {
            SqlCommand cm = new SqlCommand();
            cm.Connection = S_ConexionBD.getConexion();
            cm.CommandText = " select " +
                " [Código Producto], " +
                " [Producto], " +
                " [Cantidad], " +
                " [Semana], " +
                " [Año], " +
                " [Código Linea] " +
                " from getPedidosResumen where [Semana]=@sem and Año=@anio and [Producto Compuesto]=0 ";
            // Week and year are assigned as strings to SmallInt parameters. SqlClient converts
            // them when the command runs, so a value that is not numeric fails at execution.
            cm.Parameters.Add("@sem", SqlDbType.SmallInt).Value = t.NumeroSemana.ToString();
            cm.Parameters.Add("@anio", SqlDbType.SmallInt).Value = t.Anio.ToString();
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(cm);
        }
        

        internal DataTable getPedidosResumenCliente(string filtroValor, string columna, string filtroAdicional, bool primeros200)
        {
            // Passes null as the third argument and always orders by dispatch date.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, null, filtroAdicional, "[Fecha Despacho]", "getPedidosResumenCliente","Código Pedido", primeros200, S_ConexionBD.getConexion());
        }
        

        /// <summary>
        /// Runs the procedure for one order and dispatch date. It uses the DataSet variant so that
        /// every result set the procedure returns is kept.
        /// </summary>
        internal DataSet getPedidosParaGuia(Obj_Pedido codPedido)
        {
            SqlCommand command = new SqlCommand();
            command.Connection = S_ConexionBD.getConexion();
            command.CommandText = "exec dbo.getPedidosParaGuia @codP, @fp";
            command.Parameters.Add("@codP", SqlDbType.Decimal).Value = codPedido.CodPedido;
            command.Parameters.Add("@fp", SqlDbType.DateTime).Value = codPedido.FechaDespacho;
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DS(command);
        }
       
       
        /// <summary>
        /// Saves an order with replace semantics: it runs the header procedure, deletes the detail
        /// under the returned code, then inserts each row of pe.DetallePedido. All of this runs in
        /// one transaction, committed only after the last row.
        /// </summary>
        internal void setPedido(Obj_Tiempo t, Obj_Cliente cl, Obj_PuntoConsumo pc, Obj_Pedido pe, Obj_Produccion.Listados.Opciones opcion)
        {
            SqlConnection c = null;
            SqlTransaction transaction = null;
            try
            {
                c = S_ConexionBD.getConexion();
                c.Open();
                transaction = c.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = c;
                cmd.Transaction = transaction;


                cmd.CommandText = "setPedido";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal).Value = pe.CodPedido;
                cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = cl.RazonSocial;
                cmd.Parameters.Add("@NOMBRE_PUNTO", SqlDbType.VarChar).Value = pc.NombrePunto;
                cmd.Parameters.Add("@SEMANA", SqlDbType.SmallInt).Value = t.NumeroSemana;
                cmd.Parameters.Add("@ANIO", SqlDbType.SmallInt).Value = t.Anio;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = pe.Vigente;
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();
                // The last row's first column becomes pe.CodPedido. With no rows, the code that
                // was passed in is kept.
                SqlDataReader lector = cmd.ExecuteReader();
                while (lector.Read())
                    pe.CodPedido = lector[0].ToString();
                lector.Close();

                // The parameters are cleared because the next statement uses different parameter
                // names, and a leftover parameter would be sent with it.
                cmd.Parameters.Clear();
                cmd.CommandText = " delete from detalle_pedido where cod_pedido=@codPe;";
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@codPe", SqlDbType.Decimal).Value = pe.CodPedido;
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                
                
                cmd.CommandText = "setDetallePedido";
                cmd.CommandType = CommandType.StoredProcedure;
                // The detail parameters are declared once and filled inside the loop. Only
                // @COD_PEDIDO is set here, because it is the same for every row.
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal).Value = pe.CodPedido;
                cmd.Parameters.Add("@EQUIPO", SqlDbType.VarChar);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@FECHA_CONSUMO", SqlDbType.SmallDateTime);
                cmd.Parameters.Add("@FECHA_DESPACHO", SqlDbType.SmallDateTime);
                cmd.Parameters.Add("@FECHA_ESTIMADA_PRODUCCION", SqlDbType.SmallDateTime);
                cmd.Parameters.Add("@PRECIO_LISTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@ADICIONAL_NUMERO", SqlDbType.VarChar);
                cmd.Parameters.Add("@ORDEN_COMPRA", SqlDbType.VarChar);
                // Each DataRow must have the columns named below with these exact names, or the
                // indexer throws. The values go through pe's properties as strings before binding.
                foreach (DataRow dr in pe.DetallePedido.Rows)
                {
                    Obj_Producto p = new Obj_Producto();
                    p.CodFormato = dr["Código Formato"].ToString();
                    pe.Cantidad = dr["Cantidad"].ToString();
                    pe.FechaConsumo = dr["Fecha Consumo"].ToString();
                    pe.FechaDespacho = dr["Fecha Despacho"].ToString();
                    pe.FechaEstimadaProduccion = dr["Fecha Producción"].ToString();
                    pe.PrecioLista = dr["Precio Lista"].ToString();
                    pe.AdicionalNumero = dr["Adicional Número"].ToString();
                    pe.OrdenCompra = dr["Orden Compra"].ToString();
                    cmd.Parameters["@COD_FORMATO"].Value = p.CodFormato;
                    // @EQUIPO is always sent as NULL.
                    cmd.Parameters["@EQUIPO"].Value = DBNull.Value;
                    cmd.Parameters["@CANTIDAD"].Value = pe.Cantidad;
                    cmd.Parameters["@FECHA_CONSUMO"].Value = pe.FechaConsumo;
                    cmd.Parameters["@FECHA_DESPACHO"].Value = pe.FechaDespacho;
                    cmd.Parameters["@FECHA_ESTIMADA_PRODUCCION"].Value = pe.FechaEstimadaProduccion;
                    cmd.Parameters["@PRECIO_LISTA"].Value = pe.PrecioLista;
                    cmd.Parameters["@ADICIONAL_NUMERO"].Value = pe.AdicionalNumero;
                    cmd.Parameters["@ORDEN_COMPRA"].Value = pe.OrdenCompra;
                    cmd.ExecuteNonQuery();
                }

                transaction.Commit();
            }
            catch (Exception e)
            {
                // Any failure rolls back the whole order, header and detail alike. The original
                // exception is kept as InnerException.
                if (transaction != null) transaction.Rollback();
                throw new Exception("No se puede guardar el pedido.", e);
            }
            finally
            {
                if (c != null) c.Close();
            }
        }

        /// <summary>
        /// Follows the same steps as setPedido but does not delete existing detail rows first. The
        /// rows of pe.DetallePedido are therefore added to whatever detail the returned order code
        /// already has.
        /// </summary>
        internal void MoverPedido(Obj_Tiempo t, Obj_Cliente cl, Obj_PuntoConsumo pc, Obj_Pedido pe, Obj_Produccion.Listados.Opciones opcion)
        {
            SqlConnection c = null;
            SqlTransaction transaction = null;
            try
            {
                c = S_ConexionBD.getConexion();
                c.Open();
                transaction = c.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = c;
                cmd.Transaction = transaction;


                cmd.CommandText = "setPedido";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal).Value = pe.CodPedido;
                cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = cl.RazonSocial;
                cmd.Parameters.Add("@NOMBRE_PUNTO", SqlDbType.VarChar).Value = pc.NombrePunto;
                cmd.Parameters.Add("@SEMANA", SqlDbType.SmallInt).Value = t.NumeroSemana;
                cmd.Parameters.Add("@ANIO", SqlDbType.SmallInt).Value = t.Anio;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = pe.Vigente;
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();
                SqlDataReader lector = cmd.ExecuteReader();
                while (lector.Read())
                    pe.CodPedido = lector[0].ToString();
                lector.Close();

                cmd.Parameters.Clear();

                cmd.CommandText = "setDetallePedido";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal).Value = pe.CodPedido;
                cmd.Parameters.Add("@EQUIPO", SqlDbType.VarChar);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@FECHA_CONSUMO", SqlDbType.SmallDateTime);
                cmd.Parameters.Add("@FECHA_DESPACHO", SqlDbType.SmallDateTime);
                cmd.Parameters.Add("@FECHA_ESTIMADA_PRODUCCION", SqlDbType.SmallDateTime);
                cmd.Parameters.Add("@PRECIO_LISTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@ADICIONAL_NUMERO", SqlDbType.VarChar);
                cmd.Parameters.Add("@ORDEN_COMPRA", SqlDbType.VarChar);
                foreach (DataRow dr in pe.DetallePedido.Rows)
                {
                    Obj_Producto p = new Obj_Producto();
                    p.CodFormato = dr["Código Formato"].ToString();
                    pe.Cantidad = dr["Cantidad"].ToString();
                    pe.FechaConsumo = dr["Fecha Consumo"].ToString();
                    pe.FechaDespacho = dr["Fecha Despacho"].ToString();
                    pe.FechaEstimadaProduccion = dr["Fecha Producción"].ToString();
                    pe.PrecioLista = dr["Precio Lista"].ToString();
                    pe.AdicionalNumero = dr["Adicional Número"].ToString();
                    pe.OrdenCompra = dr["Orden Compra"].ToString();
                    cmd.Parameters["@COD_FORMATO"].Value = p.CodFormato;
                    cmd.Parameters["@EQUIPO"].Value = DBNull.Value;
                    cmd.Parameters["@CANTIDAD"].Value = pe.Cantidad;
                    cmd.Parameters["@FECHA_CONSUMO"].Value = pe.FechaConsumo;
                    cmd.Parameters["@FECHA_DESPACHO"].Value = pe.FechaDespacho;
                    cmd.Parameters["@FECHA_ESTIMADA_PRODUCCION"].Value = pe.FechaEstimadaProduccion;
                    cmd.Parameters["@PRECIO_LISTA"].Value = pe.PrecioLista;
                    cmd.Parameters["@ADICIONAL_NUMERO"].Value = pe.AdicionalNumero;
                    cmd.Parameters["@ORDEN_COMPRA"].Value = pe.OrdenCompra;
                    cmd.ExecuteNonQuery();
                }
                
                transaction.Commit();
            }
            catch (Exception e)
            {
                if (transaction != null) transaction.Rollback();
                throw new Exception("No se puede guardar el pedido.", e);
            }
            finally
            {
                if (c != null) c.Close();
            }
        }

        
        /// <summary>
        /// Lists the order headers for one week and year, optionally narrowed by client and
        /// consumption point. The statement runs as database user 'appuser', with ansi_nulls off
        /// for the batch, and is returned through ConsultaBD.GetTabla.
        /// </summary>
        internal object getPedidosASP(Obj_Tiempo t, Obj_Cliente cl, Obj_PuntoConsumo pc)
        {
            SqlCommand cm = new SqlCommand();
            cm.Connection = S_ConexionBD.getConexion();

            // The always-true [Código Pedido]=[Código Pedido] lets each optional condition below
            // start with "and". Rows with no consumption point are labelled 'Entrega a Empresa'.
            string filtroAdicional = " set ansi_nulls off; execute as user='appuser' select [Código Pedido], [Código Cliente], Cliente, [Código Punto], isnull([Punto Consumo],'Entrega a Empresa') as [Punto Consumo], [Semana], [Mes],[Año], [Vigente], [Cerrado]  from PedidosCC.dbo.getPedidos where [Código Pedido]=[Código Pedido]  and Semana =@sem and [Año] = @anio ";
            if (cl != null)
            {
                filtroAdicional += " and Cliente=@rz ";
                cm.Parameters.Add("@rz", SqlDbType.VarChar).Value = cl.RazonSocial;
            }
            if (pc != null)
            {
                filtroAdicional += " and [Punto Consumo]=@np ";
                cm.Parameters.Add("@np", SqlDbType.VarChar).Value = pc.NombrePunto;
            }
            // Cerrado sorts first, so open orders (0) come before closed ones (1). Within each
            // group, rows sort by client. The revert after the select returns the session to its
            // own user.
            filtroAdicional += " order by Cerrado, Cliente revert ";
            cm.CommandText = filtroAdicional;
            // @sem and @anio are added after the optional parameters. SqlClient matches parameters
            // by name, so this order does not matter.
            cm.Parameters.Add("@sem", SqlDbType.SmallInt).Value = t.NumeroSemana;
            cm.Parameters.Add("@anio", SqlDbType.SmallInt).Value = t.Anio;
            return ConsultaBD.GetTabla(cm);
        }


        /// <summary>
        /// Runs the import procedure for one order, client, point and week as user 'appuser', then
        /// reverts. Whatever result table the procedure returns is handed back.
        /// </summary>
        internal DataTable importarPedido(Obj_Pedido pe, Obj_Cliente cl, Obj_PuntoConsumo pc, Obj_Tiempo t)
        {
            SqlCommand cm = new SqlCommand();
            cm.Connection = S_ConexionBD.getConexion();
            cm.CommandText = "set ansi_nulls off; execute as user='appuser' exec dbo.importarPedido @codPe,@codCl,@codPc,@sem,@anio; revert ";
            cm.Parameters.Add("@codPe", SqlDbType.Decimal).Value = pe.CodPedido;
            cm.Parameters.Add("@codCl", SqlDbType.Decimal).Value = cl.CodCliente;
            cm.Parameters.Add("@codPc", SqlDbType.Decimal).Value = pc.CodPunto;
            cm.Parameters.Add("@sem", SqlDbType.SmallInt).Value = t.NumeroSemana;
            cm.Parameters.Add("@anio", SqlDbType.SmallInt).Value = t.Anio;
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(cm);
        }



        /// <summary>
        /// Returns detail lines only where all five keys match: order code, client code, point
        /// code, week and year.
        /// </summary>
        internal DataTable getPedidosDetalleASP(Obj_Pedido pe, Obj_Cliente cl, Obj_PuntoConsumo pc, Obj_Tiempo ti)
        {
            SqlCommand cm = new SqlCommand();
            cm.Connection = S_ConexionBD.getConexion();
            // There is no semicolon before revert; it runs as the next statement in the batch.
            cm.CommandText = "set ansi_nulls off; execute as user='appuser' select [Código Pedido], Semana, [Año], [Código Cliente], [Código Punto], [Código Formato], [Producto], [Formato], [Tamaño], [Unidad Medida], [Cantidad], [Fecha Consumo], [Fecha Despacho], [Fecha Producción], [Precio Lista]  from PedidosCC.dbo.getDetallePedido where [Código Pedido]=@codPe and [Código Cliente]=@codCl and [Código Punto]=@codPc and Semana=@sem and Año=@anio revert ";
            cm.Parameters.Add("@codPe", SqlDbType.Decimal).Value = pe.CodPedido;
            cm.Parameters.Add("@codCl", SqlDbType.Decimal).Value = cl.CodCliente;
            cm.Parameters.Add("@codPc", SqlDbType.Decimal).Value = pc.CodPunto;
            cm.Parameters.Add("@sem", SqlDbType.SmallInt).Value = ti.NumeroSemana;
            cm.Parameters.Add("@anio", SqlDbType.SmallInt).Value = ti.Anio;
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(cm);
        }

        /// <summary>
        /// Sets CERRADO to 0 for a single order, without a transaction. Any exception is replaced
        /// by a generic S_Excepcion and its original cause is not kept.
        /// </summary>
        internal void abrirSemanaASP(Obj_Pedido pe)
        {
            SqlConnection cnn = null;
            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.CommandText =
                    " set ansi_nulls off; execute as user='appuser' " +
                    "UPDATE [PedidosCC].[dbo].[PEDIDO]   SET [CERRADO] = 0 WHERE [COD_PEDIDO] = @codPe; " +
                    "revert";
                cmd.Parameters.Add("@codPe", SqlDbType.Decimal).Value = pe.CodPedido;

                cmd.ExecuteNonQuery();
            }
            catch
            {
                throw new S_Excepcion("E", "Error al intentar abrir la semana");
            }
            finally { if (cnn != null) cnn.Close(); }
        }


        /// <summary>
        /// Imports each list element as one order header plus one detail line, all in a single
        /// transaction. A failure on any element rolls back the elements already saved.
        /// </summary>
        internal void SetImportarPedido(List<Obj_Pedido> listaPedidos)
        {
            SqlConnection c = null;
            SqlTransaction transaction = null;
            try
            {
                c = S_ConexionBD.getConexion();
                c.Open();
                transaction = c.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = c;
                cmd.Transaction = transaction;
                cmd.CommandType = CommandType.StoredProcedure;

                foreach (Obj_Pedido pe in listaPedidos)
                {
                    // Week and year both come from the same parsed FechaConsumo, so the two always
                    // belong to one date. A FechaConsumo that Convert.ToDateTime cannot parse
                    // throws before any SQL runs for that element.
                    Obj_Tiempo t = new Obj_Tiempo() {
                        NumeroSemana = Utilidades.getNumeroSemanaIso8601(Convert.ToDateTime(pe.FechaConsumo)),
                        Anio = Utilidades.getAnioIso8601(Convert.ToDateTime(pe.FechaConsumo))
                    };
                    // The parameters are cleared on every pass because the previous element's
                    // detail parameters are still attached to the command.
                    cmd.Parameters.Clear();
                    #region "GUARDAR ENCABEZADO"

                    cmd.CommandText = "setPedido";
                    cmd.CommandType = CommandType.StoredProcedure;
                    // No order code is sent. The code the procedure returns is read back into
                    // pe.CodPedido and used as the key of the detail line.
                    cmd.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal).Value = DBNull.Value;
                    cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = pe.RSCliente;
                    cmd.Parameters.Add("@NOMBRE_PUNTO", SqlDbType.VarChar).Value = pe.PuntoConsumo;
                    cmd.Parameters.Add("@SEMANA", SqlDbType.SmallInt).Value = t.NumeroSemana;
                    cmd.Parameters.Add("@ANIO", SqlDbType.SmallInt).Value = t.Anio;
                    cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value =true;
                    cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = Obj_Produccion.Listados.Opciones.Guardar;
                    SqlDataReader lector = cmd.ExecuteReader();
                    while (lector.Read())
                        pe.CodPedido = lector[0].ToString();
                    lector.Close();

                    #endregion

                    #region "GUARDAR DETALLE"

                    cmd.Parameters.Clear();
                    cmd.CommandText = "setDetallePedido";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal).Value = pe.CodFormato;
                    cmd.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal).Value = pe.CodPedido;
                    cmd.Parameters.Add("@EQUIPO", SqlDbType.VarChar).Value = DBNull.Value;
                    cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal).Value = pe.Cantidad;
                    cmd.Parameters.Add("@FECHA_CONSUMO", SqlDbType.SmallDateTime).Value = pe.FechaConsumo;
                    cmd.Parameters.Add("@FECHA_DESPACHO", SqlDbType.SmallDateTime).Value = pe.FechaDespacho;
                    cmd.Parameters.Add("@FECHA_ESTIMADA_PRODUCCION", SqlDbType.SmallDateTime).Value = pe.FechaEstimadaProduccion;
                    // The list price is always sent as NULL for imported lines.
                    cmd.Parameters.Add("@PRECIO_LISTA", SqlDbType.Decimal).Value = DBNull.Value;
                    cmd.Parameters.Add("@ADICIONAL_NUMERO", SqlDbType.VarChar).Value = pe.AdicionalNumero;
                    cmd.Parameters.Add("@ORDEN_COMPRA", SqlDbType.VarChar).Value = pe.OrdenCompra;
                    cmd.ExecuteNonQuery();
                    #endregion
                }
                transaction.Commit();
            }
            catch (SqlException se)
            {
                try { transaction.Rollback(); } catch { }
                Console.WriteLine(se.Message);

                // Error 2627 is a unique key violation and gets its own message. Error 50000 (a
                // RAISERROR or THROW with a message) passes the procedure's own message through.
                // Every other SQL error becomes the generic save message.
                if (se.Number == 2627)
                    throw new Exception("leyenda ya existe!", se);
                else if(se.Number==50000)
                    throw new Exception(se.Message, se);
                else
                    throw new Exception("Error al guardar", se);
            }
            catch (Exception e)
            {
                // Failures that are not SQL errors, such as parsing FechaConsumo, also roll back
                // and are wrapped with the generic message.
                try { transaction.Rollback(); } catch { }
                Console.WriteLine(e.Message);

                throw new Exception("Error al guardar", e);
            }
            finally { if (c != null) c.Close(); }
        }
    }
}
