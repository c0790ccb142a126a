/*
 * Reads and saves rotulación records. getRotulacion hands a filtered search to
 * ConsultaBD.BuscarCualquierColumna. setRotulacion sends one Obj_Rotulacion to the stored
 * procedure dbo.setRotulacion inside a transaction, writes the code the procedure returns back
 * into the object, and returns that code. Both methods get their connection from
 * S_ConexionBD.getConexion. Failures are rolled back and rethrown as a plain Exception with a
 * Spanish message.
 */
using Obj_Produccion;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Util;

namespace Produccion
{
	/**
	 * Obtener Datos de la BD para el mantenedor de rotulación
	 */
	public class BD_Rotulacion
    {
        //Recuperacion de registros:
        internal DataTable getRotulacion( string filtroValor, string columna, string filtroAdicional, string orderBy, bool vigente, bool top200 ) {
            //Definimos vigente:
            string vig = string.Empty;
            // When vigente is false, vig stays string.Empty, so the search receives no "Vigente"
            // text.
            if( vigente ) { vig = "Vigente"; }
            // The arguments go in the order column, filter value, vig, extra filter, order, the
            // two fixed names "getRotulacion" and "Código Rotulación", the top200 flag, and a
            // connection from S_ConexionBD.
            return ConsultaBD.BuscarCualquierColumna( columna, filtroValor,
                                                        vig, filtroAdicional, 
                                                        orderBy,
                                                        "getRotulacion", "Código Rotulación", top200, 
                                                        S_ConexionBD.getConexion() );
        }

