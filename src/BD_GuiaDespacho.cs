/*
 * Reads and writes dispatch guides in SQL Server: a guide header with its line items, traceability
 * lines, returned guides, invoice links, and filtered list queries that come back as DataTables.
 * setGuiaDespacho either opens its own connection and transaction or joins one passed in, and
 * setDetalleTrazabilidad uses that to save the header and the traceability lines as one unit. The
 * other writers open their own connection, and all but desAsociarFactura also open their own
 * transaction, then close the connection in finally. Most reads go through
 * ConsultaBD.BuscarCualquierColumna. The total and return queries build SQL text and escape quotes
 * with EscaparTexto.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obj_Produccion; using Util;


namespace Produccion
{
    /// <summary>
    /// Data access for dispatch guides. It holds no fields, so each call gets its connection from
    /// S_ConexionBD.getConexion and nothing is shared between calls.
    /// </summary>
    class BD_GuiaDespacho
    {
        /// <summary>
        /// Saves the header with the setGuiaDespacho procedure, reads back the guide code, and for
        /// nuevo or modifica also writes each line of g.Detalle with setDetalleGuia. It returns the
        /// resulting guide code as a string. With a transaccionExterna it neither commits nor
        /// closes, so the caller owns both.
        /// </summary>
        internal string setGuiaDespacho(Obj_GuiaDespacho g, Obj_Cliente cl, Obj_PuntoConsumo pc, Obj_Pedido pe, Obj_PackingList pl,
            Listados.Opciones contexto, SqlTransaction transaccionExterna = null)

        {
            SqlCommand comm = null;
            SqlConnection conn = null;
            // Whether transaccionExterna is null is checked again at commit and in finally, to
            // decide who commits and who closes the connection.
            SqlTransaction trans = transaccionExterna;
            SqlDataReader dr = null;
            try
            {
                //Con una transacción externa, la guía se guarda en ella y quien la abrió la confirma y cierra
                if (trans == null)
                {
                    conn = S_ConexionBD.getConexion();
                    conn.Open();
                    trans = conn.BeginTransaction();
                }
                else conn = trans.Connection;

                comm = new SqlCommand();
                comm.Connection = conn;
                comm.Transaction = trans;
                comm.CommandType = CommandType.StoredProcedure;

                comm.CommandText = "setGuiaDespacho";

                comm.Parameters.Add("@COD_GUIA", SqlDbType.Decimal).Value = g.CodGuia;
                comm.Parameters.Add("@COD_PUNTO", SqlDbType.Decimal).Value = pc.CodPunto;
                comm.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = cl.CodCliente;
                // The invoice code is always sent as null from here, whatever g holds.
                comm.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal).Value = DBNull.Value;
                comm.Parameters.Add("@COD_PEDIDO", SqlDbType.Decimal).Value = pe.CodPedido;
                comm.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = g.CodEnvioDTE;
                comm.Parameters.Add("@NUMERO_GUIA", SqlDbType.Decimal).Value = g.NumeroGuia;
                comm.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = g.TipoDT;
                comm.Parameters.Add("@ELECTRONICA", SqlDbType.Bit).Value = g.Electronica;
                comm.Parameters.Add("@FECHA", SqlDbType.DateTime).Value = g.Fecha;
                comm.Parameters.Add("@DIRECCION_DESPACHO", SqlDbType.VarChar).Value = g.DireccionDespacho;
                comm.Parameters.Add("@COMUNA_DESPACHO", SqlDbType.VarChar).Value = g.ComunaDespacho;
                comm.Parameters.Add("@NETO", SqlDbType.BigInt).Value = g.Neto;
                comm.Parameters.Add("@IVA", SqlDbType.BigInt).Value = g.Iva;
                comm.Parameters.Add("@OTROS_IMPUESTOS", SqlDbType.BigInt).Value = g.OtrosImpuestos;
                comm.Parameters.Add("@TOTAL", SqlDbType.BigInt).Value = g.Total;
                comm.Parameters.Add("@TIPO_GUIA", SqlDbType.VarChar).Value = g.TipoGuia;
                comm.Parameters.Add("@TIPO_DESPACHO", SqlDbType.SmallInt).Value = g.TipoDespacho;
                comm.Parameters.Add("@FECHA_IMPRESION", SqlDbType.DateTime).Value = g.FechaImpresion;
                comm.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = g.Observacion;
                comm.Parameters.Add("@CHOFER", SqlDbType.VarChar).Value = g.Chofer;
                comm.Parameters.Add("@RUT_CHOFER", SqlDbType.VarChar).Value = g.RutChofer;
                comm.Parameters.Add("@PATENTE", SqlDbType.VarChar).Value = g.Patente;
                comm.Parameters.Add("@PATENTE_ACOPLADO", SqlDbType.VarChar).Value = g.PatenteCarro;
                comm.Parameters.Add("@RUT_TRANSPORTISTA", SqlDbType.VarChar).Value = g.RutTransportista;
                comm.Parameters.Add("@FECHA_SALIDA", SqlDbType.DateTime).Value = g.FechaSalida;
                comm.Parameters.Add("@FECHA_LLEGADA", SqlDbType.DateTime).Value = g.FechaLlegada;
                comm.Parameters.Add("@ORDEN_COMPRA", SqlDbType.VarChar).Value = g.OrdenCompra;
                comm.Parameters.Add("@FECHA_OC", SqlDbType.DateTime).Value = g.FechaOC;
                comm.Parameters.Add("@NOTA_PEDIDO", SqlDbType.VarChar).Value = g.NotaPedido;
                comm.Parameters.Add("@FECHA_NOTA_PEDIDO", SqlDbType.DateTime).Value = g.FechaNotaPedido;
                comm.Parameters.Add("@DTE", SqlDbType.VarChar).Value = g.DTE;
                comm.Parameters.Add("@TED", SqlDbType.VarChar).Value = g.TED;
                comm.Parameters.Add("@RUT_CLIENTE", SqlDbType.Decimal).Value = cl.Rut;
                comm.Parameters.Add("@DV_CLIENTE", SqlDbType.VarChar).Value = cl.Dv;
                comm.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = cl.RazonSocial;
                comm.Parameters.Add("@GIRO_CLIENTE", SqlDbType.VarChar).Value = cl.Giro;
                comm.Parameters.Add("@TELEFONO_CLIENTE", SqlDbType.VarChar).Value = cl.Telefono;
                comm.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = g.Vigente;
                comm.Parameters.Add("@COD_PACKING_LIST", SqlDbType.Decimal).Value = pl.CodPackingList;
                // Sends the enum member's name as text, for example "nuevo" or
                // "modifisinchoferetc" as the enum spells it.
                comm.Parameters.Add("@opcion", SqlDbType.VarChar).Value = contexto.ToString();




                // Every returned row overwrites CodGuia with its first column, so the last row
                // wins. If the procedure returns no rows, CodGuia keeps the value passed in.
                // Reading it here gives a new guide its code before the detail lines use it.
                dr = comm.ExecuteReader();
                while (dr.Read())
                    g.CodGuia = dr[0].ToString();

                // The reader must be closed before the same command runs again on this connection,
                // because the connection allows only one open reader.
                dr.Close();
                // Removes the header parameters so that they are not sent to setDetalleGuia.
                comm.Parameters.Clear();


                //Agregar el detalle
                if (contexto == Listados.Opciones.nuevo || contexto == Listados.Opciones.modifica)
                {

                    comm.CommandText = "setDetalleGuia"; comm.CommandType = CommandType.StoredProcedure;

                    // The parameters are declared once with their types, and only their values
                    // change for each line in the loop below.
                    comm.Parameters.Add("@COD_GUIA", SqlDbType.Decimal);
                    comm.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                    comm.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                    comm.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar);
                    comm.Parameters.Add("@PRECIO_UNITARIO", SqlDbType.Decimal);
                    comm.Parameters.Add("@PRECIO_LISTA", SqlDbType.Decimal);
                    comm.Parameters.Add("@TAMANO", SqlDbType.Decimal);
                    comm.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar);
                    comm.Parameters.Add("@PESO_BRUTO", SqlDbType.Decimal);
                    comm.Parameters.Add("@IMPUESTO", SqlDbType.Decimal);
                    comm.Parameters.Add("@UNIDAD_REFERENCIA", SqlDbType.VarChar);
                    comm.Parameters.Add("@CANTIDAD_REFERENCIA", SqlDbType.Decimal);
                    comm.Parameters.Add("@PRECIO_REFERENCIA", SqlDbType.Decimal);

                    // A null or empty Detail saves only the header.
                    if (g.Detalle != null)
                        foreach (Obj_GuiaDespacho det in g.Detalle)
                        {

                            // Each line takes the header's code, which may have just been read
                            // back, rather than any code stored on the line itself.
                            comm.Parameters["@COD_GUIA"].Value = g.CodGuia;
                            comm.Parameters["@COD_FORMATO"].Value = det.CodFormato;
                            comm.Parameters["@CANTIDAD"].Value = det.Cantidad;
                            comm.Parameters["@DESCRIPCION"].Value = det.Descripcion;
                            comm.Parameters["@PRECIO_UNITARIO"].Value = det.PrecioUnitarioNeto;
                            comm.Parameters["@PRECIO_LISTA"].Value = det.PrecioLista;
                            comm.Parameters["@TAMANO"].Value = det.Tamano;
                            comm.Parameters["@UNIDAD_MEDIDA"].Value = det.UnidadMedida;
                            comm.Parameters["@PESO_BRUTO"].Value = det.PesoBruto;
                            comm.Parameters["@IMPUESTO"].Value = det.Impuesto;
                            comm.Parameters["@UNIDAD_REFERENCIA"].Value = det.UnidadMedidaReferencia;
                            comm.Parameters["@CANTIDAD_REFERENCIA"].Value = det.CantidadReferencia;
                            comm.Parameters["@PRECIO_REFERENCIA"].Value = det.PrecioReferencia;

                            comm.ExecuteNonQuery();
                        }
                }

                // Commits only a transaction this method opened. A joined transaction is committed
                // by its owner.
                if (transaccionExterna == null) trans.Commit();
            }



            catch (SqlException sqlex)
            {
                // A failed rollback is swallowed so that the original error is the one reported.
                // This also covers trans being null when the failure came before BeginTransaction.
                // With a joined transaction this rolls back the caller's whole transaction.
                try { trans.Rollback(); }
                catch { }
                System.Console.WriteLine(sqlex.Message);
                // Number 50000 is what SQL Server gives to RAISERROR with a message text, so that
                // message is passed on unchanged. Any other SQL error gets the generic message.
                if (sqlex.Number == 50000) throw new Exception(sqlex.Message, sqlex);
                throw new Exception("No se puede guardar la guía de despacho", sqlex);
            }
            catch (Exception ex)
            {
                try { trans.Rollback(); }
                catch { }
                System.Console.WriteLine(ex.Message);
                throw new Exception("No se puede guardar la guía de despacho", ex);
            }
            finally
            {
                // Closes only a connection this method opened. A joined connection stays open for
                // the caller.
                if (conn != null && transaccionExterna == null) conn.Close();
            }
            // Reached only on success, since every catch rethrows.
            return g.CodGuia.ToString();
        }//setGuiaDespacho

        /// <summary>
        /// Lists guides filtered by one column. When vigente is true the string "Vigente" is passed
        /// on to BuscarCualquierColumna; otherwise an empty string is passed.
        /// </summary>
        internal DataTable getGuiaDespacho(string filtroValor, string columna, Boolean vigente, string filtroAdicional, string orderBy, bool primero200)
        {
            String vigenteString = String.Empty;
            if (vigente) vigenteString = "Vigente";

            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vigenteString, filtroAdicional, orderBy, "getGuiaDespacho",
                "Código Guía", primero200, S_ConexionBD.getConexion());
        }//getGuiaDespacho

        /// <summary>
        /// Detail lines of a single guide, matched by its code, with no 200-row limit.
        /// </summary>
        internal DataTable getDetalleGuia(Obj_GuiaDespacho codG, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna("[Código Guía]", codG.CodGuia.ToString(), string.Empty,
                string.Empty, orderBy, "dbo.getDetalleGuia", "Código Guía", false, S_ConexionBD.getConexion());

        }//getDetalleGuia

        /// <summary>
        /// Detail search with a caller-chosen column and extra filter. It always passes false for
        /// the row limit.
        /// </summary>
        internal DataTable getDetalleGuia(string filtroValor, string columna, string filtroAdicional,
            string orderBy, bool primeros200)
        {

            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty,
                filtroAdicional, orderBy, "getDetalleGuia", "Código Guía", false, S_ConexionBD.getConexion());
        }//getDetalleGuia

        /// <summary>
        /// Fetches the rows of the getGuiaImprime view for one guide code, without extra filter or
        /// ordering.
        /// </summary>
        internal DataTable getGuiaImprime(Obj_GuiaDespacho codGuia)
        {
            return ConsultaBD.BuscarCualquierColumna("Código Guía", codGuia.CodGuia.ToString(), string.Empty,
                string.Empty, string.Empty, "getGuiaImprime", "Código Guía", false, S_ConexionBD.getConexion());

        }//getGuiaImprime

        /// <summary>
        /// Builds SQL text that sums Cantidad over detail lines grouped by product, format,
        /// description, size, unit and gross weight. filtroAdicional is appended as raw SQL, so it
        /// must be empty or start with " and ". A null value is treated as empty.
        /// </summary>
        internal DataTable getDetalleGuiaTotalizado(string filtroValor, string columna, string filtroAdicional, bool primeros200)

        {
            if (filtroAdicional == null) filtroAdicional = "";
            string top200 = "";
            if (primeros200) top200 = " top 200 ";
            // Doubles single quotes so the value stays inside its literal. For example "O'Brien"
            // becomes "O''Brien".
            filtroValor = EscaparTexto(filtroValor);

            // "Cualquiera" turns the value into a substring match over five columns. For example
            // "caja" gives " and ( [Código Formato] like '%caja%' or ... )". Any other value is a
            // LIKE on that one column, with any ] doubled. The caller's own % and _ act as
            // wildcards there, so "caja" alone matches only an exact "caja".
            if (columna.Equals("Cualquiera"))  // Si es cualquiera
                filtroValor = " and ( [Código Formato] like '%" + filtroValor + "%' or " +
                    " Descripción like '%" + filtroValor + "%' or " +
                    " [Tamaño] like '%" + filtroValor + "%' or " +
                    " [Unidad Medida] like '%" + filtroValor + "%' or " +
                    " [Peso Bruto]  like '%" + filtroValor + "%' )";



            else filtroValor = " and [" + columna.Replace("]", "]]") + "] like '" + filtroValor + "'"; ;



            // The always-true "[Código Guía]=[Código Guía]" lets each appended fragment begin with
            // "and". With primeros200 the text reads "select  top 200  [Código Producto], ...",
            // and the ordering is always by Descripción.
            string strQuery = @" select " + top200 + " [Código Producto],  [Código Formato], sum(Cantidad) as Cantidad,"
                + " Descripción, [Tamaño], [Unidad Medida], [Peso Bruto]"
                + " from dbo.getDetalleGuia where [Código Guía]=[Código Guía]" + filtroAdicional + filtroValor
                + " group by [Código Producto], [Código Formato], Descripción, Tamaño, [Unidad Medida], [Peso Bruto] order by Descripción";
            S_ConsultasGenericas sa = new S_ConsultasGenericas();

            // Runs the finished text on a new connection from S_ConexionBD.
            return sa.Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), strQuery);

        }//getDetalleGuiaTotalizado

        /// <summary>
        /// Search over traceability detail. Unlike the detail search, it forwards primeros200.
        /// </summary>
        internal DataTable getDetalleGuiaTrazabilidad(string columna, string filtroValor, string filtroAdicional, string orderBy, bool primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getDetalleGuiaTrazabilidad", "Código Guía", primeros200, S_ConexionBD.getConexion());

        }//getDetalleGuiaTrazabilidad

        /// <summary>
        /// Traceability lines of one guide, matched by its code, with no row limit.
        /// </summary>
        internal DataTable getDetalleGuiaTrazabilidad(Obj_GuiaDespacho codG, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna("[Código Guía]", codG.CodGuia.ToString(), string.Empty,
                string.Empty, orderBy, "dbo.getDetalleGuiaTrazabilidad", "Código Guía", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// In one transaction it updates the header through setGuiaDespacho, replaces all
        /// traceability lines of the guide, and then sets the seller invoice number and the
        /// purchase order. A failure at any step rolls back all three.
        /// </summary>
        internal void setDetalleTrazabilidad(Obj_GuiaDespacho g, List<Obj_GuiaDespacho> detalleTrazabilidad)
        {
            SqlCommand comm = null;
            SqlConnection conn = null;
            SqlTransaction trans = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                trans = conn.BeginTransaction();

                // The empty client, point, order and packing list objects supply only their
                // default values to the header procedure. Since this context is neither nuevo nor
                // modifica, no detalle_guia lines are written. Passing trans keeps that call from
                // committing or closing the connection.
                setGuiaDespacho(g, new Obj_Cliente(), new Obj_PuntoConsumo(), new Obj_Pedido(), new Obj_PackingList(),
                    Listados.Opciones.modisinchoferetc, trans);

                comm = new SqlCommand();
                comm.Connection = conn;
                comm.Transaction = trans;
                comm.CommandType = CommandType.Text;

                // Primero eliminar detalle
                comm.CommandText = "delete from detalle_guia_trazabilidad where cod_guia=@COD_GUIA";
                // Deleting first makes the list a full replacement. An empty list leaves the guide
                // with no traceability lines.
                comm.Parameters.Add("@COD_GUIA", SqlDbType.Decimal).Value = g.CodGuia;


                comm.ExecuteNonQuery();
                comm.Parameters.Clear();


                // Recorrer los trazables agregados
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "dbo.setDetalleGuiaTrazabilidad";
                comm.Parameters.Clear();

                comm.Parameters.Add("@COD_GUIA", SqlDbType.Decimal);
                comm.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                comm.Parameters.Add("@COD_INGRESO", SqlDbType.Decimal);
                comm.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                comm.Parameters.Add("@CAJAS", SqlDbType.SmallInt);
                comm.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar);
                comm.Parameters.Add("@TEMPERATURA_DESPACHO", SqlDbType.Decimal);
                comm.Parameters.Add("@PENDIENTE", SqlDbType.Bit);
                comm.Parameters.Add("@NUMERO_PALLET", SqlDbType.SmallInt);


                // Each line is saved under its own det.CodGuia, not g.CodGuia, so the caller must
                // set the guide code on every line.
                foreach (Obj_GuiaDespacho det in detalleTrazabilidad)
                {

                    comm.Parameters["@COD_GUIA"].Value = det.CodGuia;
                    comm.Parameters["@COD_FORMATO"].Value = det.CodFormato;
                    comm.Parameters["@COD_INGRESO"].Value = det.CodTrazabilidad;
                    comm.Parameters["@CANTIDAD"].Value = det.Cantidad;
                    comm.Parameters["@CAJAS"].Value = det.Cajas;
                    comm.Parameters["@DESCRIPCION"].Value = det.Descripcion;
                    comm.Parameters["@TEMPERATURA_DESPACHO"].Value = det.TemperaturaDespacho;
                    comm.Parameters["@PENDIENTE"].Value = det.Pendiente;
                    comm.Parameters["@NUMERO_PALLET"].Value = det.NumeroPallet;

                    comm.ExecuteNonQuery();

                }

                comm.Parameters.Clear();




                // This runs after the lines are inserted and inside the same transaction. It
                // writes NumeroFacturaVendedora and OrdenCompra straight to the table.
                comm.CommandType = CommandType.Text;
                comm.CommandText = "update guia_despacho set NUMERO_FACTURA_VENDEDORA=@NUMERO_FACTURA, ORDEN_COMPRA=@OC where cod_guia=@COD_GUIA";

                comm.Parameters.Add("@COD_GUIA", SqlDbType.Decimal).Value = g.CodGuia;
                comm.Parameters.Add("@NUMERO_FACTURA", SqlDbType.Decimal).Value = g.NumeroFacturaVendedora;
                comm.Parameters.Add("@OC", SqlDbType.VarChar).Value = g.OrdenCompra;

                comm.ExecuteNonQuery();
                trans.Commit();


            }

            catch (SqlException sqlex)
            {
                try { trans.Rollback(); }
                catch { }
                System.Console.WriteLine(sqlex.Message);
                // 2627 is SQL Server's unique key violation, and 547 is a constraint conflict,
                // here a traceability code that is not found. RAISERROR text (50000) is passed
                // through, and every other error gets a generic message.
                if (sqlex.Number == 2627) throw new Exception("El producto ya existe!", sqlex);
                if (sqlex.Number == 547) throw new Exception("Uno o más de los código de trazabilidad al que se hace refencia no existe\n" +
                    "Revise que los códigos de trazabilidad esten correctos", sqlex);
                if (sqlex.Number == 50000) throw new Exception(sqlex.Message, sqlex);
                throw new Exception("Error al guardar el detalle de los productos trazables", sqlex);
            }
            catch (Exception ex)
            {
                // Also reached when setGuiaDespacho fails, because that method rethrows a plain
                // Exception. The rollback here then finds the transaction already rolled back, and
                // that error is swallowed.
                try { trans.Rollback(); }
                catch { }
                System.Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el detalle de los productos trazables", ex);
            }
            finally
            {
                if (conn != null) conn.Close();
            }

        }//setDetalleTrazabilidad

        /// <summary>
        /// Lists returned guides. It uses the same filter building as getDetalleGuiaTotalizado: a
        /// nine-column substring match for "Cualquiera", otherwise a LIKE on one bracketed column,
        /// and filtroAdicional appended raw.
        /// </summary>
        internal DataTable getDevoluciones(string filtroValor, string columna, string filtroAdicional, bool primeros200)
        {
            if (filtroAdicional == null) filtroAdicional = "";
            string top200 = "";
            if (primeros200) top200 = " top 200 ";
            filtroValor = EscaparTexto(filtroValor);
            if (columna.Equals("Cualquiera"))  // Si es cualquiera
                filtroValor = " and ( [Código Devolución] like '%" + filtroValor + "%' or " +
                   "[Código Guía] like '%" + filtroValor + "%' or " +
                   "[Código Guía Rechazada] like '%" + filtroValor + "%' or " +
                   "[Número Guía Rechazada] like '%" + filtroValor + "%' or " +
                   "[Tipo Guía] like '%" + filtroValor + "%' or " +
                   "Fecha like '%" + filtroValor + "%' or " +
                   "Motivo like '%" + filtroValor + "%' or " +
                   "[Código Cliente] like '%" + filtroValor + "%' or " +
                   "[Código Punto] like '%" + filtroValor + "%'  )";

            else filtroValor = " and [" + columna.Replace("]", "]]") + "] like '" + filtroValor + "'"; ;

            // The SQL has no ORDER BY, so the rows come back in whatever order the server returns
            // them.
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(),

            " select " + top200 + "[Código Devolución], [Código Guía], [Código Guía Rechazada], [Número Guía Rechazada], [Tipo Guía], Fecha, Motivo, [Código Cliente], [Código Punto] " +
            " from dbo.getDevoluciones where [Código Devolución]=[Código Devolución]" + filtroAdicional + filtroValor);

        }//getDevoluciones

        /// <summary>
        /// Replaces every return recorded for the guide codGuia with the rows of the table. Rows
        /// are read by the column names DGVCodGuia, DGVNumeroGuia, DGVFechaDevolucion and
        /// DGVMotivo, so the DataTable must carry those columns.
        /// </summary>
        internal void setDevolucion(Obj_GuiaDespacho codGuia, DataTable devolucion)
        {
            SqlCommand comm = null;
            SqlConnection conn = null;
            SqlTransaction trans = null;

            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                trans = conn.BeginTransaction();

                // CommandType is left at its default of Text, so the procedure below is called
                // through an exec statement with positional arguments.
                comm = new SqlCommand();
                comm.Connection = conn;
                comm.Transaction = trans;

                // Primero eliminar devoluciones anteriores
                comm.CommandText = " delete from devolucion where cod_guia=@COD_GUIA; ";
                comm.Parameters.Add("@COD_GUIA", SqlDbType.Decimal).Value = codGuia.CodGuia;
                comm.ExecuteNonQuery();
                comm.Parameters.Clear();



                comm.CommandText = "exec dbo.setDevolucion @codG,@codGRechazada,@num,@fch,@mot;";

                comm.Parameters.Add("@codG", SqlDbType.Decimal);
                comm.Parameters.Add("@codGRechazada", SqlDbType.Decimal);
                comm.Parameters.Add("@num", SqlDbType.Decimal);
                comm.Parameters.Add("@fch", SqlDbType.DateTime);
                comm.Parameters.Add("@mot", SqlDbType.VarChar);


                foreach (DataRow r in devolucion.Rows)
                {
                    // A new object serves only to carry the converted row values. Each value
                    // passes through ToString, so a DBNull cell arrives as an empty string.
                    Obj_GuiaDespacho g = new Obj_GuiaDespacho();
                    g.CodGuia = r["DGVCodGuia"].ToString();
                    g.NumeroGuia = r["DGVNumeroGuia"].ToString();
                    g.FechaDevolucion = r["DGVFechaDevolucion"].ToString();
                    g.Motivo = r["DGVMotivo"].ToString();

                    // @codG is always the guide receiving the return, and @codGRechazada is the
                    // guide named in the row.
                    comm.Parameters["@codG"].Value = codGuia.CodGuia;
                    comm.Parameters["@codGRechazada"].Value = g.CodGuia;
                    comm.Parameters["@num"].Value = g.NumeroGuia;
                    comm.Parameters["@fch"].Value = g.FechaDevolucion;
                    comm.Parameters["@mot"].Value = g.Motivo;
                    comm.ExecuteNonQuery();
                }

                trans.Commit();
            }
            catch
            {
                // Every error, including a failed connection before trans exists, is replaced by
                // an S_Excepcion with "E" and a fixed message, so the original exception is not
                // passed on.
                if (trans != null) trans.Rollback();
                throw new S_Excepcion("E", "Error al guardar la devolución");
            }
            finally
            {
                if (conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Clears the guide's invoice link and deletes the invoice detail lines that refer to it.
        /// Both statements go in one batch on one command, without an explicit transaction.
        /// </summary>
        internal void desAsociarFactura(Obj_GuiaDespacho g)
        {
            SqlConnection conn = null;
            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();
                string strQuery = " update guia_despacho set cod_factura=null where cod_guia=@COD_GUIA"
                    + " delete from detalle_factura where cod_guia=@COD_GUIA";
                SqlCommand mComm = new SqlCommand(strQuery, conn);
                mComm.Parameters.Add("@COD_GUIA", SqlDbType.Decimal).Value = g.CodGuia;
                mComm.ExecuteNonQuery();
            }
            catch
            {
                throw new S_Excepcion("E", "No se puede desasociar la guía de despacho de la factura");
            }
            finally
            {
                if (conn != null) conn.Close();
            }
        }//desAsociarFactura

        /// <summary>
        /// Calls obtenerNumeroDTE with the guide code and document type and returns its values as
        /// strings. An empty result is treated as an error.
        /// </summary>
        internal List<string> getNumeroGuiaElectronica(Obj_GuiaDespacho gd)
        {
            try
            {
                SqlCommand comm = new SqlCommand();
                comm.Connection = S_ConexionBD.getConexion();
                comm.CommandText = "dbo.obtenerNumeroDTE";
                comm.CommandType = CommandType.StoredProcedure;
                comm.Parameters.Add("@CODIGO", SqlDbType.Decimal).Value = gd.CodGuia;
                comm.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = gd.TipoDT;
                List<string> lista = new List<string>();
                lista = ConsultaBD.GetLista(comm, null);
                if (lista.Count == 0) throw new Exception("Error al obtener el número de la guía de despacho");
                return lista;
            }
            catch (Exception ex)
            {
                // The message is stored in Source, so Message still holds the original text, such
                // as the empty-list error above.
                ex.Source = "Error al obtener el número de la guía de despacho";
                throw ex;
            }
        }

        /// <summary>
        /// Returns driver, plate and carrier fields from the 50 most recent guides by guide date.
        /// Repeated values are not merged.
        /// </summary>
        internal DataTable GetDatosTransporte()
        {
            SqlCommand comm = new SqlCommand();
            comm.Connection = S_ConexionBD.getConexion();
            comm.CommandText = @"select top 50 [Chofer], [Rut Chofer], [Patente], [Patente Acoplado], [Rut Transportista] " +
                "from getGuiaDespacho order by [Fecha Guía] desc";
            return ConsultaBD.GetTabla(comm);
        }

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal, and returns null for null. %
        /// and _ are left as they are, so they still act as LIKE wildcards.
        /// </summary>
        private static string EscaparTexto(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }
    }
}
