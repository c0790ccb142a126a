/*
 * Holds one unit-of-measure record. Each setter checks its input and stores a trimmed string, a
 * decimal, a boolean or DBNull.Value, throwing Util.S_Excepcion with a Spanish message on bad
 * input, and each getter returns DBNull.Value for fields never set. UnidadMedida and Operando
 * reject empty text, while Descripcion and Estado take empty text as DBNull.Value. Factor follows
 * the separator-and-digit-count scheme: a dot is replaced by the culture's decimal separator,
 * integer and fractional digits are counted against limits, then Decimal.Parse runs.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using Util;

namespace Obj_Produccion
{
    public class Obj_UnidadMedida
    {
        Object UNIDAD_MEDIDA,DESCRIPCION,FACTOR,OPERANDO,ESTADO, VIGENTE;
        string separador = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

        public object UnidadMedida
        {
            get
            {
                if (UNIDAD_MEDIDA == null)
                    return DBNull.Value;
                else
                    return UNIDAD_MEDIDA;
            }
            set
            {
                if (value.Equals(""))
                    throw new Util.S_Excepcion("E", "La unidad de medida no puede estar vacía.\nIngrese o seleccione la unidad de medida.");

                // The 20-character limit is measured before trimming, so padding counts against
                // it.
                if (value.ToString().Length > 20)
                    throw new Util.S_Excepcion("E", "La unidad de medida no puede tener más de 20 carácteres");

                UNIDAD_MEDIDA = value.ToString().Trim();
            }
        }

        public object Descripcion
        {
            get
            {
                if (DESCRIPCION == null)
                    return DBNull.Value;
                else
                    return DESCRIPCION;
            }
            set
            {
                // Empty text clears the field to DBNull.Value instead of failing, so this
                // description is optional.
                if (value.Equals(""))
                {
                    DESCRIPCION = DBNull.Value;
                    return;
                }
                 

                if (value.ToString().Length > 50)
                    throw new Util.S_Excepcion("E", "La descripción no puede tener más de 50 carácteres");


                DESCRIPCION = value.ToString().Trim();
            }
        }

        public object Estado
        {
            get
            {
                if (ESTADO == null)
                    return DBNull.Value;
                else
                    return ESTADO;
            }
            set
            {
                // As with Descripcion, empty text clears the state to DBNull.Value. Other text
                // must fit in 10 characters before trimming.
                if (value.Equals(""))
                {
                    ESTADO = DBNull.Value;
                    return;
                }


                if (value.ToString().Length > 10)
                    throw new Util.S_Excepcion("E", "El estado no puede tener más de 10 carácteres");

                ESTADO = value.ToString().Trim();
            }
        }

        public object Factor
        {
            get
            {
                if (FACTOR == null)
                    return DBNull.Value;
                else
                    return FACTOR;
            }
            set
            {

                int iLongEnteras = 0;
                int iLongDecimales = 0;
                int iMaxLongDecEnt = 12; //tamaño máximo que pude tener la parte decimal y entera separados
                int iMaxLongDecDec = 5;

                string sMensajeVacio = "El factor de conversion no puede estar vacío.";
                string sMensajeLongEnt = "El factor de conversion no puede tener más de " + iMaxLongDecEnt.ToString() + " enteros.";
                string sMensajeLongDec = "El factor de conversion no puede tener más de " + iMaxLongDecDec.ToString() + " decimales";
                string sMensajeFormato = "El factor de conversion debe ser numerico.";

                //el parametro value que llega a la funcion tiene la propiedad Text de un textbox
                value = (value ?? "null").ToString().Replace(".", separador);
                // Example with a comma separator: "1000.25" becomes "1000,25", four integer and
                // two decimal digits, within the 12 and 5 limits, and is stored as 1000.25.
                // "0.123456" has six decimals and is rejected. Null input was turned into "null"
                // above and ends as DBNull.Value.
                string[] iTam = value.ToString().Split(separador.ToCharArray());

                if (iTam.GetLength(0) > 0)
                    iLongEnteras = iTam[0].Length;

                if (iTam.GetLength(0) > 1)
                    iLongDecimales = iTam[1].Length;


                if (value == null)
                    FACTOR = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    FACTOR = DBNull.Value;
                else
                {

                    if (value.ToString().Equals(""))
                        throw new Util.S_Excepcion("E", sMensajeVacio);

                    if (iLongEnteras > iMaxLongDecEnt)
                        throw new Util.S_Excepcion("E", sMensajeLongEnt);


                    if (iLongDecimales > iMaxLongDecDec)
                        throw new Util.S_Excepcion("E", sMensajeLongDec);


                    try
                    {
                        // Text that passes the digit counts but is not a number, such as "abc", is
                        // caught as a FormatException and reported with the numeric-format
                        // message.
                        FACTOR = Decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)
                    {
                        throw new Util.S_Excepcion("E", sMensajeFormato);
                    }
                }

            }
        }

        public object Operando
        {
            get
            {
                if (OPERANDO == null)
                    return DBNull.Value;
                else
                    return OPERANDO;
            }
            set
            {
                if (value.Equals(""))
                    throw new Util.S_Excepcion("E", "El operando no puede estar vacío");

                if (value.ToString().Length > 1)
                    throw new Util.S_Excepcion("E", "El operando no puede tener más de 1 carácter");


                // Unlike the other text properties, the object is stored as passed, without
                // ToString or Trim, so the getter returns whatever type the caller gave.
                OPERANDO = value;
            }
        }


        public object Vigente
        {
            get
            {
                if (VIGENTE == null)
                    return DBNull.Value;
                else
                    return VIGENTE;
            }
            set
            {
                if (value == null)
                    VIGENTE = DBNull.Value;
                else
                {
                    try
                    {
                        // This parses the same way as Obj_Turno.Vigente: only true or false text,
                        // in any letter case, passes.
                        VIGENTE = Boolean.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Util.S_Excepcion("E", "El formato de la vigencia es incorrecto.");
                    }
                }
            }
        }

    }
}
