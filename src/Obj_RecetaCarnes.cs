/*
 * Holds one recipe line linking a process code to a material, derived or additive code, together
 * with position, quantity, unit, time, temperature, share and remarks. Setters normalise through
 * Obj_Valor: codes to long; position, time and temperature to int; quantity and share to decimal;
 * unit and remarks to trimmed text. Empty input stays DBNull, which the getters also return for
 * unset fields.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_RecetaCarnes
    {
        #region atributos
        private object _CodProceso, _CodMaterial, _CodDerivado, _CodAditivo, _Posicion, _Cantidad, _UnidadMedida, _Tiempo,
            _Temperatura, _Participacion, _Observacion;
        #endregion

        #region propiedades
        public object CodProceso { get { return _CodProceso ?? DBNull.Value; } set { _CodProceso = Obj_Valor.Largo(value, "código del proceso"); } }
        public object CodMaterial { get { return _CodMaterial ?? DBNull.Value; } set { _CodMaterial = Obj_Valor.Largo(value, "código del material"); } }
        public object CodDerivado { get { return _CodDerivado ?? DBNull.Value; } set { _CodDerivado = Obj_Valor.Largo(value, "código del derivado"); } }
        public object CodAditivo { get { return _CodAditivo ?? DBNull.Value; } set { _CodAditivo = Obj_Valor.Largo(value, "código del aditivo"); } }
        public object Posicion { get { return _Posicion ?? DBNull.Value; } set { _Posicion = Obj_Valor.Entero(value, "posición"); } }
        public object Cantidad { get { return _Cantidad ?? DBNull.Value; } set { _Cantidad = Obj_Valor.Numero(value, "cantidad"); } }
        public object UnidadMedida { get { return _UnidadMedida ?? DBNull.Value; } set { _UnidadMedida = Obj_Valor.Texto(value); } }
        public object Tiempo { get { return _Tiempo ?? DBNull.Value; } set { _Tiempo = Obj_Valor.Entero(value, "tiempo"); } }
        /// <summary>
        /// The temperature must be a whole number: "-2.5" throws rather than being rounded.
        /// </summary>
        public object Temperatura { get { return _Temperatura ?? DBNull.Value; } set { _Temperatura = Obj_Valor.Entero(value, "temperatura"); } }
        /// <summary>
        /// Any decimal is stored; no range is enforced here.
        /// </summary>
        public object Participacion { get { return _Participacion ?? DBNull.Value; } set { _Participacion = Obj_Valor.Numero(value, "participación"); } }
        public object Observacion { get { return _Observacion ?? DBNull.Value; } set { _Observacion = Obj_Valor.Texto(value); } }
        #endregion
    }
}
