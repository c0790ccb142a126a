/*
 * Holds the fields of one production recipe, each exposed as an object property whose setter
 * checks and converts the incoming value and whose getter never returns null. Every setter turns
 * null, the text "null" and DBNull.Value into DBNull.Value, then parses anything else into a typed
 * value: long, int, decimal, DateTime or trimmed string. Invalid input throws a plain Exception
 * with a Spanish message, and nothing is stored. The flag passed to the constructor decides
 * whether empty text becomes DBNull.Value or is rejected, but only some properties read it.
 * Decimal setters count integer and fraction digits against the current culture's decimal
 * separator before parsing.
 */
using System;

namespace Obj_Produccion
{
    /// <summary>
    /// Each property can be assigned in any order; no setter reads another property's value, so
    /// validation of one field never depends on another.
    /// </summary>
    public class Obj_Receta
    {
        /// <summary>
        /// Every backing field starts as null, is swapped for DBNull.Value the first time its
        /// getter runs, and otherwise holds only what its setter produced.
        /// </summary>
        private object _InstruccionesReceta;
        private object _TemperaturaCoccion;
        private object _TiempoCoccion;
        private object _VelocidadAgitacion;
        private object _CodReceta;
        private object _FechaReceta;
        private object _PesoReceta;
        private object _CostoReceta;
        private object _FechaCosteo;
        private object _CostoRecetaKilo;
        private object _ParticipacionPeso;
        private object _ParticipacionCosto;
        private object _CodProducto;
        private object _CantidadPremix;
        private object _FechaElaboracion;
        private object _FechaVencimiento;
        private object _Producto;
        private object _Duracion;

        /// <summary>
        /// Captured from the current culture when the instance is created, so a culture change
        /// later does not affect this object's decimal parsing; it is both the character that
        /// replaces non-digits and the one the digit counts split on.
        /// </summary>
        string separador = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        /// <summary>
        /// Read only by CodReceta, FechaReceta, CantidadPremix, FechaElaboracion, FechaVencimiento
        /// and Duracion; the other setters turn empty text into DBNull.Value whatever this holds.
        /// </summary>
        bool permiteValoresVacios = false;


        /// <summary>
        /// Leaves permiteValoresVacios false, so the properties that consult it reject empty text.
        /// </summary>
        public Obj_Receta() { }

        /// <summary>
        /// Passing true lets empty text through as DBNull.Value on the properties that check the
        /// flag.
        /// </summary>
        public Obj_Receta(bool permiteValoresVacios)
        {
            this.permiteValoresVacios = permiteValoresVacios;
        }

        /// <summary>
        /// Stores a long, or DBNull.Value when the code is absent.
        /// </summary>
        public object CodReceta
        {
            get
            {
                if (_CodReceta == null)
                    _CodReceta = DBNull.Value;
                return _CodReceta;
            }
            set
            {
                // Limit on the digits of the parsed number, not of the raw text.
                int maxDigitos = 10;

                // DBNull.Value is tested before the empty-text rule here, so it is accepted even
                // when permiteValoresVacios is false (DBNull.Value.ToString() is an empty string).
                if (value == null)
                    _CodReceta = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CodReceta = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _CodReceta = DBNull.Value;
                else
                {
                    // Reached with empty text only when empty values are not allowed, so this
                    // throw marks the empty case as a required-field failure.
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("El código de la receta no puede estar vacío.");

                    long codReceta = 0;
                    // Trim plus long.TryParse accept text like " 42 "; decimals, letters or values
                    // beyond the long range fail here.
                    if (!long.TryParse(value.ToString().Trim(), out codReceta))
                        throw new Exception("El código de la receta debe ser numérico y entero.");

                    // A leading minus parses successfully, so negatives are turned away explicitly
                    // after the parse.
                    if (codReceta < 0)
                        throw new Exception("El código de la receta no debe ser menor que cero.");

                    // Counts digits of the parsed number, so leading zeros are ignored:
                    // "000000000012" is 12, two digits, and passes; "12345678901" has 11 and
                    // throws.
                    if (codReceta.ToString().Length > maxDigitos)
                        throw new Exception("El código de la receta no puede tener más de " + maxDigitos.ToString() + " dígitos.");

                    // Stored boxed as long, which is the type callers get back from the getter.
                    _CodReceta = codReceta;
                }
            }
        }


