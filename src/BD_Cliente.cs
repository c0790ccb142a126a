/*
 * Reads and writes client master data through SQL Server: clients, their consumption points,
 * contacts, client code lists with their detail rows, commercial conditions and the links between
 * conditions and client points. The read methods pass a view name, a key column and filters to
 * Util.ConsultaBD.BuscarCualquierColumna or S_ConsultasGenericas and return a DataTable. Most
 * write methods open their own connection from S_ConexionBD, start a transaction, call a stored
 * procedure with parameters copied from an Obj_* instance, and commit. SQL errors become plain
 * Exceptions with a Spanish message, so callers only need to catch Exception. No state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Util;

// se agrega referencia  a Produccion
using Obj_Produccion;
using static Obj_Produccion.Listados;

namespace Produccion
{
    /// <summary>
    /// Stateless data-access class; every method builds its own command and connection, so
    /// instances hold no fields and calls can run in any order.
    /// </summary>
    public class BD_Cliente
    {
        /// <summary>
        /// Client search over the getClientes view keyed by "Código Cliente"; filtroValor is
        /// matched against columna and filtroAdicional and orderBy are passed through unchanged to
        /// the shared search helper.
        /// </summary>
        public DataTable getClientes(String filtroValor, String columna, bool vigentes, string filtroAdicional, string orderBy)
        {
            string vig = string.Empty;
            // The helper gets the column name Vigente only when vigentes is true, and an empty
            // string otherwise; the same pattern appears in every search method below.
            if (vigentes) vig = "Vigente";
            // The false argument is the top200 flag, which this method never turns on, unlike
            // getListasCodigoCliente.
            return Util.ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getClientes", "Código Cliente", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Inserts or updates one client through dbo.setCliente, and opcion tells the procedure
        /// which. Every field of cli goes to a typed parameter, and an exception is raised to the
        /// caller when the save fails.
        /// </summary>
        internal void setCliente(Obj_Cliente cli, Opciones opcion)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                // The transaction is tied to this connection, so the command below must get both
                // Connection and Transaction; SqlClient rejects a command without a transaction on
                // a connection that has one pending.
                tran = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setCliente";
                cmd.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = cli.CodCliente;
                cmd.Parameters.Add("@RAZON_SOCIAL", SqlDbType.VarChar).Value = cli.RazonSocial;
                cmd.Parameters.Add("@GIRO", SqlDbType.VarChar).Value = cli.Giro;
                cmd.Parameters.Add("@NOMBRE_FANTASIA", SqlDbType.VarChar).Value = cli.NombreFantasia;
                cmd.Parameters.Add("@RUT", SqlDbType.Decimal).Value = cli.Rut;
                cmd.Parameters.Add("@DV", SqlDbType.VarChar).Value = cli.Dv;
                cmd.Parameters.Add("@DIRECCION_FACTURACION", SqlDbType.VarChar).Value = cli.DireccionFacturacion;
                cmd.Parameters.Add("@COMUNA_FACTURACION", SqlDbType.VarChar).Value = cli.ComunaFacturacion;
                cmd.Parameters.Add("@CIUDAD_FACTURACION", SqlDbType.VarChar).Value = cli.CiudadFacturacion;
                cmd.Parameters.Add("@TELEFONO", SqlDbType.VarChar).Value = cli.Telefono;
                cmd.Parameters.Add("@EMAIL", SqlDbType.VarChar).Value = cli.Email;
                cmd.Parameters.Add("@FACTOR_PRECIO", SqlDbType.Decimal).Value = cli.FactorPrecio;
                cmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = cli.Observacion;
                cmd.Parameters.Add("@NUMERO_ID", SqlDbType.VarChar).Value = cli.NumeroID;
                cmd.Parameters.Add("@COD_NACIONALIDAD", SqlDbType.Decimal).Value = cli.CodNacionalidad;
                cmd.Parameters.Add("@NACIONALIDAD", SqlDbType.VarChar).Value = cli.Nacionalidad;
                cmd.Parameters.Add("@TIPO_ID", SqlDbType.Decimal).Value = cli.TipoID;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = cli.Vigente;
                // The Opciones enum value is passed directly as the parameter value; setContacto
                // instead sends opcion.ToString().
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion;
                // A single procedure call, so Commit only makes that one statement permanent.
                cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch (SqlException ex)
            {
                Console.WriteLine(ex.Message);
                // 2627 is SQL Server's primary-key or unique-constraint violation, shown as
                // "client already exists". 50000 is the number of a RAISERROR with a custom
                // message, so the procedure's own text is passed on as the user message.
                if (ex.Number == 2627)
                    throw new Exception("El cliente ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el cliente", ex);
            }
            catch (Exception ex)
            {
                // Non-SQL failures, such as a connection that cannot open, get the generic
                // message; the original exception stays reachable as InnerException.
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el cliente", ex);
            }
            finally
            {
                // Closing runs after both success and failure; con is null only if getConexion
                // itself threw.
                if (con != null)
                    con.Close();
            }
        }

        /// <summary>
        /// Contact search over the getClienteContacto view, keyed by client code like getClientes,
        /// so the rows of one client can be grouped.
        /// </summary>
        public DataTable getClienteContacto(String filtroValor, String columna, bool vigentes, string filtroAdicional, string orderBy)
        {
            string vig = string.Empty;
            if (vigentes) vig = "Vigente";
            return Util.ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getClienteContacto", "Código Cliente", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Consumption-point search over getPuntosConsumo, keyed by "Código Punto" instead of the
        /// client code.
        /// </summary>
        public DataTable getPuntosConsumo(String filtroValor, String columna, bool vigentes, string filtroAdicional, string orderBy)
        {
            string vig = string.Empty;
            if (vigentes) vig = "Vigente";
            return Util.ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getPuntosConsumo", "Código Punto", false, S_ConexionBD.getConexion());
        }

        internal void setPuntoConsumo(Obj_PuntoConsumo p, Obj_Cliente c, Obj_ListaCodigoCliente lc, Opciones opcion)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tran = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tran;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "setPuntoConsumo";
                cmd.Parameters.Add("@COD_PUNTO", System.Data.SqlDbType.Decimal).Value = p.CodPunto;
                // The client code comes from c and not from p, so the point is always attached to
                // the client object passed in.
                cmd.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = c.CodCliente;
                cmd.Parameters.Add("@NOMBRE", System.Data.SqlDbType.VarChar).Value = p.NombrePunto;
                cmd.Parameters.Add("@DIRECCION", System.Data.SqlDbType.VarChar).Value = p.Direccion;
                cmd.Parameters.Add("@COMUNA", System.Data.SqlDbType.VarChar).Value = p.Comuna;
                cmd.Parameters.Add("@RETIRO", System.Data.SqlDbType.Bit).Value = p.Retiro;
                cmd.Parameters.Add("@ID_PUNTO_CLIENTE", System.Data.SqlDbType.VarChar).Value = p.IDPuntoCliente;
                cmd.Parameters.Add("@DIAS_MARGEN_CONSUMO", System.Data.SqlDbType.Decimal).Value = p.DiasMargenVencimientoConsumo;
                cmd.Parameters.Add("@OBSERVACION", System.Data.SqlDbType.VarChar).Value = p.Observacion;
                cmd.Parameters.Add("@VIGENTE", System.Data.SqlDbType.VarChar).Value = p.Vigente;
                cmd.Parameters.Add("@NOMBRE_LISTA", System.Data.SqlDbType.VarChar).Value = lc.NombreLista;
                cmd.Parameters.Add("@opcion", System.Data.SqlDbType.VarChar).Value = opcion;
                cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch (SqlException ex)
            {
                // Rollback is wrapped because tran is still null when opening or BeginTransaction
                // failed; the empty catch absorbs that error so the wrapped exception below is the
                // one the caller sees.
                try
                {
                    tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                // Same error mapping as setCliente: 2627 is a duplicate key, and 50000 carries the
                // procedure's own message through unchanged.
                if (ex.Number == 2627)
                    throw new Exception("El punto de consumo ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el punto de consumo", ex);
            }
            catch (Exception ex)
            {
                // Non-SQL failures also try to roll back before wrapping, so a partial write
                // inside the transaction is not committed.
                try
                {
                    tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el punto de consumo", ex);
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }

        /// <summary>
        /// Obtiene los Contactos de un cliente
        /// </summary>
        /// <param name="cliente">Instancia de obj_cliente con la informacion del cliente a consultar</param>
        public DataTable getContactos(Obj_Cliente cliente, bool vigente)
        {
            // The leading space and "and" let the condition be appended straight after the
            // parameterised WHERE clause; for example, vigente = true produces "... where [Código
            // Cliente]=@codCl and Vigente = 1".
            string solovigentes = "";
            if (vigente)
                solovigentes = " and Vigente = 1";
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            // The client code is bound as a decimal parameter, so only the optional Vigente clause
            // is joined in as text.
            cmd.CommandText = "select [Código Contacto], [Código Cliente], [Nombre Contacto], Dirección, Comuna, Teléfono1, Teléfono2, Fax, Email, Vigente from getContactos where [Código Cliente]=@codCl" + solovigentes;
            cmd.Parameters.Add("@codCl", System.Data.SqlDbType.Decimal).Value = cliente.CodCliente;
            // The connection is handed over without being opened here; opening, reading and
            // closing are left to Consultas_2_Dimensiones_DT.
            return (new S_ConsultasGenericas()).Consultas_2_Dimensiones_DT(cmd);
        }

        /// <summary>
        /// Overload that loads a single contact by its own code. The code is joined into the SQL
        /// text rather than bound, and it returns the same column set as the client-based overload.
        /// </summary>
        public DataTable getContactos(Obj_Contacto co)
        {
            return (new S_ConsultasGenericas()).Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), "select [Código Contacto], [Código Cliente], [Nombre Contacto], Dirección, Comuna, Teléfono1, Teléfono2, Fax, Email, Vigente from getContactos where [Código Contacto]=" + co.CodContacto);
        }

        /// <summary>
        /// Saves one contact with a text "exec" of dbo.setContacto, with no transaction. Null text
        /// fields are sent as empty strings and null codes as DBNull.
        /// </summary>
        internal void setContacto(Obj_Contacto co, Obj_Cliente cli, Opciones opcion)
        {
            SqlConnection con = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                // The parameters are positional in the exec text, so their order must match the
                // procedure's declared parameter order; AddWithValue infers each SQL type from the
                // .NET value.
                string cons = "exec dbo.setContacto @COD_CONTACTO, @COD_CLIENTE, @NOMBRE_CONTACTO, @DIRECCION, @COMUNA, @TELEFONO1, @TELEFONO2, @FAX, @EMAIL, @VIGENTE, @OPCION";
                Console.WriteLine(cons);
                SqlCommand command = new SqlCommand(cons, con);
                // For a new contact the code is always sent as NULL, even if co already holds one,
                // so the procedure is left to assign it.
                if (opcion == Opciones.NUEVO)
                    command.Parameters.AddWithValue("@COD_CONTACTO", DBNull.Value);
                else
                    command.Parameters.AddWithValue("@COD_CONTACTO", co.CodContacto ?? DBNull.Value);
                // Codes and the Vigente flag become DBNull when missing, whereas text fields below
                // fall back to empty strings, so the procedure sees NULL only for those.
                command.Parameters.AddWithValue("@COD_CLIENTE", cli.CodCliente ?? DBNull.Value);
                command.Parameters.AddWithValue("@NOMBRE_CONTACTO", co.NombreContacto ?? string.Empty);
                command.Parameters.AddWithValue("@DIRECCION", co.Direccion ?? string.Empty);
                command.Parameters.AddWithValue("@COMUNA", co.Comuna ?? string.Empty);
                command.Parameters.AddWithValue("@TELEFONO1", (object)co.Telefono1 ?? string.Empty);
                command.Parameters.AddWithValue("@TELEFONO2", (object)co.Telefono2 ?? string.Empty);
                command.Parameters.AddWithValue("@FAX", co.Fax ?? string.Empty);
                command.Parameters.AddWithValue("@EMAIL", co.Email ?? string.Empty);
                command.Parameters.AddWithValue("@VIGENTE", co.Vigente ?? DBNull.Value);
                // Sent as the enum member's name text, for example "NUEVO".
                command.Parameters.AddWithValue("@OPCION", opcion.ToString());
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Only a fixed message reaches the caller, with no inner exception; the underlying
                // error text is written only to the console.
                throw new S_Excepcion("E", "No se puede guardar el contacto");
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }

        /// <summary>
        /// Search over the getListaCodigoCliente view keyed by "Código Lista Cliente". top200 is
        /// forwarded so the helper can limit the result size.
        /// </summary>
        public DataTable getListasCodigoCliente(String filtroValor, String columna, string filtroAdicional, string orderBy, bool vigentes, bool top200)
        {
            string vig = string.Empty;
            if (vigentes) vig = "Vigente";
            return Util.ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getListaCodigoCliente", "Código Lista Cliente", top200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Creates or updates the header of a client code list through setListaCodigoCliente in its
        /// own transaction, with the same error mapping as the other writers.
        /// </summary>
        public void SetListaCodigoCliente(Obj_ListaCodigoCliente lc)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tran = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setListaCodigoCliente";
                // No opcion parameter is sent, so the procedure must decide between insert and
                // update from the values alone, for example from the list code.
                cmd.Parameters.Add("@COD_LISTA_CLIENTE", SqlDbType.Decimal).Value = lc.CodListaCliente;
                cmd.Parameters.Add("@NOMBRE_LISTA", SqlDbType.VarChar).Value = lc.NombreLista;
                cmd.Parameters.Add("@CODIGO_BARRAS", SqlDbType.VarChar).Value = lc.CodigoBarras;
                cmd.Parameters.Add("@LEYENDA_ETIQUETA", SqlDbType.VarChar).Value = lc.LeyendaEtiqueta;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.VarChar).Value = lc.Vigente;
                cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch (SqlException ex)
            {
                try
                {
                    tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                if (ex.Number == 2627)
                    throw new Exception("La lista de codigos ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar la lista de codigos", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar la lista de codigos", ex);
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }

        public DataTable getDetalleListaCodigoCliente(String filtroValor, String columna, string filtroAdicional, string orderBy, bool vigentes, bool top200)
        {
            string vig = string.Empty;
            if (vigentes) vig = "Vigente";
            return Util.ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getDetalleListaCodCliente", "Código Lista", top200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Replaces all detail rows of one code list in a single transaction. The rows are deleted
        /// first, then each element is inserted, so a failure part way leaves the previous detail
        /// unchanged after rollback.
        /// </summary>
        public void setDetalleListaCodigoCliente(List<Obj_ListaCodigoCliente> lc)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tran = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.Text;
                // Only the list of lc[0] is cleared, so every element is expected to carry the
                // same CodListaCliente. An empty list makes lc[0] throw, which is caught below and
                // reported as the generic error.
                cmd.CommandText = "delete from dbo.detalle_lista_codcliente where cod_lista_cliente=@COD_LISTA_CLIENTE";
                cmd.Parameters.Add("COD_LISTA_CLIENTE", SqlDbType.Decimal).Value = lc[0].CodListaCliente;
                cmd.ExecuteNonQuery();
                // The same command object is reused for the inserts; it keeps its connection and
                // transaction, and only the type, text and parameters change.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setDetalleListaCodCliente";
                // Clearing removes the delete's parameter before the procedure parameters are
                // declared once; the loop then only reassigns values.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@COD_LISTA_CLIENTE", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_FORMATO", SqlDbType.Decimal);
                cmd.Parameters.Add("@CODIGO_CLIENTE", SqlDbType.VarChar);
                cmd.Parameters.Add("@NOMBRE_PRODUCTO", SqlDbType.VarChar);
                // One procedure call per element, all inside the same transaction. Three elements
                // mean one delete and then three inserts, committed together.
                foreach (Obj_ListaCodigoCliente detalle in lc)
                {
                    cmd.Parameters["@COD_LISTA_CLIENTE"].Value = detalle.CodListaCliente;
                    cmd.Parameters["@COD_FORMATO"].Value = detalle.CodFormato;
                    cmd.Parameters["@CODIGO_CLIENTE"].Value = detalle.CodigoCliente;
                    cmd.Parameters["@NOMBRE_PRODUCTO"].Value = detalle.NombreCliente;
                    cmd.ExecuteNonQuery();
                }
                // Commit runs only after every insert succeeded; any exception skips it and goes
                // to the rollback handlers.
                tran.Commit();
            }
            catch (SqlException ex)
            {
                // A 2627 here means two elements gave the same detail key, or one clashed with a
                // row the delete did not remove.
                try
                {
                    tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                if (ex.Number == 2627)
                    throw new Exception("El detalle de la lista ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el detalle de lista de codigos del cliente", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar el detalle de lista de codigos del cliente", ex);
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }

        /// <summary>
        /// Product-code search on getCodigoProductoCliente. Instead of a single Vigente column, it
        /// requires product, format and consumption point to all be current.
        /// </summary>
        public DataTable getCodigoProductoCliente(String filtroValor, String columna, string filtroAdicional, string orderBy, bool vigentes)
        {
            // The conditions are appended to the caller's filter. For example, filtroAdicional "
            // and X=1" becomes " and X=1 and [Producto Vigente]=1 and [Formato Vigente]=1 and
            // [Punto Consumo Vigente]=1 ". That is why string.Empty is passed as the vigente
            // column below.
            if (vigentes)
                filtroAdicional += " and [Producto Vigente]=1 and [Formato Vigente]=1 and [Punto Consumo Vigente]=1 ";
            return Util.ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getCodigoProductoCliente", "Código Cliente", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Looks up electronic-taxpayer data for a RUT in the DatosComunes database and returns all
        /// columns of the matching rows.
        /// </summary>
        internal DataTable getEmailFacturacionDTE(string rutCompleto)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = S_ConexionBD.getConexion();
                // The query runs under a fixed database user between EXECUTE AS and REVERT, so the
                // permissions of that user apply to the cross-database view. LIKE '%' + @rut
                // matches any Rut ending with the given text, for example "12345678-9" matches
                // "0012345678-9".
                cmd.CommandText = "execute as user = 'usuario_consulta'select * from DatosComunes.dbo.getContribuyentesElectronicos where Rut like '%' + @rut revert";
                // A null RUT is sent as an empty string, which leaves the pattern as just '%', so
                // every row with a non-null Rut matches.
                cmd.Parameters.Add("@rut", SqlDbType.VarChar).Value = (object)rutCompleto ?? string.Empty;
                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                // Source is replaced with a description of the operation before the same exception
                // object is thrown again, so callers can tell where it came from.
                ex.Source = "Obtención de contribuyentes electrónicos.";
                throw ex;
            }
        }

        /// <summary>
        /// Commercial-condition search on getCondicionesComerciales, keyed by "Código Condición".
        /// </summary>
        public DataTable GetCondicionesComerciales(String filtroValor, String columna, bool vigentes, string filtroAdicional, string orderBy)
        {
            string vig = string.Empty;
            if (vigentes) vig = "Vigente";
            return Util.ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getCondicionesComerciales", "Código Condición", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Saves a commercial condition, or sends it with ELIMINAR set when eliminar is true. On a
        /// save, the code returned by the procedure is written back into cc.CodCondicion, so
        /// callers can read the new key after the call.
        /// </summary>
        public void SetCondicionesComerciales(Obj_CondicionesComerciales cc, bool eliminar = false)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tran = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setCondicionesComerciales";
                cmd.Parameters.Add("@COD_CONDICION", System.Data.SqlDbType.Decimal).Value = cc.CodCondicion;
                cmd.Parameters.Add("@CONCEPTO", System.Data.SqlDbType.VarChar).Value = cc.Concepto;
                cmd.Parameters.Add("@COD_FORMATO", System.Data.SqlDbType.Decimal).Value = cc.CodFormato;
                // TipoAplicacion is sent as its enum description from Listados.GetDescription,
                // while TipoValor below is sent as its member name.
                cmd.Parameters.Add("@TIPO_APLICACION", System.Data.SqlDbType.VarChar).Value = Listados.GetDescription(cc.TipoAplicacion);
                cmd.Parameters.Add("@VALOR", System.Data.SqlDbType.Decimal).Value = cc.Valor;
                cmd.Parameters.Add("@TIPO_VALOR", System.Data.SqlDbType.VarChar).Value = cc.TipoValor.ToString();
                cmd.Parameters.Add("@FECHA_DESDE", System.Data.SqlDbType.Date).Value = cc.FechaDesde;
                cmd.Parameters.Add("@FECHA_HASTA", System.Data.SqlDbType.Date).Value = cc.FechaHasta;
                cmd.Parameters.Add("@VIGENTE", System.Data.SqlDbType.Bit).Value = cc.Vigente;
                cmd.Parameters.Add("@ELIMINAR", System.Data.SqlDbType.Bit).Value = eliminar;
                // On a save, the first column of the first returned row is taken as the condition
                // code; a missing row or a NULL leaves cc.CodCondicion unchanged.
                if (!eliminar)
                {
                    // se ejecuta el procedimiento y se recupera cod_condicion generado si todo salio correcto
                    SqlDataReader sdr = cmd.ExecuteReader();
                    // The value is cast directly to decimal, so the procedure must return a
                    // decimal/numeric column; any other type throws InvalidCastException, which
                    // the generic catch wraps.
                    if (sdr.Read())
                    {
                        if (sdr[0] != DBNull.Value)
                            cc.CodCondicion = (decimal)sdr[0];
                    }
                    // The reader must be closed before Commit, because SqlClient does not allow
                    // committing while a data reader on the connection is still open.
                    sdr.Close();
                }
                else
                {
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch (SqlException ex)
            {
                try
                {
                    // The null check protects the rollback when the failure happened before
                    // BeginTransaction; the surrounding empty catch still absorbs any error from
                    // Rollback itself.
                    if (tran != null)
                        tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                if (ex.Number == 2627)
                    throw new Exception("La condición comercial ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar la condición comercial", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    if (tran != null)
                        tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar la condición comercial", ex);
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }

        /// <summary>
        /// Search on getCondicionesCliente keyed by client code; it lists which conditions are
        /// linked to a client's points.
        /// </summary>
        public DataTable GetCondicionesCliente(String filtroValor, String columna, bool vigentes, string filtroAdicional, string orderBy)
        {
            string vig = string.Empty;
            if (vigentes) vig = "Vigente";
            return Util.ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getCondicionesCliente", "Código Cliente", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Rewrites all condition links of a client point in one transaction. The first call sends
        /// ELIMINAR_TODOS true with a NULL condition for cl's client and point, then each entry of
        /// cl.CondicionesCliente is sent with the flag false. An empty list leaves only the first
        /// call.
        /// </summary>
        public void SetCondicionesCliente(Obj_Cliente cl)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tran = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setCondicionesCliente";
                cmd.Parameters.Add("@COD_CLIENTE", System.Data.SqlDbType.Decimal).Value = cl.CodCliente;
                cmd.Parameters.Add("@COD_PUNTO", System.Data.SqlDbType.Decimal).Value = cl.CodPunto;
                cmd.Parameters.Add("@COD_CONDICION", System.Data.SqlDbType.Decimal).Value = System.DBNull.Value;
                cmd.Parameters.Add("@ELIMINAR_TODOS", System.Data.SqlDbType.Bit).Value = true;
                cmd.ExecuteNonQuery();
                // From here on, each call carries one link; the same command and parameter objects
                // are reused with new values.
                cmd.Parameters["@ELIMINAR_TODOS"].Value = false;
                // Client and point come from each entry, not from cl, so entries for another point
                // are written too, though only cl's point went through the first call.
                foreach (Obj_CondicionesCliente cp in cl.CondicionesCliente)
                {
                    cmd.Parameters["@COD_CLIENTE"].Value = cp.CodCliente;
                    cmd.Parameters["@COD_PUNTO"].Value = cp.CodPunto;
                    cmd.Parameters["@COD_CONDICION"].Value = cp.CodCondicion;
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch (SqlException ex)
            {
                try
                {
                    if (tran != null)
                        tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al actualizar las condiciones del punto de consumo", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    if (tran != null)
                        tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al actualizar las condiciones del punto de consumo", ex);
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }

        /// <summary>
        /// Adds or removes a single condition link in its own transaction. With eliminar false it
        /// calls the procedure with ELIMINAR_TODOS false, and with true it runs a direct DELETE on
        /// the three key columns.
        /// </summary>
        public void SetCondicionesCliente(Obj_CondicionesCliente cp, bool eliminar = false)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tran = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setCondicionesCliente";
                cmd.Parameters.Add("@COD_CLIENTE", System.Data.SqlDbType.Decimal).Value = cp.CodCliente;
                cmd.Parameters.Add("@COD_PUNTO", System.Data.SqlDbType.Decimal).Value = cp.CodPunto;
                cmd.Parameters.Add("@COD_CONDICION", System.Data.SqlDbType.Decimal).Value = cp.CodCondicion;
                cmd.Parameters.Add("@ELIMINAR_TODOS", System.Data.SqlDbType.Bit).Value = false;
                // The command type and text are switched after the parameters were added; the
                // three key parameters keep their values and are reused by name in the DELETE.
                if (eliminar)
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "DELETE FROM dbo.CLIENTE_CONDICION_COMERCIAL WHERE COD_CLIENTE = @COD_CLIENTE AND COD_PUNTO = @COD_PUNTO AND COD_CONDICION = @COD_CONDICION";
                    // The DELETE text does not reference @ELIMINAR_TODOS, so that parameter is
                    // removed from the collection before running it.
                    cmd.Parameters.RemoveAt("@ELIMINAR_TODOS");
                }
                cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch (SqlException ex)
            {
                try
                {
                    if (tran != null)
                        tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                // Unlike the other writers there is no 2627 case, so a duplicate link falls into
                // the generic message unless the procedure raises its own 50000 error.
                if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al procesar la condición del punto de consumo", ex);
            }
            catch (Exception ex)
            {
                try
                {
                    if (tran != null)
                        tran.Rollback();
                }
                catch { }
                Console.WriteLine(ex.Message);
                throw new Exception("Error al procesar la condición del punto de consumo", ex);
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }
    }
}
