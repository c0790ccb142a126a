/*
 * Database access for companies, their addresses, warehouses and authorised document types, plus
 * two small helpers used when printing. The two listing methods build their own SELECT text from a
 * search mode: every-column LIKE, a raw fragment, or a single bracketed column. The user's value
 * goes in as a parameter. Other reads go through ConsultaBD.BuscarCualquierColumna or a
 * parameterised query. setEmpresa saves the company and then its authorised document rows in one
 * transaction. sincronizarEmpresas runs a stored procedure with no parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using Util;

namespace Produccion
{
    /// <summary>
    /// Clase: BD_Empresa.cs
    /// </summary>
    /// Información: Esta clase encapsula los métodos que ejecuta contra las bases de datos 
    /// necesarios para poder gestionar a las empresas ya sea que proveen o recepcionan
    /// productos desde TORVORIO.
    public class BD_Empresa
    {
        #region getRecursoLogo
        /// <summary>
        /// Obtiene el logo de la empresa según su rut.
        /// </summary>
        /// <returns>retorna la imagen del logo, o una imagen en blanco si la empresa no tiene logo.</returns>
        public Image getRecursoLogo(string rutEmpresa)
        {
            // Exact, case-sensitive comparison with one fixed rut; every other rut gets an empty
            // 512×512 bitmap. A null rutEmpresa throws, because Equals is called on it.
            if (rutEmpresa.Equals("76006216-2"))
                return Properties.Resources.Logo_TORVORIO_Alimentos_512_jpg;
            else
                return new Bitmap(512, 512);
        }
        #endregion

        #region getEmpresasCompras
        /// <summary>
        /// Lista empresas con sus datos de contacto y direccion de facturacion
        /// sin sucursales
        /// </summary>
        /// <param name="filtroValor">de busqueda</param>
        /// <param name="columna">columna a filtrar</param>
        /// <param name="vigente">true o false, para mostrar o no los que están vigentes</param>
        /// <param name="filtroAdicional">opcional</param>
        /// <returns></returns>
        public DataTable getEmpresasCompras(string filtroValor, string columna, bool vigente, string filtroAdicional, string orderBy)
        {
            // A null extra filter becomes empty because it is concatenated directly onto the query
            // text.
            if (filtroAdicional == null)
                filtroAdicional = "";

            // The raw search value is kept here, because filtroValor is overwritten below with SQL
            // text.
            string valorBuscado = filtroValor;

            // "Cualquiera" searches ten columns with LIKE '%value%'. "Avanzado" appends
            // filtroValor itself as SQL. Any other value is treated as a column name, with ]
            // doubled inside brackets, and compared with LIKE against the bare value, so matching
            // is exact unless the caller includes wildcards.
            if (columna.Equals("Cualquiera"))
                filtroValor = " and ([Código Empresa] like @filtroLike or [Razón Social] like @filtroLike or [Rut Completo] like @filtroLike or [Nombre Fantasía] like @filtroLike or [Giro] like @filtroLike or [Dirección Facturación] like @filtroLike or [Comuna Facturación] like @filtroLike or [Contacto] like @filtroLike or [Teléfono] like @filtroLike or [Vigente] like @filtroLike )";
            else if (columna.Equals("Avanzado"))
                filtroValor = " " + filtroValor + "";
            else
                filtroValor = " and [" + columna.Replace("]", "]]") + "] like @filtro";

            // The validity condition is an SQL fragment here, unlike the column name passed to the
            // shared helper elsewhere.
            string _Vigente = "";
            if (vigente)
                _Vigente = " and Vigente=1";

            // "[Código Empresa]=[Código Empresa]" is a condition that holds for every non-null
            // code, so each fragment can start with " and". This reads from the Compras database's
            // getEmpresas view.
            SqlCommand command =
            new SqlCommand("select * from Compras.dbo.getEmpresas where [Código Empresa]=[Código Empresa] " + filtroValor + _Vigente + filtroAdicional, S_ConexionBD.getConexion());
            // Both parameters are always added even if the chosen mode uses only one. A null value
            // gives "%%" for the LIKE form and an empty string for the exact form.
            command.Parameters.Add("@filtroLike", SqlDbType.NVarChar).Value = "%" + valorBuscado + "%";
            command.Parameters.Add("@filtro", SqlDbType.NVarChar).Value = valorBuscado ?? string.Empty;

            return ConsultaBD.GetTabla(command);
        }


        // Se listan empresas con sucursales
        public DataTable getEmpresas(string filtroValor, string columna, bool vigente, string filtroAdicional)
        {
            // Same filter building as getEmpresasCompras, but over the current database's
            // getEmpresas view with an explicit column list that includes the certificate code and
            // Rut Empresa.
            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = S_ConexionBD.getConexion();

                if (filtroAdicional == null)
                    filtroAdicional = "";

                string valorBuscado = filtroValor;

                if(columna.Equals("Cualquiera"))
                    filtroValor = " and ([Código Empresa] like @filtroLike or [Código Certificado] like @filtroLike or [Razón Social] like @filtroLike or [Rut Empresa] like @filtroLike or [Nombre Fantasía] like @filtroLike or [Giro] like @filtroLike or [Dirección Facturación] like @filtroLike or [Comuna Facturación] like @filtroLike or [Contacto] like @filtroLike or [Teléfono] like @filtroLike or [Vigente] like @filtroLike )";
                else if (columna.Equals("Avanzado"))
                    filtroValor = " " + filtroValor + "";
                else
                    filtroValor =" and [" + columna.Replace("]", "]]") + "] like @filtro";

                string _Vigente = "";
                if (vigente)
                    _Vigente = " and Vigente=1";

                // filtroAdicional goes last, so it can add further conditions or an ORDER BY after
                // the validity filter.
                command.CommandText = " select [Código Empresa], [Código Certificado], [Razón Social], [Rut Empresa], [Nombre Fantasía], [Giro], [Dirección Facturación], [Comuna Facturación], [Facturación Electrónica], [Fecha Resolución SII], [Número Resolución SII], [Código Sucursal SII], [Nombre Sucursal SII], [Código Actividad Económica], [Sitio Web], [Contacto], [Teléfono], [Vigente]  from dbo.getEmpresas where [Código Empresa]=[Código Empresa] " + filtroValor + _Vigente + filtroAdicional;
                command.Parameters.Add("@filtroLike", SqlDbType.NVarChar).Value = "%" + valorBuscado + "%";
                command.Parameters.Add("@filtro", SqlDbType.NVarChar).Value = valorBuscado ?? string.Empty;

                return ConsultaBD.GetTabla(command);
            }
            catch (Exception ex)
            {
                // Only the Source text is changed before rethrowing.
                ex.Source = "Obtención de empresas (getEmpresas)";
                throw ex;
            }
        }
        #endregion getEmpresas

        #region sincronizarEmpresas
        
        /* Sincroniza Empresas de Compras con Empresas de Producción */
        internal void sincronizarEmpresas()
        {
            SqlConnection cnn = null;
            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();
                // Opens a connection and runs the sincroEmpresa procedure; the finally block
                // closes the connection whether or not it fails.
                new SqlCommand("exec dbo.sincroEmpresa ", cnn).ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ex.Source = "Error al sincronizar las empresas.";
                throw ex;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
        }
        #endregion sincronizarEmpresas

        #region getDirecciones
        public DataTable getDirecciones(string filtroValor, string columna, bool vigente, string filtroAdicional)
        {
            // The validity filter here uses the [Dirección Vigente] column, and filtroAdicional is
            // passed on as received, including null.
            string _Vigente = "";
            if (vigente)
                _Vigente = "[Dirección Vigente]";

            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, _Vigente, filtroAdicional, string.Empty, "getEmpresasDirecciones", "Código Empresa", false, S_ConexionBD.getConexion());
        }
        #endregion getDirecciones

        #region getBodegas
        public DataTable getBodegas(string empresa, string direccion)
        {
            try
            {
                // The query runs under "execute as user" and ends with "revert", so it reads the
                // Compras bodega, direccion and empresa tables in that user's context. It returns
                // only valid warehouses whose company fantasy name and address text match exactly.
                SqlCommand command =
                new SqlCommand("execute as user = 'usuario_consulta' select b.cod_bodega as [Código Bodega], b.descripcion as Bodega " +
                                " from Compras.dbo.bodega b, Compras.dbo.direccion d, Compras.dbo.empresa e" +
                                " where b.cod_direccion=d.cod_direccion and d.cod_empresa=e.cod_empresa and b.vigente=1" +
                                " and e.nombre_fantasia=@empresa and d.direccion=@direccion revert",
                            S_ConexionBD.getConexion());
                // Null inputs become empty strings, which only match empty values rather than all
                // rows.
                command.Parameters.Add("@empresa", SqlDbType.NVarChar).Value = empresa ?? string.Empty;
                command.Parameters.Add("@direccion", SqlDbType.NVarChar).Value = direccion ?? string.Empty;

                return ConsultaBD.GetTabla(command);
            }
            catch (Exception ex)
            {
                ex.Source = "Obtencion de bodegas (consulta personalizada)";
                throw ex;
            }
        }
        #endregion getBodegas

        #region setEmpresa
        /// <summary>
        /// Saves the company's extra fields through the setEmpresa procedure; the opcion string is
        /// passed as received. Then, if given, it saves the authorised document types in the same
        /// transaction.
        /// </summary>
        internal void setEmpresa(Obj_Produccion.Obj_Empresa em, string opcion)
        {
            SqlConnection cnn = null;
            SqlTransaction tran = null;
            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();

                tran = cnn.BeginTransaction();
                SqlCommand command = new SqlCommand();
                command.Connection = cnn;
                command.Transaction = tran;
                command.CommandType = CommandType.StoredProcedure;

                command.CommandText = "setEmpresa";
                command.Parameters.Add("@COD_EMPRESA", SqlDbType.Decimal).Value = em.CodEmpresa;
                command.Parameters.Add("@COD_CERTIFICADO", SqlDbType.Decimal).Value = em.CodCertificado;
                command.Parameters.Add("@FACTURACION_ELECTRONICA", SqlDbType.Bit).Value = em.FacturacionElectronica;
                command.Parameters.Add("@FECHA_RESOLUCION_SII", SqlDbType.DateTime).Value = em.FechaResolucionSII;
                command.Parameters.Add("@NUMERO_RESOLUCION_SII", SqlDbType.VarChar).Value = em.NumeroResolucionSII;
                command.Parameters.Add("@CODIGO_SUCURSAL_SII", SqlDbType.VarChar).Value = em.CodigoSucursalSII;
                command.Parameters.Add("@NOMBRE_SUCURSAL_SII", SqlDbType.VarChar).Value = em.NombreSucursalSII;
                command.Parameters.Add("@CODIGO_ACTIVIDAD_ECONOMICA", SqlDbType.VarChar).Value = em.CodigoActividadEconomica;
                command.Parameters.Add("@SITIO_WEB", SqlDbType.VarChar).Value = em.SitioWeb;
                command.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion;
                command.ExecuteNonQuery();

                // Each row of the DataTable is sent as it stands; an empty table sends nothing,
                // and the transaction still commits.
                if (em.DocumentosAutorizados != null)
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "dbo.setDocumentosAutorizados";
                    command.Parameters.Clear();
                    // The parameters are declared once and reused for each row, typed SmallInt,
                    // unlike the Decimal company code above.
                    command.Parameters.Add("@COD_EMPRESA", SqlDbType.SmallInt);
                    command.Parameters.Add("@COD_TIPO", SqlDbType.SmallInt);
                                        
                    foreach (DataRow row in em.DocumentosAutorizados.Rows)
                    {
                        // The company code comes from each row's own column, not from
                        // em.CodEmpresa.
                        command.Parameters["@COD_EMPRESA"].Value = row["Código Empresa"];                        
                        command.Parameters["@COD_TIPO"].Value = row["Código TipoDT"];
                        command.ExecuteNonQuery();
                    }
                }

                tran.Commit();
            }
            catch (SqlException ex)
            {
                try
                {
                    // If the failure came before BeginTransaction, tran is null, and the exception
                    // from Rollback is swallowed here.
                    tran.Rollback();
                }
                catch (Exception) { }

                Console.WriteLine(ex.Message);
                // 2627 is SQL Server's duplicate-key error. The same exception is rethrown, with
                // Source carrying the message for the user.
                if (ex.Number == 2627)//error de duplicado
                    ex.Source = "La empresa ya existe!";
                else
                    ex.Source = "Error al guardar la empresa";
                throw ex;
            }
            catch (Exception ex)
            {
                // Non-SQL errors also roll back and are rethrown with a generic Source.
                try
                {
                    tran.Rollback();
                }
                catch (Exception) { }
                Console.WriteLine(ex.Message);

                ex.Source = "Error al guardar la empresa";

                throw ex;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
        }
        #endregion

        #region setDocumentosAutorizados
        /// <summary>
        /// Passes null as the validity column, so these rows are never filtered by validity.
        /// </summary>
        internal DataTable getDocumentosAutorizados(string filtroValor, string columna, string filtroAdicional)
            {
                try
                    {
                        return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, null, filtroAdicional, "", "getDocumentosAutorizados", "Código Empresa", false, S_ConexionBD.getConexion());
                    }
                catch (Exception ex)
                    {
                        ex.Source = "Obtención de documentos autorizados. (getDocumentosAutorizados)";
                        throw ex;
                    }
            }
        #endregion setDocumentosAutorizados

        #region getRazonSocialParaImprimir
        /// <summary>
        /// For one fixed rut, replaces the space in a fixed two-word phrase of the name with a
        /// newline so the printed name breaks onto two lines. Any other rut returns the name
        /// unchanged, and a null name with that rut throws.
        /// </summary>
        internal string getRazonSocialParaImprimir(string razonSocial, string rutEmpresa)
        {
            string razonSocialParaImprimir = razonSocial;

            if (rutEmpresa == "96549220-8")
                razonSocialParaImprimir = razonSocial.Replace("Comercial Santa", "Comercial\nSanta");

            return razonSocialParaImprimir;
        }

        #endregion
    }
}