        /// <summary>
        /// Validation of this value is taken from Obj_Producto rather than repeated here.
        /// </summary>
        public object CodProducto
        {
            get
            {
                if (_CodProducto == null)
                    _CodProducto = DBNull.Value;
                return _CodProducto;
            }
            set
            {
                // A throwaway Obj_Producto is used only to run its CodProducto setter; whatever
                // that setter throws propagates, and whatever its getter returns is what gets
                // stored.
                Obj_Producto Entidad = new Obj_Producto();
                Entidad.CodProducto = value;
                _CodProducto = Entidad.CodProducto;
            }
        }


        /// <summary>
        /// Same pattern as CodProducto, borrowing Obj_Producto's Descripcion rules.
        /// </summary>
        public object Producto
        {
            get
            {
                if (_Producto == null)
                    _Producto = DBNull.Value;
                return _Producto;
            }
            set
            {
                // The temporary object is discarded after its Descripcion getter is read back into
                // _Producto.
                Obj_Producto Entidad = new Obj_Producto();
                Entidad.Descripcion = value;
                _Producto = Entidad.Descripcion;
            }
        }


        /// <summary>
        /// Stores a DateTime, or DBNull.Value.
        /// </summary>
        public object FechaReceta
        {
            get
            {
                if (_FechaReceta == null)
                    _FechaReceta = DBNull.Value;
                return _FechaReceta;
            }
            set
            {
                // Here the empty-text test comes before the "null"/DBNull test, which changes what
                // DBNull.Value does.
                if (value == null)
                    _FechaReceta = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _FechaReceta = DBNull.Value;
                else
                {
                    // DBNull.Value.ToString() is empty, so with permiteValoresVacios false an
                    // incoming DBNull.Value throws here and never reaches the DBNull branch below.
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("La fecha de la receta no puede estar vacía.");

                    // Reached for DBNull.Value only when empty values are allowed, or for the
                    // literal text "null".
                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaReceta = DBNull.Value;
                    else
                    {
                        try
                        {
                            // DateTime.Parse follows the current culture's date rules; any
                            // failure, including a parse overflow, is caught and replaced by the
                            // message below.
                            _FechaReceta = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de la receta debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Stores an int, or DBNull.Value; empty text is always allowed.
        /// </summary>
        public object TiempoCoccion
        {
            get
            {
                if (_TiempoCoccion == null)
                    _TiempoCoccion = DBNull.Value;
                return _TiempoCoccion;
            }
            set
            {
                // Digit limit applied after parsing into a short.
                int maxDigitos = 5;

                if (value == null)
                    _TiempoCoccion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TiempoCoccion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TiempoCoccion = DBNull.Value;
                else
                {
                    short tiempoCoccion = 0;
                    // short.TryParse fails for any value outside -32768..32767, for decimals and
                    // for non-numeric text, all producing the same message.
                    if (!short.TryParse(value.ToString().Trim(), out tiempoCoccion))
                        throw new Exception("El tiempo de cocción debe ser numérico, entero y menor a 32000");

                    // Negatives pass the parse and are rejected here, so accepted values lie in
                    // 0..32767.
                    if (tiempoCoccion < 0)
                        throw new Exception("El tiempo de cocción no debe ser menor que cero.");

                    if (tiempoCoccion.ToString().Length > maxDigitos)
                        throw new Exception("El tiempo de cocción no puede tener más de " + maxDigitos.ToString() + " dígitos.");

                    // Parsed as short to bound the range but stored as int, so the getter yields a
                    // boxed int.
                    _TiempoCoccion = (int)tiempoCoccion;
                }
            }
        }


        /// <summary>
        /// Same rules as TiempoCoccion: empty means DBNull.Value, values must be whole numbers in
        /// 0..32767.
        /// </summary>
        public object TemperaturaCoccion
        {
            get
            {
                if (_TemperaturaCoccion == null)
                    _TemperaturaCoccion = DBNull.Value;
                return _TemperaturaCoccion;
            }
            set
            {
                int maxDigitos = 5;

                if (value == null)
                    _TemperaturaCoccion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TemperaturaCoccion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TemperaturaCoccion = DBNull.Value;
                else
                {
                    short temperaturaCoccion = 0;
                    // Trimmed text such as " 180 " parses to 180; "180.5" fails.
                    if (!short.TryParse(value.ToString().Trim(), out temperaturaCoccion))
                        throw new Exception("La temperatura de cocción debe ser numérica, entera y menor a 32000");

                    if (temperaturaCoccion < 0)
                        throw new Exception("La temperatura de cocción no debe ser menor que cero.");

                    if (temperaturaCoccion.ToString().Length > maxDigitos)
                        throw new Exception("La temperatura de cocción no puede tener más de " + maxDigitos.ToString() + " dígitos.");

                    // Widened to int before storing so the boxed type matches the other
                    // short-validated fields.
                    _TemperaturaCoccion = (int)temperaturaCoccion;
                }
            }
        }


        /// <summary>
        /// Follows the TiempoCoccion pattern: nullable, whole, non-negative, within the short
        /// range.
        /// </summary>
        public object VelocidadAgitacion
        {
            get
            {
                if (_VelocidadAgitacion == null)
                    _VelocidadAgitacion = DBNull.Value;
                return _VelocidadAgitacion;
            }
            set
            {
                int maxDigitos = 5;

                if (value == null)
                    _VelocidadAgitacion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _VelocidadAgitacion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _VelocidadAgitacion = DBNull.Value;
                else
                {
                    short velocidadAgitacion = 0;
                    // Any value the short type cannot hold, or any non-integer text, is rejected
                    // with this message.
                    if (!short.TryParse(value.ToString().Trim(), out velocidadAgitacion))
                        throw new Exception("La velocidad de agitación debe ser numérica, entera y menor a 32000");

                    if (velocidadAgitacion < 0)
                        throw new Exception("La velocidad de agitación no debe ser menor que cero.");

                    if (velocidadAgitacion.ToString().Length > maxDigitos)
                        throw new Exception("La velocidad de agitación no puede tener más de " + maxDigitos.ToString() + " dígitos.");

                    // Stored as int after the short-range checks.
                    _VelocidadAgitacion = (int)velocidadAgitacion;
                }
            }
        }


        /// <summary>
        /// Stores a trimmed string, or DBNull.Value for null, "null", DBNull.Value or empty text.
        /// </summary>
        public object InstruccionesReceta
        {
            get
            {
                if (_InstruccionesReceta == null)
                    _InstruccionesReceta = DBNull.Value;
                return _InstruccionesReceta;
            }
            set
            {
                // Upper bound on characters, measured before trimming.
                int maxCaracteres = 2000;

                if (value == null)
                    _InstruccionesReceta = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _InstruccionesReceta = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _InstruccionesReceta = DBNull.Value;
                else
                {
                    // Length is measured on the untrimmed text, so 1998 characters plus three
                    // trailing spaces (2001) are rejected even though the trimmed text would fit.
                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("Las instrucciones de la receta no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    // Text made only of spaces is not empty, so it passes the checks above and is
                    // stored as an empty string rather than DBNull.Value.
                    _InstruccionesReceta = value.ToString().Trim();
                }
            }
        }


        /// <summary>
        /// Stores a non-negative decimal with at most 8 integer and 2 fraction digits, or
        /// DBNull.Value.
        /// </summary>
        public object PesoReceta
        {
            get
            {
                if (_PesoReceta == null)
                    _PesoReceta = DBNull.Value;
                return _PesoReceta;
            }
            set
            {
                // Digit counts filled in from the split text below; they stay 0 when a part is
                // missing.
                int cantidadEnteros = 0, cantidadDecimales = 0;
                int maxEnteros = 8, maxDecimales = 2;
                // Messages are built up front so every failure path below throws one of these
                // texts.
                string mensajeEnteros = "El peso de la receta no puede tener más de " + maxEnteros.ToString() + " enteros.",
                    mensajeDecimales    = "El peso de la receta no puede tener más de " + maxDecimales.ToString() + " decimales",
                    mensajeFormatException = "El peso de la receta debe ser numérico.",
                    mensajeMenorQueCero = "El peso de la receta no puede ser menor que cero.";


                if (value == null)
                    _PesoReceta = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _PesoReceta = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _PesoReceta = DBNull.Value;
                else
                {
                    //Almaceno el signo del número, para luego colocarlo.
                    string signo = string.Empty;
                    // Only a leading minus is treated as a sign; it is re-attached just before
                    // parsing so a negative input reaches the non-negative check instead of
                    // failing the digit counts.
                    if (value.ToString().StartsWith("-"))
                    {
                        // Replace removes every hyphen in the text, not only the first.
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Regex.Replace, reemplaza todos los que no son dígitos con el separador decimal
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", separador);
                    // After the replacement every non-digit is the separator, so splitting on it
                    // gives the integer digits in numeros[0] and the fraction digits in
                    // numeros[1]; with "," as separator, "1234.5" becomes "1234,5", giving 4 and
                    // 1.
                    string[] numeros = value.ToString().Split(separador.ToCharArray());

                    // Split always returns at least one element, so numeros[0] exists even for an
                    // empty string.
                    if (numeros.GetLength(0) > 0) //Entero
                        cantidadEnteros = numeros[0].Length;
                    if (numeros.GetLength(0) > 1) //Decimal
                        cantidadDecimales = numeros[1].Length;

                    // Digit counts are checked before parsing, so a too-long value fails with the
                    // digit message rather than the format message.
                    if (cantidadEnteros > maxEnteros)
                        throw new Exception(mensajeEnteros);
                    if(cantidadDecimales > maxDecimales)
                        throw new Exception(mensajeDecimales);

                    // Only FormatException is converted below; the negative-value Exception thrown
                    // inside this block passes through unchanged with its own message.
                    try
                    {
                        // Parses the normalized text with the current culture; text with two or
                        // more separators, such as "1,2,3", or a bare "-" throws FormatException
                        // here.
                        decimal pesoReceta = decimal.Parse(signo + value.ToString());

                        // Example: "-12.5" becomes signo "-" and "12,5", parses to -12.5 and
                        // throws here.
                        if (pesoReceta < 0)
                            throw new Exception(mensajeMenorQueCero);
                        
                        _PesoReceta = pesoReceta;
                    }
                    catch (FormatException formatException)
                    {
                        // The original FormatException is dropped; callers only see the message.
                        throw new Exception(mensajeFormatException);
                    }
                   
                }
            }
        }


        /// <summary>
        /// Same normalization as PesoReceta but with up to 6 integer and 4 fraction digits.
        /// </summary>
        public object CostoRecetaKilo
        {
            get
            {
                if (_CostoRecetaKilo == null)
                    _CostoRecetaKilo = DBNull.Value;
                return _CostoRecetaKilo;
            }
            set
            {
                int cantidadEnteros = 0, cantidadDecimales = 0;
                // These limits differ from PesoReceta's 8 and 2; 1234567.1 fails on its seven
                // integer digits.
                int maxEnteros = 6, maxDecimales = 4;
                string mensajeEnteros = "El costo por kilo de la receta no puede tener más de " + maxEnteros.ToString() + " enteros.",
                    mensajeDecimales = "El costo por kilo de la receta no puede tener más de " + maxDecimales.ToString() + " decimales",
                    mensajeFormatException = "El costo por kilo de la receta debe ser numérico.",
                    mensajeMenorQueCero = "El costo por kilo de la receta no puede ser menor que cero.";

                if (value == null)
                    _CostoRecetaKilo = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CostoRecetaKilo = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _CostoRecetaKilo = DBNull.Value;
                else
                {
                    //Almaceno el signo del número, para luego colocarlo.
                    string signo = string.Empty;
                    // The sign is set aside so that "-0.5" is counted as "0" and "5", then parsed
                    // as -0.5 and rejected as negative.
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Regex.Replace, reemplaza todos los que no son dígitos con el separador decimal
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", separador);
                    // Splitting on the culture separator that every non-digit was just turned
                    // into; "12.3456" yields parts of 2 and 4 digits, which passes.
                    string[] numeros = value.ToString().Split(separador.ToCharArray());

                    if (numeros.GetLength(0) > 0) //Entero
                        cantidadEnteros = numeros[0].Length;
                    if (numeros.GetLength(0) > 1) //Decimal
                        cantidadDecimales = numeros[1].Length;

                    if (cantidadEnteros > maxEnteros)
                        throw new Exception(mensajeEnteros);
                    if (cantidadDecimales > maxDecimales)
                        throw new Exception(mensajeDecimales);

                    try
                    {
                        // Parsing happens only after the digit limits hold, so a value with up to
                        // 6 integer digits cannot overflow decimal.
                        decimal costoRecetaKilo = decimal.Parse(signo + value.ToString());

                        if (costoRecetaKilo < 0)
                            throw new Exception(mensajeMenorQueCero);

                        _CostoRecetaKilo = costoRecetaKilo;
                    }
                    catch (FormatException formatException)
                    {
                        // Maps the parse failure to the field-specific numeric message.
                        throw new Exception(mensajeFormatException);
                    }

                }
            }
        }


        /// <summary>
        /// Same validation as CostoRecetaKilo, with its own messages.
        /// </summary>
        public object CostoReceta
        {
            get
            {
                if (_CostoReceta == null)
                    _CostoReceta = DBNull.Value;
                return _CostoReceta;
            }
            set
            {
                int cantidadEnteros = 0, cantidadDecimales = 0;
                // Up to 6 integer and 4 fraction digits; "150.12345" has five fraction digits and
                // throws the decimals message.
                int maxEnteros = 6, maxDecimales = 4;
                string mensajeEnteros = "El costo de la receta no puede tener más de " + maxEnteros.ToString() + " enteros.",
                    mensajeDecimales = "El costo de la receta no puede tener más de " + maxDecimales.ToString() + " decimales",
                    mensajeFormatException = "El costo de la receta debe ser numérico.",
                    mensajeMenorQueCero = "El costo de la receta no puede ser menor que cero.";

                if (value == null)
                    _CostoReceta = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CostoReceta = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _CostoReceta = DBNull.Value;
                else
                {
                    //Almaceno el signo del número, para luego colocarlo.
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Regex.Replace, reemplaza todos los que no son dígitos con el separador decimal
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", separador);
                    // A value with no separator, such as "150", gives one part, so
                    // cantidadDecimales stays 0.
                    string[] numeros = value.ToString().Split(separador.ToCharArray());

                    if (numeros.GetLength(0) > 0) //Entero
                        cantidadEnteros = numeros[0].Length;
                    if (numeros.GetLength(0) > 1) //Decimal
                        cantidadDecimales = numeros[1].Length;

                    if (cantidadEnteros > maxEnteros)
                        throw new Exception(mensajeEnteros);
                    if (cantidadDecimales > maxDecimales)
                        throw new Exception(mensajeDecimales);

                    try
                    {
                        // Re-attaches any stripped minus so the non-negative check below can
                        // reject it.
                        decimal costoReceta = decimal.Parse(signo + value.ToString());

                        if (costoReceta < 0)
                            throw new Exception(mensajeMenorQueCero);

                        _CostoReceta = costoReceta;
                    }
                    catch (FormatException formatException)
                    {
                        throw new Exception(mensajeFormatException);
                    }

                }
            }
        }


        /// <summary>
        /// Stores a DateTime or DBNull.Value; unlike the other dates it never consults
        /// permiteValoresVacios.
        /// </summary>
        public object FechaCosteo
        {
            get
            {
                if (_FechaCosteo == null)
                    _FechaCosteo = DBNull.Value;
                return _FechaCosteo;
            }
            set
            {
                // Empty text is checked before "null"/DBNull here, but both branches give
                // DBNull.Value, so order does not change the result.
                if (value == null)
                    _FechaCosteo = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _FechaCosteo = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _FechaCosteo = DBNull.Value;
                else
                {
                    try
                    {
                        // Uses current-culture parsing; any parse error is replaced with the
                        // format message.
                        _FechaCosteo = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("La fecha del costeo debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }


        
        /// <summary>
        /// Decimal with up to 6 integer and 4 fraction digits, not negative, or DBNull.Value.
        /// </summary>
        public object ParticipacionPeso
        {
            get
            {
                if (_ParticipacionPeso == null)
                    _ParticipacionPeso = DBNull.Value;
                return _ParticipacionPeso;
            }
            set
            {
                int cantidadEnteros = 0, cantidadDecimales = 0;
                // Same limits as the cost fields; there is no upper bound on the value beyond the
                // digit counts.
                int maxEnteros = 6, maxDecimales = 4;
                string mensajeEnteros = "La participación del peso no puede tener más de " + maxEnteros.ToString() + " enteros.",
                    mensajeDecimales = "La participación del peso no puede tener más de " + maxDecimales.ToString() + " decimales",
                    mensajeFormatException = "La participación del peso debe ser numérica.",
                    mensajeMenorQueCero = "La participación del peso no puede ser menor que cero.";

                if (value == null)
                    _ParticipacionPeso = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _ParticipacionPeso = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _ParticipacionPeso = DBNull.Value;
                else
                {
                    //Almaceno el signo del número, para luego colocarlo.
                    string signo = string.Empty;
                    // A leading minus is removed and restored later so negatives fail with the
                    // specific message.
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Regex.Replace, reemplaza todos los que no son dígitos con el separador decimal
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", separador);
                    string[] numeros = value.ToString().Split(separador.ToCharArray());

                    if (numeros.GetLength(0) > 0) //Entero
                        cantidadEnteros = numeros[0].Length;
                    if (numeros.GetLength(0) > 1) //Decimal
                        cantidadDecimales = numeros[1].Length;

                    if (cantidadEnteros > maxEnteros)
                        throw new Exception(mensajeEnteros);
                    if (cantidadDecimales > maxDecimales)
                        throw new Exception(mensajeDecimales);

                    try
                    {
                        // Example with "." as separator: "45.5" stays "45.5", splits into 2 and 1
                        // digits, and parses to 45.5.
                        decimal participacionPeso = decimal.Parse(signo + value.ToString());

                        if (participacionPeso < 0)
                            throw new Exception(mensajeMenorQueCero);

                        _ParticipacionPeso = participacionPeso;
                    }
                    catch (FormatException formatException)
                    {
                        throw new Exception(mensajeFormatException);
                    }

                }
            }
        }


        
        /// <summary>
        /// Mirrors ParticipacionPeso with its own messages.
        /// </summary>
        public object ParticipacionCosto
        {
            get
            {
                if (_ParticipacionCosto == null)
                    _ParticipacionCosto = DBNull.Value;
                return _ParticipacionCosto;
            }
            set
            {
                int cantidadEnteros = 0, cantidadDecimales = 0;
                // Limits are 6 integer and 4 fraction digits.
                int maxEnteros = 6, maxDecimales = 4;
                string mensajeEnteros = "La participación del costo no puede tener más de " + maxEnteros.ToString() + " enteros.",
                    mensajeDecimales = "La participación del costo no puede tener más de " + maxDecimales.ToString() + " decimales",
                    mensajeFormatException = "La participación del costo debe ser numérica.",
                    mensajeMenorQueCero = "La participación del costo no puede ser menor que cero.";

                if (value == null)
                    _ParticipacionCosto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _ParticipacionCosto = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _ParticipacionCosto = DBNull.Value;
                else
                {
                    //Almaceno el signo del número, para luego colocarlo.
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Regex.Replace, reemplaza todos los que no son dígitos con el separador decimal
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", separador);
                    // Any non-digit, including spaces or a thousands mark, has become a separator,
                    // so "1 234" splits as "1" and "234" and is counted as three fraction digits.
                    string[] numeros = value.ToString().Split(separador.ToCharArray());

                    if (numeros.GetLength(0) > 0) //Entero
                        cantidadEnteros = numeros[0].Length;
                    if (numeros.GetLength(0) > 1) //Decimal
                        cantidadDecimales = numeros[1].Length;

                    if (cantidadEnteros > maxEnteros)
                        throw new Exception(mensajeEnteros);
                    if (cantidadDecimales > maxDecimales)
                        throw new Exception(mensajeDecimales);

                    try
                    {
                        // An input with more than one separator passes the digit checks on its
                        // first two parts but fails here as a FormatException.
                        decimal participacionCosto = decimal.Parse(signo + value.ToString());

                        if (participacionCosto < 0)
                            throw new Exception(mensajeMenorQueCero);

                        _ParticipacionCosto = participacionCosto;
                    }
                    catch (FormatException formatException)
                    {
                        throw new Exception(mensajeFormatException);
                    }

                }
            }
        }


        /// <summary>
        /// Decimal with up to 8 integer and 2 fraction digits, not negative; unlike the other
        /// decimals it respects permiteValoresVacios.
        /// </summary>
        public object CantidadPremix
        {
            get
            {
                if (_CantidadPremix == null)
                    _CantidadPremix = DBNull.Value;
                return _CantidadPremix;
            }
            set
            {
                int cantidadEnteros = 0, cantidadDecimales = 0;
                // Same limits as PesoReceta.
                int maxEnteros = 8, maxDecimales = 2;
                string mensajeVacio = "La cantidad de premix no puede estar vacía.",
                    mensajeEnteros = "La cantidad de premix no puede tener más de " + maxEnteros.ToString() + " enteros.",
                    mensajeDecimales = "La cantidad de premix no puede tener más de " + maxDecimales.ToString() + " decimales",
                    mensajeFormatException = "La cantidad de premix debe ser numérica.",
                    mensajeMenorQueCero = "La cantidad de premix no puede ser menor que cero.";

                // DBNull.Value is tested before the empty rule, so it is always accepted, even
                // when empty text would be rejected.
                if (value == null)
                    _CantidadPremix = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CantidadPremix = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _CantidadPremix = DBNull.Value;
                else
                {
                    // Only empty text arrives here with this condition true, so the required-value
                    // message is raised before any parsing.
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception(mensajeVacio);

                    //Almaceno el signo del número, para luego colocarlo.
                    string signo = string.Empty;
                    // Sign handling follows the other decimal setters.
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Regex.Replace, reemplaza todos los que no son dígitos con el separador decimal
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", separador);
                    string[] numeros = value.ToString().Split(separador.ToCharArray());

                    if (numeros.GetLength(0) > 0) //Entero
                        cantidadEnteros = numeros[0].Length;
                    if (numeros.GetLength(0) > 1) //Decimal
                        cantidadDecimales = numeros[1].Length;

                    if (cantidadEnteros > maxEnteros)
                        throw new Exception(mensajeEnteros);
                    if (cantidadDecimales > maxDecimales)
                        throw new Exception(mensajeDecimales);

                    try
                    {
                        // "-3" becomes -3 here and is rejected by the check below with the
                        // negative-value message.
                        decimal premix = decimal.Parse(signo + value.ToString());

                        if (premix < 0)
                            throw new Exception(mensajeMenorQueCero);

                        _CantidadPremix = premix;
                    }
                    catch (FormatException formatException)
                    {
                        throw new Exception(mensajeFormatException);
                    }

                }
            }
        }

        /// <summary>
        /// Stores a DateTime or DBNull.Value, with the same check order as FechaReceta.
        /// </summary>
        public object FechaElaboracion
        {
            get
            {
                if (_FechaElaboracion == null)
                    _FechaElaboracion = DBNull.Value;
                return _FechaElaboracion;
            }
            set
            {
                // Empty text is accepted as DBNull.Value only when permiteValoresVacios is true.
                if (value == null)
                    _FechaElaboracion = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _FechaElaboracion = DBNull.Value;
                else
                {
                    // Because DBNull.Value turns into empty text, assigning DBNull.Value throws
                    // here when empty values are not allowed.
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("La fecha de elaboración no puede estar vacía.");

                    // The literal text "null" still maps to DBNull.Value even when empty values
                    // are not allowed.
                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaElaboracion = DBNull.Value;
                    else
                    {
                        try
                        {
                            // Parsed with the current culture; a failed parse throws the format
                            // message and leaves the previous value in place.
                            _FechaElaboracion = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de elaboración debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as FechaElaboracion: required unless permiteValoresVacios is true, parsed
        /// with the current culture.
        /// </summary>
        public object FechaVencimiento
        {
            get
            {
                if (_FechaVencimiento == null)
                    _FechaVencimiento = DBNull.Value;
                return _FechaVencimiento;
            }
            set
            {
                // Null is stored as DBNull.Value without looking at permiteValoresVacios.
                if (value == null)
                    _FechaVencimiento = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _FechaVencimiento = DBNull.Value;
                else
                {
                    // Rejects empty text, and therefore DBNull.Value, when empty values are not
                    // allowed.
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("La fecha de vencimiento no puede estar vacía.");

                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaVencimiento = DBNull.Value;
                    else
                    {
                        try
                        {
                            // Any parse failure is caught by the bare catch and turned into the
                            // format message.
                            _FechaVencimiento = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de vencimiento debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Whole number in 0..32767 stored as int, or DBNull.Value; empty text depends on
        /// permiteValoresVacios.
        /// </summary>
        public object Duracion
        {
            get
            {
                if (_Duracion == null)
                    _Duracion = DBNull.Value;
                return _Duracion;
            }
            set
            {
                // Limit checked on the parsed number's digits.
                int maxDigitos = 5;

                if (value == null)
                    _Duracion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Duracion = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _Duracion = DBNull.Value;
                else
                {
                    // Reached with empty text only when empty values are not allowed.
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("La duración no puede estar vacía.");

                    short duracion = 0;
                    // Text such as "2.5", "abc" or "40000" fails the short parse and throws.
                    if (!short.TryParse(value.ToString().Trim(), out duracion))
                        throw new Exception("La duración debe ser numérica, entera y menor a 32000");

                    if (duracion < 0)
                        throw new Exception("La duración no debe ser menor que cero.");

                    if (duracion.ToString().Length > maxDigitos)
                        throw new Exception("La duración no puede tener más de " + maxDigitos.ToString() + " dígitos.");

                    // Stored widened to int, matching the other short-validated properties.
                    _Duracion = (int)duracion;
                }
            }
        }


    }
}
