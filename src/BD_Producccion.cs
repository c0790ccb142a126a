/*
 * Reads and writes weekly production planning data in SQL Server. Read methods either build a SQL
 * filter fragment and hand it, with a fresh connection from S_ConexionBD, to
 * ConsultaBD.BuscarCualquierColumna or S_ConsultasGenericas, or prepare a stored-procedure command
 * for ConsultaBD to run. The two list-based writers open their own connection and transaction,
 * delete the week's detail rows, then call one stored procedure per item, committing only after
 * every call succeeds. Most operations are keyed by a week number and year taken from an
 * Obj_Tiempo or from the first item of a list. SQL errors from the writers are wrapped in plain
 * Exceptions with Spanish messages, keeping the original as the inner exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Util;
using Obj_Produccion;

namespace Produccion
{
    /// <summary>
    /// Holds no fields, so instances carry no state; every method gets its own connection from
    /// S_ConexionBD.getConexion.
    /// </summary>
    public class BD_Producccion
    {
        /// <summary>
        /// Runs the procedure for the given week and year and returns the first column of the last
        /// row it reads. When the call fails, the catch only builds an S_Excepcion with the message
        /// and the method still returns cod, which is the empty string if no row was read.
        /// </summary>
        internal string crearCodigoProduccion(Obj_Tiempo t) {
            SqlConnection conn = null;
            string cod = "";
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();

                SqlCommand cmd = new SqlCommand("exec dbo.crearCodigoProduccion @SEMANA, @ANIO", conn);
                // A null week or year is sent as SQL NULL through DBNull.Value, because a plain
                // null value would leave the parameter without any value at all.
                cmd.Parameters.AddWithValue("@SEMANA", t.NumeroSemana ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@ANIO", t.Anio ?? DBNull.Value);
                SqlDataReader reader = cmd.ExecuteReader();

                // Each row overwrites cod, so with several rows the last one wins, and with no
                // rows cod stays "".
                while (reader.Read())
                    cod = reader[0].ToString();
            }
            catch
            {
                S_Excepcion ex = new S_Excepcion("E", "Error al crear el código de producción.\nContáctese con el administrador.");
            }
            finally
            {
                // Runs on success and on failure, and the null check covers a failure inside
                // getConexion itself.
                if (conn != null)
                    conn.Close();
            }

            return cod;
        }

        // OBTENER LA PRODUCCION POR KILOS CON FORMATO.
        internal DataTable getProducccionConFormato(string filtroValor, string columna, string filtroAdicional, string orderBy)
        {
            // Doubles single quotes so the value can sit inside the '...' literals built below. A
            // null value stays null and concatenates as empty text.
            if (filtroValor != null)
                filtroValor = filtroValor.Replace("'", "''");

            // "Cualquiera" (compared case-sensitively) ORs a contains-match over eight columns;
            // for "abc" each column is tested with like '%abc%'. Any other value is treated as a
            // column name: a ] inside it is doubled to stay within the brackets, and the value is
            // matched with like but no % added, so the caller must supply wildcards for a partial
            // match. A null columna throws at Equals.
            if (columna.Equals("Cualquiera"))
                filtroValor = " and ( [Código Producto] like '%" + filtroValor + "%' or  [Producto] like '%" + filtroValor + "%' or  [Kilos a producir] like '%" + filtroValor + "%' or  [Fecha Producción] like '%" + filtroValor + "%' or  [Código Equipo] like '%" + filtroValor + "%' or  [Equipo] like '%" + filtroValor + "%' or  [Batch x Turno] like '%" + filtroValor + "%' or  [Total Batchs]  like '%" + filtroValor + "%' )";
            else
                filtroValor =" and ["+columna.Replace("]", "]]")+"] like '" + filtroValor + "'";

            if (filtroAdicional == null)
                filtroAdicional = "";

            // Unions two selects from the same view, one for rows whose Extra is null or 0 and one
            // for rows with Extra=1, and applies the same filters to both. The second half groups
            // by all 26 selected columns without aggregates, which collapses identical extra rows;
            // UNION then removes duplicates across both halves. [Código Producción]=[Código
            // Producción] holds for every row whose code is not NULL, giving a base condition that
            // each appended filter extends with " and". orderBy is appended last and sorts the
            // whole union.
            string consulta =
                   " select  " +
                   " [Código Producto],  " +
                   " [Producto],  " +
                   " [Código Formato],  " +
                   " [Tamaño],  " +
                   " [Medida],  " +
                   " Merma,  " +
                   " [Tiempo Cocción],  " +
                   " [Temperatura Cocción],  " +
                   " [Humedad Cocción],  " +
                   " [Velocidad Agitación],  " +
                   " [Instrucciones Receta],  " +
                   " [Kilos a producir],  " +
                   " [Fecha Producción],  " +
                   " [Linea Producción],  " +
                   " [Código Equipo],  " +
                   " [Equipo],  " +
                   " [Tipo Equipo],  " +
                   " [Batch x Turno],  " +
                   " [Total Batchs], " +
                   " [Cálculo Manual],  " +
                   " [Kilos a envasar],  " +
                   " Extra,  " +
                   " [Temperatura Consistómetro],  " +
                   " [Tiempo Consistómetro],  " +
                   " [Distancia Consistómetro],  " +
                   " [Margen Consistómetro]  " +
                   " from getProduccionConFormato where [Código Producción]=[Código Producción] and (Extra is null or Extra=0) "
                   + filtroValor + filtroAdicional +

                   " union  " +
                   " select  " +
                   " [Código Producto],  " +
                   " [Producto],  " +
                   " [Código Formato],  " +
                   " [Tamaño],  " +
                   " [Medida],  " +
                   " Merma,  " +
                   " [Tiempo Cocción], " +
                   " [Temperatura Cocción], " +
                   " [Humedad Cocción],  " +
                   " [Velocidad Agitación], " +
                   " [Instrucciones Receta], " +
                   " [Kilos a producir], " +
                   " [Fecha Producción], " +
                   " [Linea Producción],  " +
                   " [Código Equipo],  " +
                   " [Equipo],  " +
                   " [Tipo Equipo],  " +
                   " [Batch x Turno],  " +
                   " [Total Batchs], " +
                   " [Cálculo Manual], " +
                   " [Kilos a envasar],  " +
                   " Extra,  " +
                   " [Temperatura Consistómetro],  " +
                   " [Tiempo Consistómetro],  " +
                   " [Distancia Consistómetro],  " +
                   " [Margen Consistómetro]  " +
                   " from getProduccionConFormato where [Código Producción]=[Código Producción] and Extra=1 "
                   + filtroValor + filtroAdicional +

                   " group by " +
                   " [Código Producto], " +
                   "Producto," +
                   "[Código Formato], " +
                   "Tamaño," +
                   " Medida, " +
                   " Merma, " +
                   " [Fecha Producción], " +
                   " [Linea Producción],  " +
                   " [Código Equipo], " +
                   " Equipo, " +
                   " [Tipo Equipo], " +
                   " [Tiempo Cocción], " +
                   " [Temperatura Cocción], " +
                   " [Velocidad Agitación],  " +
                   " [Instrucciones Receta], " +
                   " [Batch x Turno], " +
                   " [Cálculo Manual], " +
                   " Extra, " +
                   " [Kilos a producir], " +
                   " [Total Batchs], " +
                   " [Kilos a envasar], " +
                   " [Temperatura Consistómetro], " +
                   " [Tiempo Consistómetro], "+
                   " [Distancia Consistómetro], " +
                   " [Margen Consistómetro], " +
                   " [Humedad Cocción] " + orderBy;

            // Sends the assembled text with a new connection; opening and closing that connection
            // is left to S_ConsultasGenericas.
            S_ConsultasGenericas cons = new S_ConsultasGenericas();
            return cons.Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), consulta);
        }

        // OBTENER EL RESUMEN DE LA PRODUCCION POR KILOS.
        internal DataTable getProducccionResumen(string filtroValor, string columna, string filtroAdicional, bool primeros200)
        {
            // Delegates the whole search to the shared helper on the getProduccionResumen view,
            // passing "Producto" in the slot where the other calls in this class pass an order-by
            // clause.
            return ConsultaBD.BuscarCualquierColumna(
                columna, filtroValor, string.Empty, filtroAdicional,
                "Producto", "getProduccionResumen", "Código Producción", primeros200, S_ConexionBD.getConexion());
        }

        // OBTENER LA PRODUCCION POR KILOS.
        internal DataTable getProducccion(Obj_Tiempo t, Obj_Produccion.Obj_Produccion linea, string filtroAdicional) 
        {
            string filtroValor = string.Empty;

            // The line filter is added only when a line object is given and its code prints as
            // non-empty text; a line code of 3 yields " and [Código Linea]=3".
            if(linea!=null)
                if(linea.CodLinea.ToString()!=string.Empty)
                    filtroValor= " and [Código Linea]=" + linea.CodLinea;

            if (filtroAdicional == null)
                filtroAdicional = "";

            // Week and year are always appended, so for week 12 the tail reads " and Semana=12 and
            // Año=" followed by t.Anio. A caller's filtroAdicional goes first and must itself
            // begin with " and".
            filtroAdicional += filtroValor + " and Semana=" + t.NumeroSemana + " and Año=" + t.Anio;

            // Uses "Cualquiera" with an empty search value, so all of the restriction comes from
            // filtroAdicional; rows are ordered by date, equipment and product.
            return ConsultaBD.BuscarCualquierColumna(
                "Cualquiera", string.Empty, string.Empty, filtroAdicional,
                 "order by [Fecha Producción],[Equipo], [Producto]",
                "getProduccion", "[Código Producción]", false, S_ConexionBD.getConexion());
        }

        // OBTENER LA PRDOUCCION DE ENVASADO
        internal DataTable getProduccionEnvasado(Obj_Produccion.Obj_Produccion p,int Opcion)
        {
            // Builds a typed stored-procedure call and does not open the connection;
            // ConsultaBD.GetTabla runs it. Opcion is passed as a SmallInt.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.getProduccionEnvasado";
            cmd.Parameters.Add("@fecha_produccion", SqlDbType.DateTime).Value = p.FechaProduccion;
            cmd.Parameters.Add("@cod_linea", SqlDbType.SmallInt).Value = p.CodLinea;
            cmd.Parameters.Add("@opcion", SqlDbType.SmallInt).Value = Opcion;

            return ConsultaBD.GetTabla(cmd);
        }

        // OBTENER ENVASADO SEMANAL
        internal DataTable getEnvasadoSemanal(string filtroValor, string columna, string filtroAdicional, bool primeros200)
        {
            // Same search path as the summary, fixed to the getEnvasadoSemanal view and ordered by
            // estimated production date, then product.
            return ConsultaBD.BuscarCualquierColumna(
                columna, filtroValor, string.Empty, filtroAdicional,
                 " order by [Fecha Est Produccion], Producto",
                "getEnvasadoSemanal", "[Código Producto]", primeros200, S_ConexionBD.getConexion());
        }

        // CALCULAR LA PRODUCCION DUPLICADA EN KILOS.
        internal void calcularProduccion(Obj_Tiempo t, List<Obj_Produccion.Obj_Produccion> lineas)
        {
            // Runs calcula_produccion once for each line, all on one open connection, for the same
            // week and year. There is no transaction and no catch, so lines processed before a
            // failure keep their results and the exception reaches the caller. An empty list only
            // opens and closes the connection.
            SqlConnection myConnection = null;

            try
            {
                myConnection = S_ConexionBD.getConexion();
                myConnection.Open();

                foreach (Obj_Produccion.Obj_Produccion p in lineas)
                {
                    // A new command is made per line, so parameters never carry over between
                    // iterations.
                    SqlCommand cmd = new SqlCommand("exec dbo.calcula_produccion @SEMANA, @ANIO, @COD_LINEA;", myConnection);
                    cmd.Parameters.AddWithValue("@SEMANA", t.NumeroSemana ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@ANIO", t.Anio ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@COD_LINEA", p.CodLinea ?? DBNull.Value);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (myConnection != null)
                    myConnection.Close();
            }
        }  

        /// <summary>
        /// Replaces a week's production-by-kilos details. Week, year and the optional line filter
        /// for the delete come only from the first item, while each insert sends its own item's
        /// line code.
        /// </summary>
        internal void setProduccion(List<Obj_Produccion.Obj_Produccion> prod)
        {
            // An empty or null list returns before touching the database, so it never clears a
            // week's rows.
            if (prod == null || prod.Count == 0)
                return;

            Obj_Produccion.Obj_Produccion esta_prod = prod[0];
            // Convert.ToInt32 turns a null week or year into 0 rather than throwing.
            int semana = Convert.ToInt32(esta_prod.NumeroSemana);
            int anio = Convert.ToInt32(esta_prod.Anio);

            string condition = string.Empty;
            // Verifica si la propiedad CodLinea no es nula y no está vacía.
            if (esta_prod.CodLinea != null && !string.IsNullOrEmpty(esta_prod.CodLinea.ToString()))
            {
                // When the first item has a line code, the delete is limited to that line;
                // otherwise every line's details for the week are removed.
                condition = " AND cod_linea = @COD_LINEA; ";
            }

            SqlConnection cnn = null;
            SqlTransaction transaction = null;

            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();
                
                // Inicia la transacción
                transaction = cnn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = transaction;

                // ELIMINAR DETALLES
                cmd.CommandType = CommandType.Text;
                // The subquery has to return at most one produccion row for the week and year; if
                // it returns several, SQL Server raises an error, and if it returns none, nothing
                // is deleted.
                cmd.CommandText = "DELETE FROM detalle_produccion WHERE cod_produccion = (SELECT cod_produccion FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO) " + condition;
                cmd.Parameters.Add("@SEMANA", SqlDbType.SmallInt).Value = semana;
                cmd.Parameters.Add("@ANIO", SqlDbType.SmallInt).Value = anio;
                // @COD_LINEA is added only when the condition that uses it is part of the text.
                if (condition.Length > 0)
                    cmd.Parameters.AddWithValue("@COD_LINEA", esta_prod.CodLinea);
                // The delete runs inside the transaction, so a failing insert later rolls it back
                // and the old details are kept.
                cmd.ExecuteNonQuery();

                // Prepara el comando para el SP de setProduccion
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setProduccion";
                // Clearing drops the delete's parameters, so the procedure receives only the list
                // declared next.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@SEMANA", SqlDbType.SmallInt).Value = semana;
                cmd.Parameters.Add("@ANIO", SqlDbType.SmallInt).Value = anio;
                // Parameters are declared once with their types and given new values per item, so
                // one command serves the whole loop.
                cmd.Parameters.Add("@COD_EQUIPO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_PRODUCCION", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@CANTIDAD_KILOS", SqlDbType.Decimal);
                cmd.Parameters.Add("@FECHA_PRODUCCION", SqlDbType.DateTime);
                cmd.Parameters.Add("@BATCH", SqlDbType.Decimal);
                cmd.Parameters.Add("@CALCULO_MANUAL", SqlDbType.Bit);
                cmd.Parameters.Add("@COD_LINEA", SqlDbType.Decimal);
                cmd.Parameters.Add("@EXTRA", SqlDbType.Bit);

                // One procedure call per item; any null property is sent as SQL NULL.
                foreach (Obj_Produccion.Obj_Produccion p in prod)
                {
                    // Asignación de parámetros con manejo de nulos (DBNull.Value)
                    cmd.Parameters["@COD_EQUIPO"].Value = p.CodEquipo ?? (object)DBNull.Value;
                    cmd.Parameters["@COD_PRODUCCION"].Value = p.CodProduccion ?? (object)DBNull.Value;
                    cmd.Parameters["@COD_PRODUCTO"].Value = p.CodProducto ?? (object)DBNull.Value;
                    cmd.Parameters["@CANTIDAD_KILOS"].Value = p.CantidadKilos ?? (object)DBNull.Value;
                    cmd.Parameters["@FECHA_PRODUCCION"].Value = p.FechaProduccion ?? (object)DBNull.Value;
                    cmd.Parameters["@BATCH"].Value = p.Batch ?? (object)DBNull.Value;
                    cmd.Parameters["@CALCULO_MANUAL"].Value = p.CalculoManual ?? (object)DBNull.Value;
                    cmd.Parameters["@COD_LINEA"].Value = p.CodLinea ?? (object)DBNull.Value; 
                    cmd.Parameters["@EXTRA"].Value = p.Extra ?? (object)DBNull.Value;

                    cmd.ExecuteNonQuery();
                }
                
                // Confirmar la transacción solo si todo se ejecuta con éxito
                transaction.Commit(); 
            }
            catch (Exception ex)
            {
                // Revertir la transacción en caso de cualquier error
                if (transaction != null)
                    transaction.Rollback();
                
                // Lanza una nueva excepción con un mensaje claro
                throw new Exception("Error al guardar la producción por kilos", ex);
            }
            finally
            {
                // Closes only an open connection, which is the case after both commit and
                // rollback.
                if (cnn != null && cnn.State == ConnectionState.Open)
                    cnn.Close();
            }
        }

        // GUARDAR UNA CONFIRMACION DE PRODUCCION POR KILOS.
        internal void setProduccion(
            Obj_Tiempo ti,  Obj_Produccion.Obj_Produccion linea, Obj_Produccion.Obj_Produccion p, 
            Obj_Produccion.Obj_Producto pr, Obj_Produccion.Obj_Equipo eq)
        {
            // Saves one production entry in its own transaction. Week and year go as Int here,
            // where the list-based writer sends SmallInt, and the line code comes from a separate
            // object.
            SqlConnection cnn = null;
            SqlTransaction transaction = null;

            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();

                transaction = cnn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = transaction;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setProduccion";
                cmd.Parameters.Add("@SEMANA", SqlDbType.Int).Value = ti.NumeroSemana;
                cmd.Parameters.Add("@ANIO", SqlDbType.Int).Value = ti.Anio;
                cmd.Parameters.Add("@COD_EQUIPO", SqlDbType.Decimal).Value = eq.CodEquipo;
                cmd.Parameters.Add("@COD_PRODUCCION", SqlDbType.Decimal).Value = p.CodProduccion;
                cmd.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal).Value = pr.CodProducto;
                cmd.Parameters.Add("@CANTIDAD_KILOS", SqlDbType.Decimal).Value = p.CantidadKilos;
                cmd.Parameters.Add("@FECHA_PRODUCCION", SqlDbType.DateTime).Value = p.FechaProduccion;
                cmd.Parameters.Add("@BATCH", SqlDbType.Decimal).Value = p.Batch;
                cmd.Parameters.Add("@CALCULO_MANUAL", SqlDbType.Bit).Value = p.CalculoManual;
                cmd.Parameters.Add("@COD_LINEA", SqlDbType.SmallInt).Value = linea.CodLinea;
                cmd.Parameters.Add("@EXTRA", SqlDbType.SmallInt).Value = p.Extra;

                cmd.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (SqlException ex)
            {
                // Wrapped in try/catch because transaction is still null if the failure happened
                // while opening the connection; swallowing any rollback error keeps the original
                // error as the one reported.
                try{ transaction.Rollback(); }catch{}

                System.Console.WriteLine(ex.Message);

                // Error 2627 is SQL Server's primary or unique key violation, reported as a
                // duplicate. Error 50000 is the number SQL Server gives to RAISERROR messages
                // raised with ad-hoc text, so the procedure's own text is passed on unchanged.
                // Anything else gets the generic message.
                if (ex.Number == 2627) //Código de error PK 
                    throw new Exception("La producción de este producto ya existe!", ex);
                if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar la producción de este producto", ex);
            }
            catch (Exception ex)
            {
                // Non-SQL failures get the same rollback and the generic message.
                try { transaction.Rollback(); }
                catch { }
                System.Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar la producción de este producto", ex);
            }
            finally
            {
                // Runs after either outcome and releases the connection.
                if (cnn != null)
                    cnn.Close();
            }
        }

        // OBTENER NECESIDADES DE COMPRA
        internal DataSet getNecesidadesCompra(Obj_Tiempo t, Obj_Pedido nAdic)
        {
            // Sends the date range and additional order number to the stored procedure and returns
            // the result as a DataSet built by ConsultaBD.GetDataSetTablas.
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "dbo.getNecesidadesCompra";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = S_ConexionBD.getConexion();
            cmd.Parameters.Add("@FECHA_DESDE", SqlDbType.DateTime).Value = t.FechaDesde;
            cmd.Parameters.Add("@FECHA_HASTA", SqlDbType.DateTime).Value = t.FechaHasta;
            cmd.Parameters.Add("@ADICIONAL_NUMERO", SqlDbType.VarChar).Value = nAdic.AdicionalNumero;

            return ConsultaBD.GetDataSetTablas(cmd);
        }

        // OBTENER LA PRODUCCION DE PRODUCTOS CON SU RECETA.
        internal DataTable getProducccionReceta(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            // Caller-controlled search over the getProduccionReceta view; orderBy is passed
            // through unchanged.
            return ConsultaBD.BuscarCualquierColumna(
                columna, filtroValor, string.Empty, filtroAdicional, orderBy,
                "getProduccionReceta", "Código Producto", primeros200, S_ConexionBD.getConexion());
        }

        // OBTENER LOS INSUMOS DE LA PRODUCCION DE UN PRODUCTO.
        internal DataTable getProducccionReceta(Obj_Equipo codE, Obj_Producto codPt, Obj_Produccion.Obj_Produccion produccion)
        {
            // Selects the supply lines for one equipment, product and production date; all three
            // are parameters and match by equality, and a null is sent as SQL NULL.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            cmd.CommandText =
                " select [Código Equipo], [Código Producción], [Fecha Producción], [Código Producto], [Producto], [Código Insumo],"
                + " [Insumo], [Cantidad Insumo], [Medida]  from getProduccionReceta where [Código Producción]=[Código Producción] and [Código Equipo]=@COD_EQUIPO"
                + " and [Código Producto]=@COD_PRODUCTO and [Fecha Producción]=@FECHA_PRODUCCION";
            cmd.Parameters.AddWithValue("@COD_EQUIPO", codE.CodEquipo ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@COD_PRODUCTO", codPt.CodProducto ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@FECHA_PRODUCCION", produccion.FechaProduccion ?? DBNull.Value);

            S_ConsultasGenericas cons = new S_ConsultasGenericas();
            return cons.Consultas_2_Dimensiones_DT(cmd);
        }

        // OBTENER EL RESUMEN DE LA PRODUCCION DE PRODUCTOS CON SU RECETA.
        internal DataTable GetProduccionRecetaResumido(Obj_Tiempo t)
        {
            // Sums bulk quantity per material, derivative, supply, date and food groups for one
            // week. Rows whose [Medida TE] is 'Bolsas' pass [Total Equipo] multiplied by [Cantidad
            // Insumo] to dbo.getTamanoKilo; other rows pass [Total Equipo] alone. For example, a
            // 'Bolsas' row with 4 and 2.5 contributes getTamanoKilo(10, Medida). The week is
            // matched with the ISO week number of the date, and the year with dbo.getISOwkYear.
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Connection = S_ConexionBD.getConexion();
                cmd.CommandText = 
                    "select "+
                    "[Código Material],"+
                    "[Código Derivado],"+
                    "Insumo, "+
                    "[Grupo Alimenticio],"+
                    "[SubGrupo Alimenticio],"+
                    "sum( case when [Medida TE]='Bolsas' then dbo.getTamanoKilo([Total Equipo]*[Cantidad Insumo], [Medida]) else dbo.getTamanoKilo([Total Equipo], [Medida]) end )[Total Granel],"+
                    "[Fecha Producción]"+
                    " from dbo.getProduccionReceta"+
                   " where datepart(ISOWK, [Fecha Producción])=@SEMANA and dbo.getISOwkYear([Fecha Producción])=@ANIO " +
                    "group by [Código Material], [Código Derivado], Insumo, [Fecha Producción], [Grupo Alimenticio], [SubGrupo Alimenticio] " +
                    "order by Insumo, [Fecha Producción]";
                cmd.Parameters.Add("@SEMANA", SqlDbType.Int).Value = t.NumeroSemana;
                cmd.Parameters.Add("@ANIO", SqlDbType.Int).Value = t.Anio;

                return ConsultaBD.GetTabla(cmd);
            }
            catch (SqlException ex)
            {                
                // Both catches log to the console and wrap the error with the same message,
                // keeping the original as the inner exception.
                System.Console.WriteLine(ex.Message);
                throw new Exception("Error al obtener el resumen semanal", ex);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                throw new Exception("Error al obtener el resumen semanal", ex);
            }

        }

        // OBTENER LAS LINEAS DE PRODUCCION.
        internal DataTable getLineaProduccion()
        {
            // Lists only active lines (VIGENTE=1), with columns renamed to the headers used
            // elsewhere, such as [Código Linea].
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            cmd.CommandText = "select COD_LINEA as [Código Linea], LINEA as [Linea Producción], TIPO as [Tipo], VIGENTE as Vigente from LINEA_PRODUCCION where VIGENTE=1";

            S_ConsultasGenericas cons = new S_ConsultasGenericas();
            return cons.Consultas_2_Dimensiones_DT(cmd);
        }

        // GUARDAR UNA CONFIRMACION DE PRODUCCION POR CANTIDAD DE PRODUCTOS (UNIDADES)
        internal void setProduccionFormato(List<Obj_Produccion.Obj_Produccion> prod)
        {
            // Replaces a week's production-by-units details. Unlike the kilos writer, the delete
            // has no line filter, so every line's formats for that week are removed before the
            // items are inserted.
            if (prod == null || prod.Count == 0)
                return;

            // Week and year come from the first item only and are sent with every insert.
            Obj_Produccion.Obj_Produccion producto = prod[0];
            int semana = Convert.ToInt32(producto.NumeroSemana);
            int anio = Convert.ToInt32(producto.Anio);

            SqlConnection cnn = null;
            SqlTransaction transaction = null;

            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();

                transaction = cnn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = transaction;

                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE FROM detalle_produccion_formato " +
                    "WHERE cod_produccion = (SELECT cod_produccion FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO) ";
                cmd.Parameters.Add("@SEMANA", SqlDbType.SmallInt).Value = semana;
                cmd.Parameters.Add("@ANIO", SqlDbType.SmallInt).Value = anio;

                // Runs inside the transaction, so a later failure brings the deleted rows back.
                cmd.ExecuteNonQuery();

                cmd.CommandType = CommandType.StoredProcedure;
                // Clearing the delete's parameters lets the procedure receive only its own
                // declared list.
                cmd.CommandText = "setProduccionFormato";
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@SEMANA", SqlDbType.SmallInt).Value = semana;
                cmd.Parameters.Add("@ANIO", SqlDbType.SmallInt).Value = anio;
                cmd.Parameters.Add("@COD_PRODUCCION", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_LINEA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_EQUIPO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@TEMPERATURA_COCCION", SqlDbType.Decimal);
                cmd.Parameters.Add("@TIEMPO_COCCION", SqlDbType.Decimal);
                cmd.Parameters.Add("@CALCULO_MANUAL", SqlDbType.Bit);
                cmd.Parameters.Add("@CONTRAMUESTRA", SqlDbType.Bit);
                cmd.Parameters.Add("@FECHA_PRODUCCION", SqlDbType.DateTime);
                cmd.Parameters.Add("@FECHA_DESPACHO", SqlDbType.DateTime);
                // BATCH is a SmallInt here and is filled from BatchNumero, not from Batch as in
                // the kilos writer.
                cmd.Parameters.Add("@BATCH", SqlDbType.SmallInt);

                // One procedure call per item, with nulls sent as SQL NULL.
                foreach (Obj_Produccion.Obj_Produccion p in prod)
                {
                    cmd.Parameters["@COD_PRODUCCION"].Value = p.CodProduccion ?? (object)DBNull.Value;
                    cmd.Parameters["@COD_LINEA"].Value = p.CodLinea ?? (object)DBNull.Value;
                    cmd.Parameters["@COD_FORMATO"].Value = p.CodFormato ?? (object)DBNull.Value;
                    cmd.Parameters["@COD_EQUIPO"].Value = p.CodEquipo ?? (object)DBNull.Value;
                    cmd.Parameters["@COD_PEDIDO"].Value = p.CodPedido ?? (object)DBNull.Value;
                    cmd.Parameters["@CANTIDAD"].Value = p.CantidadUnidades ?? (object)DBNull.Value;
                    cmd.Parameters["@TEMPERATURA_COCCION"].Value = p.TemperaturaCoccion ?? (object)DBNull.Value;
                    cmd.Parameters["@TIEMPO_COCCION"].Value = p.TiempoCoccion ?? (object)DBNull.Value;
                    cmd.Parameters["@CALCULO_MANUAL"].Value = p.CalculoManual ?? (object)DBNull.Value;
                    cmd.Parameters["@CONTRAMUESTRA"].Value = p.Contramuestra ?? (object)DBNull.Value;
                    cmd.Parameters["@FECHA_PRODUCCION"].Value = p.FechaProduccion ?? (object)DBNull.Value;
                    cmd.Parameters["@FECHA_DESPACHO"].Value = p.FechaDespacho ?? (object)DBNull.Value;
                    cmd.Parameters["@BATCH"].Value = p.BatchNumero ?? (object)DBNull.Value;

                    cmd.ExecuteNonQuery();
                }

                transaction.Commit();
            }
            catch (SqlException ex)
            {
                // Rollback runs only if the transaction was started, and any rollback error is
                // swallowed so the original error is the one reported.
                if (transaction != null)
                    try { transaction.Rollback(); }
                    catch { }

                // Maps 2627, a key violation, and 50000, a RAISERROR message raised with ad-hoc
                // text, the same way setProduccion does.
                if (ex.Number == 2627) //Código de error PK 
                    throw new Exception("La producción del formato ya existe!", ex);
                if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar la producción por unidades", ex);
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    try { transaction.Rollback(); }
                    catch { }

                throw new Exception("Error al guardar la producción por unidades", ex);
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
        }  

        // OBTENER LA PRODUCCION POR UNIDADES O CANTIDADES.
        internal DataTable getProducccionFormato(Obj_Tiempo t, Obj_Produccion.Obj_Produccion linea, string filtroAdicional, string orderBy)
        {
            // Builds the same week, year and optional line filter as getProducccion, but on the
            // getProduccionFormato view and with the caller's ordering.
            string filtroValor = string.Empty;

            if (linea != null)
                if (linea.CodLinea.ToString() != string.Empty)
                    filtroValor = " and [Código Linea]=" + linea.CodLinea;

            if (filtroAdicional == null)
                filtroAdicional = "";

            // The caller's fragment comes first, then the line filter, then week and year, and
            // each piece starts with " and".
            filtroAdicional = filtroAdicional + filtroValor;

            filtroAdicional += " and Semana=" + t.NumeroSemana + " and Año=" + t.Anio;

            return ConsultaBD.BuscarCualquierColumna("Cualquiera", string.Empty, string.Empty,
                filtroAdicional,
                 orderBy,
                "getProduccionFormato", "Código Producción", false, S_ConexionBD.getConexion());
        }


        // CALCULAR PRODUCTOS COMPUESTOS.
        internal void calcularProductosCompuestos(Obj_Tiempo t)
        {
            // Runs dbo.calculaProductosCompuestos for one week inside a transaction and maps its
            // SQL errors the same way the single-item setProduccion does.
            SqlConnection cnn = null;
            SqlTransaction transaction = null;

            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();

                transaction = cnn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = transaction;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.calculaProductosCompuestos";
                cmd.Parameters.Add("@SEMANA", SqlDbType.SmallInt).Value = t.NumeroSemana;
                cmd.Parameters.Add("@ANIO", SqlDbType.SmallInt).Value = t.Anio;

                cmd.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (SqlException ex)
            {
                // Without a null check, a failure before BeginTransaction makes Rollback throw on
                // null, and the empty catch absorbs that.
                try { transaction.Rollback(); }
                catch { }

                System.Console.WriteLine(ex.Message);

                if (ex.Number == 2627) //Código de error PK 
                    throw new Exception("El producto compuesto ya existe!", ex);
                if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al calcular los productos compuestos", ex);
            }
            catch (Exception ex)
            {
                try { transaction.Rollback(); }
                catch { }
                System.Console.WriteLine(ex.Message);
                throw new Exception("Error al calcular los productos compuestos", ex);
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
        }

        // OBTENER TABLA DE PRODUCTOS DESCOMPUESTOS.
        internal DataTable GetDetalleDescompuesto(Obj_Tiempo ti)
        {
            // Searches the column [Semana Producción] for the week number as text and adds the
            // year as an extra filter, ordered by product.
            return ConsultaBD.BuscarCualquierColumna(
                "[Semana Producción]", ti.NumeroSemana.ToString(), string.Empty, " and [Año Producción]=" + ti.Anio, " order by [Producto]", 
                "getDetalleDescompuesto", "[Código Producto]", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Caller-controlled search over the same view, passing column, value, extra filter,
        /// ordering and the first-200 flag straight to the helper.
        /// </summary>
        internal DataTable GetDetalleDescompuesto(string filtroValor, string columna, string filtroAdicional, string orderBy, bool primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(
                columna, filtroValor, string.Empty, filtroAdicional, orderBy,
                "getDetalleDescompuesto", "Código Producto", primeros200, S_ConexionBD.getConexion());
        }

    }
}