        /**
         * Guardar la rotulación
         */
        internal Object setRotulacion( Obj_Rotulacion r ) {
            // These are declared outside the try so the catch and finally blocks can reach them.
            // If getConexion or Open throws, trans is still null, and the Rollback call inside the
            // empty catch absorbs the resulting exception.
            SqlConnection con = null;
            SqlTransaction trans = null;
            try {
                con = S_ConexionBD.getConexion();
                con.Open();
                trans = con.BeginTransaction();
                //Guardamos:
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                // ADO.NET rejects a command on a connection with a pending local transaction
                // unless the command is bound to that transaction.
                cmd.Transaction = trans;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setRotulacion";
                cmd.Parameters.Add( "@COD_ROTULACION", SqlDbType.Decimal ).Value = r.CodRotulacion;
                cmd.Parameters.Add( "@COD_MATERIAL", SqlDbType.Decimal ).Value = r.CodMaterial;
                cmd.Parameters.Add( "@COD_DERIVADO", SqlDbType.Decimal ).Value = r.CodDerivado;
                cmd.Parameters.Add( "@FECHA_RECEPCION", SqlDbType.DateTime ).Value = r.FechaRecepcion;
                cmd.Parameters.Add( "@FECHA_VENCIMIENTO", SqlDbType.DateTime ).Value = r.FechaVencimiento;
                cmd.Parameters.Add( "@PRODUCTO_CONGELADO", SqlDbType.Bit ).Value = r.ProductoCongelado;
                cmd.Parameters.Add( "@FECHA_CONGELACION", SqlDbType.DateTime ).Value = r.FechaCongelacion;
                cmd.Parameters.Add( "@DURACION_CONGELADO", SqlDbType.SmallInt ).Value = r.DuracionCongelado;
                cmd.Parameters.Add( "@NUMERO_LOTE", SqlDbType.VarChar ).Value = r.NumeroLote;
                cmd.Parameters.Add( "@NUMERO_GUIA", SqlDbType.Decimal ).Value = r.NumeroGuia;
                cmd.Parameters.Add( "@NUMERO_FACTURA", SqlDbType.Decimal ).Value = r.NumeroFactura;
                cmd.Parameters.Add( "@PROVEEDOR", SqlDbType.VarChar ).Value = r.Proveedor;
                cmd.Parameters.Add( "@RUT_PROVEEDOR", SqlDbType.Int ).Value = r.RutProveedor;
                cmd.Parameters.Add( "@DV_PROVEEDOR", SqlDbType.VarChar ).Value = r.DVProveedor;
                cmd.Parameters.Add( "@PESO_NETO", SqlDbType.Decimal ).Value = r.PesoNeto;
                cmd.Parameters.Add( "@ROTULO", SqlDbType.Bit ).Value = r.Rotulo;
                cmd.Parameters.Add( "@ENVASE", SqlDbType.Bit ).Value = r.Envase;
                cmd.Parameters.Add( "@ESPECIFICACIONES_TECNICAS", SqlDbType.Bit ).Value = r.EspecificacionesTecnicas;
                cmd.Parameters.Add( "@CONDICIONES_TRANSPORTE", SqlDbType.Bit ).Value = r.CondicionesTransporte;
                cmd.Parameters.Add( "@PH", SqlDbType.Decimal ).Value = r.PH;
                cmd.Parameters.Add( "@TEMPERATURA_PRODUCTO", SqlDbType.Decimal ).Value = r.TemperaturaProducto;
                cmd.Parameters.Add( "@TEMPERATURA_VEHICULO", SqlDbType.Decimal ).Value = r.TemperaturaVehiculo;
                cmd.Parameters.Add( "@NOMBRE_CHOFER", SqlDbType.VarChar ).Value = r.NombreChofer;
                cmd.Parameters.Add( "@PATENTE", SqlDbType.VarChar ).Value = r.Patente;
                cmd.Parameters.Add( "@OBSERVACION", SqlDbType.VarChar ).Value = r.Observacion;
                cmd.Parameters.Add( "@ESTADO_ACEPTACION", SqlDbType.VarChar ).Value = r.EstadoAceptacion;
                cmd.Parameters.Add( "@CANTIDAD_MUESTREADA", SqlDbType.Decimal ).Value = r.CantidadMuestreada;
                cmd.Parameters.Add( "@MEDIDA_MUESTRA", SqlDbType.VarChar ).Value = r.UnidadMedidaMuestra;
                cmd.Parameters.Add( "@EVALUACION", SqlDbType.Decimal ).Value = r.Evaluacion;
                cmd.Parameters.Add( "@VERIFICACION", SqlDbType.Bit ).Value = r.Verificacion;
                cmd.Parameters.Add( "@VIGENTE", SqlDbType.Bit ).Value = r.Vigente;

                // The procedure's result set carries the saved code. The loop keeps the first
                // column of the last row as a string. If no row comes back, codRotulacion stays
                // null and so does r.CodRotulacion.
                SqlDataReader rd = cmd.ExecuteReader();
                object codRotulacion = null;
                while( rd.Read() ) { codRotulacion = rd[0].ToString(); }
                // The reader must be closed before Commit, because the connection cannot run
                // anything else while a reader is open.
                rd.Close();
                r.CodRotulacion = codRotulacion;

                trans.Commit();
            }
            catch( SqlException e ) {
                try {
                    trans.Rollback();
                } catch { }
                Console.WriteLine( e.Message );
                // In SQL Server, 2627 is a unique or primary key violation. Number 50000 is what
                // RAISERROR gives a plain message string, so the procedure's own text is passed on
                // to the caller.
                if( e.Number == 2627 ) { throw new Exception( "La rotulación ya existe!", e ); }
                if( e.Number == 50000 ) { throw new Exception( e.Message, e ); }
                throw new Exception( "Error al guardar la rotulación", e );

            }
            catch( Exception e ) {
                // Non-SQL failures, such as a conversion error while setting a parameter value,
                // land here. An exception thrown by the SqlException handler above is not caught a
                // second time.
                try {
                    trans.Rollback();
                } catch { }
                Console.WriteLine( e.Message );
                throw new Exception( "Error al guardar la rotulación", e );

            }
            finally { if( con != null ) con.Close(); }
            // This line runs only when the commit succeeded, and it returns the code just read
            // from the procedure.
            return r.CodRotulacion;

        }
    }
}
