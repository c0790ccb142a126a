/*
 * Holds one consumption point as loosely typed values, checking each assignment and storing the
 * converted result: an int code, trimmed strings with length limits, and bools. Each setter
 * handles null, empty text and the literal text "null" in its own way, either storing
 * DBNull.Value, raising, or keeping the text. Only the code setter reads permiteValoresVacios,
 * which is chosen through the constructor, to decide whether empty text clears the code or is
 * rejected. No getter returns null. The last three properties pass conversion to Obj_Valor
 * helpers.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_PuntoConsumo
    {
        #region atributos

        private Object NOMBRE;
        private Object DIRECCION;
        private Object COMUNA;
        private Object OBSERVACION;
        private Object VIGENTE;
        private Object _Retiro, _IDPuntoCliente, _DiasMargenVencimientoConsumo;

        /// <summary>
        /// Holds an int or DBNull.Value once read or set.
        /// </summary>
        private Object _CodPunto = null;

        /// <summary>
        /// False by default, so an instance made with the parameterless constructor rejects an
        /// empty code.
        /// </summary>
        private bool permiteValoresVacios = false;

        #endregion

        #region constructores

        public Obj_PuntoConsumo()
        {
        }

        /// <summary>
        /// Passing true makes CodPunto treat empty text as a request to clear it instead of an
        /// error.
        /// </summary>
        public Obj_PuntoConsumo(bool permiteValoresVacios)
        {
            this.permiteValoresVacios = permiteValoresVacios;
        }

        #endregion

        #region propiedades

        public Object CodPunto
        {
            get
            {
                if (this._CodPunto == null)
                    this._CodPunto = DBNull.Value;

                return this._CodPunto;
            }
            set
            {
                int maxLen;

                maxLen = 5;

                if (value == null)
                    this._CodPunto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    this._CodPunto = DBNull.Value;
                else if (this.permiteValoresVacios & value.ToString()==string.Empty)
                    this._CodPunto = DBNull.Value;
                else
                {
                    if (!this.permiteValoresVacios & value.ToString() == string.Empty)
                        throw new Exception("El código del punto de consumo no puede estar vacío.");

                    Int16 numero = 0;
                    // Trimmed text must parse as an Int16 from 0 up. " 12 " is stored as 12,
                    // "40000" and "1.5" raise the numeric message, and "-3" raises the sign
                    // message.
                    bool parsedOk = Int16.TryParse(value.ToString().Trim(), out numero);
                    if (!parsedOk)
                        throw new Exception("El código del punto de consumo debe ser numérico, entero y menor a 32000");
                    else if (numero < 0)
                        throw new Exception("El código del punto de consumo no debe ser menor que cero.");
                    else if (numero.ToString().Length > maxLen)
                        throw new Exception("El código del punto de consumo no puede tener más de " + maxLen.ToString() + " dígitos.");
                    else
                        this._CodPunto = (int)numero;
                }
            }
        }

        public Object NombrePunto
        {
            get
            {
                if (NOMBRE == null)
                    return System.DBNull.Value;
                else
                    return NOMBRE;
            }
            set
            {
                // Empty text raises and the text "null" clears the name. The 100-character limit
                // counts the untrimmed text.
                if (value.Equals(""))
                    throw new Util.S_Excepcion("E", "El nombre del punto de consumo no debe estar vacío");

                if (value.Equals("null"))
                    NOMBRE = System.DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100)
                        throw new Util.S_Excepcion("E", "El nombre del punto de consumo no puede tener más de 100 carácteres");
                    
                    NOMBRE = value.ToString().Trim();
                }
            }
        }

        public Object Direccion
        {
            get
            {
                if (DIRECCION == null)
                    return System.DBNull.Value;
                else
                    return DIRECCION;
            }
            set
            {
                // Empty text clears the address. Any other text, including "null", is stored
                // trimmed after the 100-character check on the untrimmed value.
                if (value.Equals(""))
                    DIRECCION = System.DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100)
                        throw new Util.S_Excepcion("E", "La dirección del punto de consumo no puede tener más de 100 carácteres");

                    DIRECCION = value.ToString().Trim();
                }
            }
        }

        public Object Comuna
        {
            get
            {
                if (COMUNA == null)
                    return System.DBNull.Value;
                else
                    return COMUNA;
            }
            set
            {
                // Same rule as Direccion, with a 50-character limit.
                if (value.Equals(""))
                    COMUNA = System.DBNull.Value;
                else
                {
                    if (value.ToString().Length > 50)
                        throw new Util.S_Excepcion("E", "La comuna del punto de consumo no debe tener más de 50 carácteres");

                    COMUNA = value.ToString().Trim();
                }
            }
        }

        public Object Observacion
        {
            get
            {
                if (OBSERVACION == null)
                    return System.DBNull.Value;
                else
                    return OBSERVACION;
            }
            set
            {
                int canCaracteres = 200;

                // Null, "null", DBNull.Value and empty text all clear the remark. The
                // 200-character limit counts the untrimmed text.
                if (value == null)
                    OBSERVACION = System.DBNull.Value;
                else if (value.Equals("null") | value == System.DBNull.Value)
                    OBSERVACION = System.DBNull.Value;
                else if (value.Equals(""))
                    OBSERVACION = System.DBNull.Value;
                else 
                {
                    if (value.ToString().Length > canCaracteres)
                        throw new Util.S_Excepcion("E", "La observación no puede tener más de " + canCaracteres.ToString() + " carácteres");

                    OBSERVACION = value.ToString().Trim();
                }
            }
        }

        public Object Vigente
        {
            get
            {
                if (VIGENTE == null)
                    return System.DBNull.Value;
                else
                    return VIGENTE;
            }
            set
            {
                // Null clears the field. Any other value must be text that bool.Parse accepts, so
                // DBNull.Value, whose text is empty, raises the format message.
                if (value == null)
                    VIGENTE = System.DBNull.Value;
                else
                {
                    try
                    {
                        VIGENTE = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Util.S_Excepcion("E", "El formato de la vigencia es incorrecto.");
                    }
                }
            }
        }

        /// <summary>El cliente retira en planta.</summary>
        public Object Retiro { get { return _Retiro ?? false; } set { _Retiro = Obj_Valor.Booleano(value, "retiro"); } }

        /// <summary>Identificación que da el cliente al punto de consumo.</summary>
        public Object IDPuntoCliente { get { return _IDPuntoCliente ?? DBNull.Value; } set { _IDPuntoCliente = Obj_Valor.Texto(value); } }

        public Object DiasMargenVencimientoConsumo
        {
            // An unset field reads as DBNull.Value. On assignment, Obj_Valor.Entero converts the
            // value, receiving a Spanish description of the field as its second argument.
            get { return _DiasMargenVencimientoConsumo ?? DBNull.Value; }
            set { _DiasMargenVencimientoConsumo = Obj_Valor.Entero(value, "días de margen entre vencimiento y consumo"); }
        }

        #endregion


    }
}
