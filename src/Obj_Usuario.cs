/*
 * Holds a user's login data, contact details, authorised amount and one permission. Each setter
 * checks its input and throws an exception with a Spanish message on bad values. The string
 * properties strip or double single quotes and normalise numbers as they store them. The two
 * permission properties return DBNull.Value when unset and accept null, DBNull.Value or the text
 * "null" as no value. The permission setters throw plain Exception while the other checking
 * setters throw Util.S_Excepcion, so a handler for this class has to catch both.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Obj_Produccion
{
    public class Obj_Usuario
    {
        string nombre_usuario;
        string contrasena;        
        string monto;
        string nombre_completo;

        string telefono;
        bool administrador;
        bool jefe;

        Object _CodPermiso, _Permiso;


        public string Nombre_usuario
        {
            get { return nombre_usuario; }
            set
            {

                if (value == null || value.Equals(""))
                    throw new Util.S_Excepcion("E", "El nombre de usuario no debe estar vacío");

                if (value.Length > 30)
                    throw new Util.S_Excepcion("E", "El nombre de usuario no debe tener más de 30 caracteres");

                if (value.Contains(" "))                    
                    throw new Util.S_Excepcion("E", "El nombre de usuario no debe contener espacios");

                // Single quotes are removed after the length check, so "o'neil" is stored as
                // "oneil", and the stored name can be shorter than what was checked.
                nombre_usuario = value.Replace("'", "");
            }
        }

        public string Nombre_Completo
        {
            get { return nombre_completo; }
            set
            {

                if (value == null || value.Equals(""))
                    throw new Util.S_Excepcion("E", "El nombre completo no debe estar vacío");

                if (value.Length > 30)
                    throw new Util.S_Excepcion("E", "El nombre completo no debe tener más de 30 caracteres");

                // This uses the same quote stripping as the user name, but spaces are allowed in
                // the full name.
                nombre_completo = value.Replace("'", "");
            }
        }

        public string Contrasena
        {
            get { return contrasena; }
            set
            {

                if (value == null || value.Equals(""))
                    throw new Util.S_Excepcion("E", "La contraseña no debe estar vacía");

                if (value.Length > 30)
                    throw new Util.S_Excepcion("E", "La contraseña no debe tener más de 30 caracteres");

                // Each single quote is doubled, the escape SQL string literals use. The length is
                // checked before this, so 30 characters holding one quote are stored as 31.
                contrasena = value.Replace("'", "''");
            }
        }

        public bool Administrador
        {
            get { return administrador; }
            set
            {
                administrador = value;
            }
        }

        public bool Jefe
        {
            get { return jefe; }
            set { jefe = value; }
        }

        public string Monto_Autorizado
        {
            get { return monto; }
            set
            {
                if (value.Equals(""))
                    throw new Util.S_Excepcion("E", "El monto autorizado no puede estar vacio");
                try
                {
                    // If int.Parse fails, for example on "12.5" or text beyond Int32 range,
                    // control lands in the catch below and the value is reported as non-numeric. A
                    // valid value is stored in its normalised form, so "0050" becomes "50".
                    int a = Int32.Parse(value);
                    if (a < 0)
                        throw new Util.S_Excepcion("E", "El monto autorizado no puede ser menor que cero");

                    monto = a.ToString();
                }
                catch
                {
                    throw new Util.S_Excepcion("E", "El monto autorizado debe ser numérico");
                }
            }
        }

        public string Telefono
        {
            get { return telefono; }
            set
            { 
                if(value.Equals(""))
                    throw new Util.S_Excepcion("E", "El teléfono del usuario no puede estar vacío");
                if (value.Length > 20)
                    throw new Util.S_Excepcion("E", "El teléfono del usuario no puede tener más de 20 carácteres");
                // The phone is stored as typed, without trimming or quote handling.
                telefono = value; 
            }
        }

        public object CodPermiso
        {
            get
            {
                if (_CodPermiso == null)_CodPermiso = DBNull.Value;

                return _CodPermiso;
            }
            set
            {
                int iMaxLargo = 5;
                if (value == null)
                    _CodPermiso = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)                
                    _CodPermiso = DBNull.Value;                
                else
                {
                    if (value.ToString() == String.Empty) throw new Exception("El código del permiso no puede estar vacío.");
                    short vTemp = 0;
                    // short.TryParse on the trimmed text bounds the code to -32768..32767, so " 12
                    // " is accepted as 12 and "40000" is rejected.
                    if (!short.TryParse(value.ToString().Trim(), out vTemp)) throw new Exception("El código del permiso debe ser numérico, entero y menor a 32000");
                    if (vTemp < 0)throw new Exception("El código del permiso no debe ser menor que cero.");                    
                    if (vTemp.ToString().Length > iMaxLargo)throw new Exception("El código del permiso no puede tener más de " + iMaxLargo.ToString () + " dígitos.");
                    // The code is stored boxed as an int, not a short.
                    _CodPermiso = (int)vTemp;
                }
            }
        }

        public object Permiso
        {
            get
            {
                if (_Permiso == null)_Permiso = DBNull.Value;
                return _Permiso;
            }
            set
            {
                int iMaxLargo = 100;
                if (value == null)
                    _Permiso = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Permiso = DBNull.Value;                
                else
                {
                    if (value.ToString() == String.Empty) throw new Exception("La descripción del permiso no puede estar vacía.");
                    if (value.ToString().Length > iMaxLargo) throw new Exception("La descripción del permiso no puede tener más de " + iMaxLargo.ToString() + " carácteres");
                    // The 100-character limit is checked before trimming, and the trimmed text is
                    // what is stored.
                    _Permiso = value.ToString().Trim();
                }
            }
        }


    }
}
