using System;
using System.Data;
using System.Globalization;
using Util;

namespace Obj_Produccion
{
    public class Obj_Pedido
    {
        #region atributos

        /// <summary>
        /// Read once from the current culture when the object is built; the numeric setters turn
        /// every "." into this separator before counting digits and calling decimal.Parse. With a
        /// "," culture, "12.5" becomes "12,5".
        /// </summary>
        private string separador = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

        /// <summary>
        /// These stay null until their setter runs, and each getter returns DBNull.Value in that
        /// case. The values can then go straight into database parameters without a null check.
        /// </summary>
        private object COD_PEDIDO, CANTIDAD, FECHA_CONSUMO, FECHA_DESPACHO,
                      FECHA_ESTIMADA_PRODUCCION, VIGENTE, PRECIO_LISTA;
        /// <summary>
        /// Each of these fields holds whatever the validating setter of its matching property
        /// produced, and each getter returns DBNull.Value while the field is still null.
        /// </summary>
        private object _CodFormato, _RSCliente, _PuntoConsumo, _AdicionalNumero, _OrdenCompra;

        #endregion

        #region propiedades

        public Object CodPedido
        {
            get
            {
                if (this.COD_PEDIDO == null)
                    return DBNull.Value;
                else
                    return this.COD_PEDIDO;

            }
            set
            {
                // An empty string is rejected here. The literal "null" or DBNull.Value is accepted
                // instead, and it stores DBNull.
                if (value.Equals(""))
                {
                    throw new S_Excepcion("E", "El código del pedido no puede estar vacío");
                }

                if (value.Equals("null") | value == DBNull.Value)
                    this.COD_PEDIDO = DBNull.Value;
                else
                {
                    // The length is counted on the raw text, so a sign or leading zeros count too.
                    // "0000000000000000001" has 19 characters and is rejected, even though it
                    // parses to 1.
                    if (value.ToString().Length > 18)
                        throw new S_Excepcion("E", "El código del pedido no puede tener más de 18 dígitos.");

                    //en la base de datos es varchar, pero por seguridad se convierte 
                    //a long
                    try
                    {
                        // Parsing to long and storing the result as text normalizes the code. For
                        // example, "007" is stored as "7", and " 12" with spaces is stored as
                        // "12".
                        long i = long.Parse(value.ToString());

                        if (i < 0)
                            throw new S_Excepcion("E", "El código del pedido no puede ser menor que cero");

                        this.COD_PEDIDO = i.ToString();
                    }
                    catch (S_Excepcion)
                    {
                        // Rethrowing here keeps the negative-value message, because the catch-all
                        // below would otherwise replace it with the "must be numeric" message.
                        throw;
                    }
                    catch
                    {
                        // Any other parse failure ends up here, such as letters, a decimal point,
                        // or a value beyond the range of long.
                        throw new S_Excepcion("E", "El código del pedido debe ser numérico");
                    }
                }

            }
        }
        public Object Cantidad
        {
            get
            {
                if (this.CANTIDAD == null)
                    return DBNull.Value;
                else
                    return this.CANTIDAD;
            }
            set
            {
                // The digit counts are computed before the emptiness checks. They only matter for
                // non-empty input, where an 8-digit integer part and a 2-digit fraction are the
                // limits.
                int cantEnteros = 0;
                int cantDecimales = 0;

                int MaximosEnteros = 8;
                int Maximos_Decimales = 2;

                String mMsgVacia = "La cantidad no puede estar vacía.";
                String mMsgMaxEnt = "La cantidad no puede tener más de " + MaximosEnteros
                    + " enteros.";
                String mMsgMaxDec = "La cantidad no puede tener más de " + Maximos_Decimales
                    + " decimales";

                String mMsgNumerica = "La cantidad debe ser numérico.";

                // Null becomes "", and "." becomes the culture separator. This lets both "1234.5"
                // and "1234,5" pass on a "," culture.
                value = (value == null ? "" : value.ToString()).Replace(".", separador);

                // The text is split on the separator characters. Part 0 is the integer part and
                // part 1 is the fraction. For "1234,567", the counts are 4 and 3, so the decimal
                // limit throws.
                String[] partesCantTotal = value.ToString().Split(separador.ToCharArray());

                if (partesCantTotal.GetLength(0) > 0)
                    cantEnteros = partesCantTotal[0].Length;

                if (partesCantTotal.GetLength(0) > 1)
                    cantDecimales = partesCantTotal[1].Length;

                // An empty or "null" quantity is an error here. This differs from PrecioLista,
                // which stores DBNull for the same input.
                if (value == null || value.ToString().Equals(""))
                    throw new S_Excepcion("E", mMsgVacia);

                if (value.ToString().Equals("null"))
                    throw new S_Excepcion("E", mMsgVacia);

                // A minus sign is counted as an integer character. "-12345678" gives 9 and is
                // rejected, while "12345678" gives 8 and passes.
                if (cantEnteros > MaximosEnteros)
                    throw new S_Excepcion("E", mMsgMaxEnt);

                if (cantDecimales > Maximos_Decimales)
                    throw new S_Excepcion("E", mMsgMaxDec);

                // Only FormatException is translated. Input that passes the length checks but has
                // stray characters, such as "12a", reaches this point and gets the numeric
                // message.
                try
                {
                    this.CANTIDAD = decimal.Parse(value.ToString());
                }
                catch (FormatException e)
                {
                    throw new S_Excepcion("E", mMsgNumerica);
                }
            }
        }
        public Object FechaConsumo
        {
            get
            {
                if (this.FECHA_CONSUMO == null)
                    return DBNull.Value;
                else
                    return this.FECHA_CONSUMO;
            }
            set
            {
                // Null or "" clears the date to DBNull. Any other value is parsed with
                // DateTime.Parse under the current culture.
                if (((value == null) || (value.Equals(""))))
                {
                    this.FECHA_CONSUMO = DBNull.Value;
                }
                else
                {
                    try
                    {
                        this.FECHA_CONSUMO = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        // The message names dd-mm-aaaa, but the accepted formats are whatever
                        // DateTime.Parse accepts for the current culture.
                        throw new S_Excepcion("E", "La fecha de consumo debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }
        public Object FechaDespacho
        {
            get
            {
                if (this.FECHA_DESPACHO == null)
                    return DBNull.Value;
                else
                    return this.FECHA_DESPACHO;
            }
            set
            {
                if (((value == null) || (value.Equals(""))))
                {
                    this.FECHA_DESPACHO = DBNull.Value;
                }
                else
                {
                    try
                    {
                        this.FECHA_DESPACHO = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "La fecha de despacho debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }
        public Object FechaEstimadaProduccion
        {
            get
            {
                if (this.FECHA_ESTIMADA_PRODUCCION == null)
                    return DBNull.Value;
                else
                    return this.FECHA_ESTIMADA_PRODUCCION;
            }
            set
            {
                if (((value == null) || (value.Equals(""))))
                {
                    this.FECHA_ESTIMADA_PRODUCCION = DBNull.Value;
                }
                else
                {
                    try
                    {
                        this.FECHA_ESTIMADA_PRODUCCION = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "La fecha estimada de producción debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }
        public Object Vigente
        {
            get
            {
                if (this.VIGENTE == null)
                    return DBNull.Value;
                else
                    return this.VIGENTE;
            }
            set
            {
                try
                {
                    // bool.Parse accepts only "True" or "False", ignoring case and surrounding
                    // whitespace. Null fails at ToString, and it is caught below like any other
                    // bad input.
                    this.VIGENTE = bool.Parse(value.ToString());
                }
                catch
                {
                    throw new S_Excepcion("E", "El formato de la vigencia es incorrecto.");
                }
            }
        }
        /// <summary>
        /// This setter uses the same digit limits and separator normalization as Cantidad. Unlike
        /// Cantidad, it treats null, "" and "null" as DBNull.Value instead of an error, and it
        /// rejects negative values.
        /// </summary>
        public Object PrecioLista
        {
            get
            {
                if (this.PRECIO_LISTA == null)
                    return DBNull.Value;
                else
                    return this.PRECIO_LISTA;
            }
            set
            {
                int cantEnteros = 0;
                int cantDecimales = 0;

                int MaximosEnteros = 8;
                int Maximos_Decimales = 2;

                String mMsgMaxEnt = "El precio de lista no puede tener más de " + MaximosEnteros
                    + " enteros.";
                String mMsgMaxDec = "El precio de lista no puede tener más de " + Maximos_Decimales
                    + " decimales";

                String mMsgNumerica = "El precio de lista debe ser numérico.";
                String mMsgNegativo = "El precio de lista no puede ser menor que cero.";

                // After this line the value is always a string, so the later null and DBNull
                // comparisons only match through the "" and "null" text tests.
                value = (value == null ? "" : value.ToString()).Replace(".", separador);

                String[] partesCantTotal = value.ToString().Split(separador.ToCharArray());

                if (partesCantTotal.GetLength(0) > 0)
                    cantEnteros = partesCantTotal[0].Length;

                if (partesCantTotal.GetLength(0) > 1)
                    cantDecimales = partesCantTotal[1].Length;

                if (value == null)
                    this.PRECIO_LISTA = DBNull.Value;
                else
                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        this.PRECIO_LISTA = DBNull.Value;
                    else
                        if (value.ToString().Equals(""))
                            this.PRECIO_LISTA = DBNull.Value;
                        else
                        {
                            // The limits are checked only for non-empty input. A 9-digit integer
                            // part or a 3-digit fraction throws before any parsing happens.
                            if (cantEnteros > MaximosEnteros)
                                throw new S_Excepcion("E", mMsgMaxEnt);

                            if (cantDecimales > Maximos_Decimales)
                                throw new S_Excepcion("E", mMsgMaxDec);

                            try
                            {
                                decimal nPrecio = decimal.Parse(value.ToString());

                                // The negative check throws S_Excepcion rather than
                                // FormatException, so it passes through the catch below with its
                                // own message.
                                if (nPrecio < 0)
                                    throw new S_Excepcion("E", mMsgNegativo);

                                this.PRECIO_LISTA = nPrecio;
                            }
                            catch (FormatException e)
                            {
                                throw new S_Excepcion("E", mMsgNumerica);
                            }
                        }
            }
        }
        public Object CodFormato
        {
            get { return _CodFormato ?? DBNull.Value; }
            // Validation is handed off to the CodFormato setter of a temporary Obj_Producto.
            // Whatever that setter stores is kept here, and any exception it raises reaches the
            // caller unchanged.
            set { Obj_Producto p = new Obj_Producto(); p.CodFormato = value; _CodFormato = p.CodFormato; }
        }
        /// <summary>Razón social del cliente del pedido (importación de pedidos).</summary>
        public Object RSCliente { get { return _RSCliente ?? DBNull.Value; } set { _RSCliente = Obj_Valor.Texto(value); } }
        /// <summary>Nombre del punto de consumo del pedido (importación de pedidos).</summary>
        public Object PuntoConsumo { get { return _PuntoConsumo ?? DBNull.Value; } set { _PuntoConsumo = Obj_Valor.Texto(value); } }
        /// <summary>
        /// This value and the one on the next line are stored as whatever Obj_Valor.Texto returns
        /// for the input. Until they are set, they read as DBNull.Value.
        /// </summary>
        public Object AdicionalNumero { get { return _AdicionalNumero ?? DBNull.Value; } set { _AdicionalNumero = Obj_Valor.Texto(value); } }
        public Object OrdenCompra { get { return _OrdenCompra ?? DBNull.Value; } set { _OrdenCompra = Obj_Valor.Texto(value); } }
        #endregion

        #region metodos internos
        /// <summary>
        /// Builds an empty table with fixed column names and no rows. Columns added by name only
        /// are of type string, so callers fill them with text.
        /// </summary>
        internal DataTable getDTDetallePedido()
        {
            DataTable DTDetallePedido = new DataTable();

            // The column order defines the row layout for anyone filling the table by index, and
            // "Equipo" has no matching property in this class.
            DTDetallePedido.Columns.Add("Código Formato");
            DTDetallePedido.Columns.Add("Código Pedido");
            DTDetallePedido.Columns.Add("Equipo");
            DTDetallePedido.Columns.Add("Cantidad");
            DTDetallePedido.Columns.Add("Fecha Consumo");
            DTDetallePedido.Columns.Add("Fecha Despacho");
            DTDetallePedido.Columns.Add("Fecha Producción");
            DTDetallePedido.Columns.Add("Precio Lista");


            return DTDetallePedido;
        }
        #endregion
        #region propiedades internas

        /// <summary>
        /// This is a plain auto-property with no validation, and it stays null until assigned.
        /// </summary>
        internal DataTable DetallePedido{ get; set; }

        #endregion
    }
}
