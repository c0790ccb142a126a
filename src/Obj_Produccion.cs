/*
 * Holds one production record as loosely typed values and checks each value when it is assigned.
 * Invalid input raises an exception with a Spanish message for the user. Valid input is stored
 * already converted, as a string of digits, a decimal, an int, a DateTime, a bool or a trimmed
 * string. Each setter treats null, empty text and the literal text "null" in its own way: it
 * stores DBNull.Value, raises, or stores false. No getter returns null, since an unset field reads
 * back as DBNull.Value, or as false for the two flag fields. Numeric setters share one sequence:
 * rewrite '.' to the culture's decimal separator, split on it, count characters on each side
 * against a limit, then parse; several other setters pass the value through a temporary instance
 * of another class and keep what that instance's getter returns.
 */
using System;
using System.Globalization;

namespace Obj_Produccion
{
    public class Obj_Produccion
    {
        #region constructores
        #endregion

        #region atributos

        /// <summary>
        /// Once set, holds the production code as the digit string of a parsed long, or
        /// DBNull.Value; it stays null until first assignment.
        /// </summary>
        private Object COD_PRODUCCION;
        /// <summary>
        /// Hold decimals once set; the getters map an unset (null) field to DBNull.Value without
        /// storing it.
        /// </summary>
        private Object CANTIDAD_KILOS;
        private Object FECHA_PRODUCCION;
        private Object BATCH;
        private Object VIGENTE;
        /// <summary>
        /// Both flags hold a bool once set, parsed from text by bool.Parse.
        /// </summary>
        private Object CALCULO_MANUAL;
        private Object COD_LINEA;
        private Object LINEA_PRODUCCION;
        /// <summary>
        /// _Extra holds a bool once read or set, while _CodFormato, _CodEquipo and _CodPedido keep
        /// whatever the matching property of a temporary helper instance returned.
        /// </summary>
        private Object _Extra;
        private Object _CodFormato;
        private Object _CodEquipo;
        private Object _CodPedido;
        /// <summary>
        /// Holds a non-negative whole decimal or DBNull.Value.
        /// </summary>
        private Object _CantidadUnidades;
        private Object _TemperaturaCoccion = null;
        private Object _TiempoCoccion = null;
        private Object _FechaDespacho = null;
        private Object _FechaConsumo = null;
        private Object _BatchNumero = null;
        private Object _Contramuestra = null;
        /// <summary>
        /// Filled through helper instances in the setters at the end of the class, and read back
        /// with DBNull.Value standing in for null.
        /// </summary>
        private Object _NumeroSemana, _Anio, _CodProducto;

        /// <summary>
        /// Decimal separator of the culture that is current when the instance is created. Setters
        /// rewrite '.' to it so that decimal.Parse, which uses the current culture, reads a '.' as
        /// a decimal point. For example, under a ',' culture "3.5" becomes "3,5" and parses as 3.5.
        /// </summary>
        private string separador = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

        #endregion

        #region propiedades

        public Object CodProduccion
        {
            get 
            {
                if (COD_PRODUCCION == null)
                    return System.DBNull.Value;
                else
                    return COD_PRODUCCION;
            }

            set
            {
                // Empty text is rejected before the "null" test, so only the literal "null" clears
                // the code.
                if (value.Equals(""))
                    throw new Util.S_Excepcion("E", "El código de producción no puede estar vacío");
                
                if (value.Equals("null"))
                    COD_PRODUCCION = System.DBNull.Value;
                else
                {
                    // The limit applies to the raw text before parsing. Any 18 digits fit in a
                    // long, whose largest value has 19 digits.
                    if (value.ToString().Length > 18)
                        throw new Util.S_Excepcion("E", "El código de producción no puede tener más de 18 dígitos.");

                    try
                    {
                        long cod = long.Parse(value.ToString());

                        if (cod < 0)
                            throw new Util.S_Excepcion("E", "El código de producción no puede ser menor que cero");

                        // Stored as the canonical string of the parsed number, so leading zeros
                        // are dropped: "007" is kept as "7".
                        COD_PRODUCCION = cod.ToString();
                    }
                    catch
                    {
                        throw new Util.S_Excepcion("E", "El código de producción debe ser numérico");
                    }

                }
            }
        }

