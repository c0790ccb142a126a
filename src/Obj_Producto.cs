using System;
using Util;
using Produccion;
using System.Text.RegularExpressions;
using static Obj_Produccion.Listados;
using System.Globalization;

namespace Obj_Produccion
{
    /// <summary>
    /// Holds one product, format or ingredient row as loosely typed properties. Each setter checks
    /// the incoming value and stores it already converted (int, decimal, bool, DateTime or trimmed
    /// string), throwing S_Excepcion or Exception with a Spanish message when it fails. Getters
    /// return DBNull.Value (or false for a few flags) instead of null for anything unset, so a read
    /// never yields null. Some setters read other properties, so assignment order matters (see
    /// UnidadMedida).
    /// </summary>
    public class Obj_Producto
    {
        #region VARIABLES STATICAS

        /// <summary>
        /// These are the only values OpcionFormatoValor accepts. Reordering the members changes
        /// which integers pass Enum.IsDefined and what each integer means.
        /// </summary>
        public enum OpcionFormato { Insertar, Actualizar, Precio, Duracion }
        #endregion
        #region VARIABLES DE INSTANCIA
        /// <summary>
        /// Upper-case fields back getters that return DBNull.Value (or false) without storing it.
        /// The leading-underscore fields have getters that write DBNull.Value, or false, into the
        /// field on first read.
        /// </summary>
        private object DESCRIPCION, PESO_BASE, UNIDAD_MEDIDA, CLASIFICACION, COSTO_PRODUCTO, IMPUESTO, TIPO_EQUIPO, COD_INSUMO, COD_TIPO, TIPO_PRODUCTO, PRODUCTO, TAMANO,
            VOLUMEN, MERMA, PRECIO, CANTIDAD_INSUMO, MEDIDA_INSUMO, FECHA_DESDE, FECHA_HASTA, DESCRIPCION_TIPO_PRODUCTO, FORMATO, PESO_VOLUMETRICO, PRECIO_LISTA, PESO_BRUTO,
            PROPORCION, PESO_RACION, FECHA_COSTO, TIPO_ALTERNATIVA, BATCH_TURNO, OBSERVACION, TIPO_FORMATO, VIGENTE, FIJAR_PESO_RACION;

        private object _CodMaterial, _CodDerivado, _PosicionInsumo, _TiempoInsumo, _TiempoCoccion, _TemperaturaCoccion, _VelocidadAgitacion,
                    _InstruccionesReceta, _ProductoCompuesto, _UnidadMedidaOpcional, _CodSubProducto, _Premix, _Envasadora1, _Envasadora2, _CodFormato,
                    _URLInfoNutricional, _TemperaturaRegeneracion, _InfoAlergenos, _InfoTrazas, _Participacion, _Duracion, _OpcionFormatoValor, _Porciones,
                    _TallaFormato, _CodProducto, _Conservación;
        
        /// <summary>
        /// Captured once per instance from the culture current at construction. The numeric setters
        /// turn '.' into this before calling decimal.Parse, which uses the culture current at parse
        /// time. With ',' as separator, "12.5" becomes "12,5" and parses as 12.5. With '.' the
        /// replace changes nothing.
        /// </summary>
        string separador = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        /// <summary>
        /// Defaults to false. For CodProducto, Participacion, CodFormato, Porciones, Duracion and
        /// CodMaterial it decides whether an empty string clears the value to DBNull (true) or is
        /// rejected (false). For TallaFormato and Conservacion, true lets an empty string through
        /// and stores it as "" rather than DBNull.
        /// </summary>
        private bool permiteValoresVacios = false;
        #endregion

        #region CONSTRUCTORES
        public Obj_Producto() { }
        /// <summary>
        /// The flag can also be changed later through PermitirValoresVacios.
        /// </summary>
        public Obj_Producto(bool permiteValoresVacios)
        {
            this.permiteValoresVacios = permiteValoresVacios;
        }
        #endregion

        #region METODOS SET AND GET

