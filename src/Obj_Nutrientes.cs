/*
 * Holds one nutrient record in loosely typed fields. Each setter passes its value through
 * Obj_Valor, so the code becomes a long, the quantity a decimal, the two flags bools and the texts
 * trimmed strings, with empty input stored as DBNull. Getters never return null: an unset field
 * reads as DBNull.Value, or as false for the two flags.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Nutrientes
    {
        #region atributos
        private object _CodNutriente, _Nutriente, _UnidadMedida, _Categoria, _NombreUSDA, _Cantidad, _Imprimir, _Vigente;
        #endregion

        #region propiedades
        /// <summary>
        /// A fractional code such as "12.5" throws instead of being rounded.
        /// </summary>
        public object CodNutriente { get { return _CodNutriente ?? DBNull.Value; } set { _CodNutriente = Obj_Valor.Largo(value, "código del nutriente"); } }
        public object Nutriente { get { return _Nutriente ?? DBNull.Value; } set { _Nutriente = Obj_Valor.Texto(value); } }
        public object UnidadMedida { get { return _UnidadMedida ?? DBNull.Value; } set { _UnidadMedida = Obj_Valor.Texto(value); } }
        public object Categoria { get { return _Categoria ?? DBNull.Value; } set { _Categoria = Obj_Valor.Texto(value); } }
        public object NombreUSDA { get { return _NombreUSDA ?? DBNull.Value; } set { _NombreUSDA = Obj_Valor.Texto(value); } }
        public object Cantidad { get { return _Cantidad ?? DBNull.Value; } set { _Cantidad = Obj_Valor.Numero(value, "cantidad"); } }
        public object Imprimir { get { return _Imprimir ?? false; } set { _Imprimir = Obj_Valor.Booleano(value, "imprimir"); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        #endregion
    }
}
