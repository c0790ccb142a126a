/*
 * Holds one line of a packing list. It records the list, format and intake codes, a manual lot,
 * the quantity as units, boxes and loose units, the pallet number, and the production and expiry
 * dates. Every setter stores what an Obj_Valor helper returns. Every getter reports an unset field
 * as DBNull.Value, except Eliminar, which reads as false.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_DetallePackingList
    {
        #region atributos
        private object _IdDetallePackingList, _CodPackingList, _CodFormato, _CodIngreso, _LoteManual, _CantidadUnidades,
            _CantidadCajas, _UnidadesSueltas, _NumeroPallet, _FechaElaboracion, _FechaVencimiento, _Eliminar;
        #endregion

        #region propiedades
        public object IdDetallePackingList { get { return _IdDetallePackingList ?? DBNull.Value; } set { _IdDetallePackingList = Obj_Valor.Largo(value, "id del detalle"); } }
        public object CodPackingList { get { return _CodPackingList ?? DBNull.Value; } set { _CodPackingList = Obj_Valor.Largo(value, "código del packing list"); } }
        public object CodFormato { get { return _CodFormato ?? DBNull.Value; } set { _CodFormato = Obj_Valor.Largo(value, "código del formato"); } }
        public object CodIngreso { get { return _CodIngreso ?? DBNull.Value; } set { _CodIngreso = Obj_Valor.Largo(value, "código de ingreso"); } }
        public object LoteManual { get { return _LoteManual ?? DBNull.Value; } set { _LoteManual = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Units go through Obj_Valor.Numero, while boxes, loose units and pallet number go through
        /// Obj_Valor.Entero, so the unit count is converted by a different helper than the other
        /// counts.
        /// </summary>
        public object CantidadUnidades { get { return _CantidadUnidades ?? DBNull.Value; } set { _CantidadUnidades = Obj_Valor.Numero(value, "cantidad de unidades"); } }
        public object CantidadCajas { get { return _CantidadCajas ?? DBNull.Value; } set { _CantidadCajas = Obj_Valor.Entero(value, "cantidad de cajas"); } }
        public object UnidadesSueltas { get { return _UnidadesSueltas ?? DBNull.Value; } set { _UnidadesSueltas = Obj_Valor.Entero(value, "unidades sueltas"); } }
        public object NumeroPallet { get { return _NumeroPallet ?? DBNull.Value; } set { _NumeroPallet = Obj_Valor.Entero(value, "número de pallet"); } }
        public object FechaElaboracion { get { return _FechaElaboracion ?? DBNull.Value; } set { _FechaElaboracion = Obj_Valor.Fecha(value, "fecha de elaboración"); } }
        public object FechaVencimiento { get { return _FechaVencimiento ?? DBNull.Value; } set { _FechaVencimiento = Obj_Valor.Fecha(value, "fecha de vencimiento"); } }
        /// <summary>
        /// Defaults to false, so a detail line is not marked for removal until Eliminar is
        /// assigned.
        /// </summary>
        public object Eliminar { get { return _Eliminar ?? false; } set { _Eliminar = Obj_Valor.Booleano(value, "eliminar"); } }
        #endregion
    }
}
