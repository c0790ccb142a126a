/*
 * Holds one record with company, period, document, issuer, receiver, amount and date-range fields
 * as object properties. Each setter stores the result of the Obj_Valor method for that column
 * kind. Each getter returns DBNull.Value for a field never set, so every property can go into a
 * database parameter without a null check.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Libro
    {
        #region atributos
        /// <summary>
        /// There is no flag property in this class, so no getter falls back to false. Every
        /// property reads DBNull.Value when unset.
        /// </summary>
        private object _CodLibro, _CodEmpresa, _Periodo, _TipoLibro, _TipoEnvio, _TipoOperacion, _TipoDocumento,
            _NumeroDocumento, _FechaDocumento, _RutEmisor, _RazonSocialEmisor, _FolioAnulado, _TasaImpuesto, _MontoExento,
            _MontoNeto, _MontoIVA, _MontoTotal, _RutReceptor, _TipoGuia, _FechaDesde, _FechaHasta, _FolioNotificacion;
        #endregion

        #region propiedades
        public object CodLibro { get { return _CodLibro ?? DBNull.Value; } set { _CodLibro = Obj_Valor.Largo(value, "código del libro"); } }
        public object CodEmpresa { get { return _CodEmpresa ?? DBNull.Value; } set { _CodEmpresa = Obj_Valor.Entero(value, "código de la empresa"); } }
        /// <summary>
        /// Periodo, FechaDesde and FechaHasta all use Obj_Valor.Fecha, so a period and the limits
        /// of a range are stored the same way as a document date.
        /// </summary>
        public object Periodo { get { return _Periodo ?? DBNull.Value; } set { _Periodo = Obj_Valor.Fecha(value, "periodo"); } }
        public object TipoLibro { get { return _TipoLibro ?? DBNull.Value; } set { _TipoLibro = Obj_Valor.Texto(value); } }
        public object TipoEnvio { get { return _TipoEnvio ?? DBNull.Value; } set { _TipoEnvio = Obj_Valor.Texto(value); } }
        public object TipoOperacion { get { return _TipoOperacion ?? DBNull.Value; } set { _TipoOperacion = Obj_Valor.Texto(value); } }
        public object TipoDocumento { get { return _TipoDocumento ?? DBNull.Value; } set { _TipoDocumento = Obj_Valor.Entero(value, "tipo de documento"); } }
        public object NumeroDocumento { get { return _NumeroDocumento ?? DBNull.Value; } set { _NumeroDocumento = Obj_Valor.Largo(value, "número de documento"); } }
        public object FechaDocumento { get { return _FechaDocumento ?? DBNull.Value; } set { _FechaDocumento = Obj_Valor.Fecha(value, "fecha del documento"); } }
        public object RutEmisor { get { return _RutEmisor ?? DBNull.Value; } set { _RutEmisor = Obj_Valor.Texto(value); } }
        public object RazonSocialEmisor { get { return _RazonSocialEmisor ?? DBNull.Value; } set { _RazonSocialEmisor = Obj_Valor.Texto(value); } }
        /// <summary>
        /// FolioAnulado is stored through Texto, while NumeroDocumento uses Largo and
        /// FolioNotificacion uses Entero, so folio-like values here do not share one kind.
        /// </summary>
        public object FolioAnulado { get { return _FolioAnulado ?? DBNull.Value; } set { _FolioAnulado = Obj_Valor.Texto(value); } }
        /// <summary>
        /// TasaImpuesto is the only field in this class that uses Numero. The four Monto fields all
        /// go through Largo.
        /// </summary>
        public object TasaImpuesto { get { return _TasaImpuesto ?? DBNull.Value; } set { _TasaImpuesto = Obj_Valor.Numero(value, "tasa de impuesto"); } }
        public object MontoExento { get { return _MontoExento ?? DBNull.Value; } set { _MontoExento = Obj_Valor.Largo(value, "monto exento"); } }
        public object MontoNeto { get { return _MontoNeto ?? DBNull.Value; } set { _MontoNeto = Obj_Valor.Largo(value, "monto neto"); } }
        public object MontoIVA { get { return _MontoIVA ?? DBNull.Value; } set { _MontoIVA = Obj_Valor.Largo(value, "monto IVA"); } }
        public object MontoTotal { get { return _MontoTotal ?? DBNull.Value; } set { _MontoTotal = Obj_Valor.Largo(value, "monto total"); } }
        public object RutReceptor { get { return _RutReceptor ?? DBNull.Value; } set { _RutReceptor = Obj_Valor.Texto(value); } }
        /// <summary>
        /// TipoGuia goes through Entero here but through Texto in Obj_GuiaDespacho, so the two
        /// classes do not hold the same kind of value under that name.
        /// </summary>
        public object TipoGuia { get { return _TipoGuia ?? DBNull.Value; } set { _TipoGuia = Obj_Valor.Entero(value, "tipo de guía"); } }
        public object FechaDesde { get { return _FechaDesde ?? DBNull.Value; } set { _FechaDesde = Obj_Valor.Fecha(value, "fecha desde"); } }
        public object FechaHasta { get { return _FechaHasta ?? DBNull.Value; } set { _FechaHasta = Obj_Valor.Fecha(value, "fecha hasta"); } }
        public object FolioNotificacion { get { return _FolioNotificacion ?? DBNull.Value; } set { _FolioNotificacion = Obj_Valor.Entero(value, "folio de notificación"); } }
        #endregion
    }
}