        public Object CantidadKilos
        {
            get
            {
                if (CANTIDAD_KILOS == null)
                    return System.DBNull.Value;
                else
                    return CANTIDAD_KILOS;
            }

            set
            {
                int enterDigitsMax = 0;
                int decimalDigitsMax = 0;

                int canEnteros = 0;
                int canDecimal = 0;

                // At most 8 characters before the separator and 2 after. Both counts come from the
                // split below, so a leading minus sign counts as a character.
                canEnteros = 8;
                canDecimal = 2;

                string emptyErrorMsg = "La cantidad de kilos a producir no puede estar vacía.";
                string enterErrorMsg = "La cantidad de kilos a producir no puede tener más de " + canEnteros.ToString() + " enteros.";
                string decimalsErrorMsg = "La cantidad de kilos a producir no puede tener más de " + canDecimal.ToString() + " decimales";
                string convErrorMsg = "La cantidad de kilos a producir debe ser numérica.";

                // Null becomes empty text so that the checks below can call ToString, and the
                // empty check then raises the empty message. From here on value is always a
                // string.
                value = (value ?? string.Empty).ToString().Replace(".", separador);

                string[] arr;
                // Split on the separator. Under a ',' culture, "12345.678" becomes "12345,678",
                // which gives the parts "12345" (5, within 8) and "678" (3, over 2), so the
                // decimals message is raised.
                arr= value.ToString().Split(separador.ToCharArray());

                if (arr.GetLength(0) > 0)
                    enterDigitsMax = arr[0].Length;

                if (arr.GetLength(0) > 1)
                    decimalDigitsMax = arr[1].Length;

                if (value == null | value.ToString().Equals(""))
                    throw new Util.S_Excepcion("E", emptyErrorMsg);

                // The literal text "null" is rejected like empty text instead of clearing the
                // amount.
                if (value.ToString().Equals("null"))
                    throw new Util.S_Excepcion("E", emptyErrorMsg);

                // The integer limit is checked before the decimal limit, so "123456789.123"
                // reports the integer message.
                if (enterDigitsMax > canEnteros)
                    throw new Util.S_Excepcion("E", enterErrorMsg);

                if (decimalDigitsMax > canDecimal)
                    throw new Util.S_Excepcion("E", decimalsErrorMsg);

                try
                {
                    // Text such as "1a" passes the character counts and fails here, which gives
                    // the numeric message. The 8-digit limit keeps values well inside the range of
                    // decimal.
                    CANTIDAD_KILOS = decimal.Parse(value.ToString());
                }
                catch (FormatException)
                {
                    throw new Util.S_Excepcion("E", convErrorMsg);
                }
            }            
        }

