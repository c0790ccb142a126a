/*
 * Holds one Obj_Minuta record of month, year, consumption date, dish type and alternative. Setters
 * store the Obj_Valor result, and getters read DBNull.Value when unset, or false for Vigente.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Minuta
    {
        #region atributos
        private object _CodMinuta, _Mes, _Anio, _FechaConsumo, _TipoPlato, _Alternativa, _TipoAlternativa, _Vigente;
        #endregion

        #region propiedades
        public object CodMinuta { get { return _CodMinuta ?? DBNull.Value; } set { _CodMinuta = Obj_Valor.Largo(value, "código de la minuta"); } }
        /// <summary>
        /// Mes and Anio are separate Entero fields. Nothing in this class checks that FechaConsumo
        /// falls within that month and year.
        /// </summary>
        public object Mes { get { return _Mes ?? DBNull.Value; } set { _Mes = Obj_Valor.Entero(value, "mes"); } }
        public object Anio { get { return _Anio ?? DBNull.Value; } set { _Anio = Obj_Valor.Entero(value, "año"); } }
        public object FechaConsumo { get { return _FechaConsumo ?? DBNull.Value; } set { _FechaConsumo = Obj_Valor.Fecha(value, "fecha de consumo"); } }
        public object TipoPlato { get { return _TipoPlato ?? DBNull.Value; } set { _TipoPlato = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Alternativa is numeric through Entero, while TipoAlternativa beside it is free text.
        /// </summary>
        public object Alternativa { get { return _Alternativa ?? DBNull.Value; } set { _Alternativa = Obj_Valor.Entero(value, "alternativa"); } }
        public object TipoAlternativa { get { return _TipoAlternativa ?? DBNull.Value; } set { _TipoAlternativa = Obj_Valor.Texto(value); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        #endregion
    }
}
