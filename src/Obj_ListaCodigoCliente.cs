/*
 * Holds one client-code list entry with list, barcode, label, format and client fields. Setters
 * store what Obj_Valor returns, and getters read DBNull.Value when unset, or false for Vigente.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_ListaCodigoCliente
    {
        #region atributos
        private object _CodListaCliente, _NombreLista, _CodigoBarras, _LeyendaEtiqueta, _CodFormato, _CodigoCliente,
            _NombreCliente, _Vigente;
        #endregion

        #region propiedades
        public object CodListaCliente { get { return _CodListaCliente ?? DBNull.Value; } set { _CodListaCliente = Obj_Valor.Largo(value, "código de la lista"); } }
        public object NombreLista { get { return _NombreLista ?? DBNull.Value; } set { _NombreLista = Obj_Valor.Texto(value); } }
        public object CodigoBarras { get { return _CodigoBarras ?? DBNull.Value; } set { _CodigoBarras = Obj_Valor.Texto(value); } }
        public object LeyendaEtiqueta { get { return _LeyendaEtiqueta ?? DBNull.Value; } set { _LeyendaEtiqueta = Obj_Valor.Texto(value); } }
        public object CodFormato { get { return _CodFormato ?? DBNull.Value; } set { _CodFormato = Obj_Valor.Largo(value, "código del formato"); } }
        /// <summary>
        /// CodigoCliente is stored through Texto, while CodListaCliente and CodFormato go through
        /// Largo, so the client code is not held as a number.
        /// </summary>
        public object CodigoCliente { get { return _CodigoCliente ?? DBNull.Value; } set { _CodigoCliente = Obj_Valor.Texto(value); } }
        public object NombreCliente { get { return _NombreCliente ?? DBNull.Value; } set { _NombreCliente = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Vigente reads false when unset, so an entry counts as not in force unless a caller sets
        /// it.
        /// </summary>
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        #endregion
    }
}
