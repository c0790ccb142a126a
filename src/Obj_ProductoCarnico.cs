/*
 * Holds one product record. The three codes are longs, the unit weight and weight tolerance are
 * decimals, and the validity flag is a bool. Every other field, the sizes included, is trimmed
 * text. Setters normalise through Obj_Valor, storing empty input as DBNull and throwing a message
 * that names the field when the input is of the wrong kind.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_ProductoCarnico
    {
        #region atributos
        private object _CodProducto, _CodDerivado, _CodMaterial, _Producto, _InstruccionesReceta, _Alergenos, _Trazas,
            _TipoLinea, _TipoCorte, _TipoProteina, _TipoPorcionado, _TipoProceso, _Tamaño1, _Tamaño2, _Tamaño3, _PesoUnidad,
            _ToleranciaPeso, _Vigente;
        #endregion

        #region propiedades
        /// <summary>
        /// Codes reject fractions and values outside the long range. Negative codes are accepted,
        /// since Largo is used here rather than Codigo.
        /// </summary>
        public object CodProducto { get { return _CodProducto ?? DBNull.Value; } set { _CodProducto = Obj_Valor.Largo(value, "código del producto"); } }
        public object CodDerivado { get { return _CodDerivado ?? DBNull.Value; } set { _CodDerivado = Obj_Valor.Largo(value, "código del derivado"); } }
        public object CodMaterial { get { return _CodMaterial ?? DBNull.Value; } set { _CodMaterial = Obj_Valor.Largo(value, "código del material"); } }
        public object Producto { get { return _Producto ?? DBNull.Value; } set { _Producto = Obj_Valor.Texto(value); } }
        public object InstruccionesReceta { get { return _InstruccionesReceta ?? DBNull.Value; } set { _InstruccionesReceta = Obj_Valor.Texto(value); } }
        public object Alergenos { get { return _Alergenos ?? DBNull.Value; } set { _Alergenos = Obj_Valor.Texto(value); } }
        public object Trazas { get { return _Trazas ?? DBNull.Value; } set { _Trazas = Obj_Valor.Texto(value); } }
        public object TipoLinea { get { return _TipoLinea ?? DBNull.Value; } set { _TipoLinea = Obj_Valor.Texto(value); } }
        public object TipoCorte { get { return _TipoCorte ?? DBNull.Value; } set { _TipoCorte = Obj_Valor.Texto(value); } }
        public object TipoProteina { get { return _TipoProteina ?? DBNull.Value; } set { _TipoProteina = Obj_Valor.Texto(value); } }
        public object TipoPorcionado { get { return _TipoPorcionado ?? DBNull.Value; } set { _TipoPorcionado = Obj_Valor.Texto(value); } }
        public object TipoProceso { get { return _TipoProceso ?? DBNull.Value; } set { _TipoProceso = Obj_Valor.Texto(value); } }
        /// <summary>
        /// The three sizes are free text, so "10" stays the string "10" and is never checked as a
        /// number.
        /// </summary>
        public object Tamaño1 { get { return _Tamaño1 ?? DBNull.Value; } set { _Tamaño1 = Obj_Valor.Texto(value); } }
        public object Tamaño2 { get { return _Tamaño2 ?? DBNull.Value; } set { _Tamaño2 = Obj_Valor.Texto(value); } }
        public object Tamaño3 { get { return _Tamaño3 ?? DBNull.Value; } set { _Tamaño3 = Obj_Valor.Texto(value); } }
        /// <summary>
        /// With a comma decimal separator, "0.250" becomes "0,250" and is read as 0.25. "1.000,5"
        /// already contains a comma, so its dots stay as group separators and it parses to 1000.5.
        /// </summary>
        public object PesoUnidad { get { return _PesoUnidad ?? DBNull.Value; } set { _PesoUnidad = Obj_Valor.Numero(value, "peso por unidad"); } }
        public object ToleranciaPeso { get { return _ToleranciaPeso ?? DBNull.Value; } set { _ToleranciaPeso = Obj_Valor.Numero(value, "tolerancia de peso"); } }
        /// <summary>
        /// Reads as false while unset. Once assigned it always holds a bool, since Booleano never
        /// returns DBNull.
        /// </summary>
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        #endregion
    }
}
