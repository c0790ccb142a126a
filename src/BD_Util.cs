using dte;
using Obj_Produccion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    /// <summary>
    /// clase de base de datos que contiene los métodos de consulta a la base de datos
    /// utilitarios
    /// </summary>
    public class BD_Util
    {
        /// <summary>
        /// Escapa las comillas simples de un valor de texto para la consulta
        /// </summary>
        private static string Texto(string valor)
        {
            // Single quotes are doubled so the value stays inside a '...' literal. Null stays
            // null.
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Escapa los corchetes de cierre de un nombre de columna para la consulta
        /// </summary>
        private static string Columna(string nombre)
        {
            // A ] is doubled so the name stays inside [...]. For example, a]b becomes [a]]b].
            return nombre == null ? null : nombre.Replace("]", "]]");
        }

        /// <summary>
        /// Obtiene las distintas unidades de medida del sistema
        /// </summary>
        /// <returns></returns>
        internal ArrayList getUnidadesMedida()
        {
            return new S_ConsultasGenericas().
                Consultas_1_Dimension(S_ConexionBD.getConexion(),
                "select unidad_medida from unidad_medida");
        }

        /// <summary>
        /// Obtiene los nombres de cada columna de la tabla o vista de la base datos indicada
        /// </summary>
        /// <param name="nombreTabla">nombre de la tabla o vista</param>
        /// <returns>nombres de las columnas</returns>
        public ArrayList getNombreColumnas(string nombreTabla)
        {
            // Only table_name is matched. The same name in several schemas returns the columns of
            // all of them. There is no ORDER BY, so the order of the names is not fixed.
            return new S_ConsultasGenericas(). Consultas_1_Dimension(S_ConexionBD.getConexion(), " SELECT column_name FROM information_schema.columns WHERE table_name = '"+ Texto(nombreTabla) + "'");
        }
        

        /// <summary>
        /// Obtiene los codigos de cada region
        /// del pais
        /// </summary>
        /// <returns>array con los codigos de cada región</returns>
        public ArrayList getCodigosRegiones()
        {
            return new S_ConsultasGenericas().
                Consultas_1_Dimension(S_ConexionBD.getConexion(),
                "select cod_region from region order by cod_region");
        }

        /// <summary>
        /// Obtiene los nombre de las comunas de la región
        /// seleccionada
        /// </summary>
        /// <param name="cod_region">código de la región</param>
        /// <returns>array con los nombres de las comunas de la región</returns>
        public ArrayList getNombreComunas(string cod_region)
        {
            // An empty code lists every comuna. A null code throws because Equals is called on it.
            if (cod_region.Equals(""))
                return new S_ConsultasGenericas().
                Consultas_1_Dimension(S_ConexionBD.getConexion(),
                "select comuna from comuna order by comuna");
            else
                return new S_ConsultasGenericas().
                Consultas_1_Dimension(S_ConexionBD.getConexion(),
                "select comuna from comuna where cod_region='" + Texto(cod_region) + "' order by comuna");
        }

        /// <summary>
        /// Encuentra todas las acciones realizadas por los distintos usuarios
        /// de los templados hechos por alguna cámara
        /// </summary>
        /// <param name="filtro1">filtro principal</param>
        /// <param name="filtro_valor1">valor del filtro principal</param>
        /// <param name="filtro2">filtro 2, opcional</param>
        /// <param name="filtro_valor2">valor filtro 2</param>
        /// <param name="filtro3">filtro 3, opcional</param>
        /// <param name="filtro_valor3">valor filtro 3</param>
        /// <param name="seccion">sección afectada</param>
        /// <param name="rango_fecha">fecha</param>
        /// <param name="fecha_desde">fecha desde</param>
        /// <param name="fecha_hasta">fecha hasta</param>
        /// <returns>las acciones encontradas (si es que hay)</returns>
        public DataTable getRegistro(string filtro1, string filtro_valor1, string filtro2,
            string filtro_valor2, string filtro3, string filtro_valor3, string seccion, string rango_fecha,
            string fecha_desde, string fecha_hasta)
        {
            // Each filter is added only when its value is not empty, and each is a substring match
            // with % on both sides.
            string filtros = "";
            if (!filtro_valor1.Equals(""))
                filtros += " and [" + Columna(filtro1) + "] like '%" + Texto(filtro_valor1) + "%' ";

            if (!filtro_valor2.Equals(""))
                filtros += " and [" + Columna(filtro2) + "] like '%" + Texto(filtro_valor2) + "%' ";

            if (!filtro_valor3.Equals(""))
                filtros += " and [" + Columna(filtro3) + "] like '%" + Texto(filtro_valor3) + "%' ";

            // "Cualquier Sección" is the same text that getRegistroSecciones passes to
            // Consultas_1_Dimension. Choosing it adds no section filter.
            if (!seccion.Equals("Cualquier Sección"))
                filtros += " and [Sección Afectada] like '%" + Texto(seccion) + "%'";

            // The dates are sent as text, so the server must be able to read their format under
            // its own date settings. Between includes both ends, and a date with no time for
            // fecha_hasta means midnight of that day.
            if (!rango_fecha.Equals(""))
                filtros += " and [" + Columna(rango_fecha) + "] between '" + Texto(fecha_desde) + "' and '" + Texto(fecha_hasta) + "'";

            // The always-true where lets every filter begin with " and". Rows with a NULL [Nombre
            // Usuario] are left out.
            string consulta = "select  [Nombre Usuario], [Nombre Completo], [Fecha Registro], [Sección Afectada], " +
                   "[Acción Realizada], [Código], [Valor Antiguo], [Valor Nuevo] from dbo.getRegistro" +
                   " where [Nombre Usuario]=[Nombre Usuario]" + filtros +
                   " order by [Fecha Registro] desc";

            return new S_ConsultasGenericas().
                Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), consulta);
        }//fin metodo getRegistro

        /// <summary>
        /// Obtiene todos los cambios hechos en el sistema (que general registro) de cualquier usuario
        /// </summary>
        /// <param name="filtro_valor">filtro</param>
        /// <returns>DataTable con toda la info</returns>
        public DataTable getRegistro(string filtro_valor)
        {
            // An empty filter adds no where, and all rows are returned. [Código] is never
            // searched.
            if (!filtro_valor.Equals(""))
            {
                string valor = Texto(filtro_valor);
                // Style 105 turns [Fecha Registro] into dd-mm-yyyy, so a typed "05-03" matches the
                // 5th of March of any year.
                filtro_valor = " where ( [Nombre Usuario] like '%" + valor + "%' or [" +
                "Nombre Completo] like '%" + valor + "%' or convert(varchar,[" +
                "Fecha Registro],105) like '%" + valor + "%' or [Sección Afectada] like '%" +
                valor + "%' or [Acción Realizada] like '%" + valor
                + "%' or [Valor Antiguo] like '%" + valor + "%' or [Valor Nuevo] like '%" +
                valor + "%' )";
            }

            string consulta = "select  [Nombre Usuario], [Nombre Completo], [Fecha Registro], [Sección Afectada], " +
                "[Acción Realizada], [Código], [Valor Antiguo], [Valor Nuevo] from " +
                "dbo.getRegistro " + filtro_valor + " order by [Fecha Registro] desc";

            return new S_ConsultasGenericas().
                Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), consulta);
        }//fin metodo getRegistro

        /// <summary>
        /// Obtiene las secciones registradas en el sistema de registro
        /// </summary>
        /// <returns></returns>
        public List<string> getRegistroSecciones()
        {
            List<string> secciones = null;
            //Consulta SELECT en el registro de los cambios hechos del sistema
            try
            {
                SqlCommand com = new SqlCommand();
                com.Connection = S_ConexionBD.getConexion();
                // Group by returns each section once.
                com.CommandText = "select SECCION from REGISTRO group by SECCION";
                // "Cualquier Sección" is the text that getRegistro treats as no section filter.
                secciones = new S_ConsultasGenericas().
                Consultas_1_Dimension(com, "Cualquier Sección");
            }
            catch
            {
                // The original exception is replaced by this message.
                throw new S_Excepcion("E", "No se puede obtener el listado con secciones");
            }

            return secciones;
        }//fin método getRegistroSecciones

        /// <summary>
        /// Obtiene el listado de los parámetros contables de la empresa
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="filtroAdicional"></param>
        /// <returns></returns>
        internal DataTable getParametros(string filtroValor, string columna,
            string filtroAdicional)
        {
            filtroValor = Texto(filtroValor);
            // "Cualquiera" searches all six columns with %. The numeric, date and logical columns
            // are compared as text through like.
            if (columna.Equals("Cualquiera"))
                filtroValor = " and ([Código Parámetro] like '%" + filtroValor +
                "%' or Parámetro like '%" + filtroValor + "%' or [Valor Numérico] like '%" + filtroValor
                + "%' or [Valor Texto] like '%" + filtroValor + "%' or [Valor Fecha] like '%" + filtroValor + "%' or [Valor Lógico] like '%"
                + filtroValor + "%')";
            else
                filtroValor = " and [" + Columna(columna) + "] like '" + filtroValor + "'";

            // filtroAdicional is appended as raw SQL and must start with its own " and ...".
            if (filtroAdicional == null)
                filtroAdicional = "";
            
            // The always-true [Código Parámetro] comparison lets the filters start with " and".
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), " select [Código Parámetro], Parámetro, [Valor Numérico], [Valor Texto], [Valor Fecha], [Valor Lógico]  from getParametros where [Código Parámetro]=[Código Parámetro] " + filtroValor + filtroAdicional);
        }

        /// <summary>
        /// Obtiene el separador decimal utilizado en el PC - servidor de base de datos
        /// </summary>
        /// <returns></returns>
        internal string getSeparadorDecimales()
        {
            // This reads the current culture of this process, so it follows the regional settings
            // of the machine running the program.
            return NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        }

        /// <summary>
        /// Obtiene la ruta en la que se encuentra el archivo de ayuda
        /// del sistema de producción
        /// </summary>
        /// <returns></returns>
        internal string getRutaAyuda()
        {
            // StartupPath has no trailing backslash, so the separator is added here.
            return Application.StartupPath + "\\Ayuda sistema de producción.chm";
        } //fin método getRutaAyuda

        /// <summary>
        /// Obtiene los códigos de los tipos de documentos tributarios
        /// que son facturas
        /// </summary>
        /// <returns></returns>
        internal string [] getCodigosTipoDTfacturas()
        {
            // A new array is returned on each call, so a caller may change it without affecting
            // others. Some codes, such as 32, 34 and 102, are also in the exentos list.
            return new string[] {"30", "45", "46", "33", "32", "34", "102", "101", "110"};
        }//fin método getCodigosTipoDTfacturas

        /// <summary>
        /// Obtiene los códigos de los tipos de documentos tributarios de guías
        /// </summary>
        /// <returns></returns>
        internal string[] GetCodigosTipoDTGuias()
        {
            return new string[] {"50", "52"};
        }//fin método GetCodigosTipoDTGuias

        /// <summary>
        /// Obtiene los códigos de los tipos de documentos tributarios
        /// que son notas de crédito o débito
        /// </summary>
        /// <returns></returns>
        internal string[] getCodigosTipoDTnotas()
        {
            return new string[] {"60", "61", "106", "112", "55", "56", "104", "111"};
        }//fin método getCodigosTipoDTnotas

        /// <summary>
        /// Obtiene los códigos de los tipos de documentos tributarios
        /// que son exentos o no afectos a impuestos
        /// </summary>
        /// <returns></returns>
        internal string[] getCodigosTipoDTExentos()
        {
            return new string[] {"38", "41", "32", "34", "102"};
        }//fin método getCodigosTipoDTExentos
               
        /// <summary>
        /// Obtiene los códigos de los tipos de documentos tributarios
        /// que son electronicos
        /// </summary>
        /// <returns></returns>
        internal string[] getCodigosTipoDTElectronicos()
        {
            return new string[] {"46", "33", "34", "110", "52", "43", "61", "112", "56", "111"};
        }//fin método getCodigosTipoDTElectronicos

        /// <summary>
        /// Obtiene el nombre del tipo de documento para el impreso
        /// </summary>
        /// <param name="tipoDT">tipo doc tributario</param>
        /// <returns></returns>
        internal string getNombreDocumentoImpresoSII(int tipoDT)
        {
            string nombre_documento = string.Empty;
			// Code 32 gets fixed text. Every other value is cast to Tipos.TipoDT and its
			// description is upper-cased.
			switch (tipoDT)
			{
				case 32:
					nombre_documento = "FACTURA DE VENTAS Y SERVICIOS NO AFECTOS O EXENTOS DE IVA";
					break;
				default:
					nombre_documento = Tipos.GetDescription((Tipos.TipoDT)tipoDT).ToUpper();
					break;
			}
            return nombre_documento;
        }
        
        /// <summary>
        /// Se desconecta de la BD y setea en vacío el usuario que está conectado
        /// no se hace nada debido a que él mismo no está conectado
        /// </summary>
        internal void Desconectar()
        {
            //cerramos conexión
            S_ConexionBD.Desconectar();
            // reseteamos cualquier variable estático
            S_NivelAcceso.Nombre_Usuario = null;
        }//fin método desconectar

        /// <summary>
        /// Obtiene los tipos de documentos tributarios
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="filtroAdicional"></param>
        /// <returns></returns>
        internal DataTable getTablaTiposDT(string filtroValor, string columna, string filtroAdicional)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty,
                filtroAdicional, string.Empty, "getTipoDT" , "Código Tipo", false, S_ConexionBD.getConexion());
        }//fin método getTablaTiposDT

        /// <summary>
        /// Obtiene el factor atwater para obtener la cantidad de energía que el alimento
        /// puede suministrar, expresada en kilocalorías
        /// </summary>
        /// <param name="proteinasTotal"></param>
        /// <param name="grasasTotal"></param>
        /// <param name="carbohidratosTotal"></param>
        /// <returns></returns>
        internal decimal getAtwater(object proteinasTotal, object grasasTotal, object carbohidratosTotal)
        {
            // Every failure, including a null argument, leaves the result at 0.
            decimal result = 0;
			decimal proteinas = 0;
			decimal grasas = 0;
			decimal carbohidratos = 0;
			try
			{
				// A value that does not parse becomes 0. Parsing uses the current culture, so
				// "12,5" gives 12.5 only where the comma is the decimal separator.
				decimal.TryParse(proteinasTotal.ToString(), out proteinas);
				decimal.TryParse(grasasTotal.ToString(), out grasas);
				decimal.TryParse(carbohidratosTotal.ToString(), out carbohidratos);
				result = StaticHelper.getFactorAtwater(proteinas, grasas, carbohidratos);
			}
			catch (S_Excepcion ex)
			{
			}
			catch (Exception ex)
			{
			}
            return result;
        }//fin método getAtwater
    }////////fin clase BD_Util
}
