/*
 * Stores and queries SQL Server data for meat products, additives and their recipes, meat
 * processes and their step details, and meat recipes. Each Set method gets its own connection from
 * S_ConexionBD, does all of its writes inside one transaction, commits, and on failure rolls back
 * and rethrows a plain Exception with a Spanish message that keeps the original as its inner
 * exception. The list-based setters replace a header's child rows as a whole: they delete every
 * existing row for the header code, then insert the list in list order through a stored procedure.
 * Each Get method passes a stored procedure name, a key column label and an optional validity
 * filter to ConsultaBD.BuscarCualquierColumna and returns its DataTable.
 */
using System;
using System.Collections.Generic;
using Obj_Produccion;
using System.Data.SqlClient;
using System.Data;
using Util;

namespace Produccion
{
    /// <summary>
    /// Has no fields, so calls share no state apart from the database itself.
    /// </summary>
    public class BD_ProductoCarnico
    {
        /// <summary>
        /// Saves one meat product through the setProductoCarnico stored procedure, passing 18
        /// parameters taken directly from pc. The C# side makes no insert-or-update choice; it
        /// sends every field on each call.
        /// </summary>
        internal void SetProductoCarnico(Obj_ProductoCarnico pc)
        {
            // Both are declared outside try so the catch blocks can roll back and finally can
            // close. TheConnection stays null only if getConexion throws, and TransactionObj stays
            // null if getConexion, Open or BeginTransaction throws.
            SqlConnection TheConnection = null;
            SqlTransaction TransactionObj = null;

            try
            {
                // A new connection is created for each call; it is opened here and closed in
                // finally.
                TheConnection = S_ConexionBD.getConexion();

                TheConnection.Open();
                // Begun before the command exists so that the procedure call runs inside it;
                // nothing is kept until Commit.
                TransactionObj = TheConnection.BeginTransaction();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = TheConnection;
                SQLCmd.Transaction = TransactionObj;
                SQLCmd.CommandType = CommandType.StoredProcedure;
                SQLCmd.CommandText = "setProductoCarnico";

                SQLCmd.Parameters.Add("@COD_PRODUCTOPC", SqlDbType.Decimal).Value = pc.CodProducto;
                SQLCmd.Parameters.Add("@COD_DERIVADO", SqlDbType.Decimal).Value = pc.CodDerivado;
                SQLCmd.Parameters.Add("@COD_MATERIAL", SqlDbType.Decimal).Value = pc.CodMaterial;
                SQLCmd.Parameters.Add("@PRODUCTO", SqlDbType.VarChar).Value = pc.Producto;
                SQLCmd.Parameters.Add("@INSTRUCCIONES_RECETA", SqlDbType.VarChar).Value = pc.InstruccionesReceta;
                SQLCmd.Parameters.Add("@ALERGENOS", SqlDbType.VarChar).Value = pc.Alergenos;
                SQLCmd.Parameters.Add("@TRAZAS", SqlDbType.VarChar).Value = pc.Trazas;
                SQLCmd.Parameters.Add("@TIPO_LINEA", SqlDbType.VarChar).Value = pc.TipoLinea;
                SQLCmd.Parameters.Add("@TIPO_CORTE", SqlDbType.VarChar).Value = pc.TipoCorte;
                SQLCmd.Parameters.Add("@TIPO_PROTEINA", SqlDbType.VarChar).Value = pc.TipoProteina;
                SQLCmd.Parameters.Add("@TIPO_PORCIONADO", SqlDbType.VarChar).Value = pc.TipoPorcionado;
                SQLCmd.Parameters.Add("@TIPO_PROCESO", SqlDbType.VarChar).Value = pc.TipoProceso;
                SQLCmd.Parameters.Add("@TAMANO1_PROCESO", SqlDbType.VarChar).Value = pc.Tamaño1;
                SQLCmd.Parameters.Add("@TAMANO2_PROCESO", SqlDbType.VarChar).Value = pc.Tamaño2;
                SQLCmd.Parameters.Add("@TAMANO3_PROCESO", SqlDbType.VarChar).Value = pc.Tamaño3;
                SQLCmd.Parameters.Add("@PESO_UNIDAD", SqlDbType.Decimal).Value = pc.PesoUnidad;
                SQLCmd.Parameters.Add("@TOLERANCIA_PESO", SqlDbType.Decimal).Value = pc.ToleranciaPeso;
                SQLCmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = pc.Vigente;
        
                // The affected-row count is ignored; success means only that no exception was
                // thrown.
                SQLCmd.ExecuteNonQuery();
                TransactionObj.Commit();
            }

            catch (SqlException SQLErr)
            {
                // If TransactionObj is still null, or the transaction can no longer be rolled
                // back, Rollback throws here and the empty catch swallows it, so the original
                // error is the one reported.
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                // Writes the raw server message to the console before wrapping, because the
                // wrapper text replaces it for every number except 50000.
                System.Console.WriteLine(SQLErr.Message);
                // 2627 is SQL Server's unique or primary key violation and is reported as the
                // product already existing. 50000 is the number given to errors raised with custom
                // message text, and that text is passed through unchanged. Any other number gets
                // the generic message.
                if (SQLErr.Number == 2627)
                    throw new Exception("El producto cárnico ya existe!", SQLErr);
                else if (SQLErr.Number == 50000)
                    throw new Exception(SQLErr.Message, SQLErr);
                else
                    throw new Exception("Error al guardar al producto cárnico", SQLErr);
            }
            catch (Exception Err)
            {
                // Catches failures that are not SqlException, for example a parameter value that
                // cannot be converted to its declared type. Exceptions thrown inside the
                // SqlException block above never arrive here, because a catch clause does not
                // catch what a sibling clause throws.
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(Err.Message);
                throw new Exception("Error al guardar al producto cárnico", Err);
            }
            finally
            {
                // Runs on success and on every failure path. The null check covers the case where
                // getConexion itself threw.
                if (TheConnection != null)
                    TheConnection.Close();
            }
        }

