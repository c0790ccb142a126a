using System;
using System.Globalization;

namespace Obj_Produccion
{
    /// <summary>
    /// Conversiones comunes a las propiedades de los Obj_*: un valor vacío ("", "null", null o DBNull) queda como DBNull.Value;
    /// los demás se convierten al tipo que recibe la base de datos o se lanza una excepción con el mensaje para el usuario.
    /// </summary>
    internal static class Obj_Valor
    {
        internal static bool Vacio(object v)
        {
            return v == null || v == DBNull.Value || v.ToString().Trim() == string.Empty || v.ToString() == "null";
        }

        internal static object Texto(object v)
        {
            return Vacio(v) ? DBNull.Value : (object)v.ToString().Trim();
        }

        /// <summary>Texto de un XML (XmlNode o string).</summary>
        internal static object Xml(object v)
        {
            return v is System.Xml.XmlNode ? ((System.Xml.XmlNode)v).OuterXml : Texto(v);
        }

        /// <summary>El XML sin su declaración &lt;?xml ... ?&gt;.</summary>
        internal static object SinDeclaracion(object xml)
        {
            return xml == DBNull.Value ? xml : System.Text.RegularExpressions.Regex.Replace(xml.ToString(), @"^\s*<\?xml[^>]*\?>\s*", "");
        }

        static decimal? Convertir(object v, string campo)
        {
            if (Vacio(v)) return null;
            if (!(v is string) && v is IConvertible)
                try { return Convert.ToDecimal(v); } catch { }
            string s = v.ToString().Trim().Replace("$", "").Replace(" ", "");
            string separador = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            if (separador != "." && !s.Contains(separador)) s = s.Replace(".", separador);
            decimal d;
            if (!decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out d))
                throw new Exception("El campo " + campo + " debe ser numérico.");
            return d;
        }

        internal static object Numero(object v, string campo)
        {
            decimal? d = Convertir(v, campo);
            return d.HasValue ? (object)d.Value : DBNull.Value;
        }

        internal static object Entero(object v, string campo)
        {
            object l = Largo(v, campo);
            if (l is long && ((long)l > int.MaxValue || (long)l < int.MinValue))
                throw new Exception("El campo " + campo + " es demasiado grande.");
            return l is long ? (object)(int)(long)l : l;
        }

        internal static object Largo(object v, string campo)
        {
            decimal? d = Convertir(v, campo);
            if (!d.HasValue) return DBNull.Value;
            if (d.Value != decimal.Truncate(d.Value) || d.Value > long.MaxValue || d.Value < long.MinValue)
                throw new Exception("El campo " + campo + " debe ser un número entero.");
            return (long)d.Value;
        }

        /// <summary>Código numérico: vacío sólo si el objeto permite valores vacíos (null, "null" y DBNull siempre quedan como DBNull).</summary>
        internal static object Codigo(object v, string campo, bool permiteValoresVacios)
        {
            if (!permiteValoresVacios && v is string && ((string)v).Trim() == string.Empty)
                throw new Exception("El campo " + campo + " no puede estar vacío.");
            object c = Largo(v, campo);
            if (c is long && (long)c < 0)
                throw new Exception("El campo " + campo + " no puede ser menor que cero.");
            return c;
        }

        internal static object Fecha(object v, string campo)
        {
            if (Vacio(v)) return DBNull.Value;
            if (v is DateTime) return v;
            DateTime f;
            if (!DateTime.TryParse(v.ToString(), out f))
                throw new Exception("El campo " + campo + " debe estar en formato dd-mm-aaaa.");
            return f;
        }

        /// <summary>Indicador: vacío es false.</summary>
        internal static bool Booleano(object v, string campo)
        {
            if (Vacio(v)) return false;
            if (v is bool) return (bool)v;
            string s = v.ToString().Trim();
            bool b;
            if (bool.TryParse(s, out b)) return b;
            if (s == "1" || s == "0") return s == "1";
            throw new Exception("El formato del campo " + campo + " es incorrecto.");
        }
    }
}
