/*
 * Holds one work-shift record whose properties take loosely typed input, often a text box's Text,
 * check it and store it. When a rule fails, the setter throws Util.S_Excepcion with a Spanish
 * message. Getters return DBNull.Value for anything never set, so the values can be handed to a
 * database as they are. The two decimal properties share one scheme: dots become the current
 * culture's decimal separator, the text is split on that separator to count integer and fractional
 * digits against fixed limits, and only then is it parsed with Decimal.Parse.
 */
using System;
using System.Data.SqlClient;

namespace Obj_Produccion
{
    public class Obj_Turno
    {        
        Object COD_TURNO, DESCRIPCION, TIPO_JORNADA, DURACION,VIGENTE;
        /// <summary>
        /// This is the decimal separator of the culture current when the object is built. The
        /// decimal setters rewrite every '.' to it, so a dot typed where the culture uses a comma
        /// still parses.
        /// </summary>
        string separador = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

        public object CodTurno
        {           

            get 
            {
                if (COD_TURNO == null)
                    return DBNull.Value;
                else
                    return COD_TURNO; 
            }   
            set
            {
                if (value == null || value.Equals(""))                
                    throw new Util.S_Excepcion("E", "El código del turno no puede estar vacío.");

                // The length limit applies to the raw text before parsing, so "0007" passes and is
                // stored as "7" once int.Parse and ToString normalise it.
                if (value.ToString().Length > 4)
                    throw new Util.S_Excepcion("E", "El código del turno no puede tener más de 4 dígitos.");

                try
                {
                    // When int.Parse rejects text such as "12a" or "1.5", control lands in the
                    // catch below, which reports it as non-numeric.
                    int iCodTurno = int.Parse(value.ToString());

                    if (iCodTurno < 0)
                        throw new Util.S_Excepcion("E", "El código del turno no debe ser menor que cero");

                    // The code is kept as a string, not an int.
                    COD_TURNO = iCodTurno.ToString();
                }
                catch
                {
                    throw new Util.S_Excepcion("E", "El código del turno debe ser numérico");
                }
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
                if (value.Equals(""))
                    throw new Util.S_Excepcion("E", "La descripción del turno no puede estar vacía.");


                // The 100-character limit is checked on the untrimmed text, so surrounding spaces
                // count against it even though only the trimmed text is stored.
                if (value.ToString().Length > 100)
                    throw new Util.S_Excepcion("E", "La descripción del turno no puede tener más de 100 carácteres");


                DESCRIPCION = value.ToString().Trim();
            }
        }


        public object TipoJornada
        {

            get
            {
                if (TIPO_JORNADA == null)
                    return DBNull.Value;
                else
                    return TIPO_JORNADA;
            }

            set
            {

                int iLongEnteras = 0;
                int iLongDecimales = 0;
                int iMaxLongDecEnt = 1; //tamaño máximo que pude tener la parte decimal y entera separados
                int iMaxLongDecDec = 5;

                string sMensajeVacio = "El tipo de jornada no puede estar vacía.";
                string sMensajeLongEnt = "El tipo de jornada no puede tener más de " + iMaxLongDecEnt.ToString() + " enteros.";
                string sMensajeLongDec = "El tipo de jornada no puede tener más de " + iMaxLongDecDec.ToString() + " decimales";
                string sMensajeFormato = "El tipo de jornada debe ser numerica.";

                //el parametro value que llega a la funcion tiene la propiedad Text de un textbox
                value = (value ?? "null").ToString().Replace(".", separador);
                // A null value has already become the text "null", which the branch below turns
                // into DBNull.Value. Example with a comma separator: "1.5" becomes "1,5" and
                // splits into "1" and "5", one integer and one decimal digit, both within limits,
                // and Decimal.Parse yields 1.5. "12" has two integer digits and is rejected.
                string[] iTam = value.ToString().Split(separador.ToCharArray());

                if (iTam.GetLength(0) > 0)
                    iLongEnteras = iTam[0].Length;

                if (iTam.GetLength(0) > 1)
                    iLongDecimales = iTam[1].Length;


                if (value == null)
                    TIPO_JORNADA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    TIPO_JORNADA = DBNull.Value;
                else
                {

                    if (value.ToString().Equals(""))
                        throw new Util.S_Excepcion("E", sMensajeVacio);

                    // A sign counts as an integer character, so "-1" has length two and is
                    // rejected by the one-digit limit.
                    if (iLongEnteras > iMaxLongDecEnt)
                        throw new Util.S_Excepcion("E", sMensajeLongEnt);
                  

                    if (iLongDecimales > iMaxLongDecDec)
                        throw new Util.S_Excepcion("E", sMensajeLongDec);
                 

                    try
                    {
                        // Text such as "a" passes both digit counts and is caught here as a format
                        // error.
                        TIPO_JORNADA = Decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)
                    {
                        throw new Util.S_Excepcion("E", sMensajeFormato);
                    }
                }

            }
        }

        public object Duracion
        {

            get
            {
                if (DURACION == null)
                    return DBNull.Value;
                else
                    return DURACION;
            }

            set
            {

                int iLongEnteras = 0;
                int iLongDecimales = 0;
                // This follows the same scheme as TipoJornada with two integer and two decimal
                // digits: "8.5" is accepted as 8.5, while "123" or "7.125" are rejected before
                // parsing.
                int iMaxLongDecEnt = 2; //tamaño máximo que pude tener la parte decimal y entera separados
                int iMaxLongDecDec = 2;

                string sMensajeVacio = "La duracion del turno no puede estar vacía.";
                string sMensajeLongEnt = "La duracion del turno no puede tener más de " + iMaxLongDecEnt.ToString() + " enteros.";
                string sMensajeLongDec = "La duracion del turno no puede tener más de " + iMaxLongDecDec.ToString() + " decimales";
                string sMensajeFormato = "La duracion del turno debe ser numerica.";

                //el parametro value que llega a la funcion tiene la propiedad Text de un textbox
                value = (value ?? "null").ToString().Replace(".", separador);
                string[] iTam = value.ToString().Split(separador.ToCharArray());

                if (iTam.GetLength(0) > 0)
                    iLongEnteras = iTam[0].Length;

                if (iTam.GetLength(0) > 1)
                    iLongDecimales = iTam[1].Length;


                if (value == null)
                    DURACION = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    DURACION = DBNull.Value;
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
                        DURACION = Decimal.Parse(value.ToString());
                    }
                    catch (FormatException ex)
                    {
                        throw new Util.S_Excepcion("E", sMensajeFormato);
                    }
                }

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
                        // Boolean.Parse accepts "True" or "False" in any letter case with
                        // surrounding white space, so a bool passed in round-trips through its
                        // ToString. Anything else, including "1", raises the format message.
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
