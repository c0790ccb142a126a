/*
 * Holds one piece of equipment with its code, cold-equipment code, description, capacity range,
 * bag count, type and vigencia. As in Obj_Cliente, the constructor's flag reaches Obj_Valor.Codigo
 * only through the two code setters, while the other fields go through Texto, Numero, Entero or
 * Booleano. Unset fields read as DBNull.Value, except Vigente, which reads as false.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Equipo
    {
        #region atributos
        private object _CodEquipo, _CodEquipoFrio, _Descripcion, _CapacidadMaxima, _CapacidadMinima, _CantidadBolsas, _Tipo,
            _Vigente;
        /// <summary>
        /// Written only by the constructor, so it must be chosen when the object is created.
        /// </summary>
        private bool permiteValoresVacios = false;
        #endregion

        #region constructores
        public Obj_Equipo() { }
        public Obj_Equipo(bool permiteValoresVacios) { this.permiteValoresVacios = permiteValoresVacios; }
        #endregion

        #region propiedades
        public object CodEquipo { get { return _CodEquipo ?? DBNull.Value; } set { _CodEquipo = Obj_Valor.Codigo(value, "código del equipo", permiteValoresVacios); } }
        public object CodEquipoFrio { get { return _CodEquipoFrio ?? DBNull.Value; } set { _CodEquipoFrio = Obj_Valor.Codigo(value, "código del equipo de frío", permiteValoresVacios); } }
        public object Descripcion { get { return _Descripcion ?? DBNull.Value; } set { _Descripcion = Obj_Valor.Texto(value); } }
        /// <summary>
        /// The two capacities are converted separately, and nothing here checks that the minimum is
        /// below the maximum.
        /// </summary>
        public object CapacidadMaxima { get { return _CapacidadMaxima ?? DBNull.Value; } set { _CapacidadMaxima = Obj_Valor.Numero(value, "capacidad máxima"); } }
        public object CapacidadMinima { get { return _CapacidadMinima ?? DBNull.Value; } set { _CapacidadMinima = Obj_Valor.Numero(value, "capacidad mínima"); } }
        public object CantidadBolsas { get { return _CantidadBolsas ?? DBNull.Value; } set { _CantidadBolsas = Obj_Valor.Entero(value, "cantidad de bolsas"); } }
        public object Tipo { get { return _Tipo ?? DBNull.Value; } set { _Tipo = Obj_Valor.Texto(value); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        #endregion
    }
}