        public Object CantidadUnidades
        {
            get
            {
                // Stores DBNull.Value lazily, so after the first read the field is no longer null.
                if (_CantidadUnidades == null)
                    _CantidadUnidades = System.DBNull.Value;

                return _CantidadUnidades;
            }

            set
            {
                int enterDigitsMax = 0;
                int decimalDigitsMax = 0;

                int canEnteros = 0;
                int canDecimal = 0;

                // Whole numbers only: up to 8 digits and no decimal part.
                canEnteros = 8;
                canDecimal = 0;

                string emptyErrorMsg = "La cantidad de unidades no puede estar vacía.";
                string enterErrorMsg = "La cantidad de unidades no puede tener más de " + canEnteros.ToString() + " enteros.";
                string decimalsErrorMsg = "La cantidad de unidades no puede tener más de " + canDecimal.ToString() + " decimales";
                string convErrorMsg = "La cantidad de unidades debe ser numérica.";
                string lessThanZeroErrorMsg="La cantidad de unidades no puede ser menor que cero.";

                // Null, the text "null" and DBNull.Value all clear the field without raising.
                // Empty text raises the empty message on the branch below.
                if (value == null)
                    _CantidadUnidades = System.DBNull.Value;
                else if (value.ToString().Equals("null") | value == System.DBNull.Value)
                    _CantidadUnidades = System.DBNull.Value;
                else
                {
                    if (value.ToString() == string.Empty)
                        throw new Exception(emptyErrorMsg);

                    string temp = string.Empty;
                    // The minus sign is taken off before the regex below, which would otherwise
                    // turn it into a separator, and is put back for parsing. Replace removes every
                    // '-', not only the first one.
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        temp = "-";
                    }

                    // Every non-digit character becomes the separator, so any punctuation counts
                    // as a decimal point. "1.5" and "1,5" both split into "1" and "5" and fail the
                    // zero-decimals limit, while "150" passes.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", this.separador);

                    string[] arr;
                    arr = value.ToString().Split(separador.ToCharArray());

                    if (arr.GetLength(0) > 0)
                        enterDigitsMax = arr[0].Length;

                    if (arr.GetLength(0) > 1)
                        decimalDigitsMax = arr[1].Length;

                    if (enterDigitsMax > canEnteros)
                        throw new Exception(enterErrorMsg);

                    if (decimalDigitsMax > canDecimal)
                        throw new Exception(decimalsErrorMsg);

                    try
                    {
                        // temp restores the sign, so "-5" parses to -5 and raises the
                        // less-than-zero message. That exception is not a FormatException, so the
                        // catch below does not rewrite it.
                        decimal cantidadUnidades = decimal.Parse( temp + value.ToString());
                        if (cantidadUnidades < 0)
                            throw new Exception(lessThanZeroErrorMsg);

                        _CantidadUnidades = cantidadUnidades;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(convErrorMsg);
                    }
                }
                
            }
        }

