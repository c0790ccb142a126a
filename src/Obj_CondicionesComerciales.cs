/*
 * Describes one commercial condition: its concept, format, value type and value, date range and
 * vigencia. Each setter stores what an Obj_Valor helper returns. Unset fields read as
 * DBNull.Value, except Vigente, which reads as false.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_CondicionesComerciales
    {
        #region atributos
        private object _CodCondicion, _Concepto, _CodFormato, _TipoValor, _Valor, _FechaDesde, _FechaHasta, _Vigente;
        #endregion

        #region propiedades
        /// <summary>
        /// TipoAplicacion, declared below, is a plain auto-property of the base Enum type: no
        /// conversion is applied, any enum value can be stored, and it stays null until assigned.
        /// </summary>
        public object CodCondicion { get { return _CodCondicion ?? DBNull.Value; } set { _CodCondicion = Obj_Valor.Largo(value, "código de la condición"); } }
        public object Concepto { get { return _Concepto ?? DBNull.Value; } set { _Concepto = Obj_Valor.Texto(value); } }
        public object CodFormato { get { return _CodFormato ?? DBNull.Value; } set { _CodFormato = Obj_Valor.Largo(value, "código del formato"); } }
        /// <summary>Se guarda con su descripción.</summary>
        public Enum TipoAplicacion { get; set; }
        public object TipoValor { get { return _TipoValor ?? DBNull.Value; } set { _TipoValor = Obj_Valor.Texto(value); } }
        public object Valor { get { return _Valor ?? DBNull.Value; } set { _Valor = Obj_Valor.Numero(value, "valor"); } }
        /// <summary>
        /// FechaDesde and FechaHasta are converted independently, and nothing here checks that one
        /// comes before the other.
        /// </summary>
        public object FechaDesde { get { return _FechaDesde ?? DBNull.Value; } set { _FechaDesde = Obj_Valor.Fecha(value, "fecha desde"); } }
        public object FechaHasta { get { return _FechaHasta ?? DBNull.Value; } set { _FechaHasta = Obj_Valor.Fecha(value, "fecha hasta"); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        #endregion
    }
}
