/*
 * Reads and writes the statistics, tax-book and costing data held in SQL Server. Each write method
 * opens its own connection from S_ConexionBD.getConexion and usually wraps the work in a
 * transaction. On failure it rolls back, rethrows or wraps the error, and it closes the connection
 * in finally. Each read method either builds a parameterised SqlCommand and hands it to
 * S_ConsultasGenericas or ConsultaBD, or passes a view name and filters straight to
 * ConsultaBD.BuscarCualquierColumna, and returns the resulting DataTable. Several filters treat
 * the text "Cualquiera" as "no filter on this field". The multi-step writes depend on their order:
 * a purchase-book header before its detail rows, and a delete of the day's cost history before the
 * new rows are inserted.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Util;
using Obj_Produccion;
using static Obj_Produccion.Listados;
using System.Collections.Generic;
using Excepciones = Util.S_Excepcion;

namespace Produccion
{
    /// <summary>
    /// Has no fields, so an instance carries no state between calls and any method can be called on
    /// its own in any order.
    /// </summary>
    public class BD_Estadistica
    {
        /// <summary>
        /// Util para insertar dentro del objeto de Libros.
        /// </summary>
        internal void setLibroCompras(List<Obj_Libro> l, Obj_EnvioDTE eDTE, string opcion)
        {
            // Takes the book-level values (code, company, period, book and send type) from l[0]
            // only, so an empty list throws at l[0] after the transaction has started, and that
            // error reaches the generic catch below. The header procedure's returned code then
            // becomes COD_LIBRO for every detail row, so the header and details commit or fail
            // together.
            SqlConnection conn = null;
            // Declared outside the try so both catch blocks can reach it. If getConexion or Open
            // throws, tran is still null, and the Rollback call fails inside its own empty catch.
            SqlTransaction tran = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                tran = conn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Compras.dbo.setLibroCompras";
                cmd.Parameters.Add("COD_LIBRO", SqlDbType.SmallInt).Value = l[0].CodLibro;
                cmd.Parameters.Add("COD_EMPRESA", SqlDbType.SmallInt).Value = l[0].CodEmpresa;
                cmd.Parameters.Add("COD_ENVIODTE", SqlDbType.Decimal).Value = eDTE.CodEnvioDTE;
                cmd.Parameters.Add("PERIODO", SqlDbType.DateTime).Value = l[0].Periodo;
                cmd.Parameters.Add("TIPO_LIBRO", SqlDbType.VarChar).Value = l[0].TipoLibro;
                cmd.Parameters.Add("TIPO_ENVIO", SqlDbType.VarChar).Value = l[0].TipoEnvio;
                cmd.Parameters.Add("opcion", SqlDbType.VarChar).Value = opcion;

                // Starts as DBNull so that, if the header procedure returns no rows, each detail
                // row is sent with COD_LIBRO set to NULL instead of a stale value.
                object codMaster = DBNull.Value;

                // The reader has to be closed before the same command and connection run the
                // detail procedure, because a connection can have only one open reader by default.
                SqlDataReader dr = cmd.ExecuteReader();
                // Keeps the first column of the last row read. If the procedure returns one row
                // holding, say, 125, codMaster becomes the string "125" and is sent as the Decimal
                // COD_LIBRO parameter.
                while (dr.Read())
                    codMaster = dr[0].ToString();
                dr.Close();
                /* Procedimiento para generar el detalle del libro     */
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Compras.dbo.setDetalleLibroCompras";
                // Clears the header parameters so the detail procedure receives only its own. The
                // twelve detail parameters are declared once without values and then refilled for
                // each row.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("COD_LIBRO", SqlDbType.Decimal);
                cmd.Parameters.Add("TIPO_DOCUMENTO", SqlDbType.SmallInt);
                cmd.Parameters.Add("NUMERO_DOCUMENTO", SqlDbType.Decimal);
                cmd.Parameters.Add("FECHA_DOCUMENTO", SqlDbType.DateTime);
                cmd.Parameters.Add("RUT_EMISOR", SqlDbType.VarChar);
                cmd.Parameters.Add("RAZON_SOCIAL_EMISOR", SqlDbType.VarChar);
                cmd.Parameters.Add("ANULADO", SqlDbType.VarChar);
                cmd.Parameters.Add("TASA_IMPUESTO", SqlDbType.Decimal);
                cmd.Parameters.Add("MONTO_EXENTO", SqlDbType.BigInt);
                cmd.Parameters.Add("MONTO_NETO", SqlDbType.BigInt);
                cmd.Parameters.Add("MONTO_IVA", SqlDbType.BigInt);
                cmd.Parameters.Add("MONTO_TOTAL", SqlDbType.BigInt);
                // Detail rows are written only when opcion is exactly "Guardar", which is a
                // case-sensitive match. Any other option runs just the header procedure and then
                // commits.
                if (opcion == "Guardar")
                {
                    foreach (Obj_Libro oL in l)
                    {
                        cmd.Parameters["COD_LIBRO"].Value = codMaster;
                        cmd.Parameters["TIPO_DOCUMENTO"].Value = oL.TipoDocumento;
                        cmd.Parameters["NUMERO_DOCUMENTO"].Value = oL.NumeroDocumento;
                        cmd.Parameters["FECHA_DOCUMENTO"].Value = oL.FechaDocumento;
                        cmd.Parameters["RUT_EMISOR"].Value = oL.RutEmisor;
                        cmd.Parameters["RAZON_SOCIAL_EMISOR"].Value = oL.RazonSocialEmisor;
                        cmd.Parameters["ANULADO"].Value = oL.FolioAnulado;
                        cmd.Parameters["TASA_IMPUESTO"].Value = oL.TasaImpuesto;
                        cmd.Parameters["MONTO_EXENTO"].Value = oL.MontoExento;
                        cmd.Parameters["MONTO_NETO"].Value = oL.MontoNeto;
                        cmd.Parameters["MONTO_IVA"].Value = oL.MontoIVA;
                        cmd.Parameters["MONTO_TOTAL"].Value = oL.MontoTotal;

                        // Each row is inserted inside the same transaction, so a failure on any
                        // row also undoes the header and the rows already inserted.
                        cmd.ExecuteNonQuery();
                    }
                }
                // Commits only after the header and every detail row have succeeded.
                tran.Commit();
            }
            catch (SqlException s)
            {
                // The rollback sits in an empty catch so that a failed rollback, or a null tran,
                // does not replace the exception that is being reported.
                try { tran.Rollback(); } catch { }
                Console.WriteLine(s.Message);
                // The message is printed to the console, Source is overwritten with a description
                // of the failed save for the caller to show, and the same exception object is
                // thrown again.
                s.Source = "Error al guardar el libro de compras";
                throw s;
            }
            catch (Exception ex)
            {
                try { tran.Rollback(); } catch { }
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar el libro de compras";
                throw ex;
            }
            finally
            {
                // Runs on both success and failure. conn is null only when getConexion itself
                // threw.
                if (conn != null)
                    conn.Close();
            }
        }

        /// <summary>
        /// Saves a sales-book header from a single object, with no detail rows. TIPO_OPERACION is
        /// the one parameter added beyond the purchase header. ExecuteNonQuery ignores any result
        /// set, so unlike the purchase and guide books no generated code is read back.
        /// </summary>
        internal void setLibroVentas(Obj_Libro l, Obj_EnvioDTE eDTE, string opcion)
        {
            SqlConnection conn = null;
            SqlTransaction tran = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                tran = conn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                // Has no database prefix, unlike the Compras procedures, so it runs in the
                // connection's default database.
                cmd.CommandText = "dbo.setLibroVentas";
                cmd.Parameters.Add("COD_LIBRO", SqlDbType.SmallInt).Value = l.CodLibro;
                cmd.Parameters.Add("COD_EMPRESA", SqlDbType.SmallInt).Value = l.CodEmpresa;
                cmd.Parameters.Add("COD_ENVIODTE", SqlDbType.Decimal).Value = eDTE.CodEnvioDTE;
                cmd.Parameters.Add("PERIODO", SqlDbType.DateTime).Value = l.Periodo;
                cmd.Parameters.Add("TIPO_LIBRO", SqlDbType.VarChar).Value = l.TipoLibro;
                cmd.Parameters.Add("TIPO_ENVIO", SqlDbType.VarChar).Value = l.TipoEnvio;
                cmd.Parameters.Add("TIPO_OPERACION", SqlDbType.VarChar).Value = l.TipoOperacion;
                cmd.Parameters.Add("opcion", SqlDbType.VarChar).Value = opcion;

                cmd.ExecuteNonQuery();
                // The transaction covers only this one procedure call, so any rollback applies to
                // whatever that procedure did.
                tran.Commit();
            }
            catch (SqlException sql)
            {
                try { tran.Rollback(); } catch { }
                Console.WriteLine(sql.Message);
                sql.Source = "Error al guardar el libro de ventas.";
                throw sql;
            }
            catch (Exception ex)
            {
                try { tran.Rollback(); } catch { }
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar el libro de ventas";
                throw ex;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }

        /// <summary>
        /// Passes the view name, an empty third argument, "Tipo Documento" and false to
        /// BuscarCualquierColumna. That false sits in the slot that getProductosVendidos fills from
        /// primeros200.
        /// </summary>
        internal DataTable getLibroVentasResumenPeriodo(String columna, String filtroValor, String filtroAdicional, String orderBy)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", filtroAdicional, orderBy, "getLibroVentasResumenPeriodo", "Tipo Documento", false, S_ConexionBD.getConexion());
            }
            catch (Exception e)
            {
                // Replaces Source with the failing query's name before rethrowing, so callers can
                // tell which listing failed.
                e.Source = "Error al obtener el libro de ventas resumen periodo (getLibroVentasResumenPeriodo)";
                throw e;
            }
        }

        internal DataTable getLibroVentasDetalleDocumento(String columna, String filtroValor, String filtroAdicional, String orderBy)
        {
            try
            {
                // Same call shape as the period summary, but reads from getLibroVentasDetalle.
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", filtroAdicional, orderBy, "getLibroVentasDetalle", "Tipo Documento", false, S_ConexionBD.getConexion());
            }
            catch (Exception e)
            {
                e.Source = "Error al obtener el detalle del libro de ventas (getLibroVentasDetalle)";
                throw e;
            }
        }

        internal DataTable getLibroComprasResumenPeriodo(String columna, String filtroValor, String filtroAdicional, String orderBy)
        {
            try
            {
                // The Compras listings use an overload with one more argument, a T-SQL EXECUTE AS
                // statement naming the user usuario_consulta. The object name is qualified with
                // the Compras database.
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", filtroAdicional, orderBy,
                    "Compras.dbo.getLibroComprasResumenPeriodo", "Tipo Documento", false, "execute as user='usuario_consulta'", S_ConexionBD.getConexion());
            }
            catch (Exception e)
            {
                e.Source = "Error al obtener el resumen del libro de compras (getLibroComprasResumenPeriodo)";
                throw e;
            }
        }

        internal DataTable getLibroComprasDetalleDocumento(String columna, String filtroValor, String filtroAdicional, String orderBy)
        {
            try
            {
                // Same as the purchase summary, but reads the document-level view
                // Compras.dbo.getLibroCompras.
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", filtroAdicional, orderBy,
                    "Compras.dbo.getLibroCompras", "Tipo Documento", false, "execute as user='usuario_consulta'", S_ConexionBD.getConexion());
            }
            catch (Exception e)
            {
                e.Source = "Error al obtener el detalle del libro de compras (getLibroCompras)";
                throw e;
            }
        }

        internal DataTable getListadoPrecios(string filtroValor, string columna, string filtroAdicional)
        {
            // The command is built without a transaction and gets its connection here.
            // Consultas_2_Dimensiones_DT then runs it and returns the table.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // Wraps the value in % so LIKE matches it anywhere: "ABC" becomes "%ABC%" and matches
            // "XABCY". This runs before filtroValor is reused below to hold a SQL fragment.
            cmd.Parameters.Add("@filtro", SqlDbType.VarChar).Value = "%" + filtroValor + "%";
            if (filtroAdicional == null)
                filtroAdicional = "";
            // "Cualquiera" ORs the one @filtro pattern across all seven listed columns. Any other
            // value filters a single column, with ] doubled so a column named a]b is written as
            // [a]]b].
            if (columna.Equals("Cualquiera"))
                filtroValor = " and ([Código Producto] like @filtro or [Código Formato] like @filtro" +
                    " or [Producto] like @filtro or [Formato] like @filtro" +
                    " or [Tamaño] like @filtro or [Unidad Medida] like @filtro" +
                    " or [Precio Lista]  like @filtro ) ";
            else
                filtroValor = " and [" + columna.Replace("]", "]]") + "] like @filtro";
            // The always-true [Código Producto]=[Código Producto] lets every added clause begin
            // with "and", but rows whose code is NULL never match it. filtroAdicional is appended
            // as given, after the column filter.
            cmd.CommandText = " select [Código Producto],[Código Formato],[Producto],[Formato],[Tamaño],[Unidad Medida],[Precio Lista] from dbo.getListadoPrecios where [Código Producto]=[Código Producto] " + filtroValor + filtroAdicional;
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(cmd);
        }

        //@filtroValor: Valor por el que se va a filtrar.
        //@columna: Columna de la query (de la vista) por la que se va a filtrar.
        //@filtroAdicional: Un filtro expecial, siempre comenzando por "and".
        internal DataTable getProductosVendidos(string filtroValor, string columna, string filtroAdicional, string orderBy, Boolean primeros200)
        {
            // Unlike the book listings, this passes null as the third argument, keys on "Código
            // Formato" and forwards primeros200 from the caller.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, null, filtroAdicional, orderBy,
                "getProductosVendidos", "Código Formato", primeros200, S_ConexionBD.getConexion());
        }

        internal DataTable getVentasMensuales(string cliente, string fecha_desde, string fecha_hasta)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // Any client other than "Cualquiera" is matched exactly against c.nombre_fantasia
            // through a parameter. The cliente variable is then reused to hold that SQL clause, or
            // an empty string.
            if (!cliente.Equals("Cualquiera"))
            {
                cmd.Parameters.Add("@cliente", SqlDbType.VarChar).Value = cliente;
                cliente = " and c.nombre_fantasia=@cliente";
            }
            else
                cliente = "";
            // The date range is applied only when both ends are given and neither is "Cualquiera"
            // or the text "  -  -". If just one end is missing, no date filter is applied at all.
            if (!fecha_desde.Equals("Cualquiera") && !fecha_hasta.Equals("Cualquiera")
                && !fecha_desde.Equals("  -  -") && !fecha_hasta.Equals("  -  -"))
            {
                cmd.Parameters.Add("@desde", SqlDbType.VarChar).Value = fecha_desde;
                // Appending " 23:59:59" makes the range include the whole last day. Because both
                // ends are sent as varchar, SQL Server converts them to dates according to the
                // session's date format.
                cmd.Parameters.Add("@hasta", SqlDbType.VarChar).Value = fecha_hasta + " 23:59:59";
                fecha_desde = " and f.fecha between @desde and @hasta";
            }
            else
                fecha_desde = "";
            // Sums NETO over invoices with VIGENTE = 1, grouped by a year-month text.
            // right('00'+month,2) pads month 3 to '03', so sorting that text also sorts the months
            // in date order.
            cmd.CommandText =
                "select sum(f.NETO) as [Ventas Netas], " +
                "CONVERT(varchar,datepart(YEAR,f.FECHA)) + '-' + right('00'+CONVERT(varchar,datepart(MONTH,f.FECHA)),2) as Fecha " +
                "from FACTURA f, CLIENTE c "+
                "where f.COD_CLIENTE=c.COD_CLIENTE and f.VIGENTE =1 " + cliente+ fecha_desde +" "+
                "group by CONVERT(varchar,datepart(YEAR,f.FECHA)) + '-' + right('00'+CONVERT(varchar,datepart(MONTH,f.FECHA)),2) "+
                "order by CONVERT(varchar,datepart(YEAR,f.FECHA)) + '-' + right('00'+CONVERT(varchar,datepart(MONTH,f.FECHA)),2)";
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(cmd);
        }

        /// <summary>
        /// With vigente true, only rows with Vigente = 1 are returned. With false, the TIPO_COSTOS
        /// rows are returned with no filter on Vigente.
        /// </summary>
        internal DataTable getItemsCosteo(bool vigente)
        {
            string query_vigente = "";
            if (vigente)
                query_vigente = " and Vigente=1";

            // [Nombre]=[Nombre] is always true for non-NULL names, so the optional Vigente clause
            // can start with "and". This query has no user input and uses the overload that takes
            // a connection and query text.
            string query = "SELECT " + 
                           "[NOMBRE] as Nombre " +
                           ",[FACTOR_FIJO] as [Factor Fijo] " +
                           ",[FACTOR_VARIABLE] as [Factor Variable] " +
                           ",[VIGENTE] as Vigente "+
                           "FROM dbo.TIPO_COSTOS "+
                           "where [Nombre]=[Nombre] " + query_vigente;
            return new S_ConsultasGenericas()
                .Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), query);
        }

        internal DataTable getCostosGenerales(String filtroValor, String columna, Boolean vigente, string filtroAdicional, Boolean primeros200)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // Note the asymmetry: "Cualquiera" wraps the value in %, so it matches anywhere across
            // ten columns.
            if (columna.Equals("Cualquiera"))
            {
                cmd.Parameters.Add("@filtro", SqlDbType.VarChar).Value = "%" + filtroValor + "%";
                filtroValor = " and ([Código Costo] like @filtro or [Tipo Costo] like @filtro or [Descripción] like @filtro or [Costo desde] like @filtro" +
                    " or [Costo hasta] like @filtro or [Costo Total Neto] like @filtro or [Total Kilos x Ventas] like @filtro" +
                    " or [Total Kilos x Producción] like @filtro or [Factor Parte Fija] like @filtro or [Factor Parte Variable] like @filtro )";
            }
            else
            {
                // A single-column filter passes the value without wildcards, so LIKE matches only
                // the whole value unless the caller adds % itself. A null value becomes an empty
                // pattern.
                cmd.Parameters.Add("@filtro", SqlDbType.VarChar).Value = filtroValor ?? "";
                filtroValor = " and [" + columna.Replace("]", "]]") + "] like @filtro";
            }

            string query_vigente = "";
            if (vigente)
                query_vigente = " and Vigente=1";
            if(filtroAdicional==null)
                filtroAdicional = "";

            // primeros200 adds "top 200". No ORDER BY is added here, so filtroAdicional is the
            // only way to append clauses after the filters.
            string top = "";
            if (primeros200)
                top = " top 200 ";
            // The clauses are appended in this order: the Vigente flag, then the column filter,
            // then filtroAdicional as given.
            string query = "select "+top+"[Código Costo], [Tipo Costo], [Descripción], [Costo desde], [Costo hasta], [Costo Total Neto]"+
                ", [Total Kilos x Ventas], [Total Kilos x Producción], [Factor Parte Fija], [Factor Parte Variable], [Vigente] from "+
                "[dbo].[getCostosGenerales] " +
                "where [Código Costo]=[Código Costo] " + query_vigente + filtroValor + filtroAdicional;

            cmd.CommandText = query;
            return new S_ConsultasGenericas()
                .Consultas_2_Dimensiones_DT(cmd);
        }

        internal DataTable getResumenCostosGenerales(Obj_Costo o)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // Both dates are sent as varchar built with Convert.ToString, so the procedure
            // receives whatever text form that conversion produces.
            cmd.CommandText = " exec dbo.getResumenCostosGenerales @desde, @hasta";
            cmd.Parameters.Add("@desde", SqlDbType.VarChar).Value = Convert.ToString(o.FechaDesde);
            cmd.Parameters.Add("@hasta", SqlDbType.VarChar).Value = Convert.ToString(o.FechaHasta);
            return new S_ConsultasGenericas()
                .Consultas_2_Dimensiones_DT(cmd);
        }

        /// <summary>
        /// Runs one procedure call with no transaction. opcion tells the procedure which action to
        /// take. Any failure is replaced by S_Excepcion("E", ...), which drops the original error's
        /// details.
        /// </summary>
        internal void setCostosGenerales(Obj_Costo co, Opciones opcion)
        {
            SqlConnection conn = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                // calcularKilos sends this same statement with a different @opc value, so a change
                // to the procedure's parameters affects both methods.
                string query = "exec dbo.setCostosGenerales @cod, @nom, @desc, @fde, @fha, @val, @vig, @opc";

                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.Add("@cod", SqlDbType.Decimal).Value = co.CodCosto;
                cmd.Parameters.Add("@nom", SqlDbType.VarChar).Value = co.TipoCosto;
                cmd.Parameters.Add("@desc", SqlDbType.VarChar).Value = co.Descripcion;
                cmd.Parameters.Add("@fde", SqlDbType.DateTime).Value = co.FechaDesde;
                cmd.Parameters.Add("@fha", SqlDbType.DateTime).Value = co.FechaHasta;
                cmd.Parameters.Add("@val", SqlDbType.BigInt).Value = co.Valor;
                cmd.Parameters.Add("@vig", SqlDbType.Bit).Value = co.Vigente;
                cmd.Parameters.Add("@opc", SqlDbType.VarChar).Value = opcion;
                cmd.ExecuteNonQuery();
                
            }
            catch
            {
                throw new S_Excepcion("E", "Error al guardar los costos generales.");
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }

        /// <summary>
        /// Calls the setCostosGenerales procedure with only the cost code and the option "Calcular
        /// Kilos", and sends NULL for every other parameter. Only co.CodCosto needs to be set.
        /// </summary>
        internal void calcularKilos(Obj_Costo co)
        {
            SqlConnection conn = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                string query = "exec dbo.setCostosGenerales @cod, @nom, @desc, @fde, @fha, @val, @vig, @opc";

                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.Add("@cod", SqlDbType.Decimal).Value = co.CodCosto;
                // These NULLs keep the parameter list identical to setCostosGenerales, which the
                // shared EXEC text needs.
                cmd.Parameters.Add("@nom", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@desc", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@fde", SqlDbType.DateTime).Value = DBNull.Value;
                cmd.Parameters.Add("@fha", SqlDbType.DateTime).Value = DBNull.Value;
                cmd.Parameters.Add("@val", SqlDbType.BigInt).Value = DBNull.Value;
                cmd.Parameters.Add("@vig", SqlDbType.Bit).Value = DBNull.Value;
                cmd.Parameters.Add("@opc", SqlDbType.VarChar).Value = "Calcular Kilos";
                cmd.ExecuteNonQuery();
                
            }
            catch
            {
                throw new S_Excepcion("E", "Error al calcular los kilos del costo general.");
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }

        internal DataTable getCostoReceta(Obj_Producto p, int meses)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // Runs the recipe-cost procedure for one product. meses is sent as SmallInt, so values
            // outside -32768 to 32767 fail when the command runs.
            cmd.CommandText = " exec dbo.getCostoReceta @codProducto, @meses";
            cmd.Parameters.Add("@codProducto", SqlDbType.Decimal).Value = p.CodProducto;
            cmd.Parameters.Add("@meses", SqlDbType.SmallInt).Value = meses;
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(cmd);
        }

        /// <summary>
        /// Runs its command through ConsultaBD.GetTabla rather than S_ConsultasGenericas.
        /// </summary>
        internal DataTable getCostoRecetaSimulada(Obj_Producto p, int ultimasCompras, string fechaSimulacion)
        {

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            cmd.CommandText = " exec dbo.getCostoRecetaSimulada @COD_PRODUCTO, @ULTIMAS_COMPRAS, @FECHA_SIMULACION";
            cmd.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal).Value = p.CodProducto;
            cmd.Parameters.Add("@ULTIMAS_COMPRAS", SqlDbType.SmallInt).Value = ultimasCompras;
            // A string is put into a DateTime parameter, so it is converted only when the command
            // runs. Text that does not convert makes the call fail at that point.
            cmd.Parameters.Add("@FECHA_SIMULACION", SqlDbType.DateTime).Value = fechaSimulacion;
            return ConsultaBD.GetTabla(cmd);
        }

        /// <summary>
        /// Replaces a product's cost history for today: it first deletes the rows dated today, then
        /// inserts one row for each DataRow in costos, all in one transaction. Saving twice on the
        /// same day therefore leaves only the second set, and any failure also restores the deleted
        /// rows.
        /// </summary>
        internal void setHistorialCostos(Obj_Producto p, DataTable costos)
        {
            SqlConnection conn = null;
            SqlTransaction tran = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                tran = conn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.Transaction = tran;
                cmd.CommandText = "delete from historial_costos where fecha=@f and cod_producto=@cp";
                cmd.CommandType = CommandType.Text;
                // DateTime.Now.Date is local midnight. The inserts below store the same kind of
                // value, which the delete relies on to find earlier saves from the same day.
                cmd.Parameters.Add("@f", SqlDbType.DateTime).Value = DateTime.Now.Date;
                cmd.Parameters.Add("@cp", SqlDbType.Decimal).Value = p.CodProducto;
                cmd.ExecuteNonQuery();

                // Clears the delete's parameters before switching to the stored procedure. Its
                // eleven parameters are declared once and refilled for each row.
                cmd.Parameters.Clear();
                cmd.CommandText = "setHistorialCostos";
                cmd.CommandType = CommandType.StoredProcedure;
                
                cmd.Parameters.Add("@COD_HISTORIAL", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@FECHA", SqlDbType.DateTime);
                cmd.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar);
                cmd.Parameters.Add("@INFORMACION", SqlDbType.VarChar);
                cmd.Parameters.Add("@TIPO_COSTO", SqlDbType.VarChar);
                cmd.Parameters.Add("@MAS_INFO", SqlDbType.VarChar);
                cmd.Parameters.Add("@COSTO_RECETA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COSTO_KILO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COSTO_KILO_USUARIO",SqlDbType.Decimal);
                cmd.Parameters.Add("@OTROS_VALORES", SqlDbType.Decimal);

                // Each row is read by column header name ("Descripción", "Info", "Mas Info" and so
                // on). A table missing any of these headers throws, which rolls back the delete as
                // well.
                foreach (DataRow r in costos.Rows)
                {
                    Obj_Costo oC = new Obj_Costo();
                    oC.DescripcionHistorial = r["Descripción"].ToString();
                    oC.Informacion = r["Info"].ToString();
                    oC.MasInfo = r["Mas Info"].ToString();
                    oC.TipoCosto = r["Tipo Costo"].ToString();
                    oC.CostoReceta = r["Costo x Receta"].ToString();
                    oC.CostoKilo = r["Costo x Kilo"].ToString();
                    oC.CostoKiloUsuario = r["Costo x Kilo Usuario"].ToString();
                    oC.OtrosValores = r["Otros Valores"].ToString();

                    // COD_HISTORIAL is always sent as NULL, and the date is always today, whatever
                    // the table holds.
                    cmd.Parameters["@COD_HISTORIAL"].Value = DBNull.Value;
                    cmd.Parameters["@COD_PRODUCTO"].Value = p.CodProducto;
                    cmd.Parameters["@FECHA"].Value = DateTime.Now.Date;
                    cmd.Parameters["@DESCRIPCION"].Value = oC.DescripcionHistorial;
                    cmd.Parameters["@INFORMACION"].Value = oC.Informacion;
                    cmd.Parameters["@TIPO_COSTO"].Value = oC.TipoCosto;
                    cmd.Parameters["@MAS_INFO"].Value = oC.MasInfo;
                    // The cost values are held as strings and placed into Decimal parameters, so
                    // they are converted only when each insert runs.
                    cmd.Parameters["@COSTO_RECETA"].Value = oC.CostoReceta;
                    cmd.Parameters["@COSTO_KILO"].Value = oC.CostoKilo;
                    cmd.Parameters["@COSTO_KILO_USUARIO"].Value = oC.CostoKiloUsuario;
                    cmd.Parameters["@OTROS_VALORES"].Value = oC.OtrosValores;

                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch (SqlException sql)
            {
                try { tran.Rollback(); } catch { }
                Console.WriteLine(sql.Message);
                // SQL Server error 2627 is a primary-key or unique-constraint violation, and it is
                // reported as "El historial ya existe!". Every other SQL error gets the generic
                // message.
                if (sql.Number == 2627)
                    throw new S_Excepcion("E", "El historial ya existe!");
                else
                    throw new S_Excepcion("E", "Error al guardar el historial de costos");
            }
            catch (Exception ex)
            {
                try { tran.Rollback(); } catch { }
                Console.WriteLine(ex.Message);
                throw new S_Excepcion("E", "Error al guardar el historial de costos");
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }

        internal DataTable getHistorialCostos(Obj_Costo fecha, Obj_Producto cod)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // Matches Fecha exactly, so FechaHistorial must equal the stored value including its
            // time part. Rows written by setHistorialCostos are stored at midnight.
            cmd.CommandText = "select [Código Historial], [Código Producto], [Producto], [Fecha], [Descripción Historial], [Tipo Costo], [Información Historial], [Mas Info], "+
                "[Costo Receta], [Costo Kilo], [Costo Kilo Usuario], [Otros Valores] from dbo.getHistorialCostos where [Fecha]=@f and [Código Producto]=@p";
            cmd.Parameters.Add("@f", SqlDbType.DateTime).Value = fecha.FechaHistorial;
            cmd.Parameters.Add("@p", SqlDbType.Decimal).Value = cod.CodProducto;
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(cmd);
        }

        internal List<string> getHistorialCostos(Obj_Producto cod)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // Returns each distinct date on which the product has history, newest first. Style 105
            // formats them as dd-mm-yyyy text.
            cmd.CommandText = "select convert(varchar,FECHA,105) from HISTORIAL_COSTOS where COD_PRODUCTO=@cp group by FECHA order by FECHA desc;";
            cmd.Parameters.Add("@cp", SqlDbType.Decimal).Value = cod.CodProducto;
            return new S_ConsultasGenericas().Consultas_1_Dimension(cmd, "");
        }

        internal DataTable getLibroGuiasPreDetalle(String columna, String filtroValor, String filtroAdicional, String orderBy)
        {
            // Keys on "[Número Documento]" with brackets, whereas the next two guide listings pass
            // "Código Libro" without them.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getLibroGuiasPreDetalle",
                "[Número Documento]", false, S_ConexionBD.getConexion());
        }

        internal DataTable getLibroGuiasResumenPeriodo(String columna, String filtroValor, String filtroAdicional, String orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getLibroGuiasResumenPeriodo",
                "Código Libro", false, S_ConexionBD.getConexion());
        }

        internal DataTable getLibroGuiasDetalle(String columna, String filtroValor, String filtroAdicional, String orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getLibroGuiasDetalle",
                "Código Libro", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Saves a dispatch-guide book header in a transaction. It reads back the code the
        /// procedure returns, stores it in oLib.CodLibro (changing the caller's object) and returns
        /// that code as text.
        /// </summary>
        internal string setLibroGuias(Obj_Libro oLib, Obj_EnvioDTE oEnv, string opcion)
        {
            SqlConnection conn = null;
            SqlTransaction tran = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                tran = conn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setLibroGuias";

                cmd.Parameters.Add("@COD_LIBRO", SqlDbType.Decimal).Value = oLib.CodLibro;
                cmd.Parameters.Add("@COD_EMPRESA", SqlDbType.SmallInt).Value = oLib.CodEmpresa;
                // In this procedure the send code and the period go as VarChar, whereas the
                // purchase and sales headers send them as Decimal and DateTime.
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.VarChar).Value = oEnv.CodEnvioDTE;
                cmd.Parameters.Add("@PERIODO", SqlDbType.VarChar).Value = oLib.Periodo;
                cmd.Parameters.Add("@TIPO_LIBRO", SqlDbType.VarChar).Value = oLib.TipoLibro;
                cmd.Parameters.Add("@TIPO_ENVIO", SqlDbType.VarChar).Value = oLib.TipoEnvio;
                cmd.Parameters.Add("@RUT_RECEPTOR", SqlDbType.VarChar).Value = oLib.RutReceptor;
                cmd.Parameters.Add("@TIPO_GUIA", SqlDbType.SmallInt).Value = oLib.TipoGuia;
                cmd.Parameters.Add("@FECHA_DESDE", SqlDbType.DateTime).Value = oLib.FechaDesde;
                cmd.Parameters.Add("@FECHA_HASTA", SqlDbType.DateTime).Value = oLib.FechaHasta;
                cmd.Parameters.Add("@NUMERO_NOTIFICACION", SqlDbType.SmallInt).Value = oLib.FolioNotificacion;
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion;

                SqlDataReader dr = cmd.ExecuteReader();
                // Keeps the first column of the last row. If the procedure returns no rows,
                // CodLibro keeps the value it had on entry.
                while (dr.Read())
                    oLib.CodLibro = dr[0].ToString();
                dr.Close();
                tran.Commit();
            }
            catch (SqlException s)
            {
                try { tran.Rollback(); } catch { }
                Console.WriteLine(s.Message);
                // Error 2627 (a duplicate key) becomes "ya existe", and 50000 passes on the text
                // raised by the procedure. Other SQL errors get a generic message. Each new
                // Exception keeps the original as InnerException, and it is not caught again by
                // the catch (Exception) below it.
                if (s.Number == 2627)
                    throw new Exception("El libro de guias ya existe!", s);
                else
                    if (s.Number == 50000)
                    throw new Exception(s.Message, s);
                else
                    throw new Exception("Error al guardar el libro de guias", s);
            }
            catch (Exception ex)
            {
                try { tran.Rollback(); } catch { }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el libro de guias", ex);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // Reached only when the save succeeds, because every catch path throws.
            return oLib.CodLibro.ToString();
        }

        internal DataTable GetUltimosDespachos(String columna, String filtroValor, String filtroAdicional, String orderBy)
        {
            // Lists the latest dispatches from getUltimosDespachos, keyed on "[Punto Consumo]",
            // with no top-200 limit passed.
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getUltimosDespachos",
                "[Punto Consumo]", false, S_ConexionBD.getConexion());
        }
    }
}
