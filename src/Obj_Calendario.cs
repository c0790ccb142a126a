/*
 * Holds one calendar entry, a date range with a description and an importance flag, as values for
 * the database. Setters convert through Obj_Valor; unset values read as DBNull.Value, and an unset
 * importance reads as false.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Calendario
    {
        #region atributos
        private object _FechaDesde, _FechaHasta, _Descripcion, _Importante;
        #endregion

        #region propiedades
        public object FechaDesde { get { return _FechaDesde ?? DBNull.Value; } set { _FechaDesde = Obj_Valor.Fecha(value, "fecha desde"); } }
        public object FechaHasta { get { return _FechaHasta ?? DBNull.Value; } set { _FechaHasta = Obj_Valor.Fecha(value, "fecha hasta"); } }
        public object Descripcion { get { return _Descripcion ?? DBNull.Value; } set { _Descripcion = Obj_Valor.Texto(value); } }
        public object Importante { get { return _Importante ?? false; } set { _Importante = Obj_Valor.Booleano(value, "importante"); } }
        #endregion
    }
}
