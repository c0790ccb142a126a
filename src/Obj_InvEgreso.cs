/*
 * Holds one inventory-outflow record. Its setters route each value through an Obj_Valor method,
 * and its getters turn an unset field into DBNull.Value, or into false for Eliminar.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_InvEgreso
    {
        #region atributos
        private object _CodEgreso, _Cantidad, _Observación, _FechaEgreso, _SolicitadorPor, _Motivo, _Eliminar;
        #endregion

        #region propiedades
        public object CodEgreso { get { return _CodEgreso ?? DBNull.Value; } set { _CodEgreso = Obj_Valor.Largo(value, "código de egreso"); } }
        /// <summary>
        /// Cantidad goes through Entero here, whereas the detail lines of Obj_GuiaDespacho and
        /// Obj_Nota pass their Cantidad through Numero.
        /// </summary>
        public object Cantidad { get { return _Cantidad ?? DBNull.Value; } set { _Cantidad = Obj_Valor.Entero(value, "cantidad"); } }
        public object Observación { get { return _Observación ?? DBNull.Value; } set { _Observación = Obj_Valor.Texto(value); } }
        public object FechaEgreso { get { return _FechaEgreso ?? DBNull.Value; } set { _FechaEgreso = Obj_Valor.Fecha(value, "fecha de egreso"); } }
        public object SolicitadorPor { get { return _SolicitadorPor ?? DBNull.Value; } set { _SolicitadorPor = Obj_Valor.Texto(value); } }
        public object Motivo { get { return _Motivo ?? DBNull.Value; } set { _Motivo = Obj_Valor.Texto(value); } }
        public object Eliminar { get { return _Eliminar ?? false; } set { _Eliminar = Obj_Valor.Booleano(value, "eliminar"); } }
        #endregion
    }
}
