/*
 * Holds one process record. Its code is a long, Merma a decimal, and Posicion, Padre, Hijo and
 * Tiempo are ints. Vigente is a bool and the rest are trimmed text, each normalised by Obj_Valor
 * on assignment. Empty input is stored as DBNull, and unset fields read back as DBNull.Value, or
 * as false for Vigente.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_ProcesoCarnes
    {
        #region atributos
        private object _CodProceso, _NombreProceso, _Instrucciones, _Merma, _Observacion, _Vigente, _Posicion, _Tarea,
            _TipoLogistico, _Padre, _Hijo, _Tiempo;
        #endregion

        #region propiedades
        public object CodProceso { get { return _CodProceso ?? DBNull.Value; } set { _CodProceso = Obj_Valor.Largo(value, "código del proceso"); } }
        public object NombreProceso { get { return _NombreProceso ?? DBNull.Value; } set { _NombreProceso = Obj_Valor.Texto(value); } }
        public object Instrucciones { get { return _Instrucciones ?? DBNull.Value; } set { _Instrucciones = Obj_Valor.Texto(value); } }
        /// <summary>
        /// "$" signs and embedded spaces are stripped from strings before parsing. A value that is
        /// still not numeric throws.
        /// </summary>
        public object Merma { get { return _Merma ?? DBNull.Value; } set { _Merma = Obj_Valor.Numero(value, "merma"); } }
        public object Observacion { get { return _Observacion ?? DBNull.Value; } set { _Observacion = Obj_Valor.Texto(value); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        public object Posicion { get { return _Posicion ?? DBNull.Value; } set { _Posicion = Obj_Valor.Entero(value, "posición"); } }
        public object Tarea { get { return _Tarea ?? DBNull.Value; } set { _Tarea = Obj_Valor.Texto(value); } }
        public object TipoLogistico { get { return _TipoLogistico ?? DBNull.Value; } set { _TipoLogistico = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Padre and Hijo take whole numbers within int range: "2.0" parses to 2, while "2.5"
        /// throws.
        /// </summary>
        public object Padre { get { return _Padre ?? DBNull.Value; } set { _Padre = Obj_Valor.Entero(value, "padre"); } }
        public object Hijo { get { return _Hijo ?? DBNull.Value; } set { _Hijo = Obj_Valor.Entero(value, "hijo"); } }
        public object Tiempo { get { return _Tiempo ?? DBNull.Value; } set { _Tiempo = Obj_Valor.Entero(value, "tiempo"); } }
        #endregion
    }
}