        /// <summary>
        /// Devuelve o asigna el codigo del producto
        /// </summary>
        public object CodProducto
        {
            get
            {
                if (_CodProducto == null)
                    _CodProducto = DBNull.Value;
                return _CodProducto;
            }
            // The stored value is always a boxed int from 0 to 99,999,999, or DBNull. null, DBNull
            // and the text "null" clear it. An empty string clears it or is rejected depending on
            // the empty-values flag.
            set
            {
                //Longitud maxima del codigo del Producto
                int maximaLongitud = 8;
                // null must be handled before the later branches, which all call value.ToString().
                if (value == null)
                    _CodProducto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CodProducto = DBNull.Value;
                else if (permiteValoresVacios == true && value.ToString() == string.Empty)
                    _CodProducto = DBNull.Value;
                else
                {
                    // Only reached with an empty string when the flag is false, since the previous
                    // branch already took the permitted case.
                    if (permiteValoresVacios == false && value.ToString() == string.Empty)
                        throw new Exception("El código del producto no puede estar vacío.");
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    int temp;
                    // Surrounding spaces are trimmed before parsing, so " 42 " is stored as 42.
                    if (int.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("El código del producto debe ser numérico, entero y menor a 2147 millones");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("El código del producto no debe ser menor que cero.");
                        // The digit count comes from the parsed number, not the input. "000000123"
                        // has nine characters but becomes 123 (three digits) and passes.
                        // "123456789" parses but has nine digits and is rejected.
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("El código del producto no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _CodProducto = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Codigo del subproducto
        /// </summary>
        public object CodSubProducto
        {
            get
            {
                if (_CodSubProducto == null)
                    _CodSubProducto = DBNull.Value;
                return _CodSubProducto;
            }
            // Same rules as CodProducto, storing an int from 0 to 99,999,999, except that an empty
            // string always clears to DBNull whatever the empty-values flag says.
            set
            {
                //Longitud maxima del codigo del Producto
                int maximaLongitud = 8;
                if (value == null)
                    _CodSubProducto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CodSubProducto = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _CodSubProducto = DBNull.Value;
                else
                {
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    int temp;
                    if (int.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("El código del subproducto debe ser numérico, entero y menor a 2147 millones");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("El código del subproducto no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("El código del subproducto no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _CodSubProducto = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la descripcion del Producto
        /// </summary>
        public object Descripcion
        {
            get
            {
                if (DESCRIPCION == null)
                    return DBNull.Value;
                else
                    return DESCRIPCION;
            }
            // Only the exact empty string is rejected; a string of spaces passes and is stored
            // trimmed as "". The 100-character limit counts the untrimmed input, surrounding
            // spaces included.
            set
            {
                if (value.Equals(""))
                    throw new S_Excepcion("E", "La descripción del producto no puede estar vacía.");
                if (value.ToString().Length > 100)
                    throw new S_Excepcion("E", "La descripción del producto no puede tener más de 100 carácteres");
                DESCRIPCION = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Devuelve o asigna el peso base del producto
        /// </summary>
        public object PesoBase
        {
            get
            {
                if (PESO_BASE == null)
                    return DBNull.Value;
                else
                    return PESO_BASE;
            }
            // Stores a decimal with at most 8 integer and 2 decimal characters, or DBNull. After
            // the `??` step the value is a string. null and DBNull, whose text is empty, therefore
            // reach the checks as "" and clear the field, as does the text "null".
            set
            {
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_MAXIMO = "El peso de la receta no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El peso de la receta no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El peso de la receta debe ser numérico.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                // Counts characters, not magnitude, and a leading minus sign counts as an integer
                // character: "-12345678" has 9 and is rejected. "12345678.99" passes with 8 and 2,
                // and "1.005" is rejected for 3 decimals.
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value == null)
                    PESO_BASE = DBNull.Value;
                else if (value.ToString().Equals("null") | value == (object)DBNull.Value)
                    PESO_BASE = DBNull.Value;
                else if (value.ToString().Equals(""))
                    PESO_BASE = DBNull.Value;
                else
                {
                    // Eight integer characters keep any accepted value far below decimal's limit.
                    // The catch below translates only FormatException.
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        PESO_BASE = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el campo Fijar Peso Racion
        /// </summary>
        public object FijarPesoRacion
        {
            get
            {
                if (FIJAR_PESO_RACION == null)
                    return DBNull.Value;
                else
                    return FIJAR_PESO_RACION;
            }
            // bool.Parse accepts "True" or "false" in any case, with surrounding spaces, but not
            // "1", "0" or an empty string. Those, and DBNull (whose text is empty), raise the
            // format error. Only null clears the field to DBNull.
            set
            {
                if (value == null)
                    FIJAR_PESO_RACION = DBNull.Value;
                else
                {
                    try
                    {
                        FIJAR_PESO_RACION = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "El formato de la opción fijar peso racion tipo es incorrecto.");
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna si va tener o no unidad de medida
        /// </summary>
        public object UnidadMedidaOpcional
        {
            get
            {
                if (_UnidadMedidaOpcional == null)
                    _UnidadMedidaOpcional = false;
                return _UnidadMedidaOpcional;
            }
            // null and "" leave it false; any other text must parse as a bool. The UnidadMedida
            // setter reads this value, so it must be assigned before UnidadMedida to take effect.
            set
            {
                if (value == null)
                    _UnidadMedidaOpcional = false;
                else if (value.ToString() == string.Empty)
                    _UnidadMedidaOpcional = false;
                else
                {
                    try
                    {
                        _UnidadMedidaOpcional = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de la verificacion de la obligatoriedad de la unidad de medida es incorrecto.");
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la unidad de medida del producto
        /// </summary>
        public object UnidadMedida
        {
            get
            {
                if (UNIDAD_MEDIDA == null)
                    return DBNull.Value;
                else
                    return UNIDAD_MEDIDA;
            }
            // Order matters: this reads UnidadMedidaOpcional and PesoBase, so both must be
            // assigned first. An unset PesoBase reads as DBNull, whose text is empty, so it counts
            // as empty here. When the unit is optional and both weight and unit are empty,
            // PESO_BASE is set to DBNull and the unit itself is left untouched. Otherwise the unit
            // is required, limited to 20 characters counted before trimming.
            set
            {
                //si la unidad de medida es opcional en caso de que no se cargue el peso base de la receta y la unidad de medida de la receta
                //el peso base es nulo en vez de ser vacio
                if ((bool)UnidadMedidaOpcional == true && PesoBase.ToString() == string.Empty && value.ToString() == string.Empty)
                    PESO_BASE = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new S_Excepcion("E", "La unidad de medida no puede estar vacía");
                    if (value.ToString().Length > 20)
                        throw new S_Excepcion("E", "La unidad de medida no puede tener más de 20 carácteres");
                    UNIDAD_MEDIDA = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el peso de la ración del producto
        /// </summary>
        public object PesoRacion
        {
            get
            {
                if (PESO_RACION == null)
                    return DBNull.Value;
                else
                    return PESO_RACION;
            }
            // Same 8 integer and 2 decimal limits as PesoBase. null, DBNull, "" and the text
            // "null" all clear it to DBNull. verificarRestoTamañoRacion parses this value as a
            // decimal, so it must hold a number before that check runs.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_MAXIMO = "El peso de la ración no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El peso de la ración no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El peso de la ración debe ser numérico.";
                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;

                // null and DBNull already arrive here as "" because of the `??` step and DBNull's
                // empty text, so they clear the field.
                if (value.ToString().Equals(""))
                    PESO_RACION = DBNull.Value;
                else if (value == null | value.ToString().Equals("null"))
                    PESO_RACION = DBNull.Value;
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        PESO_RACION = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la cantidad de batchs por turno
        /// </summary>
        public object BatchPorTurno
        {
            get
            {
                if (BATCH_TURNO == null)
                    return DBNull.Value;
                else
                    return BATCH_TURNO;
            }
            // Accepts at most 2 integer characters and 1 decimal, so values up to 99.9. "12.5"
            // passes, "100" is rejected for three integers and "1.25" for two decimals.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 2;
                int MAXIMO_DEC = 1;
                string ERROR_VACIO = "Debe ingresar la cantidad de batchs por turno.";
                string ERROR_MAXIMO = "La cantidad de batchs por turno no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "La cantidad de batchs por turno no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "La cantidad de batchs por turno debe ser numérica.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;

                // An empty entry is an error, and null and DBNull count as empty since they became
                // "" above. Only the literal text "null" clears the field to DBNull.
                if (value.ToString().Equals(""))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else if (value == null | value.ToString().Equals("null"))
                    BATCH_TURNO = DBNull.Value;
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        BATCH_TURNO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la clasificacion del producto
        /// </summary>
        public object Clasificacion
        {
            get
            {
                if (CLASIFICACION == null)
                    return DBNull.Value;
                else
                    return CLASIFICACION;
            }
            // DBNull and the text "null" clear it, and the exact empty string is rejected.
            // Non-string values are converted with ToString, so the number 7 is stored as "7". The
            // 50-character limit counts the input before trimming.
            set
            {
                int max = 50;
                if (value == null)
                    CLASIFICACION = DBNull.Value;
                else if (value.Equals("null") | value.Equals(DBNull.Value))
                    CLASIFICACION = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new S_Excepcion("E", "La clasificación no puede estar vacía.\nSeleccione o ingrese una clasificación.");
                    if (value.ToString().Length > max)
                        throw new S_Excepcion("E", "La clasificación no puede tener más de " + max.ToString() + " carácteres");
                    CLASIFICACION = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el tipo de alternativa del producto
        /// </summary>
        public object TipoAlternativa
        {
            get
            {
                if (TIPO_ALTERNATIVA == null)
                    return DBNull.Value;
                else
                    return TIPO_ALTERNATIVA;
            }
            // An empty string clears it to DBNull; otherwise up to 30 characters, counted before
            // trimming.
            set
            {
                if (value.Equals(""))
                    TIPO_ALTERNATIVA = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 30)
                        throw new S_Excepcion("E", "El tipo de alternativa del producto no puede tener más de 30 carácteres");
                    TIPO_ALTERNATIVA = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el costo del Producto
        /// </summary>
        public object CostoProducto
        {
            get
            {
                if (COSTO_PRODUCTO == null)
                    return DBNull.Value;
                else
                    return COSTO_PRODUCTO;
            }
            // Allows 8 integer and 2 decimal characters. null, DBNull and "" clear it. The text
            // "null" has no special case here and goes on to the numeric parse.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_MAXIMO = "El costo producto no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El costo producto no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El costo producto debe ser numérico.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                // The value is already a string here, with null and DBNull turned into "".
                if (value == null | value.ToString().Equals(""))
                    COSTO_PRODUCTO = DBNull.Value;
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        COSTO_PRODUCTO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la fecha del costo
        /// </summary>
        public object FechaCosto
        {
            get
            {
                if (FECHA_COSTO == null)
                    return DBNull.Value;
                else
                    return FECHA_COSTO;
            }
            // null, DBNull (whose text is empty) and "" clear it to DBNull. DateTime.Parse follows
            // the current culture's day and month order and keeps any time part. So a day-first
            // string is read as intended only where the culture puts the day first.
            set
            {
                if (value == null || value.ToString().Equals(""))
                    FECHA_COSTO = DBNull.Value;
                else
                {
                    try
                    {
                        FECHA_COSTO = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "La fecha del costo debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el tipo de equipo del producto
        /// </summary>
        public object TipoEquipo
        {
            get
            {
                if (TIPO_EQUIPO == null)
                    return DBNull.Value;
                else
                    return TIPO_EQUIPO;
            }
            // An empty string clears to DBNull; otherwise the text is limited to 20 characters,
            // counted before trimming. verificarTurbojetPesoRacion compares the stored text with
            // enum member names by exact, case-sensitive equality, so the stored spelling must
            // match those names.
            set
            {
                if (value.ToString().Equals(""))
                    TIPO_EQUIPO = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 20)
                        throw new S_Excepcion("E", "El tipo de equipo no puede tener más de 20 carácteres");
                    TIPO_EQUIPO = value.ToString().Trim();
                }

            }
        }

        /// <summary>
        /// Devuelve o asigna el impuesto del producto
        /// </summary>
        public object Impuesto
        {
            get
            {
                if (IMPUESTO == null)
                    return DBNull.Value;
                else
                    return IMPUESTO;
            }
            // Required: null, DBNull, "" and "null" all raise the empty error. Allows at most 3
            // integer and 2 decimal characters, so up to 999.99. "12.5" passes and "1000" is
            // rejected.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 3;
                int MAXIMO_DEC = 2;
                string ERROR_VACIO = "El impuesto no puede estar vacío.";
                string ERROR_MAXIMO = "El impuesto no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El impuesto no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El impuesto debe ser numérico.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else if (value == null | value.ToString().Equals("null"))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        IMPUESTO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }
        
        /// <summary>
        /// Devuelve o asigna si el producto es compuesto
        /// </summary>
        public object ProductoCompuesto
        {
            get
            {
                if (_ProductoCompuesto == null)
                    _ProductoCompuesto = DBNull.Value;
                return _ProductoCompuesto;
            }
            // null and "" store false, yet the getter returns DBNull while the field has never
            // been assigned. A reader therefore sees DBNull for "never set" and false for "set to
            // empty".
            set
            {
                if (value == null)
                    _ProductoCompuesto = false;
                else if (value.ToString() == string.Empty)
                    _ProductoCompuesto = false;
                else
                {
                    try
                    {
                        _ProductoCompuesto = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de si el producto es compuesto  o no es incorrecto.");
                    }
                }
            }
        }

        /// <summary>
        /// Tiempo de coccion
        /// </summary>
        public object TiempoCoccion
        {
            get
            {
                if (_TiempoCoccion == null)
                    _TiempoCoccion = DBNull.Value;
                return _TiempoCoccion;
            }
            // Accepts a whole number from 0 to 32,767 (the Int16 range) after trimming. null,
            // DBNull, "" and "null" clear it.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 5;
                if (value == null)
                    _TiempoCoccion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TiempoCoccion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TiempoCoccion = DBNull.Value;
                else
                {
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    short temp;
                    if (Int16.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("El tiempo de cocción debe ser numérico, entero y menor a 32000");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("El tiempo de cocción no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("El tiempo de cocción no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        // Stored widened to int, so a reader must unbox an int, not a short.
                        _TiempoCoccion = (int)temp;
                    }
                }
            }
        }

        /// <summary>
        /// Temperatura de coccion
        /// </summary>
        public object TemperaturaCoccion
        {
            get
            {
                if (_TemperaturaCoccion == null)
                    _TemperaturaCoccion = DBNull.Value;
                return _TemperaturaCoccion;
            }
            // Same rules as TiempoCoccion: 0 to 32,767 after trimming, stored as int, empty forms
            // cleared to DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 5;
                if (value == null)
                    _TemperaturaCoccion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TemperaturaCoccion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TemperaturaCoccion = DBNull.Value;
                else
                {
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    short temp;
                    if (Int16.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("La temperatura de cocción debe ser numérica, entera y menor a 32000");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("La temperatura de cocción no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("La temperatura de cocción no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _TemperaturaCoccion = (int)temp;
                    }
                }
            }
        }

        /// <summary>
        /// Velocidad de agitacion
        /// </summary>
        public object VelocidadAgitacion
        {
            get
            {
                if (_VelocidadAgitacion == null)
                    _VelocidadAgitacion = DBNull.Value;
                return _VelocidadAgitacion;
            }
            // Same rules as TiempoCoccion: 0 to 32,767 after trimming, stored as int, empty forms
            // cleared to DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 5;
                if (value == null)
                    _VelocidadAgitacion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _VelocidadAgitacion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _VelocidadAgitacion = DBNull.Value;
                else
                {
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    short temp;
                    if (Int16.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("La velocidad de agitación debe ser numérica, entera y menor a 32000");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("La velocidad de agitación no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("La velocidad de agitación no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _VelocidadAgitacion = (int)temp;
                    }
                }
            }
        }

        /// <summary>
        /// Instrucciones de la receta del producto
        /// </summary>
        public object InstruccionesReceta
        {
            get
            {
                if (_InstruccionesReceta == null)
                    _InstruccionesReceta = DBNull.Value;
                return _InstruccionesReceta;
            }
            // The 2000-character limit counts the input before trimming. null, DBNull, "" and
            // "null" clear it.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 2000;
                if (value == null)
                    _InstruccionesReceta = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _InstruccionesReceta = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _InstruccionesReceta = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maximaLongitud)
                        throw new Exception("Las instrucciones de la receta no puede tener más de " + maximaLongitud.ToString() + " carácteres");
                    else
                        _InstruccionesReceta = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// muestra un mensaje si el formato tiene peso de racion no fijo y el tipo de equipo es turbo jet o horno
        /// </summary>
        public void verificarTurbojetPesoRacion()
        {
            // An unset FijarPesoRacion reads as DBNull, whose empty text fails TryParse and leaves
            // ValorBool false, so it counts as not fixed.
            bool ValorBool;
            bool.TryParse(FijarPesoRacion.ToString(), out ValorBool);
            // Fires only for TurboJet or Horno equipment when the ration weight is not fixed. An
            // unset TipoEquipo is DBNull and never equals a name. The question is asked through
            // S_Excepcion().Pregunta, which returns a Windows Forms DialogResult. Only No throws
            // and stops the caller; any other answer returns normally.
            if ((this.TipoEquipo.Equals(TipoEquipos.TurboJet.ToString()) | this.TipoEquipo.Equals(TipoEquipos.Horno.ToString())) & !ValorBool)
                if (new S_Excepcion().Pregunta("El producto usa un tipo de equipo que sugiere que el peso de la ración podría ser fijo en ASP.\n¿Desea continuar de todas formas?", "¿Desea continuar?") == System.Windows.Forms.DialogResult.No)
                    throw new Exception("hay que fijar la racion");
        }

        /// <summary>
        /// Temperatura de regeneracion del producto
        /// </summary>
        public object TemperaturaRegeneracion
        {
            get
            {
                if (_TemperaturaRegeneracion == null)
                    _TemperaturaRegeneracion = DBNull.Value;
                return _TemperaturaRegeneracion;
            }
            // Same rules as TiempoCoccion: 0 to 32,767 after trimming, stored as int, empty forms
            // cleared to DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 5;
                if (value == null)
                    _TemperaturaRegeneracion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TemperaturaRegeneracion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TemperaturaRegeneracion = DBNull.Value;
                else
                {
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    short temp;
                    if (Int16.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("La temperatura de regeneración debe ser numérica, entera y menor a 32000");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("La temperatura de regeneración no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("La temperatura de regeneración no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _TemperaturaRegeneracion = (int)temp;
                    }
                }
            }
        }

        /// <summary>
        /// Informacion de los alergenos del producto
        /// </summary>
        public object InfoAlergenos
        {
            get
            {
                if (_InfoAlergenos == null)
                    _InfoAlergenos = DBNull.Value;
                return _InfoAlergenos;
            }
            // The 500-character limit counts the input before trimming. Every empty form clears it
            // to DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 500;
                if (value == null)
                    _InfoAlergenos = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _InfoAlergenos = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _InfoAlergenos = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maximaLongitud)
                        throw new Exception("La información de los alérgenos no puede tener más de " + maximaLongitud.ToString() + " carácteres");
                    else
                        _InfoAlergenos = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Informacion de las trazas del producto
        /// </summary>
        public object InfoTrazas
        {
            get
            {
                if (_InfoTrazas == null)
                    _InfoTrazas = DBNull.Value;
                return _InfoTrazas;
            }
            // The 500-character limit counts the input before trimming. Every empty form clears it
            // to DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 500;
                if (value == null)
                    _InfoTrazas = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _InfoTrazas = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _InfoTrazas = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maximaLongitud)
                        throw new Exception("La información de las trazas no puede tener más de " + maximaLongitud.ToString() + " carácteres");
                    else
                        _InfoTrazas = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el codigo del insumo
        /// </summary>
        public object CodInsumo
        {
            get
            {
                if (COD_INSUMO == null)
                    return DBNull.Value;
                else
                    return COD_INSUMO;
            }
            // The exact "" is rejected and the text "null" clears it to DBNull. The code is stored
            // as the text of the parsed int, so "007" becomes "7". Readers get a string back here,
            // not an int as with CodProducto.
            set
            {
                if (value.Equals(""))
                    throw new S_Excepcion("E", "El código del insumo no puede estar vacío");
                else if (value.Equals("null"))
                    COD_INSUMO = DBNull.Value;
                else
                {
                    try
                    {
                        int temp = int.Parse(value.ToString());
                        if (temp < 0)
                            throw new S_Excepcion("E", "El código del insumo no puede ser menor que cero");
                        else
                            COD_INSUMO = temp.ToString();
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "El código del insumo debe ser numérico");
                    }
                }
            }

        }

        /// <summary>
        /// Devuelve o asigna el codigo de la clasificacion
        /// </summary>
        public object CodTipoProducto
        {
            get
            {
                if (COD_TIPO == null)
                    return DBNull.Value;
                else
                    return COD_TIPO;
            }
            // The 5-character limit applies to the raw text before parsing, spaces and leading
            // zeros included. The stored value is the normalised int text, so "00012" is kept as
            // "12".
            set
            {
                if (value.Equals(""))
                    throw new S_Excepcion("E", "El código del tipo de producto o clasificación no puede estar vacío");
                else if (value.Equals("null"))
                    COD_TIPO = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 5)
                        throw new S_Excepcion("E", "El código del tipo de producto o clasificación no puede tener más de 5 dígitos.");
                    try
                    {
                        int temp = int.Parse(value.ToString());
                        if (temp < 0)
                            throw new S_Excepcion("E", "El código del tipo de producto o clasificación no puede ser menor que cero");
                        else
                            COD_TIPO = temp.ToString();
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "El código del tipo de producto o clasificación debe ser numérico");
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el tipo de producto o clasificación
        /// </summary>
        public object TipoProducto
        {
            get
            {
                if (TIPO_PRODUCTO == null)
                    return DBNull.Value;
                else
                    return TIPO_PRODUCTO;
            }
            // The exact "" is rejected and the text "null" clears it. Up to 20 characters, counted
            // before trimming.
            set
            {
                if (value.Equals(""))
                    throw new S_Excepcion("E", "La clasificación o tipo de producto no puede estar vacío");
                else if (value.Equals("null"))
                    TIPO_PRODUCTO = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 20)
                        throw new S_Excepcion("E", "La clasificación o tipo de producto no puede tener más de 20 carácteres");
                    TIPO_PRODUCTO = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la descripcion del Tipo de Producto
        /// </summary>
        public object DescripcionTipoProducto
        {
            get
            {
                if (DESCRIPCION_TIPO_PRODUCTO == null)
                    return DBNull.Value;
                else
                    return DESCRIPCION_TIPO_PRODUCTO;
            }
            // An empty string clears it to DBNull; otherwise up to 50 characters, counted before
            // trimming.
            set
            {
                if (value.Equals(""))
                    DESCRIPCION_TIPO_PRODUCTO = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 50)
                        throw new S_Excepcion("E", "La descripción tipo de producto no puede tener más de 50 carácteres");
                    DESCRIPCION_TIPO_PRODUCTO = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el insumo de un Producto
        /// </summary>
        public object Insumo
        {
            get
            {
                if (PRODUCTO == null)
                    return DBNull.Value;
                else
                    return PRODUCTO;
            }
            // Backed by the PRODUCTO field. The exact "" is rejected, and up to 100 characters are
            // allowed, counted before trimming.
            set
            {
                if (value.Equals(""))
                    throw new S_Excepcion("E", "El nombre del producto no puede estar vacío");
                if (value.ToString().Length > 100)
                    throw new S_Excepcion("E", "El nombre del producto no puede tener más de 100 carácteres");
                PRODUCTO = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Devuelve o asigna la observacion de un Producto
        /// </summary>
        public object Observacion
        {
            get
            {
                if (OBSERVACION == null)
                    return DBNull.Value;
                else
                    return OBSERVACION;
            }
            // An empty string clears it to DBNull; otherwise up to 100 characters, counted before
            // trimming.
            set
            {
                if (value.Equals(""))
                    OBSERVACION = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100)
                        throw new S_Excepcion("E", "La observación no puede tener más de 100 carácteres");
                    OBSERVACION = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el indicador de premix
        /// </summary>
        public object Premix
        {
            get
            {
                if (_Premix == null)
                    _Premix = false;
                return _Premix;
            }
            // null and "" keep it false, and the getter also returns false when unset, so this
            // never reads as DBNull.
            set
            {
                if (value == null)
                    _Premix = false;
                else if (value.ToString() == string.Empty)
                    _Premix = false;
                else
                {
                    try
                    {
                        _Premix = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de el indicador de premix es incorrecto.");
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la participación del peso
        /// </summary>
        public object Participacion
        {
            get
            {
                if (_Participacion == null)
                    _Participacion = DBNull.Value;
                return _Participacion;
            }
            // Stored as a decimal from 0 to 9.9999: one integer digit and up to four decimals.
            // null, DBNull and the text "null" clear it. An empty string follows the empty-values
            // flag.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 1;
                int MAXIMO_DEC = 4;
                string ERROR_VACIO = "La participación del peso no puede estar vacía.";
                string ERROR_MAXIMO = "La participación del peso no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "La participación del peso no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "La participación del peso debe ser numérica.";
                string ERROR_NEGATIVO = "La participación del peso no puede ser menor que cero.";

                if (value == null)
                    _Participacion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Participacion = DBNull.Value;
                else if (permiteValoresVacios == true && value.ToString() == string.Empty)
                    _Participacion = DBNull.Value;
                else
                {
                    //En caso de que no se permitan valores vacios se lanza la excepcion
                    if (permiteValoresVacios == false && value.ToString() == string.Empty)
                        throw new Exception(ERROR_VACIO);

                    //en caso de recibir un valor negativo se almacena el signo en esta variable para luego realizar la validacion
                    string signo = string.Empty;
                    // Every minus sign is removed and a single one is put back in front before
                    // parsing. So "-0.5" becomes -0.5 and is rejected by the negative check, while
                    // "-0" parses to zero and is accepted.
                    if (value.ToString().StartsWith("-") == true)
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Se reemplaza todo caracter no numerico por el separador decimal de la configuracion regional del PC
                    value = Regex.Replace(value.ToString(), @"\D", separador);
                    //Se separa la cadena en parte entera y parte decimal
                    string[] vec = value.ToString().Split(separador.ToCharArray());
                    // Every non-digit has already become the separator, so "0.25" and "0,25" both
                    // split into "0" and "25" in any culture. "0.12345" is rejected for five
                    // decimals and "12" for two integer digits.
                    if (vec.GetLength(0) > 0)
                        numero = vec[0].Length;
                    if (vec.GetLength(0) > 1)
                        decimales = vec[1].Length;

                    // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new Exception(ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new Exception(ERROR_MAXIMO_DEC);

                    try
                    {
                        //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        decimal temp = decimal.Parse(signo + value.ToString());
                        // ERROR_NEGATIVO is a plain Exception, not a FormatException, so it passes
                        // the catch below unchanged and reaches the caller with its own message.
                        if (temp < decimal.Zero)
                            throw new Exception(ERROR_NEGATIVO);
                        _Participacion = temp;
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico
                    {
                        throw new Exception(ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el tamaño de un Producto segun su unidad de medida
        /// </summary>
        public object Tamano
        {
            get
            {
                if (TAMANO == null)
                    return DBNull.Value;
                else
                    return TAMANO;
            }
            // Required: null, DBNull, "" and "null" all raise the empty error. Allows at most 7
            // integer and 3 decimal characters, so "1234567.125" passes.
            // verificarRestoTamañoRacion converts this value to grams using UnidadMedida.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 7;
                int MAXIMO_DEC = 3;
                string ERROR_VACIO = "El tamaño del producto no puede estar vacío.";
                string ERROR_MAXIMO = "El tamaño del producto no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El tamaño del producto no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El tamaño del producto debe ser numérico.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else if (value == null | value.ToString().Equals("null"))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        TAMANO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la URL del archivo de la informacion nutricional
        /// </summary>
        public object URLInfoNutricional
        {
            get
            {
                if (_URLInfoNutricional == null)
                    _URLInfoNutricional = DBNull.Value;
                return _URLInfoNutricional;
            }
            // The 500-character limit counts the input before trimming. Every empty form clears it
            // to DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 500;
                if (value == null)
                    _URLInfoNutricional = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _URLInfoNutricional = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _URLInfoNutricional = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maximaLongitud)
                        throw new Exception("La URL de la información nutricional no puede tener más de " + maximaLongitud.ToString() + " carácteres");
                    else
                        _URLInfoNutricional = value.ToString().Trim();
                }
            }
        }


        /// <summary>
        /// Devuelve o asigna el volumen de un Producto segun su unidad de medida
        /// </summary>
        public object Volumen
        {
            get
            {
                if (VOLUMEN == null)
                    return DBNull.Value;
                else
                    return VOLUMEN;
            }
            // Optional, with at most 8 integer and 2 decimal characters. Every empty form,
            // including "null", clears it to DBNull.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_MAXIMO = "El volumen no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El volumen no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El volumen debe ser numérico.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    VOLUMEN = DBNull.Value;
                else if (value == null | value.ToString().Equals("null"))
                    VOLUMEN = DBNull.Value;
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        VOLUMEN = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la merma de un Producto segun su unidad de medida
        /// </summary>
        public object Merma
        {
            get
            {
                if (MERMA == null)
                    return DBNull.Value;
                else
                    return MERMA;
            }
            // Optional, with at most 6 integer and 4 decimal characters. "0.0525" and "123456.5"
            // pass, while "1234567" is rejected. Every empty form clears it to DBNull.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 6;
                int MAXIMO_DEC = 4;
                string ERROR_MAXIMO = "La merma no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "La merma no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "La merma debe ser numérica.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    MERMA = DBNull.Value;
                else if (value == null | value.ToString().Equals("null"))
                    MERMA = DBNull.Value;
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        MERMA = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el valor del precio de Producto
        /// </summary>
        public object Precio
        {
            get
            {
                if (PRECIO == null)
                    return DBNull.Value;
                else
                    return PRECIO;
            }
            // Optional, with at most 8 integer and 2 decimal characters. Every empty form,
            // including "null", clears it to DBNull.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_MAXIMO = "El precio del insumo no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El precio del insumo no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El precio del insumo debe ser numérico.";



                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    PRECIO = DBNull.Value;
                else if (value == null | value.ToString().Equals("null"))
                    PRECIO = DBNull.Value;
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        PRECIO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la fecha desde del precio del producto
        /// </summary>
        public object FechaDesde
        {
            get
            {
                if (FECHA_DESDE == null)
                    return DBNull.Value;
                else
                    return FECHA_DESDE;
            }
            // The null test must come first, because the following value.Equals calls would throw
            // on null. DBNull.Equals("") is false, so DBNull skips the empty error and is cleared
            // like the text "null". Only the exact empty string is rejected.
            set
            {
                if (value == null)
                    FECHA_DESDE = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new S_Excepcion("E", "La fecha desde del precio no puede estar vacía.");
                    if (value == DBNull.Value | value.Equals("null"))
                        FECHA_DESDE = DBNull.Value;
                    else
                    {
                        try
                        {
                            FECHA_DESDE = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new S_Excepcion("E", "La fecha desde del precio debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la fecha hasta del precio del producto
        /// </summary>
        public object FechaHasta
        {
            get
            {
                if (FECHA_HASTA == null)
                    return DBNull.Value;
                else
                    return FECHA_HASTA;
            }
            // `||` short-circuits, so null never reaches Equals. Unlike FechaDesde, an empty
            // string is allowed here and clears the field.
            set
            {
                if (value == null || value.Equals(""))
                    FECHA_HASTA = DBNull.Value;
                else
                {
                    try
                    {
                        FECHA_HASTA = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "La fecha hasta del precio debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la cantidad del insumo del Producto
        /// </summary>
        public object CantidadInsumo
        {
            get
            {
                if (CANTIDAD_INSUMO == null)
                    return DBNull.Value;
                else
                    return CANTIDAD_INSUMO;
            }
            // Required, with the same 8 integer and 2 decimal limits as PesoBase. null, DBNull, ""
            // and "null" all raise the empty error.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_VACIO = "La cantidad no puede estar vacía.";
                string ERROR_MAXIMO = "La cantidad no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "La cantidad no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "La cantidad debe ser numérica.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else if (value == null | value.ToString().Equals("null"))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        CANTIDAD_INSUMO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la unidad de medida del insumo del Producto
        /// </summary>
        public object UnidadMedidaInsumo
        {
            get
            {
                if (MEDIDA_INSUMO == null)
                    return DBNull.Value;
                else
                    return MEDIDA_INSUMO;
            }
            // The exact "" is rejected. Up to 20 characters, counted before trimming.
            set
            {
                if (value.Equals(""))
                    throw new S_Excepcion("E", "La unidad de medida del insumo no puede estar vacía");
                if (value.ToString().Length > 20)
                    throw new S_Excepcion("E", "La unidad de medida del insumo no puede tener más de 20 carácteres");
                MEDIDA_INSUMO = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Devuelve o asigna las medidas de la envasadora del producto
        /// </summary>
        public object Envasadora1
        {
            get
            {
                if (_Envasadora1 == null)
                    _Envasadora1 = DBNull.Value;
                return _Envasadora1;
            }
            // Accepts 0 to 999.9: three integer digits and one decimal, stored as a decimal. Sign
            // and separator handling match Participacion, so "12.5" and "12,5" both give 12.5 in
            // any culture. "1000" and "12.55" are rejected. null, DBNull, "null" and "" always
            // clear it, whatever the empty-values flag says.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 3;
                int MAXIMO_DEC = 1;
                string ERROR_MAXIMO = "La medida de la envasadora no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "La medida de la envasadora no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "La medida de la envasadora debe ser numérica.";
                string ERROR_NEGATIVO = "La medida de la envasadora no puede ser menor que cero.";

                if (value == null)
                    _Envasadora1 = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Envasadora1 = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _Envasadora1 = DBNull.Value;
                else
                {

                    //en caso de recibir un valor negativo se almacena el signo en esta variable para luego realizar la validacion
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-") == true)
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Se reemplaza todo caracter no numerico por el separador decimal de la configuracion regional del PC
                    value = Regex.Replace(value.ToString(), @"\D", separador);
                    //Se separa la cadena en parte entera y parte decimal
                    string[] vec = value.ToString().Split(separador.ToCharArray());
                    if (vec.GetLength(0) > 0)
                        numero = vec[0].Length;
                    if (vec.GetLength(0) > 1)
                        decimales = vec[1].Length;

                    // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new Exception(ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new Exception(ERROR_MAXIMO_DEC);

                    try
                    {
                        //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        decimal temp = decimal.Parse(signo + value.ToString());
                        if (temp < decimal.Zero)
                            throw new Exception(ERROR_NEGATIVO);
                        _Envasadora1 = temp;
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico
                    {
                        throw new Exception(ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna las medidas de la envasadora del producto
        /// </summary>
        public object Envasadora2
        {
            get
            {
                if (_Envasadora2 == null)
                    _Envasadora2 = DBNull.Value;
                return _Envasadora2;
            }
            // Same rules as Envasadora1: 0 to 999.9, any non-digit taken as the decimal point,
            // negatives rejected, empty always cleared to DBNull.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 3;
                int MAXIMO_DEC = 1;
                string ERROR_MAXIMO = "La medida de la envasadora no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "La medida de la envasadora no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "La medida de la envasadora debe ser numérica.";
                string ERROR_NEGATIVO = "La medida de la envasadora no puede ser menor que cero.";

                if (value == null)
                    _Envasadora2 = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Envasadora2 = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _Envasadora2 = DBNull.Value;
                else
                {
                    //en caso de recibir un valor negativo se almacena el signo en esta variable para luego realizar la validacion
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-") == true)
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Se reemplaza todo caracter no numerico por el separador decimal de la configuracion regional del PC
                    value = Regex.Replace(value.ToString(), @"\D", separador);
                    //Se separa la cadena en parte entera y parte decimal
                    string[] vec = value.ToString().Split(separador.ToCharArray());
                    if (vec.GetLength(0) > 0)
                        numero = vec[0].Length;
                    if (vec.GetLength(0) > 1)
                        decimales = vec[1].Length;

                    // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new Exception(ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new Exception(ERROR_MAXIMO_DEC);

                    try
                    {
                        //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        decimal temp = decimal.Parse(signo + value.ToString());
                        if (temp < decimal.Zero)
                            throw new Exception(ERROR_NEGATIVO);
                        _Envasadora2 = temp;
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico
                    {
                        throw new Exception(ERROR_NUMERO_DEC);
                    }
                }
            }
        }
        
        /// <summary>
        /// Devuelve o asigna si el producto esta vigente
        /// </summary>
        public object Vigente
        {
            get
            {
                if (VIGENTE == null)
                    return false;
                else
                    return VIGENTE;
            }
            // The getter returns false, never DBNull, while unset. In the setter null gives false,
            // but "" and DBNull fail bool.Parse and raise the format error.
            set
            {
                if (value == null)
                    VIGENTE = false;
                else
                {
                    try
                    {
                        VIGENTE = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "El formato de la vigencia es incorrecto.");
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la proporcion de peso del insumo respecto de un producto principal
        /// </summary>
        public object Proporcion
        {
            get
            {
                if (PROPORCION == null)
                    return DBNull.Value;
                else
                    return PROPORCION;
            }
            // A whole number from 0 to 100, parsed as a short and stored as its text, so "050" is
            // kept as "50". The text "null" clears it and the exact "" is rejected.
            set
            {
                if (value.Equals(""))
                    throw new S_Excepcion("E", "La proporción puede estar vacía");
                else if (value.Equals("null"))
                    PROPORCION = DBNull.Value;
                else
                {
                    try
                    {
                        short temp = short.Parse(value.ToString());
                        if (temp < 0)
                            throw new S_Excepcion("E", "La proporcion no puede ser menor que cero");
                        else if (temp > 100)
                            throw new S_Excepcion("E", "La proporcion no puede ser mayor que 100");
                        else
                            PROPORCION = temp.ToString();
                    }
                    catch
                    {
                        throw new S_Excepcion("E", "La proporcion debe ser numérica entre 0 y 100");
                    }
                }
            }

        }

        /// <summary>
        /// Posicion del insumo
        /// </summary>
        public object PosicionInsumo
        {
            get
            {
                if (_PosicionInsumo == null)
                    _PosicionInsumo = DBNull.Value;
                return _PosicionInsumo;
            }
            // Same rules as TiempoCoccion: 0 to 32,767 after trimming, stored as int, empty forms
            // cleared to DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 5;
                if (value == null)
                    _PosicionInsumo = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _PosicionInsumo = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _PosicionInsumo = DBNull.Value;
                else
                {
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    short temp;
                    if (Int16.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("La posición del insumo debe ser numérico, entero y menor a 32000");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("La posición del insumo no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("La posición del insumo no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _PosicionInsumo = (int)temp;
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el tiempo del insumo dentro de la receta y el orden de incorporación del mismo
        /// </summary>
        public object TiempoInsumo
        {
            get
            {
                if (_TiempoInsumo == null)
                    _TiempoInsumo = DBNull.Value;
                return _TiempoInsumo;
            }
            // Same rules as TiempoCoccion: 0 to 32,767 after trimming, stored as int, empty forms
            // cleared to DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 5;
                if (value == null)
                    _TiempoInsumo = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TiempoInsumo = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TiempoInsumo = DBNull.Value;
                else
                {
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    short temp;
                    if (Int16.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("El tiempo del insumo debe ser numérico, entero y menor a 32000");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("El tiempo del insumo no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("El tiempo del insumo no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _TiempoInsumo = (int)temp;
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el codigo del formato
        /// </summary>
        public object CodFormato
        {
            get
            {
                if (_CodFormato == null)
                    _CodFormato = DBNull.Value;
                return _CodFormato;
            }
            // The 9-digit limit keeps the code at most 999,999,999, below int's 2,147,483,647. So
            // "1234567890" parses as an int but is rejected here. An empty string follows the
            // empty-values flag, and the value is stored as an int.
            set
            {
                //Longitud maxima del codigo del Formato
                int maximaLongitud = 9;
                if (value == null)
                    _CodFormato = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CodFormato = DBNull.Value;
                else if (permiteValoresVacios == true && value.ToString() == string.Empty)
                    _CodFormato = DBNull.Value;
                else
                {
                    if (permiteValoresVacios == false && value.ToString() == string.Empty)
                        throw new Exception("El código del formato no puede estar vacío.");

                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    int temp;
                    if (int.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("El código del formato debe ser numérico, entero y menor a 2147 millones");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("El código del formato no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("El código del formato no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _CodFormato = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna la descripcion del formato
        /// </summary>
        public object Formato
        {
            get
            {
                if (FORMATO == null)
                    return DBNull.Value;
                else
                    return FORMATO;
            }
            // The exact "" is rejected. Up to 50 characters, counted before trimming.
            set
            {
                if (value.Equals(""))
                    throw new S_Excepcion("E", "La descripción del formato no debe estar vacía");
                if (value.ToString().Length > 50)
                    throw new S_Excepcion("E", "La descripción del formato no puede tener más de 50 carácteres");
                FORMATO = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Devuelve o asigna el peso volumetrico del envase de un formato
        /// </summary>
        public object PesoVolumetrico
        {
            get
            {
                if (PESO_VOLUMETRICO == null)
                    return DBNull.Value;
                else
                    return PESO_VOLUMETRICO;
            }
            // Optional, with at most 8 integer and 2 decimal characters. Every empty form,
            // including "null", clears it to DBNull.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_MAXIMO = "El peso volumétrico no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El peso volumétrico no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El peso volumétrico debe ser numérico.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    PESO_VOLUMETRICO = DBNull.Value;
                else if (value == null | value.ToString().Equals("null"))
                    PESO_VOLUMETRICO = DBNull.Value;
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        PESO_VOLUMETRICO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el peso bruto del envase de un formato
        /// </summary>
        public object PesoBruto
        {
            get
            {
                if (PESO_BRUTO == null)
                    return DBNull.Value;
                else
                    return PESO_BRUTO;
            }
            // Required, with at most 8 integer and 2 decimal characters. Every empty form,
            // including null and DBNull, raises the empty error.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_VACIO = "El peso bruto no puede estar vacío.";
                string ERROR_MAXIMO = "El peso bruto no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El peso bruto no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El peso bruto debe ser numérico.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else if (value == null | value.ToString().Equals("null"))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        PESO_BRUTO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }

            }
        }

        /// <summary>
        /// Devuelve o asigna el precio de lista del formato
        /// </summary>
        public object PrecioLista
        {
            get
            {
                if (PRECIO_LISTA == null)
                    return DBNull.Value;
                else
                    return PRECIO_LISTA;
            }
            // Required, with at most 8 integer and 2 decimal characters. Every empty form,
            // including null and DBNull, raises the empty error.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 8;
                int MAXIMO_DEC = 2;
                string ERROR_VACIO = "El precio de lista no puede estar vacío.";
                string ERROR_MAXIMO = "El precio de lista no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El precio de lista no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El precio de lista debe ser numérico.";

                //Se reemplaza el separador decimal '.' (default de teclado y programacion) por el separador decimal de la configuracion regional del PC
                value = (value ?? string.Empty).ToString().Replace(".", separador);
                //Se separa la cadena en parte entera y parte decimal
                string[] vec = value.ToString().Split(separador.ToCharArray());
                if (vec.GetLength(0) > 0)
                    numero = vec[0].Length;
                if (vec.GetLength(0) > 1)
                    decimales = vec[1].Length;
                if (value.ToString().Equals(""))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else if (value == null | value.ToString().Equals("null"))
                    throw new S_Excepcion("E", ERROR_VACIO);
                else
                {  // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new S_Excepcion("E", ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new S_Excepcion("E", ERROR_MAXIMO_DEC);
                    try
                    {  //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        PRECIO_LISTA = decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico                    
                    {
                        throw new S_Excepcion("E", ERROR_NUMERO_DEC);
                    }
                }

            }
        }

        /// <summary>
        /// Devuelve o asigna la cantidad de porciones de ración que contiene un envase de un determinado formato
        /// </summary>
        public object Porciones
        {
            get
            {
                if (_Porciones == null)
                    _Porciones = DBNull.Value;
                return _Porciones;
            }
            // Accepts 0 to 32,767, stored as int. An empty string follows the empty-values flag;
            // null, DBNull and "null" always clear it.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 5;
                if (value == null)
                    _Porciones = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Porciones = DBNull.Value;
                else if (permiteValoresVacios == true && value.ToString() == string.Empty)
                    _Porciones = DBNull.Value;
                else
                {
                    if (permiteValoresVacios == false && value.ToString() == string.Empty)
                        throw new Exception("La cantidad de porciones por envase no puede estar vacía.");
                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    short temp;
                    if (Int16.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("La cantidad de porciones por envase debe ser numérica, entera y menor a 32000");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("La cantidad de porciones por envase no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("La cantidad de porciones por envase no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _Porciones = (int)temp;
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna el tipo de formato
        /// </summary>
        public object TipoFormato
        {
            get
            {
                if (TIPO_FORMATO == null)
                    return DBNull.Value;
                else
                    return TIPO_FORMATO;
            }
            // Both "" and the text "null" are rejected, so the setter never stores DBNull. The
            // getter shows DBNull only while the value has never been set.
            set
            {
                if (value.Equals("") || value.Equals("null"))
                    throw new S_Excepcion("E", "Debe ingresar o seleccionar un tipo de formato.");
                if (value.ToString().Length > 50)
                    throw new S_Excepcion("E", "El tipo de formato no puede tener más de 50 carácteres");
                TIPO_FORMATO = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Devuelve o asigna la conservacion del producto
        /// </summary>
        public object Conservacion
        {
            get
            {
                if (_Conservación == null)
                    _Conservación = DBNull.Value;
                return _Conservación;
            }
            // Reads the flag through PermitirValoresVacios, which is the same field. With the flag
            // on, "" is stored as an empty string, not DBNull. The 30-character limit counts the
            // input before trimming.
            set
            {
                //Longitud maxima de la conservacion del producto 
                int max = 30;
                if (value == null)
                    _Conservación = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Conservación = DBNull.Value;
                else
                {
                    if (PermitirValoresVacios == false && value.ToString() == string.Empty)
                        throw new Exception("La conservación del producto no puede estar vacía.");
                    if (value.ToString().Length > max)
                        throw new Exception("La conservación del producto no puede tener más de " + max.ToString() + " carácteres");
                    else
                        _Conservación = value.ToString().Trim();
                }
            }
        }


        /// <summary>
        /// Muestra un mensaje si resto de la division del tamaño del formato entre el peso de la racion no es cero
        /// </summary>
        /// <param name="pr"></param>
        public void verificarRestoTamañoRacion(Obj_Producto pr)
        {
            // Works on pr, not on this instance. pr.Tamano, given in pr.UnidadMedida, is converted
            // to "Gr", and the result must hold a whole number of rations. For example, 1000 grams
            // with a ration of 250 leaves remainder 0 and passes, and 1000 % 62.5 is also 0. A
            // ration of 300 leaves 100 and throws. An unset PesoRacion has empty text and fails
            // decimal.Parse, and a zero ration makes the remainder divide by zero; both end in the
            // catch below.
            try
            {
                //se calcula cuanto es el tamaño del formato de un producto en gramos, usando el campo tamaño y unidad de medida del formato
                decimal tamañoFormatoGramos = new S_Convertir().convertirUnidadMedida(new BD_UnidadMedida().getConversiones(), pr.Tamano.ToString(), pr.UnidadMedida.ToString(), "Gr");
                //se pasa el peso de la racion de la receta a decimal
                decimal pesoRacion = decimal.Parse(pr.PesoRacion.ToString());
                //se verifica que el resto del tamaño del formato entre el peso de la racion sea cero
                if (tamañoFormatoGramos % pesoRacion != 0)
                    throw new Exception("El tamaño del formato " + pr.Tamano.ToString() + " " + pr.UnidadMedida.ToString() + " no es divisible por el peso de la ración tipo.\nEl peso de la ración no tiene nada que ver con el peso de la receta!!");

            }
            catch (Exception e)
            {
                // Callers receive a plain Exception carrying only the original message, whatever
                // the original exception type was.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Duracion del producto terminado
        /// </summary>
        public object Duracion
        {
            get
            {
                if (_Duracion == null)
                    _Duracion = DBNull.Value;
                return _Duracion;
            }
            // Accepts 0 to 32,767, stored as int. An empty string follows the empty-values flag;
            // null, DBNull and "null" always clear it.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 5;
                if (value == null)
                    _Duracion = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Duracion = DBNull.Value;
                else if (permiteValoresVacios == true && value.ToString() == string.Empty)
                    _Duracion = DBNull.Value;
                else
                {
                    if (permiteValoresVacios == false && value.ToString() == string.Empty)
                        throw new Exception("La duración del producto terminado no puede estar vacía.");

                    //Se realiza la conversión a valor entero y si es posible se coloca en la variable, sino se retorna el error correspondiente
                    short temp;
                    if (Int16.TryParse(value.ToString().Trim(), out temp) == false)
                        throw new Exception("La duración del producto terminado debe ser numérica, entera y menor a 32000");
                    else
                    {
                        if (temp < 0)
                            throw new Exception("La duración del producto terminado no debe ser menor que cero.");
                        if (temp.ToString().Length > maximaLongitud)
                            throw new Exception("La duración del producto terminado no puede tener más de " + maximaLongitud.ToString() + " dígitos.");
                        _Duracion = (int)temp;
                    }
                }
            }
        }

        /// <summary>
        /// Indicador de la opcion de guardado del formato
        /// </summary>
        public object OpcionFormatoValor
        {
            get
            {
                if (_OpcionFormatoValor == null)
                    _OpcionFormatoValor = DBNull.Value;
                return _OpcionFormatoValor;
            }
            // Enum.IsDefined accepts an OpcionFormato value, the exact member name as a string, or
            // an int. So 2 and "Precio" pass, while 4 and "precio" fail, because name matching is
            // case-sensitive. The value is stored as given, so a reader may get back an enum, a
            // string or an int. Null, or a value of another type such as long, makes
            // Enum.IsDefined throw its own exception before the message below is reached.
            set
            {
                if (!Enum.IsDefined(typeof(OpcionFormato), value))
                    throw new Exception("La opcion de guardado no se ha especificado, comuniquese con el administrador");
                _OpcionFormatoValor = value;
            }
        }

        /// <summary>
        /// Talla del formato utilizado para el cupón descarte
        /// </summary>
        public object TallaFormato
        {
            get
            {
                if (_TallaFormato == null)
                    _TallaFormato = DBNull.Value;
                return _TallaFormato;
            }
            // The one-character limit counts the untrimmed input, so " S" is rejected. With the
            // empty-values flag on, "" is stored as an empty string rather than DBNull.
            set
            {
                //Longitud maxima 
                int maximaLongitud = 1;
                if (value == null)
                    _TallaFormato = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TallaFormato = DBNull.Value;
                else
                {
                    if (permiteValoresVacios == false && value.ToString() == string.Empty)
                        throw new Exception("La talla del formato no puede estar vacía.");
                    if (value.ToString().Length > maximaLongitud)
                        throw new Exception("La talla del formato no puede tener más de " + maximaLongitud.ToString() + " carácteres");
                    else
                        _TallaFormato = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Material con el que se alimenta un derivado
        /// para la obtensión de un corte cárnico
        /// </summary>
        public object CodMaterial
        {
            get
            {
                if (_CodMaterial == null)
                    _CodMaterial = DBNull.Value;
                return _CodMaterial;
            }
            // A whole number of up to 10 digits, so at most 9,999,999,999, kept as a decimal
            // because such codes can exceed int's 2,147,483,647. Every non-digit becomes the
            // separator, so "12.5" shows one decimal and is rejected by the zero-decimal limit. An
            // empty string follows the empty-values flag.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 10;
                int MAXIMO_DEC = 0;
                string ERROR_VACIO = "El código del material no puede estar vacío.";
                string ERROR_MAXIMO = "El código del material no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El código del material no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El código del material debe ser numérico.";
                string ERROR_NEGATIVO = "El código del material no puede ser menor que cero.";

                if (value == null)
                    _CodMaterial = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CodMaterial = DBNull.Value;
                else if (permiteValoresVacios == true && value.ToString() == string.Empty)
                    _CodMaterial = DBNull.Value;
                else
                {
                    //En caso de que no se permitan valores vacios se lanza la excepcion
                    if (permiteValoresVacios == false && value.ToString() == string.Empty)
                        throw new Exception(ERROR_VACIO);

                    //en caso de recibir un valor negativo se almacena el signo en esta variable para luego realizar la validacion
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-") == true)
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Se reemplaza todo caracter no numerico por el separador decimal de la configuracion regional del PC
                    value = Regex.Replace(value.ToString(), @"\D", separador);
                    //Se separa la cadena en parte entera y parte decimal
                    string[] vec = value.ToString().Split(separador.ToCharArray());
                    if (vec.GetLength(0) > 0)
                        numero = vec[0].Length;
                    if (vec.GetLength(0) > 1)
                        decimales = vec[1].Length;

                    // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new Exception(ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new Exception(ERROR_MAXIMO_DEC);

                    try
                    {
                        //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        decimal temp = decimal.Parse(signo + value.ToString());
                        if (temp < decimal.Zero)
                            throw new Exception(ERROR_NEGATIVO);
                        _CodMaterial = temp;
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico
                    {
                        throw new Exception(ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Cod del corte obtenido mediante el procesamiento de un material 
        /// </summary>
        public object CodDerivado
        {
            get
            {
                if (_CodDerivado == null)
                    _CodDerivado = DBNull.Value;
                return _CodDerivado;
            }
            // Same rules as CodMaterial (up to 10 whole digits, stored as decimal, negatives
            // rejected), except that an empty string always clears to DBNull.
            set
            {
                //Se declaran las variables y se asignan valores para controlar el maximo tamaño de la parte entera y decimal del numero
                //ademas se declaran los textos necesarios para mostrar los errores.
                int numero = 0;
                int decimales = 0;
                int MAXIMO = 10;
                int MAXIMO_DEC = 0;
                string ERROR_MAXIMO = "El código del derivado no puede tener más de " + MAXIMO.ToString() + " enteros.";
                string ERROR_MAXIMO_DEC = "El código del derivado no puede tener más de " + MAXIMO_DEC.ToString() + " decimales";
                string ERROR_NUMERO_DEC = "El código del derivado debe ser numérico.";
                string ERROR_NEGATIVO = "El código del derivado no puede ser menor que cero.";

                if (value == null)
                    _CodDerivado = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CodDerivado = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _CodDerivado = DBNull.Value;
                else
                {
                    //en caso de recibir un valor negativo se almacena el signo en esta variable para luego realizar la validacion
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-") == true)
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    //Se reemplaza todo caracter no numerico por el separador decimal de la configuracion regional del PC
                    value = Regex.Replace(value.ToString(), @"\D", separador);
                    //Se separa la cadena en parte entera y parte decimal
                    string[] vec = value.ToString().Split(separador.ToCharArray());
                    if (vec.GetLength(0) > 0)
                        numero = vec[0].Length;
                    if (vec.GetLength(0) > 1)
                        decimales = vec[1].Length;

                    // Se asegura que la cadena ingresada no supere los limites maximos para la parte entera y decimal del numero
                    if (numero > MAXIMO)
                        throw new Exception(ERROR_MAXIMO);
                    if (decimales > MAXIMO_DEC)
                        throw new Exception(ERROR_MAXIMO_DEC);

                    try
                    {
                        //Los valores se convierten mediante el método Parse usando el separador de la configuracion regional del PC
                        decimal temp = decimal.Parse(signo + value.ToString());
                        if (temp < decimal.Zero)
                            throw new Exception(ERROR_NEGATIVO);
                        _CodDerivado = temp;
                    }
                    catch (FormatException ex)  // El error es provocado cuando el valor no puede ser convertido es decir que no es númerico
                    {
                        throw new Exception(ERROR_NUMERO_DEC);
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve o asigna si se permiten valores vacios en los campos que lo controlan
        /// </summary>
        public bool PermitirValoresVacios
        {
            get
            {
                return permiteValoresVacios;
            }

            set
            {
                // Affects only assignments made after the change; values already stored are not
                // checked again.
                permiteValoresVacios = value;
            }
        }
        #endregion


    }
}