        /// <summary>
        /// Queries through getProductosCarnicos. When vigente is true the filter passed is
        /// "Vigente"; when it is false an empty string is passed instead. "Código Producto" is
        /// passed as the key column label, and top200 is forwarded unchanged.
        /// </summary>
        internal DataTable GetProductosCarnicos(string nombreColumnaABuscar, string valorEnColumna, Boolean vigente, string filtroAdicional, string orderBy, bool top200)
        {
            String filtroVigencia=String.Empty;

            if (vigente)
                filtroVigencia = "Vigente";

            // The connection is created here and handed to the helper; this method neither opens
            // nor closes it.
            return ConsultaBD.BuscarCualquierColumna(nombreColumnaABuscar, valorEnColumna, filtroVigencia, filtroAdicional, orderBy, "getProductosCarnicos", "Código Producto", top200, S_ConexionBD.getConexion());
        }


        /// <summary>
        /// Saves one additive (code, name, instructions, merma, validity) through setAditivo, using
        /// the same single-call transaction and error mapping as SetProductoCarnico.
        /// </summary>
        internal void SetAditivo(Obj_AditivosReceta a)
        {
            SqlConnection TheConnection = null;
            SqlTransaction TransactionObj = null;

            try
            {
                TheConnection = S_ConexionBD.getConexion();

                TheConnection.Open();
                TransactionObj = TheConnection.BeginTransaction();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = TheConnection;
                SQLCmd.Transaction = TransactionObj;
                SQLCmd.CommandType = CommandType.StoredProcedure;
                SQLCmd.CommandText = "setAditivo";

                SQLCmd.Parameters.Add("@COD_ADITIVO", SqlDbType.Decimal).Value = a.CodAditivo;
                SQLCmd.Parameters.Add("@NOMBRE", SqlDbType.VarChar).Value = a.NombreAditivo;
                SQLCmd.Parameters.Add("@INSTRUCCIONES", SqlDbType.VarChar).Value = a.InstruccionesAditivo;
                SQLCmd.Parameters.Add("@MERMA", SqlDbType.Decimal).Value = a.Merma;
                SQLCmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = a.VigenteAditivo;
   
                SQLCmd.ExecuteNonQuery();
                TransactionObj.Commit();
            }

            catch (SqlException SQLErr)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(SQLErr.Message);
                // Uses the same number mapping as for products; only the messages name the
                // additive.
                if (SQLErr.Number == 2627)
                    throw new Exception("El aditivo ya existe!", SQLErr);
                else if (SQLErr.Number == 50000)
                    throw new Exception(SQLErr.Message, SQLErr);
                else
                    throw new Exception("Error al guardar el aditivo", SQLErr);
            }
            catch (Exception Err)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(Err.Message);
                throw new Exception("Error al guardar el aditivo", Err);
            }
            finally
            {
                if (TheConnection != null)
                    TheConnection.Close();
            }
        }

        /// <summary>
        /// Same shape as GetProductosCarnicos, run against getAditivo with "Código Aditivo" as the
        /// key label.
        /// </summary>
        internal DataTable GetAditivo(string nombreColumnaABuscar, string valorEnColumna, Boolean vigente, string filtroAdicional, string orderBy, bool top200)
        {
            String filtroVigencia = String.Empty;

            if (vigente)
                filtroVigencia = "Vigente";

            return ConsultaBD.BuscarCualquierColumna(nombreColumnaABuscar, valorEnColumna, filtroVigencia, filtroAdicional, orderBy, "getAditivo", "Código Aditivo", top200, S_ConexionBD.getConexion());
        }


        /// <summary>
        /// Replaces the whole recipe of additive r with ListAr in one transaction. It updates the
        /// additive's instructions, deletes its RECETA_ADITIVO rows, then inserts one row per list
        /// item. Because all steps share the transaction, a failure on any insert also rolls back
        /// the delete and the update, and the previous recipe stays as it was. An empty list
        /// commits the new instructions with no recipe lines.
        /// </summary>
        internal void SetRecetaAditivo(Obj_AditivosReceta r, List<Obj_AditivosReceta> ListAr)
        {
            SqlConnection TheConnection = null;
            SqlTransaction TransactionObj = null;

            try
            {
                TheConnection = S_ConexionBD.getConexion();

                TheConnection.Open();
                TransactionObj = TheConnection.BeginTransaction();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = TheConnection;
                SQLCmd.Transaction = TransactionObj;

                //Actualizo instrucciones generales
                SQLCmd.CommandType = CommandType.Text;
                // Only the INSTRUCCIONES column is changed; the other fields of r are not written.
                // If the code matches no row, nothing is updated and no error is raised.
                SQLCmd.CommandText = "UPDATE aditivo set INSTRUCCIONES=@INSTRUCCIONES where COD_ADITIVO=@COD_ADITIVO";
                SQLCmd.Parameters.Add("@COD_ADITIVO", SqlDbType.Decimal).Value = r.CodAditivo;
                SQLCmd.Parameters.Add("@INSTRUCCIONES", SqlDbType.VarChar).Value = r.InstruccionesAditivo;
                SQLCmd.ExecuteNonQuery();

                SQLCmd.CommandType = CommandType.Text;
                // Reuses the command together with the @COD_ADITIVO parameter still bound from the
                // update; @INSTRUCCIONES also stays attached but this statement does not reference
                // it. This must run before the inserts, or the old lines would remain alongside
                // the new ones.
                SQLCmd.CommandText = "DELETE from RECETA_ADITIVO where COD_ADITIVO=@COD_ADITIVO";
                SQLCmd.ExecuteNonQuery();
 

                SQLCmd.CommandType = CommandType.StoredProcedure;
                SQLCmd.CommandText = "setRecetaAditivo";
                

                // Clears the parameters of the text commands and declares the procedure's nine
                // parameters once, without values. The loop only changes values, so one command
                // object serves every row.
                SQLCmd.Parameters.Clear();
                SQLCmd.Parameters.Add("@COD_ADITIVO", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@COD_DERIVADO", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@COD_MATERIAL", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar);
                SQLCmd.Parameters.Add("@PARTICIPACION", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar);
                SQLCmd.Parameters.Add("@POSICION", SqlDbType.SmallInt);
                SQLCmd.Parameters.Add("@MINUTOS", SqlDbType.SmallInt);


                //ahora inserto los derivados
                foreach (Obj_AditivosReceta DR in ListAr)
                {
                    // The additive code always comes from r, not from the item, so every inserted
                    // line belongs to the recipe that was just cleared, whatever CodAditivo the
                    // list entries hold.
                    SQLCmd.Parameters["@COD_ADITIVO"].Value = r.CodAditivo;
                    SQLCmd.Parameters["@COD_DERIVADO"].Value = DR.CodDerivado;
                    SQLCmd.Parameters["@COD_MATERIAL"].Value = DR.CodMaterial;
                    SQLCmd.Parameters["@CANTIDAD"].Value = DR.Cantidad;
                    SQLCmd.Parameters["@UNIDAD_MEDIDA"].Value = DR.UnidadMedida;
                    SQLCmd.Parameters["@PARTICIPACION"].Value = DR.Participacion;
                    SQLCmd.Parameters["@OBSERVACION"].Value = DR.Observacion;
                    SQLCmd.Parameters["@POSICION"].Value = DR.Posicion;
                    SQLCmd.Parameters["@MINUTOS"].Value = DR.Minutos;

                    // One call per line, in list order; with three items, setRecetaAditivo runs
                    // three times before the single commit.
                    SQLCmd.ExecuteNonQuery();
                }

                TransactionObj.Commit();
            }

            catch (SqlException SQLErr)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(SQLErr.Message);
                if (SQLErr.Number == 2627)
                    throw new Exception("La receta de aditivo ya existe!", SQLErr);
                else if (SQLErr.Number == 50000)
                    throw new Exception(SQLErr.Message, SQLErr);
                else
                    throw new Exception("Error al guardar la receta de aditivo", SQLErr);
            }
            catch (Exception Err)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(Err.Message);
                throw new Exception("Error al guardar la receta de aditivo", Err);
            }
            finally
            {
                if (TheConnection != null)
                    TheConnection.Close();
            }
        }


        /// <summary>
        /// Reads recipe lines through getRecetaAditivo with "Código Aditivo" as the key label,
        /// using the same vigente handling as the other filtered getters.
        /// </summary>
        internal DataTable GetRecetaAditivo(string nombreColumnaABuscar, string valorEnColumna, Boolean vigente, string filtroAdicional, string orderBy, bool top200)
        {
            String filtroVigencia = String.Empty;

            if (vigente)
                filtroVigencia = "Vigente";

            return ConsultaBD.BuscarCualquierColumna(nombreColumnaABuscar, valorEnColumna, filtroVigencia, filtroAdicional, orderBy, "getRecetaAditivo", "Código Aditivo", top200, S_ConexionBD.getConexion());
        }

        
        /// <summary>
        /// Saves one meat process (code, name, merma, instructions, validity) through
        /// setProcesoCarnes, using the same single-call transaction and error mapping as
        /// SetAditivo.
        /// </summary>
        internal void SetProcesoCarnes(Obj_ProcesoCarnes p)
        {
            SqlConnection TheConnection = null;
            SqlTransaction TransactionObj = null;

            try
            {
                TheConnection = S_ConexionBD.getConexion();

                TheConnection.Open();
                TransactionObj = TheConnection.BeginTransaction();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = TheConnection;
                SQLCmd.Transaction = TransactionObj;
                SQLCmd.CommandType = CommandType.StoredProcedure;
                SQLCmd.CommandText = "setProcesoCarnes";

                SQLCmd.Parameters.Add("@COD_PROCESO", SqlDbType.Decimal).Value = p.CodProceso;
                SQLCmd.Parameters.Add("@NOMBRE", SqlDbType.VarChar).Value = p.NombreProceso;
                SQLCmd.Parameters.Add("@MERMA", SqlDbType.Decimal).Value = p.Merma;
                SQLCmd.Parameters.Add("@INSTRUCCIONES", SqlDbType.VarChar).Value = p.Instrucciones;
                SQLCmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = p.Vigente;

                SQLCmd.ExecuteNonQuery();
                TransactionObj.Commit();
            }

            catch (SqlException SQLErr)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(SQLErr.Message);
                if (SQLErr.Number == 2627)
                    throw new Exception("El proceso de carnes ya existe!", SQLErr);
                else if (SQLErr.Number == 50000)
                    throw new Exception(SQLErr.Message, SQLErr);
                else
                    throw new Exception("Error al guardar el proceso de carnes", SQLErr);
            }
            catch (Exception Err)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(Err.Message);
                throw new Exception("Error al guardar el proceso de carnes", Err);
            }
            finally
            {
                if (TheConnection != null)
                    TheConnection.Close();
            }
        }

        /// <summary>
        /// Queries processes through getProcesoCarnes with "Código Proceso" as the key label.
        /// </summary>
        internal DataTable GetProcesoCarnes(string nombreColumnaABuscar, string valorEnColumna, Boolean vigente, string filtroAdicional, string orderBy, bool top200)
        {
            String filtroVigencia = String.Empty;

            if (vigente)
                filtroVigencia = "Vigente";

            return ConsultaBD.BuscarCualquierColumna(nombreColumnaABuscar, valorEnColumna, filtroVigencia, filtroAdicional, orderBy, "getProcesoCarnes", "Código Proceso", top200, S_ConexionBD.getConexion());
        }



        /// <summary>
        /// Replaces the step list of process pr with listaPR. It updates the process instructions,
        /// deletes every detalle_proceso row for its code, inserts each item through
        /// setDetalleProceso, then commits once; any failure undoes all of these steps.
        /// </summary>
        internal void SetDetalleProceso(Obj_ProcesoCarnes pr, List<Obj_ProcesoCarnes> listaPR)
        {
            SqlConnection TheConnection = null;
            SqlTransaction TransactionObj = null;

            try
            {
                TheConnection = S_ConexionBD.getConexion();

                TheConnection.Open();
                TransactionObj = TheConnection.BeginTransaction();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = TheConnection;
                SQLCmd.Transaction = TransactionObj;


                //Actualizo instrucciones generales
                SQLCmd.CommandType = CommandType.Text;
                // Only INSTRUCCIONES is changed; the name, merma and validity fields of pr are not
                // written.
                SQLCmd.CommandText = "update proceso_carnes set INSTRUCCIONES=@INSTRUCCIONES where COD_PROCESO=@COD_PROCESO";
                SQLCmd.Parameters.Add("@COD_PROCESO", SqlDbType.Decimal).Value = pr.CodProceso;
                SQLCmd.Parameters.Add("@INSTRUCCIONES", SqlDbType.VarChar).Value = pr.Instrucciones;
                SQLCmd.ExecuteNonQuery();


                //Limpio el detalle del proceso
                SQLCmd.CommandText = "delete from detalle_proceso where COD_PROCESO=@COD_PROCESO";
                // CommandType is still Text from the update and @COD_PROCESO is still bound, so
                // the delete targets the same process.
                SQLCmd.ExecuteNonQuery();

                SQLCmd.CommandType = CommandType.StoredProcedure;
                SQLCmd.CommandText = "setDetalleProceso";

                // Declares the eight procedure parameters once; @POSICION is declared Decimal in
                // this method.
                SQLCmd.Parameters.Clear();
                SQLCmd.Parameters.Add("@COD_PROCESO", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@POSICION", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@TAREA", SqlDbType.VarChar);
                SQLCmd.Parameters.Add("@TIPO_LOGICO", SqlDbType.VarChar);
                SQLCmd.Parameters.Add("@PADRE", SqlDbType.SmallInt);
                SQLCmd.Parameters.Add("@HIJO", SqlDbType.SmallInt);
                SQLCmd.Parameters.Add("@TIEMPO", SqlDbType.SmallInt);
                SQLCmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar);

                //ahora inserto el detalle del proceso
                foreach (Obj_ProcesoCarnes R in listaPR)
                {
                    // The process code comes from pr for every row, which ties each step to the
                    // process whose rows were just deleted.
                    SQLCmd.Parameters["@COD_PROCESO"].Value = pr.CodProceso;
                    SQLCmd.Parameters["@POSICION"].Value = R.Posicion;
                    SQLCmd.Parameters["@TAREA"].Value = R.Tarea;
                    // The @TIPO_LOGICO parameter receives the item's TipoLogistico property.
                    SQLCmd.Parameters["@TIPO_LOGICO"].Value = R.TipoLogistico;
                    // Padre, Hijo and Tiempo are sent as SmallInt. A value outside -32768..32767
                    // fails when the command runs; that failure lands in the general catch and
                    // rolls back the whole save.
                    SQLCmd.Parameters["@PADRE"].Value = R.Padre;
                    SQLCmd.Parameters["@HIJO"].Value = R.Hijo;
                    SQLCmd.Parameters["@TIEMPO"].Value = R.Tiempo;
                    SQLCmd.Parameters["@OBSERVACION"].Value = R.Observacion;

                    SQLCmd.ExecuteNonQuery();
                }

                TransactionObj.Commit();
            }

            catch (SqlException SQLErr)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(SQLErr.Message);
                if (SQLErr.Number == 2627)
                    throw new Exception("El detalle del proceso ya existe!", SQLErr);
                else if (SQLErr.Number == 50000)
                    throw new Exception(SQLErr.Message, SQLErr);
                else
                    throw new Exception("Error al guardar el detalle del proceso de carnes", SQLErr);
            }
            catch (Exception Err)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(Err.Message);
                throw new Exception("Error al guardar el detalle del proceso de carnes", Err);
            }
            finally
            {
                if (TheConnection != null)
                    TheConnection.Close();
            }
        }

        /// <summary>
        /// Takes no vigente parameter, so the validity filter is always passed as an empty string.
        /// </summary>
        internal DataTable GetDetalleProceso(string nombreColumnaABuscar, string valorEnColumna, string filtroAdicional, string orderBy, bool top200)
        {
            return ConsultaBD.BuscarCualquierColumna(nombreColumnaABuscar, valorEnColumna, string.Empty, filtroAdicional, orderBy, "getDetalleProceso", "Código Proceso", top200, S_ConexionBD.getConexion());
        }


        /// <summary>
        /// Same shape as GetDetalleProceso, using the GetRecetaCarnes procedure and "Código
        /// Producto" as the key label.
        /// </summary>
        internal DataTable GetRecetaCarnes(string nombreColumnaABuscar, string valorEnColumna, string filtroAdicional, string orderBy, bool top200)
        {
            return ConsultaBD.BuscarCualquierColumna(nombreColumnaABuscar, valorEnColumna, string.Empty, filtroAdicional, orderBy, "GetRecetaCarnes", "Código Producto", top200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Replaces the meat recipe of product pc with Lrc in one transaction: it deletes every
        /// receta_carniceria row for pc.CodProducto, then inserts each line through setRecetaCarnes
        /// and commits. Unlike the other list setters, it updates no header field; pc supplies only
        /// the product code.
        /// </summary>
        internal void SetRecetaCarnes(Obj_ProductoCarnico pc, List<Obj_RecetaCarnes> Lrc)
        {
            SqlConnection TheConnection = null;
            SqlTransaction TransactionObj = null;

            try
            {
                TheConnection = S_ConexionBD.getConexion();

                TheConnection.Open();
                TransactionObj = TheConnection.BeginTransaction();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = TheConnection;
                SQLCmd.Transaction = TransactionObj;
                SQLCmd.CommandType = CommandType.Text;
                // The delete is keyed only on the product code, so all earlier lines go, whatever
                // process, material or additive they reference.
                SQLCmd.CommandText = "delete from receta_carniceria where cod_productoPC=@COD_PRODUCTOPC";

                SQLCmd.Parameters.Add("@COD_PRODUCTOPC", SqlDbType.Decimal).Value = pc.CodProducto;

                SQLCmd.ExecuteNonQuery();

                SQLCmd.CommandType = CommandType.StoredProcedure;
                SQLCmd.CommandText = "setRecetaCarnes";

                // Declares all twelve parameters once. Every row sends all four codes (process,
                // material, derived, additive), whichever of them the line actually uses.
                SQLCmd.Parameters.Clear();
                SQLCmd.Parameters.Add("@COD_PROCESO", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@COD_PRODUCTOPC", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@COD_MATERIAL", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@COD_DERIVADO", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@COD_ADITIVO", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@POSICION", SqlDbType.SmallInt);
                SQLCmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar);
                SQLCmd.Parameters.Add("@TIEMPO", SqlDbType.SmallInt);
                SQLCmd.Parameters.Add("@TEMPERATURA", SqlDbType.SmallInt);
                SQLCmd.Parameters.Add("@PARTICIPACION", SqlDbType.Decimal);
                SQLCmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar);

                //ahora inserto las líneas de la receta
                foreach (Obj_RecetaCarnes RC in Lrc)
                {
                    SQLCmd.Parameters["@COD_PROCESO"].Value = RC.CodProceso;
                    // The product code comes from pc, not RC, so every line lands under the
                    // product whose rows were just deleted.
                    SQLCmd.Parameters["@COD_PRODUCTOPC"].Value = pc.CodProducto;
                    SQLCmd.Parameters["@COD_MATERIAL"].Value = RC.CodMaterial;
                    SQLCmd.Parameters["@COD_DERIVADO"].Value = RC.CodDerivado;
                    SQLCmd.Parameters["@COD_ADITIVO"].Value = RC.CodAditivo;
                    SQLCmd.Parameters["@POSICION"].Value = RC.Posicion;
                    SQLCmd.Parameters["@CANTIDAD"].Value = RC.Cantidad;
                    SQLCmd.Parameters["@UNIDAD_MEDIDA"].Value = RC.UnidadMedida;
                    SQLCmd.Parameters["@TIEMPO"].Value = RC.Tiempo;
                    // Tiempo, Temperatura and Posicion are sent as SmallInt, so the same
                    // -32768..32767 range applies to them.
                    SQLCmd.Parameters["@TEMPERATURA"].Value = RC.Temperatura;
                    SQLCmd.Parameters["@PARTICIPACION"].Value = RC.Participacion;
                    SQLCmd.Parameters["@OBSERVACION"].Value = RC.Observacion;

                    SQLCmd.ExecuteNonQuery();
                }

                // There is a single commit after the last line: with five lines, the delete and
                // all five inserts take effect together or not at all.
                TransactionObj.Commit();
            }

            catch (SqlException SQLErr)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(SQLErr.Message);
                if (SQLErr.Number == 2627)
                    throw new Exception("La receta de carnes ya existe!", SQLErr);
                else if (SQLErr.Number == 50000)
                    throw new Exception(SQLErr.Message, SQLErr);
                else
                    throw new Exception("Error al guardar la receta de carnes", SQLErr);
            }
            catch (Exception Err)
            {
                try
                {
                    TransactionObj.Rollback();
                }
                catch
                {
                    //no hubo transacción
                }
                System.Console.WriteLine(Err.Message);
                // Failures that are not SqlException end here with the generic recipe message, for
                // example a line value that cannot be converted to its declared parameter type.
                throw new Exception("Error al guardar la receta de carnes", Err);
            }
            finally
            {
                if (TheConnection != null)
                    TheConnection.Close();
            }
        }


    }
}
