/*
 * Holds a dispatch with its code, date, consumption point, dispatch type, vigencia and the packing
 * lists it carries. Code, date, point and vigencia go through Obj_Valor helpers. TipoDespacho is
 * instead validated here against the Listados.TipoDespacho enumeration.
 */
using System;
using System.Collections.Generic;

namespace Obj_Produccion
{
    public class Obj_Despacho
    {
        #region atributos
        private object _CodDespacho, _FechaDespacho, _CodPunto, _Vigente;
        private object _TipoDespacho;
        #endregion

        #region propiedades
        public object CodDespacho { get { return _CodDespacho ?? DBNull.Value; } set { _CodDespacho = Obj_Valor.Largo(value, "código del despacho"); } }
        public object FechaDespacho { get { return _FechaDespacho ?? DBNull.Value; } set { _FechaDespacho = Obj_Valor.Fecha(value, "fecha de despacho"); } }
        public object CodPunto { get { return _CodPunto ?? DBNull.Value; } set { _CodPunto = Obj_Valor.Largo(value, "código del punto de consumo"); } }
        /// <summary>Listados.TipoDespacho (también se acepta su nombre).</summary>
        public object TipoDespacho
        {
            get { return _TipoDespacho ?? DBNull.Value; }
            set
            {
                Listados.TipoDespacho t;
                // Empty input stores DBNull.Value and an enum value is kept as given. Any other
                // value is parsed by its text with case ignored, so a member name in any letter
                // case is accepted. IsDefined rejects numeric text that parses but names no
                // member, such as "99" when no member has that value. Anything still unmatched
                // throws with the offending value in the message.
                if (Obj_Valor.Vacio(value)) _TipoDespacho = DBNull.Value;
                else if (value is Listados.TipoDespacho) _TipoDespacho = value;
                else if (Enum.TryParse(value.ToString().Trim(), true, out t) && Enum.IsDefined(typeof(Listados.TipoDespacho), t)) _TipoDespacho = t;
                else throw new Exception("El tipo de despacho '" + value + "' no es válido.");
            }
        }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        /// <summary>
        /// Starts empty, so packing lists can be added directly.
        /// </summary>
        public List<Obj_PackingList> PackingList { get; set; } = new List<Obj_PackingList>();
        #endregion
    }
}
