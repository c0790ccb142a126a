/*
 * Validates and stores the fields of one record about a received product lot as object-typed
 * properties. These cover codes, dates, lot, guide and invoice numbers, supplier name and RUT,
 * yes/no checks, pH and temperatures. Each setter maps null, DBNull.Value, the text "null" and
 * often empty text to DBNull.Value (or to false for flags), checks length, numeric shape or date
 * format, and throws a plain Exception with a Spanish message on bad input. Setting
 * RutCompletoProveedor also fills the RUT body and check-digit fields that validaRut later joins.
 * FechaCongelacion and DuracionCongelado keep a value only when ProductoCongelado was set to true
 * before them.
 */
using System;

namespace Obj_Produccion
{
    /// <summary>
    /// Every property is typed object so a read can return either the validated value or
    /// DBNull.Value. Callers must cast reads to the stored type, which is decimal, DateTime,
    /// string, bool or int depending on the property.
    /// </summary>
    public class Obj_Rotulacion
    {
        #region Atributos
        /// <summary>
        /// Backing fields stay null until first touched. Most getters then write DBNull.Value into
        /// the field and return it, so the field itself stops being null after one read.
        /// ProductoCongelado and Vigente write false instead.
        /// </summary>
        private  object _CodRotulacion;
        private  object _CodMaterial;
        private  object _CodDerivado;
        private  object _FechaRecepcion;
        private  object _FechaVencimiento;
        private  object _NumeroLote; 
        private  object _NumeroGuia;
        private  object _NumeroFactura;
        /// <summary>
        /// _RutProveedor and _DVProveedor are written by their own setters and also directly by the
        /// RutCompletoProveedor setter. The body can therefore hold an int (own setter) or a string
        /// (full-RUT setter), depending on which path ran last.
        /// </summary>
        private  object _RutProveedor;
        private  object _DVProveedor;
        private  object _Observacion;
        private  object _Vigente;
        private  object _Producto;
        private  object _Proveedor;
        private  object _PesoNeto;
        private  object _Rotulo;
        private  object _Envase;
        private  object _EspecificacionesTecnicas;
        private  object _CondicionesTransporte;
        private  object _PH;
        private  object _TemperaturaProducto;
        private  object _TemperaturaVehiculo; 
        private  object _RutCompletoProveedor;
        private  object _EstadoAceptacion;
        private  object _ProductoCongelado;
        private  object _FechaCongelacion;
        private  object _DuracionCongelado;
        /// <summary>
        /// These six fields are read through null-coalescing getters that return DBNull.Value
        /// (false for _Verificacion) without writing it back. Unlike the getters above, they leave
        /// the field null after a read.
        /// </summary>
        private  object _NombreChofer, _Patente, _CantidadMuestreada, _UnidadMedidaMuestra, _Evaluacion, _Verificacion;
        /// <summary>
        /// Captured once per instance from the current culture, for example "," under es-CL or "."
        /// under en-US. Every numeric setter rewrites its input onto this character and then relies
        /// on decimal.Parse, which also uses the current culture, to read it as the decimal point.
        /// </summary>
        string separador = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        /// <summary>
        /// The parameterless constructor leaves this false. Then empty text sent to CodRotulacion,
        /// FechaRecepcion, FechaVencimiento, DuracionCongelado, NumeroLote, Proveedor or
        /// EstadoAceptacion throws. When true, those setters store DBNull.Value instead. The
        /// remaining setters ignore this flag.
        /// </summary>
        bool permiteValoresVacios = false;