        public Object FechaProduccion
        {
            get 
            {
                if (FECHA_PRODUCCION == null)
                    return System.DBNull.Value;
                else
                    return FECHA_PRODUCCION;
            }

            set
            {
                // Comparing from the literal side lets null reach the next branch, where it clears
                // the field like "null". Only the empty string raises.
                if ("".Equals(value))
                    throw new Util.S_Excepcion("E", "La fecha de producción no puede estar vacía.");
                else if (value == null || value.Equals("null"))
                    FECHA_PRODUCCION = System.DBNull.Value;
                else
                {
                    try
                    {
                        // DateTime.Parse follows the current culture, so the accepted order of day
                        // and month depends on the machine's regional settings.
                        FECHA_PRODUCCION = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Util.S_Excepcion("E", "La fecha de producción debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        public Object Batch
        {
            get
            {
                if (BATCH == null)
                    return System.DBNull.Value;
                else
                    return BATCH;
            }

            set
            {
                int enterDigitsMax = 0;
                int decimalDigitsMax = 0;

                int canEnteros = 0;
                int canDecimal = 0;

                // At most 2 characters before the separator and 2 after. "12.50" is stored as
                // 12.50, while "123" is rejected by the integer limit.
                canEnteros = 2;
                canDecimal = 2;

                string emptyErrorMsg = "La cantidad de batch no puede estar vacía.";
                string enterErrorMsg = "La cantidad de batch no puede tener más de " + canEnteros.ToString() + " enteros.";
                string decimalsErrorMsg = "La cantidad de batch no puede tener más de " + canDecimal.ToString() + " decimales";
                string convErrorMsg = "La cantidad de batch debe ser numérica.";

                // As in CantidadKilos, null becomes empty text and '.' becomes the culture
                // separator. Null and the text "null" both end in the empty message below.
                value = (value ?? string.Empty).ToString().Replace(".", separador);

                string[] arr;
                arr = value.ToString().Split(separador.ToCharArray());

                if (arr.GetLength(0) > 0)
                    enterDigitsMax = arr[0].Length;

                if (arr.GetLength(0) > 1)
                    decimalDigitsMax = arr[1].Length;

                if (value == null | value.ToString().Equals(""))
                    throw new Util.S_Excepcion("E", emptyErrorMsg);

                if (value.ToString().Equals("null"))
                    throw new Util.S_Excepcion("E", emptyErrorMsg);

                if (enterDigitsMax > canEnteros)
                    throw new Util.S_Excepcion("E", enterErrorMsg);

                if (decimalDigitsMax > canDecimal)
                    throw new Util.S_Excepcion("E", decimalsErrorMsg);

                try
                {
                    BATCH = decimal.Parse(value.ToString());
                }
                catch (FormatException)
                {
                    throw new Util.S_Excepcion("E", convErrorMsg);
                }
            }
        }

        public Object BatchNumero
        {
            get
            {
                // Stores DBNull.Value lazily on the first read of an unset field.
                if (_BatchNumero == null)
                    _BatchNumero = System.DBNull.Value;

                return _BatchNumero;
            }

            set
            {
                int canDigitos;

                canDigitos = 5;

                // Every empty form raises here, whether it is null, "null", DBNull.Value or empty
                // text; nothing clears this field.
                if (value == null)
                    throw new Exception("El número de batch no puede estar vacío.");

                if (value.ToString().Equals("null") | value == System.DBNull.Value)
                    throw new Exception("El número de batch no puede estar vacío.");

                if (value.ToString() == string.Empty)
                    throw new Exception("El número de batch no puede estar vacío.");

                Int16 numero = 0;
                // After trimming, Int16.TryParse accepts -32768 to 32767 with no decimal point.
                // "1.0" and "40000" both raise the numeric message.
                bool parsedOk = Int16.TryParse(value.ToString().Trim(), out numero);
                if (!parsedOk)
                    throw new Exception("El número de batch debe ser numérico, entero y menor a 32000");
                else if (numero < 0)
                    throw new Exception("El número de batch no debe ser menor que cero.");
                else if (numero.ToString().Length > canDigitos)
                    throw new Exception("El número de batch no puede tener más de " + canDigitos.ToString() + " dígitos.");
                else
                    this._BatchNumero = (int)numero;
            }
        }

        public Object Vigente
        {
            get {
                if (VIGENTE == null)
                    return System.DBNull.Value;
                else
                    return VIGENTE;
            }
            set
            {
                try
                {
                    // bool.Parse accepts "True" or "False" in any letter case, with surrounding
                    // spaces. A null value makes ToString throw inside the try, so it also ends in
                    // the format message.
                    VIGENTE = bool.Parse(value.ToString());
                }
                catch
                {
                    throw new Util.S_Excepcion("E", "La vigencia tiene un formato incorrecto.");
                }
            }
        }

        public Object CalculoManual
        {
            get
            {
                if (CALCULO_MANUAL == null)
                    return System.DBNull.Value;
                else
                    return CALCULO_MANUAL;
            }
            set
            {
                try
                {
                    // Same rule as Vigente: only text that bool.Parse accepts is stored, and
                    // anything else, including null, raises.
                    CALCULO_MANUAL = bool.Parse(value.ToString());
                }
                catch
                {
                    throw new Util.S_Excepcion("E", "El calculo manual tiene un formato incorrecto.");
                }
            }
        }

        public Object Contramuestra
        {
            get
            {
                // An unset flag reads as false, and that false is stored on the first read.
                if (this._Contramuestra == null)
                    this._Contramuestra = false;

                return this._Contramuestra;
            }
            set
            {
                // Null and empty text mean false. DBNull.Value also ends up as false, because its
                // ToString is empty. Any other text must parse as a bool.
                if (value == null)
                    this._Contramuestra = false;
                else if (value.ToString() == string.Empty)
                    this._Contramuestra = false;
                else
                {
                    try
                    {
                        this._Contramuestra = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de el indicador de contramuestra es incorrecto.");
                    }
                }
            }
        }

        public Object CodLinea
        {
            get
            {
                if (COD_LINEA == null)
                    return System.DBNull.Value;
                else
                    return COD_LINEA;
            }
            set
            {
                int enterDigitsMax = 0;
                int decimalDigitsMax = 0;

                int canEnteros = 0;
                int canDecimal = 0;

                // Whole codes of at most 2 characters, with a minus sign counted as a character.
                canEnteros = 2;
                canDecimal = 0;

                string enterErrorMsg = "El código de la linea de producción no puede tener más de " + canEnteros.ToString() + " enteros.";
                string decimalsErrorMsg = "El código de la linea de producción no puede tener más de " + canDecimal.ToString() + " decimales";
                string convErrorMsg = "El código de la linea de producción debe ser numérico.";
                string lessThanZero = "El código de la linea de producción no puede ser menor que cero.";

                // Null becomes the text "null", and DBNull.Value, whose ToString is empty, becomes
                // "". After this line both are cleared through the string comparisons below.
                value = (value ?? "null").ToString().Replace(".", separador);

                string[] arr;
                arr = value.ToString().Split(separador.ToCharArray());

                if (arr.GetLength(0) > 0)
                    enterDigitsMax = arr[0].Length;

                if (arr.GetLength(0) > 1)
                    decimalDigitsMax = arr[1].Length;

                if (value == null)
                    COD_LINEA = System.DBNull.Value;
                else if (value.ToString().Equals("null") | value == System.DBNull.Value)
                    COD_LINEA = System.DBNull.Value;
                else if (value.ToString().Equals(""))
                    COD_LINEA = System.DBNull.Value;
                else
                {
                    // The limits apply only to non-empty input. "5" is stored as 5, "5.0" fails
                    // the zero-decimals limit, "-1" passes the count and fails the sign check, and
                    // "-10" fails the 2-character limit.
                    if (enterDigitsMax > canEnteros)
                        throw new Util.S_Excepcion("E", enterErrorMsg);

                    if (decimalDigitsMax > canDecimal)
                        throw new Util.S_Excepcion("E", decimalsErrorMsg);

                    try
                    {
                        decimal codLinea = decimal.Parse(value.ToString());

                        // The sign exception is not a FormatException, so it passes through the
                        // catch unchanged.
                        if (codLinea < 0)
                            throw new Util.S_Excepcion("E", lessThanZero);

                        COD_LINEA = codLinea;
                    }
                    catch (FormatException)
                    {
                        throw new Util.S_Excepcion("E", convErrorMsg);
                    }
                }
            }
        }

        public Object LineaProduccion
        {
            get
            {
                if (LINEA_PRODUCCION == null)
                    return System.DBNull.Value;
                else
                    return LINEA_PRODUCCION;
            }
            set
            {
                int canCaracteres = 100;

                if (value == null)
                    LINEA_PRODUCCION = System.DBNull.Value;
                else if (value.Equals("null") | value == System.DBNull.Value)
                    LINEA_PRODUCCION = System.DBNull.Value;
                else 
                {
                    if (value.Equals(""))
                        throw new Util.S_Excepcion("E", "La linea de producción no puede estar vacía.\nSeleccione o ingrese una linea de producción.");

                    // Length is checked before trimming, so surrounding spaces count toward the
                    // 100 characters.
                    if (value.ToString().Length > canCaracteres)
                        throw new Util.S_Excepcion("E", "La linea de producción no puede tener más de " + canCaracteres.ToString() + " carácteres");

                    LINEA_PRODUCCION = value.ToString().Trim();
                }
            }
        }


        public Object Extra
        {
            get
            {
                // Like Contramuestra, an unset flag reads as false and the false is stored.
                if (this._Extra == null)
                    this._Extra = false;

                return this._Extra;
            }
            set
            {
                // Null and empty text, including DBNull.Value through its empty ToString, mean
                // false. Other text must parse as a bool.
                if (value == null)
                    this._Extra = false ;
                else if (value.ToString() == string.Empty)
                    this._Extra = false;
                else
                {
                    try
                    {
                        this._Extra = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de si el producto es extra a lo programado es incorrecto.");
                    }
                }
            }
        }

        public Object CodFormato
        {
            get
            {
                if (this._CodFormato == null)
                    this._CodFormato = DBNull.Value;

                return this._CodFormato;
            }
            set
            {
                // A temporary Obj_Producto receives the value, and this class stores what that
                // instance's CodFormato getter then returns. The accepted input and stored form
                // therefore come from that class, and an exception from its setter leaves
                // _CodFormato unchanged.
                Obj_Producto objProducto = new Obj_Producto();

                objProducto.CodFormato = value;

                this._CodFormato = objProducto.CodFormato ;
            }
        }

        public Object CodEquipo
        {
            get
            {
                if (this._CodEquipo == null)
                    this._CodEquipo = DBNull.Value;

                return this._CodEquipo;
            }
            set
            {
                // Same delegation, through a temporary Obj_Equipo.
                Obj_Equipo objEquipo = new Obj_Equipo();

                objEquipo.CodEquipo = value;

                this._CodEquipo = objEquipo.CodEquipo;
            }
        }

        public Object CodPedido
        {
            get
            {
                if (this._CodPedido == null)
                    this._CodPedido = DBNull.Value;

                return this._CodPedido;
            }
            set
            {
                // Same delegation, through a temporary Obj_Pedido.
                Obj_Pedido objPedido = new Obj_Pedido();

                objPedido.CodPedido = value;

                this._CodPedido = objPedido.CodPedido;
            }
        }

        public Object TemperaturaCoccion
        {
            get
            {
                if (this._TemperaturaCoccion == null)
                    this._TemperaturaCoccion = System.DBNull.Value;

                return this._TemperaturaCoccion;
            }
            set
            {

                // Delegated to a temporary Obj_Producto, as in CodFormato.
                Obj_Producto produccion = new Obj_Producto();

                produccion.TemperaturaCoccion = value;

                _TemperaturaCoccion = produccion.TemperaturaCoccion;

            }
        }

        public Object TiempoCoccion
        {
            get
            {
                if (this._TiempoCoccion == null)
                    this._TiempoCoccion = System.DBNull.Value;

                return this._TiempoCoccion;
            }
            set
            {
                // Delegated to the TiempoCoccion property of a temporary Obj_Producto.
                Obj_Producto produccion = new Obj_Producto();

                produccion.TiempoCoccion = value;

                _TiempoCoccion = produccion.TiempoCoccion;
            }
        }

        public Object FechaDespacho
        {
            get
            {
                if (this._FechaDespacho == null)
                    this._FechaDespacho = System.DBNull.Value;

                return this._FechaDespacho;
            }
            set
            {
                // Delegated to a temporary Obj_Pedido. The stored value is what its FechaDespacho
                // getter returns after assignment.
                Obj_Pedido pedido = new Obj_Pedido();
                pedido.FechaDespacho = value;
                this._FechaDespacho = pedido.FechaDespacho;
            }
        }

        public Object FechaConsumo
        {
            get
            {
                if (this._FechaConsumo == null)
                    this._FechaConsumo = System.DBNull.Value;

                return this._FechaConsumo;
            }
            set
            {
                // Same pattern as FechaDespacho, through the FechaConsumo property of a temporary
                // Obj_Pedido.
                Obj_Pedido pedido = new Obj_Pedido();
                pedido.FechaConsumo = value;
                this._FechaConsumo = pedido.FechaConsumo;
            }
        }

        public Object NumeroSemana
        {
            // These getters return DBNull.Value for an unset field without storing it, unlike the
            // lazily storing getters above.
            get { return _NumeroSemana ?? DBNull.Value; }
            // The value passes through a temporary Obj_Tiempo, and the result of its getter is
            // kept.
            set { Obj_Tiempo t = new Obj_Tiempo(); t.NumeroSemana = value; _NumeroSemana = t.NumeroSemana; }
        }

        public Object Anio
        {
            get { return _Anio ?? DBNull.Value; }
            set { Obj_Tiempo t = new Obj_Tiempo(); t.Anio = value; _Anio = t.Anio; }
        }

        public Object CodProducto
        {
            get { return _CodProducto ?? DBNull.Value; }
            // Delegated to a temporary Obj_Producto in the same way.
            set { Obj_Producto p = new Obj_Producto(); p.CodProducto = value; _CodProducto = p.CodProducto; }
        }

        #endregion
    }
}
