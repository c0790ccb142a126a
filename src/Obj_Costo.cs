/*
 * Holds a cost entry with its type, description, validity dates and value. It also carries history
 * fields, free-form information and per-recipe, per-kilo and other figures. Each setter stores
 * what an Obj_Valor helper returns, chosen per field among Largo, Numero, Fecha, Texto and
 * Booleano. Each getter reports an unset field as DBNull.Value, except Vigente, which reads as
 * false.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Costo
    {
        #region atributos
        private object _CodCosto, _TipoCosto, _Descripcion, _FechaDesde, _FechaHasta, _Valor, _Vigente, _FechaHistorial,
            _DescripcionHistorial, _Informacion, _MasInfo, _CostoReceta, _CostoKilo, _CostoKiloUsuario, _OtrosValores;
        #endregion

        #region propiedades
        public object CodCosto { get { return _CodCosto ?? DBNull.Value; } set { _CodCosto = Obj_Valor.Largo(value, "código del costo"); } }
        public object TipoCosto { get { return _TipoCosto ?? DBNull.Value; } set { _TipoCosto = Obj_Valor.Texto(value); } }
        public object Descripcion { get { return _Descripcion ?? DBNull.Value; } set { _Descripcion = Obj_Valor.Texto(value); } }
        public object FechaDesde { get { return _FechaDesde ?? DBNull.Value; } set { _FechaDesde = Obj_Valor.Fecha(value, "fecha desde"); } }
        public object FechaHasta { get { return _FechaHasta ?? DBNull.Value; } set { _FechaHasta = Obj_Valor.Fecha(value, "fecha hasta"); } }
        /// <summary>
        /// Valor goes through Obj_Valor.Largo, whereas the per-recipe, per-kilo and other figures
        /// below go through Obj_Valor.Numero. A change to one of them means picking the matching
        /// helper.
        /// </summary>
        public object Valor { get { return _Valor ?? DBNull.Value; } set { _Valor = Obj_Valor.Largo(value, "valor"); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        /// <summary>
        /// FechaHistorial and DescripcionHistorial are stored independently of FechaDesde and
        /// FechaHasta, and nothing in the class ties them together.
        /// </summary>
        public object FechaHistorial { get { return _FechaHistorial ?? DBNull.Value; } set { _FechaHistorial = Obj_Valor.Fecha(value, "fecha del historial"); } }
        public object DescripcionHistorial { get { return _DescripcionHistorial ?? DBNull.Value; } set { _DescripcionHistorial = Obj_Valor.Texto(value); } }
        public object Informacion { get { return _Informacion ?? DBNull.Value; } set { _Informacion = Obj_Valor.Texto(value); } }
        public object MasInfo { get { return _MasInfo ?? DBNull.Value; } set { _MasInfo = Obj_Valor.Texto(value); } }
        public object CostoReceta { get { return _CostoReceta ?? DBNull.Value; } set { _CostoReceta = Obj_Valor.Numero(value, "costo por receta"); } }
        public object CostoKilo { get { return _CostoKilo ?? DBNull.Value; } set { _CostoKilo = Obj_Valor.Numero(value, "costo por kilo"); } }
        /// <summary>
        /// CostoKiloUsuario is kept apart from CostoKilo; the class neither compares them nor
        /// derives one from the other.
        /// </summary>
        public object CostoKiloUsuario { get { return _CostoKiloUsuario ?? DBNull.Value; } set { _CostoKiloUsuario = Obj_Valor.Numero(value, "costo por kilo del usuario"); } }
        public object OtrosValores { get { return _OtrosValores ?? DBNull.Value; } set { _OtrosValores = Obj_Valor.Numero(value, "otros valores"); } }
        #endregion
    }
}