        //Constructores
        public Obj_Rotulacion() { }
        public Obj_Rotulacion(bool permiteValoresVacios)
        {
            // Only this constructor can set the flag, and nothing changes it afterwards, so it
            // must be chosen when the instance is created.
            this.permiteValoresVacios = permiteValoresVacios;
        }
        #endregion
        /// <summary>
        /// Numeric code of at most 18 integer digits and no decimals, stored as decimal. Negatives
        /// are rejected, and empty text follows permiteValoresVacios.
        /// </summary>
        public object CodRotulacion
        {
            get
            {
                if (_CodRotulacion == null)
                    _CodRotulacion = DBNull.Value;
                return _CodRotulacion;
            }
            set
            {
                // After the split below, c and d hold the digit counts before and after the first
                // separator. max and maxD are the limits they are checked against; maxD 0 means
                // any fractional part fails.
                int c = 0;
                int d = 0;
                int max = 18;
                int maxD = 0;
                string emptyException = "El código de rotulación no puede estar vacío.";
                string tooMuch = "El código de rotulación no puede tener más de " + max.ToString() + " enteros.";
                string tooDec = "El código de rotulación no puede tener más de " + maxD.ToString() + " decimales";
                string noNumbers = "El código de rotulación debe ser numérico.";
                string valuesBelowZero = "El código de rotulación no puede ser menor que cero.";

                // null is handled first because every later branch calls value.ToString(). The |
                // and & operators used below do not short-circuit, so both operands are always
                // evaluated.
                if (value == null)
                    _CodRotulacion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CodRotulacion = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _CodRotulacion = DBNull.Value;
                else
                {

                    // When the flag is true, the branch above has already taken any empty text.
                    // Reaching this line with empty text therefore means empties are disallowed,
                    // and the exception fires.
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception(emptyException);

                    string negative = string.Empty;

                    // A leading minus is remembered, and every hyphen in the text is removed, so
                    // the digit counts below see only digits and separators. For example, "-12"
                    // leaves negative "-" and value "12", and the sign is put back only for
                    // parsing.
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negative = "-";
                    }

                    // Every non-digit, whether a thousands mark, space or letter, becomes the
                    // culture separator. With "," as separator, "1.500" becomes "1,500", the split
                    // then reads 3 decimals, and since maxD is 0 the code is rejected.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    // Index 0 is the integer part and index 1 the first fractional part. Any
                    // further parts are not counted, but decimal.Parse below still receives the
                    // whole string.
                    string[] largoDecimales = value.ToString().Split(separador.ToCharArray());

                    if (largoDecimales.GetLength(0) > 0)
                        c = largoDecimales[0].Length;

                    if (largoDecimales.GetLength(0) > 1)
                        d = largoDecimales[1].Length;

                    // Length checks run before parsing, so a 19-digit code fails with the
                    // integer-limit message instead of a parse error or overflow.
                    if (c > max)
                        throw new Exception(tooMuch);
                    else if (d > maxD)
                        throw new Exception(tooDec);
                    else
                    {
                        try
                        {
                            // Restoring the sign here means a negative number parses and is then
                            // refused by the below-zero check. That Exception is not a
                            // FormatException, so it passes through the catch unchanged.
                            decimal decimales = decimal.Parse(negative + value.ToString());
                            if (decimales < 0)
                                throw new Exception(valuesBelowZero);
                            _CodRotulacion = decimales;
                        }
                        catch (FormatException)
                        {
                            // Only FormatException is reworded. For example, "-" leaves an empty
                            // string after the hyphen is stripped, so decimal.Parse("-") fails and
                            // ends here.
                            throw new Exception(noNumbers);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Validation is delegated to a throwaway Obj_Producto. The value goes through its
        /// CodMaterial setter, and whatever its getter returns is stored here. Any exception thrown
        /// by that setter reaches this property's caller unchanged.
        /// </summary>
        public object CodMaterial
        {
            get
            {
                if (_CodMaterial == null)
                    _CodMaterial = DBNull.Value;
                return _CodMaterial;
            }
            set
            {
                // A fresh instance per assignment means no state is shared between calls. Only
                // that object's CodMaterial rules matter here.
                Obj_Producto producto = new Obj_Producto();

                producto.CodMaterial = value;

                _CodMaterial = producto.CodMaterial;

            }
        }
        /// <summary>
        /// Same delegation as CodMaterial, using Obj_Producto's CodDerivado setter and getter, so
        /// its rules and exceptions apply unchanged.
        /// </summary>
        public object CodDerivado
        {
            get
            {
                if (_CodDerivado == null)
                    _CodDerivado = DBNull.Value;
                return _CodDerivado;
            }
            set
            {
                Obj_Producto producto = new Obj_Producto();

                producto.CodDerivado = value;

                _CodDerivado = producto.CodDerivado;

              
            }
        }
        /// <summary>
        /// Product name text. Empty text always becomes DBNull.Value here, whatever
        /// permiteValoresVacios says.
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
                //Tamaño del Campo del nombre del producto
                int maxCaracteres = 200;

                if (value == null)
                    _Producto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Producto = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _Producto = DBNull.Value;
                else
                {

                    // Length is measured before trimming. A 199-character name padded with two
                    // spaces (201 characters) throws, even though the stored trimmed text would
                    // fit the 200 limit.
                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("El nombre del producto no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    _Producto = value.ToString().Trim();
                }
            }
        }
        /// <summary>
        /// Stored as a DateTime from DateTime.Parse under the current culture. The error text names
        /// dd-mm-aaaa, but any format that culture accepts will pass.
        /// </summary>
        public object FechaRecepcion
        {
            get
            {
                if (_FechaRecepcion == null)
                    _FechaRecepcion = DBNull.Value;
                return _FechaRecepcion;
            }
            set
            {
                // Empty text is tested before DBNull, and DBNull.Value.ToString() is empty. So
                // DBNull.Value is stored as DBNull when empties are allowed, but raises the
                // empty-date exception when they are not.
                if (value == null)
                    _FechaRecepcion = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _FechaRecepcion = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("La fecha de recepción no puede estar vacía.");

                    // Since DBNull.Value was already stored or rejected as empty above, in
                    // practice only the literal text "null" matches here.
                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaRecepcion = DBNull.Value;
                    else
                    {
                        try
                        {
                            _FechaRecepcion = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            // The bare catch turns any parse failure, including text such as
                            // "ayer", into this single message.
                            throw new Exception("La fecha de recepción debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same rules and order as FechaRecepcion, including the DBNull-as-empty behaviour. No code
        /// here compares the two dates.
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
                if (value == null)
                    _FechaVencimiento = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _FechaVencimiento = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("La fecha de vencimiento no puede estar vacía.");

                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaVencimiento = DBNull.Value;
                    else
                    {
                        try
                        {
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
        /// Flag read by the FechaCongelacion and DuracionCongelado setters. It must be assigned
        /// before them, because they discard their input as DBNull.Value whenever this reads false.
        /// </summary>
        public object ProductoCongelado
        {
            get
            {
                if (_ProductoCongelado == null)
                    _ProductoCongelado = false;
                return _ProductoCongelado;
            }
            set
            {
                // There is no DBNull or "null" check. DBNull.Value prints as empty text and
                // becomes false, while the text "null" reaches bool.Parse and throws.
                if (value == null)
                    _ProductoCongelado = false;
                else if (value.ToString() == string.Empty)
                    _ProductoCongelado = false;
                else
                {
                    try
                    {
                        // bool.Parse accepts only true or false spellings, in any case and with
                        // surrounding whitespace. Inputs such as "1" or "si" end in the format
                        // exception.
                        _ProductoCongelado = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de el indicador de producto congelado es incorrecto.");
                    }
                }
            }
        }
        /// <summary>
        /// Freezing date, kept only while ProductoCongelado is true. Otherwise the field is always
        /// DBNull.Value.
        /// </summary>
        public object FechaCongelacion
        {
            get
            {
                if (_FechaCongelacion == null)
                    _FechaCongelacion = DBNull.Value;
                return _FechaCongelacion;
            }
            set
            {
                // The cast cannot fail, because the getter returns either a stored bool or false.
                // When the flag is false, any input, even an unparseable date, is silently stored
                // as DBNull.Value.
                if ((bool)ProductoCongelado)
                {
                    // Unlike the other dates, empty text with empties disallowed is not rejected
                    // directly. It falls through to DateTime.Parse(""), which throws and surfaces
                    // as the format message.
                    if (value == null)
                        _FechaCongelacion = DBNull.Value;
                    else if (permiteValoresVacios & value.ToString() == string.Empty)
                        _FechaCongelacion = DBNull.Value;
                    else if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaCongelacion = DBNull.Value;
                    else
                    {
                        try
                        {
                            _FechaCongelacion = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de congelación debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
                else
                    _FechaCongelacion = DBNull.Value;
            }
        }
        /// <summary>
        /// Whole-number freezing duration, kept only while ProductoCongelado is true and stored as
        /// a boxed int.
        /// </summary>
        public object DuracionCongelado
        {
            get
            {
                if (_DuracionCongelado == null)
                    _DuracionCongelado = DBNull.Value;
                return _DuracionCongelado;
            }
            set
            {
                if ((bool)ProductoCongelado)
                {
                    //Tamaño de Campo
                    int maxDig = 5;
                    if (value == null)
                        _DuracionCongelado = DBNull.Value;
                    else if (value.ToString().Equals("null") | value == DBNull.Value)
                        _DuracionCongelado = DBNull.Value;
                    else if (permiteValoresVacios & value.ToString() == string.Empty)
                        _DuracionCongelado = DBNull.Value;
                    else
                    {
                        if (!permiteValoresVacios & value.ToString() == string.Empty)
                            throw new Exception("La duración del producto congelado no puede estar vacía.");

                        short numeroDuracion = 0;

                        // short.TryParse bounds the value to -32768..32767. So "40000" or "12.5"
                        // fail with the numeric message, while the trim lets " 30 " pass as 30.
                        if (!short.TryParse(value.ToString().Trim(), out numeroDuracion))
                            throw new Exception("La duración del producto congelado debe ser numérica, entera y menor a 32000");

                        // Negatives pass TryParse, so they are refused separately; "-5" parses and
                        // then throws here.
                        if (numeroDuracion < 0)
                            throw new Exception("La duración del producto congelado no debe ser menor que cero.");

                        if (numeroDuracion.ToString().Length > maxDig)
                            throw new Exception("La duración del producto congelado no puede tener más de " + maxDig.ToString() + " dígitos.");


                        // Widened to int before boxing, so anyone reading the field must unbox it
                        // as Int32, not Int16.
                        _DuracionCongelado = (int)numeroDuracion;
                    }
                }
                else
                    _DuracionCongelado = DBNull.Value;
            }
        }
        /// <summary>
        /// Lot number as free text of up to 50 characters, measured before trimming. Empty text
        /// follows permiteValoresVacios.
        /// </summary>
        public object NumeroLote
        { 
            get
            {
                if (_NumeroLote == null)
                    _NumeroLote = DBNull.Value;
                return _NumeroLote;
            }
            set
            {
                //Tamaño del Campo del número de lote
                int maxCaracteres = 50;

                if (value == null)
                    _NumeroLote = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _NumeroLote = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _NumeroLote = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("El número de lote no puede estar vacío.");

                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("El número de lote no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    _NumeroLote = value.ToString().Trim();
                }
            }
        }
        /// <summary>
        /// Same digit-count pattern as CodRotulacion: 18 integer digits and no decimals, negatives
        /// refused. Here, though, empty text always becomes DBNull.Value regardless of the flag.
        /// </summary>
        public object NumeroGuia
        {
            get
            {
                if (_NumeroGuia == null)
                    _NumeroGuia = DBNull.Value;
                return _NumeroGuia;
            }
            set
            {
                int c = 0;
                int d = 0;
                int max = 18;
                int maxD = 0;
                string tooMuch = "El número de guía no puede tener más de " + max.ToString() + " enteros.";
                string tooDec = "El número de guía no puede tener más de " + maxD.ToString() + " decimales";
                string noNumbers = "El número de guía debe ser numérico.";
                string valuesBelowZero = "El número de guía no puede ser menor que cero.";

                if (value == null)
                    _NumeroGuia = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _NumeroGuia = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _NumeroGuia = DBNull.Value;
                else
                {
                    string negative = string.Empty;

                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negative = "-";
                    }

                    // Digits pass through unchanged, but decimal.Parse drops leading zeros. So
                    // "000123" is stored as 123, and the original padding is lost.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    string[] largoDecimales = value.ToString().Split(separador.ToCharArray());

                    if (largoDecimales.GetLength(0) > 0)
                        c = largoDecimales[0].Length;

                    if (largoDecimales.GetLength(0) > 1)
                        d = largoDecimales[1].Length;

                    if (c > max)
                        throw new Exception(tooMuch);
                    else if (d > maxD)
                        throw new Exception(tooDec);
                    else
                    {
                        try
                        {
                            decimal decimales = decimal.Parse(negative + value.ToString());
                            if (decimales < 0)
                                throw new Exception(valuesBelowZero);
                            _NumeroGuia = decimales;
                        }
                        catch (FormatException)
                        {
                            throw new Exception(noNumbers);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Invoice number with the same 18-digit, no-decimal, non-negative rules as NumeroGuia.
        /// Empty text always becomes DBNull.Value.
        /// </summary>
        public object NumeroFactura
        {
            get
            {
                if (_NumeroFactura == null)
                    _NumeroFactura = DBNull.Value;
                return _NumeroFactura;
            }
            set
            {
                int c = 0;
                int d = 0;
                int max = 18;
                int maxD = 0;
                string tooMuch = "El número de la factura no puede tener más de " + max.ToString() + " enteros.";
                string tooDec = "El número de la factura no puede tener más de " + maxD.ToString() + " decimales";
                string noNumbers = "El número de la factura debe ser numérico.";
                string valuesBelowZero = "El número de la factura no puede ser menor que cero.";

                if (value == null)
                    _NumeroFactura = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _NumeroFactura = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _NumeroFactura = DBNull.Value;
                else
                {
                    string negative = string.Empty;

                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negative = "-";
                    }

                    // Thousands marks break this input. "1.234" under a "," culture becomes
                    // "1,234", and under a "." culture it stays "1.234". Either way the split
                    // reads 3 decimals, and with maxD 0 it throws the decimals message.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    string[] largoDecimales = value.ToString().Split(separador.ToCharArray());

                    if (largoDecimales.GetLength(0) > 0)
                        c = largoDecimales[0].Length;

                    if (largoDecimales.GetLength(0) > 1)
                        d = largoDecimales[1].Length;

                    if (c > max)
                        throw new Exception(tooMuch);
                    else if (d > maxD)
                        throw new Exception(tooDec);
                    else
                    {
                        try
                        {
                            decimal decimales = decimal.Parse(negative + value.ToString());
                            if (decimales < 0)
                                throw new Exception(valuesBelowZero);
                            _NumeroFactura = decimales;
                        }
                        catch (FormatException)
                        {
                            throw new Exception(noNumbers);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Supplier name or business name as text of up to 200 characters, measured before
        /// trimming. Empty text follows permiteValoresVacios.
        /// </summary>
        public object Proveedor
        {
            get
            {
                if (_Proveedor == null)
                    _Proveedor = DBNull.Value;
                return _Proveedor;
            }
            set
            {
                //Tamaño del Campo del nombre del proveedor
                int maxCaracteres = 200;

                if (value == null)
                    _Proveedor = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Proveedor = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _Proveedor = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("El nombre o razón social del proveedor no puede estar vacío.");

                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("El nombre o razón social del proveedor no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    _Proveedor = value.ToString().Trim();
                }
            }
        }
        /// <summary>
        /// Full RUT as typed. Assigning it also splits it into the body and check-digit fields that
        /// validaRut reads.
        /// </summary>
        public object RutCompletoProveedor
        {
            get
            {
                if (_RutCompletoProveedor == null)
                    _RutCompletoProveedor = DBNull.Value;
                return _RutCompletoProveedor;
            }
            set
            {
                //Tamaño del Campo del RUT
                int maxCaracteres = 10;

                if (value == null)
                    _RutCompletoProveedor = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _RutCompletoProveedor = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _RutCompletoProveedor = DBNull.Value;
                else
                {
                    // Dots, commas, slashes and underscores are removed, but the hyphen is kept.
                    // So "12.345.678-5" becomes "12345678-5", which is exactly the 10-character
                    // limit.
                    value = value.ToString().Trim().Replace(".", "").Replace(",", "").Replace("/", "").Replace("_", "");

                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("El rut completo del proveedor no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    // The stored full RUT is this cleaned text, hyphen included, not the original
                    // input.
                    _RutCompletoProveedor = value;

                    // With hyphens removed, the last character is the check digit and the rest is
                    // the body. For example, "12345678-5" yields "12345678" and "5".
                    value = value.ToString().Replace("-", "");

                    // These go straight into the fields, skipping the RutProveedor and DVProveedor
                    // setters. The body therefore stays a string and is not range-checked or
                    // trimmed here.
                    _RutProveedor = value.ToString().Substring(0,value.ToString().Length - 1);
                    _DVProveedor = value.ToString().Substring(value.ToString().Length - 1, 1);
                }
            }
        }
        /// <summary>
        /// RUT body as an int of at most 9 digits. Empty text always becomes DBNull.Value.
        /// </summary>
        public object RutProveedor
        {
            get
            {
                if (_RutProveedor == null)
                    _RutProveedor = DBNull.Value;
                return _RutProveedor;
            }
            set
            {
                //Tamaño del Campo del número de RUT
                int maxDig = 9;

                if (value == null)
                    _RutProveedor = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _RutProveedor = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _RutProveedor = DBNull.Value;
                else
                {
                    int numeroRut = 0;

                    // No separators are stripped here, unlike RutCompletoProveedor. So "12345678"
                    // becomes 12345678, while "12.345.678" fails with the numeric message.
                    if (!int.TryParse(value.ToString().Trim(), out numeroRut))
                        throw new Exception("El rut del proveedor debe ser numérico, entero y menor a 2147 millones");

                    if (numeroRut < 0)
                        throw new Exception("El rut del proveedor no debe ser menor que cero.");

                    // The digit count is taken from the parsed int, so leading zeros do not count.
                    // "0012345678" parses to 12345678, which has 8 digits, and is accepted.
                    if (numeroRut.ToString().Length > maxDig)
                        throw new Exception("El rut del proveedor no puede tener más de " + maxDig.ToString() + " dígitos.");

                    _RutProveedor = numeroRut;
                }
            }
        }
        /// <summary>
        /// One-character check digit stored as trimmed text.
        /// </summary>
        public object DVProveedor
        {
            get
            {
                if (_DVProveedor == null)
                    _DVProveedor = DBNull.Value;
                return _DVProveedor;
            }
            set
            {
                //Tamaño del Campo del dígito verificador
                int maxCaracteres = 1;

                if (value == null)
                    _DVProveedor = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _DVProveedor = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _DVProveedor = DBNull.Value;
                else
                {
                    // Length is checked before trimming, so " K" (2 characters) is rejected even
                    // though "K" alone would pass.
                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("El dígito verificador del rut del proveedor no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    _DVProveedor = value.ToString().Trim();
                }
            }
        }
        /// <summary>
        /// Net weight with up to 8 integer digits and 2 decimals, stored as decimal. Negatives are
        /// refused.
        /// </summary>
        public object PesoNeto
        {
            get
            {
                if (_PesoNeto == null)
                    _PesoNeto = DBNull.Value;
                return _PesoNeto;
            }
            set
            {
                int c = 0;
                int d = 0;
                int max = 8;
                int maxD = 2;
                string tooMuch = "El peso neto no puede tener más de " + max.ToString() + " enteros.";
                string tooDec = "El peso neto no puede tener más de " + maxD.ToString() + " decimales";
                string noNumbers = "El peso neto debe ser numérico.";
                string valuesBelowZero = "El peso neto no puede ser menor que cero.";

                if (value == null)
                    _PesoNeto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _PesoNeto = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _PesoNeto = DBNull.Value;
                else
                {
                    string negative = string.Empty;

                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negative = "-";
                    }

                    // Under a "," culture, "12345678,5" gives c 8 and d 1 and is stored as
                    // 12345678.5. "1234,567" gives d 3 and throws the decimals message.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    string[] largoDecimales = value.ToString().Split(separador.ToCharArray());

                    if (largoDecimales.GetLength(0) > 0)
                        c = largoDecimales[0].Length;

                    if (largoDecimales.GetLength(0) > 1)
                        d = largoDecimales[1].Length;

                    if (c > max)
                        throw new Exception(tooMuch);
                    else if (d > maxD)
                        throw new Exception(tooDec);
                    else
                    {
                        try
                        {
                            decimal decimales = decimal.Parse(negative + value.ToString());
                            if (decimales < 0)
                                throw new Exception(valuesBelowZero);
                            _PesoNeto = decimales;
                        }
                        catch (FormatException)
                        {
                            throw new Exception(noNumbers);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// The getter returns DBNull.Value when the property was never assigned, but the setter
        /// maps null and empty text to false. An untouched instance therefore reads DBNull, while
        /// one assigned "" reads false.
        /// </summary>
        public object Rotulo
        {
            get
            {
                if (_Rotulo == null)
                    _Rotulo = DBNull.Value;
                return _Rotulo;
            }
            set
            {
                if (value == null)
                    _Rotulo = false;
                else if (value.ToString() == string.Empty)
                    _Rotulo = false;
                else
                {
                    try
                    {
                        _Rotulo = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato del rotulo es incorrecto.");
                    }
                }
            }
        }
        /// <summary>
        /// Same bool handling as Rotulo: unset reads DBNull.Value, while null or empty input is
        /// stored as false.
        /// </summary>
        public object Envase
        {
            get
            {
                if (_Envase == null)
                    _Envase = DBNull.Value;
                return _Envase;
            }
            set
            {
                if (value == null)
                    _Envase = false;
                else if (value.ToString() == string.Empty)
                    _Envase = false;
                else
                {
                    try
                    {
                        _Envase = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de el envase es incorrecto.");
                    }
                }
            }
        }
        /// <summary>
        /// Same bool handling as Rotulo. The text "null" is not special-cased and makes bool.Parse
        /// throw.
        /// </summary>
        public object EspecificacionesTecnicas
        {
            get
            {
                if (_EspecificacionesTecnicas == null)
                    _EspecificacionesTecnicas = DBNull.Value;
                return _EspecificacionesTecnicas;
            }
            set
            {
                if (value == null)
                    _EspecificacionesTecnicas = false;
                else if (value.ToString() == string.Empty)
                    _EspecificacionesTecnicas = false;
                else
                {
                    try
                    {
                        _EspecificacionesTecnicas = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de las especificaciones técnicas es incorrecto.");
                    }
                }
            }
        }
        /// <summary>
        /// Same bool handling as Rotulo: unset reads DBNull.Value, null or empty input becomes
        /// false, and other text must parse as a bool.
        /// </summary>
        public object CondicionesTransporte
        {
            get
            {
                if (_CondicionesTransporte == null)
                    _CondicionesTransporte = DBNull.Value;
                return _CondicionesTransporte;
            }
            set
            {
                if (value == null)
                    _CondicionesTransporte = false;
                else if (value.ToString() == string.Empty)
                    _CondicionesTransporte = false;
                else
                {
                    try
                    {
                        _CondicionesTransporte = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de las condiciones de transporte es incorrecto.");
                    }
                }
            }
        }
        /// <summary>
        /// pH with the same limits as PesoNeto: 8 integer digits, 2 decimals, no negatives.
        /// </summary>
        public object PH
        {
            get
            {
                if (_PH == null)
                    _PH = DBNull.Value;
                return _PH;
            }
            set
            {
                int c = 0;
                int d = 0;
                int max = 8;
                int maxD = 2;
                string tooMuch = "El ph no puede tener más de " + max.ToString() + " enteros.";
                string tooDec = "El ph no puede tener más de " + maxD.ToString() + " decimales";
                string noNumbers = "El ph debe ser numérico.";
                string valuesBelowZero = "El ph no puede ser menor que cero.";

                if (value == null)
                    _PH = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _PH = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _PH = DBNull.Value;
                else
                {
                    string negative = string.Empty;

                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negative = "-";
                    }

                    // With "," as the culture separator, "7.25" becomes "7,25", giving c 1 and d
                    // 2, and decimal.Parse stores 7.25. Under a "." culture the text is unchanged
                    // and parses the same way.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    string[] largoDecimales = value.ToString().Split(separador.ToCharArray());

                    if (largoDecimales.GetLength(0) > 0)
                        c = largoDecimales[0].Length;

                    if (largoDecimales.GetLength(0) > 1)
                        d = largoDecimales[1].Length;

                    if (c > max)
                        throw new Exception(tooMuch);
                    else if (d > maxD)
                        throw new Exception(tooDec);
                    else
                    {
                        try
                        {
                            decimal decimales = decimal.Parse(negative + value.ToString());
                            if (decimales < 0)
                                throw new Exception(valuesBelowZero);
                            _PH = decimales;
                        }
                        catch (FormatException)
                        {
                            throw new Exception(noNumbers);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Product temperature with 8 integer digits and 2 decimals. There is no below-zero check,
        /// so negative readings are kept.
        /// </summary>
        public object TemperaturaProducto
        {
            get
            {
                if (_TemperaturaProducto == null)
                    _TemperaturaProducto = DBNull.Value;
                return _TemperaturaProducto;
            }
            set
            {
                int c = 0;
                int d = 0;
                int max = 8;
                int maxD = 2;
                string tooMuch = "La temperatura del producto no puede tener más de " + max.ToString() + " enteros.";
                string tooDec = "La temperatura del producto no puede tener más de " + maxD.ToString() + " decimales";
                string noNumbers = "La temperatura del producto debe ser numérica.";

                if (value == null)
                    _TemperaturaProducto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TemperaturaProducto = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TemperaturaProducto = DBNull.Value;
                else
                {
                    string negative = string.Empty;

                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negative = "-";
                    }

                    // The sign restored for parsing survives. Under a "," culture, "-18,5" loses
                    // its hyphen, splits into "18" and "5" (c 2, d 1), and decimal.Parse("-18,5")
                    // stores -18.5.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    string[] largoDecimales = value.ToString().Split(separador.ToCharArray());

                    if (largoDecimales.GetLength(0) > 0)
                        c = largoDecimales[0].Length;

                    if (largoDecimales.GetLength(0) > 1)
                        d = largoDecimales[1].Length;

                    if (c > max)
                        throw new Exception(tooMuch);
                    else if (d > maxD)
                        throw new Exception(tooDec);
                    else
                    {
                        try
                        {
                            decimal decimales = decimal.Parse(negative + value.ToString());
                            _TemperaturaProducto = decimales;
                        }
                        catch (FormatException)
                        {
                            throw new Exception(noNumbers);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Vehicle temperature with the same rules as TemperaturaProducto, including acceptance of
        /// negative values.
        /// </summary>
        public object TemperaturaVehiculo
        {
            get
            {
                if (_TemperaturaVehiculo == null)
                    _TemperaturaVehiculo = DBNull.Value;
                return _TemperaturaVehiculo;
            }
            set
            {
                int c = 0;
                int d = 0;
                int max = 8;
                int maxD = 2;
                string tooMuch = "La temperatura del vehiculo no puede tener más de " + max.ToString() + " enteros.";
                string tooDec = "La temperatura del vehiculo no puede tener más de " + maxD.ToString() + " decimales";
                string noNumbers = "La temperatura del vehiculo debe ser numérica.";
                
                if (value == null)
                    _TemperaturaVehiculo = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TemperaturaVehiculo = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TemperaturaVehiculo = DBNull.Value;
                else
                {
                    string negative = string.Empty;

                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negative = "-";
                    }

                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    string[] largoDecimales = value.ToString().Split(separador.ToCharArray());

                    if (largoDecimales.GetLength(0) > 0)
                        c = largoDecimales[0].Length;

                    if (largoDecimales.GetLength(0) > 1)
                        d = largoDecimales[1].Length;

                    if (c > max)
                        throw new Exception(tooMuch);
                    else if (d > maxD)
                        throw new Exception(tooDec);
                    else
                    {
                        try
                        {
                            decimal decimales = decimal.Parse(negative + value.ToString());
                            _TemperaturaVehiculo = decimales;
                        }
                        catch (FormatException)
                        {
                            throw new Exception(noNumbers);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Método que Valida el rut concatenado de la propiedad rut y dv de la clase.
        /// Lanza una excepción si el rut no es válido.
        /// </summary>
        public void validaRut()
        {
            // The RutProveedor getter turns an unset body into DBNull.Value, whose text is empty,
            // so nothing is checked until a body exists. Otherwise the raw body and check-digit
            // fields are joined, for example "12345678" and "5" into "123456785", and passed to
            // Util.S_Rut().Validar. A false result throws.
            if (RutProveedor.ToString() != string.Empty)
                if (!new Util.S_Rut().Validar(this._RutProveedor.ToString() + this._DVProveedor.ToString()))
                    throw new Exception("El rut del proveedor es incorrecto");
        }
        /// <summary>
        /// Free-text remark of up to 1000 characters, measured before trimming. Empty text always
        /// becomes DBNull.Value.
        /// </summary>
        public object Observacion
        {
            get
            {
                if (_Observacion == null)
                    _Observacion = DBNull.Value;
                return _Observacion;
            }
            set
            {
                //Tamaño del Campo de la observación
                int maxCaracteres = 1000;

                if (value == null)
                    _Observacion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Observacion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _Observacion = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("La observación no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    _Observacion = value.ToString().Trim();
                }
            }
        }
        /// <summary>
        /// Acceptance or rejection status as text of up to 50 characters. Empty text follows
        /// permiteValoresVacios.
        /// </summary>
        public object EstadoAceptacion
        {
            get
            {
                if (_EstadoAceptacion == null)
                    _EstadoAceptacion = DBNull.Value;
                return _EstadoAceptacion;
            }
            set
            {
                //Tamaño del Campo del estado de aceptación
                int maxCaracteres = 50;

                if (value == null)
                    _EstadoAceptacion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _EstadoAceptacion = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _EstadoAceptacion = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("El estado de aceptación o rechazo no puede estar vacío.");

                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("El estado de aceptación o rechazo no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    _EstadoAceptacion = value.ToString().Trim();
                }
            }
        }
        /// <summary>
        /// The setter stores whatever Obj_Valor.Texto returns for the input. The getter substitutes
        /// DBNull.Value only when reading.
        /// </summary>
        public object NombreChofer { get { return _NombreChofer ?? DBNull.Value; } set { _NombreChofer = Obj_Valor.Texto(value); } }
        public object Patente { get { return _Patente ?? DBNull.Value; } set { _Patente = Obj_Valor.Texto(value); } }
        /// <summary>
        /// The value is passed to Obj_Valor.Numero together with a label string, and its result is
        /// stored as is. Any exception from that call reaches the caller.
        /// </summary>
        public object CantidadMuestreada
        {
            get { return _CantidadMuestreada ?? DBNull.Value; }
            set { _CantidadMuestreada = Obj_Valor.Numero(value, "cantidad muestreada"); }
        }
        public object UnidadMedidaMuestra { get { return _UnidadMedidaMuestra ?? DBNull.Value; } set { _UnidadMedidaMuestra = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Same pattern as CantidadMuestreada: Obj_Valor.Numero receives the value with the label
        /// "evaluación".
        /// </summary>
        public object Evaluacion { get { return _Evaluacion ?? DBNull.Value; } set { _Evaluacion = Obj_Valor.Numero(value, "evaluación"); } }
        /// <summary>
        /// Reads false rather than DBNull.Value while unset, matching ProductoCongelado and
        /// Vigente. Input goes through Obj_Valor.Booleano.
        /// </summary>
        public object Verificacion { get { return _Verificacion ?? false; } set { _Verificacion = Obj_Valor.Booleano(value, "verificación"); } }
        /// <summary>
        /// Validity flag. Both the getter and the setter fall back to false, so this property never
        /// yields DBNull.Value.
        /// </summary>
        public object Vigente
        {
            get
            {
                if (_Vigente == null)
                    _Vigente = false;
                return _Vigente;
            }
            set
            {
                if (value == null)
                    _Vigente = false;
                else if (value.ToString() == string.Empty)
                    _Vigente = false;
                else
                {
                    try
                    {
                        // As with the other flags, only true or false spellings parse. The text
                        // "null" or "1" ends in the format exception.
                        _Vigente = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de La vigencia de la rotulación es incorrecto.");
                    }
                }
            }
        }
    }
}
