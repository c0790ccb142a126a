/*
 * Holds one production record. Product and operation numbers are longs; week, year, batch and
 * format counts are ints; weights are decimals; the three dates are DateTime; the two flags are
 * bools; the remaining fields are trimmed text. Each setter delegates to Obj_Valor. It turns null,
 * DBNull, blank strings and the literal "null" into DBNull, and it throws a message naming the
 * field on malformed input. Getters never return null: unset values read as DBNull.Value, and
 * Etiquetado and Eliminar read as false.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_ProduccionCarnes
    {
        #region atributos
        private object _CodProducto, _NumeroOperacion, _Semana, _Año, _FechaProduccion, _FechaEntrega, _DestinoEntrega,
            _FechaLimite, _CantidadBatch, _PesoBatch, _PesoTotal, _UnidadMedida, _AreaDestino, _PesoFormato, _CantidadFormato,
            _PostProceso, _Etiquetado, _OrigenNecesidad, _ReferenciaOrigen, _Eliminar;
        #endregion

        #region propiedades
        public object CodProducto { get { return _CodProducto ?? DBNull.Value; } set { _CodProducto = Obj_Valor.Largo(value, "código del producto"); } }
        public object NumeroOperacion { get { return _NumeroOperacion ?? DBNull.Value; } set { _NumeroOperacion = Obj_Valor.Largo(value, "número de operación"); } }
        /// <summary>
        /// Only whole numbers within int range are required. No range of weeks is enforced here.
        /// </summary>
        public object Semana { get { return _Semana ?? DBNull.Value; } set { _Semana = Obj_Valor.Entero(value, "semana"); } }
        public object Año { get { return _Año ?? DBNull.Value; } set { _Año = Obj_Valor.Entero(value, "año"); } }
        /// <summary>
        /// The three dates are checked only for being parseable, not against each other.
        /// </summary>
        public object FechaProduccion { get { return _FechaProduccion ?? DBNull.Value; } set { _FechaProduccion = Obj_Valor.Fecha(value, "fecha de producción"); } }
        public object FechaEntrega { get { return _FechaEntrega ?? DBNull.Value; } set { _FechaEntrega = Obj_Valor.Fecha(value, "fecha de entrega"); } }
        public object DestinoEntrega { get { return _DestinoEntrega ?? DBNull.Value; } set { _DestinoEntrega = Obj_Valor.Texto(value); } }
        public object FechaLimite { get { return _FechaLimite ?? DBNull.Value; } set { _FechaLimite = Obj_Valor.Fecha(value, "fecha límite"); } }
        public object CantidadBatch { get { return _CantidadBatch ?? DBNull.Value; } set { _CantidadBatch = Obj_Valor.Entero(value, "cantidad de batch"); } }
        /// <summary>
        /// A numeric non-string value, such as a double, goes straight through Convert.ToDecimal.
        /// Only strings are cleaned and parsed by culture.
        /// </summary>
        public object PesoBatch { get { return _PesoBatch ?? DBNull.Value; } set { _PesoBatch = Obj_Valor.Numero(value, "peso del batch"); } }
        public object PesoTotal { get { return _PesoTotal ?? DBNull.Value; } set { _PesoTotal = Obj_Valor.Numero(value, "peso total"); } }
        public object UnidadMedida { get { return _UnidadMedida ?? DBNull.Value; } set { _UnidadMedida = Obj_Valor.Texto(value); } }
        public object AreaDestino { get { return _AreaDestino ?? DBNull.Value; } set { _AreaDestino = Obj_Valor.Texto(value); } }
        public object PesoFormato { get { return _PesoFormato ?? DBNull.Value; } set { _PesoFormato = Obj_Valor.Numero(value, "peso del formato"); } }
        public object CantidadFormato { get { return _CantidadFormato ?? DBNull.Value; } set { _CantidadFormato = Obj_Valor.Entero(value, "cantidad de formatos"); } }
        public object PostProceso { get { return _PostProceso ?? DBNull.Value; } set { _PostProceso = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Booleano accepts "true" and "false" in any letter case, plus "1" and "0". "yes" throws,
        /// and blank input yields false rather than DBNull.
        /// </summary>
        public object Etiquetado { get { return _Etiquetado ?? false; } set { _Etiquetado = Obj_Valor.Booleano(value, "etiquetado"); } }
        public object OrigenNecesidad { get { return _OrigenNecesidad ?? DBNull.Value; } set { _OrigenNecesidad = Obj_Valor.Texto(value); } }
        public object ReferenciaOrigen { get { return _ReferenciaOrigen ?? DBNull.Value; } set { _ReferenciaOrigen = Obj_Valor.Texto(value); } }
        public object Eliminar { get { return _Eliminar ?? false; } set { _Eliminar = Obj_Valor.Booleano(value, "eliminar"); } }
        #endregion
    }
}
