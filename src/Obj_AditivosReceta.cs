/*
 * Holds the data of one additive in a recipe as untyped values ready for database parameters. Each
 * setter passes its value through an Obj_Valor converter together with a field label. Each getter
 * returns DBNull.Value when nothing was set, except the vigencia flag, which reads as false.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_AditivosReceta
    {
        #region atributos
        /// <summary>
        /// Null means the value was never set; the getters turn it into DBNull.Value, or into false
        /// for the vigencia flag.
        /// </summary>
        private object _CodAditivo, _NombreAditivo, _InstruccionesAditivo, _Merma, _VigenteAditivo, _CodDerivado, _CodMaterial,
            _Cantidad, _UnidadMedida, _Participacion, _Observacion, _Posicion, _Minutos;
        #endregion

        #region propiedades
        public object CodAditivo { get { return _CodAditivo ?? DBNull.Value; } set { _CodAditivo = Obj_Valor.Largo(value, "código del aditivo"); } }
        public object NombreAditivo { get { return _NombreAditivo ?? DBNull.Value; } set { _NombreAditivo = Obj_Valor.Texto(value); } }
        public object InstruccionesAditivo { get { return _InstruccionesAditivo ?? DBNull.Value; } set { _InstruccionesAditivo = Obj_Valor.Texto(value); } }
        public object Merma { get { return _Merma ?? DBNull.Value; } set { _Merma = Obj_Valor.Numero(value, "merma"); } }
        /// <summary>
        /// An unset vigencia reads as false rather than DBNull, so a new additive counts as not
        /// current until the flag is set.
        /// </summary>
        public object VigenteAditivo { get { return _VigenteAditivo ?? false; } set { _VigenteAditivo = Obj_Valor.Booleano(value, "vigencia del aditivo"); } }
        public object CodDerivado { get { return _CodDerivado ?? DBNull.Value; } set { _CodDerivado = Obj_Valor.Largo(value, "código del derivado"); } }
        public object CodMaterial { get { return _CodMaterial ?? DBNull.Value; } set { _CodMaterial = Obj_Valor.Largo(value, "código del material"); } }
        public object Cantidad { get { return _Cantidad ?? DBNull.Value; } set { _Cantidad = Obj_Valor.Numero(value, "cantidad"); } }
        public object UnidadMedida { get { return _UnidadMedida ?? DBNull.Value; } set { _UnidadMedida = Obj_Valor.Texto(value); } }
        public object Participacion { get { return _Participacion ?? DBNull.Value; } set { _Participacion = Obj_Valor.Numero(value, "participación"); } }
        public object Observacion { get { return _Observacion ?? DBNull.Value; } set { _Observacion = Obj_Valor.Texto(value); } }
        public object Posicion { get { return _Posicion ?? DBNull.Value; } set { _Posicion = Obj_Valor.Entero(value, "posición"); } }
        public object Minutos { get { return _Minutos ?? DBNull.Value; } set { _Minutos = Obj_Valor.Entero(value, "minutos"); } }
        #endregion
    }
}
