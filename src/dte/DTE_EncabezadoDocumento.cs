/*
 * Carries every header field as an untyped object, so callers can pass strings, numbers, DBNull or
 * enum values. DTE.crearDTEXML converts these values with its helpers and omits any that are
 * empty. Validar is fixed at construction and controls whether header texts are cut to the SII
 * lengths.
 */
using System.Collections.Generic;

namespace dte
{
    /// <summary>Encabezado del DTE: identificación, emisor, receptor, transporte y totales.</summary>
    public class DTE_EncabezadoDocumento
    {
        /// <param name="validar">Si es true, los textos se ajustan a los largos que admite el SII al crear el XML.</param>
        public DTE_EncabezadoDocumento(bool validar) { Validar = validar; }

        internal bool Validar { get; }
        /// <summary>
        /// Becomes the Documento ID attribute and, prefixed with '#', the reference passed to
        /// Helper.Firmar.
        /// </summary>
        public object DTEid { get; set; }
        public object TipoDTE { get; set; }
        /// <summary>
        /// Must lie inside the CAF's D..H range for TipoDTE, or crearDTEXML throws before building
        /// anything.
        /// </summary>
        public object Folio { get; set; }
        public object Fecha { get; set; }
        public object IndicadorServicio { get; set; }
        public object TipoTransaccionVenta { get; set; }
        public object TipoDespacho { get; set; }
        public object FormaPago { get; set; }
        public object TerminosPagoDias { get; set; }
        public object FechaVencimiento { get; set; }
        public object RutEmisor { get; set; }
        public object RazonSocialEmisor { get; set; }
        public object GiroEmisor { get; set; }
        public object CodigoActividadEconomica { get; set; }
        public object CodigoSucursalSII { get; set; }
        public object DireccionEmisor { get; set; }
        public object ComunaEmisor { get; set; }
        public object CiudadEmisor { get; set; }
        public object RutReceptor { get; set; }
        /// <summary>
        /// Also written to the timbre as RSR, there always cut to 40 characters.
        /// </summary>
        public object RazonSocialReceptor { get; set; }
        public object GiroReceptor { get; set; }
        public object DireccionReceptor { get; set; }
        public object ComunaReceptor { get; set; }
        public object CiudadReceptor { get; set; }
        public object Patente { get; set; }
        public object PatenteCarro { get; set; }
        public object RutTransportista { get; set; }
        /// <summary>
        /// When empty, the whole Chofer group, NombreChofer included, is left out.
        /// </summary>
        public object RutChofer { get; set; }
        public object NombreChofer { get; set; }
        public object DireccionDestino { get; set; }
        public object ComunaDestino { get; set; }
        public object FechaSalida { get; set; }
        public object FechaLlegada { get; set; }
        public object MontoNeto { get; set; }
        public object MontoExento { get; set; }
        public object TasaIVA { get; set; }
        public object IVA { get; set; }
        public object IVANoRetenido { get; set; }
        public object ValorNetoComisionesOtrosCargos { get; set; }
        public object ValorExentoComisionesOtrosCargos { get; set; }
        public object IVAComisionesOtrosCargos { get; set; }
        /// <summary>
        /// Also copied into the timbre as MNT, rounded to whole units.
        /// </summary>
        public object MontoTotal { get; set; }
        /// <summary>
        /// When empty, TSTED takes the current local time; otherwise it is parsed with
        /// Convert.ToDateTime.
        /// </summary>
        public object TimeStamp { get; set; }
        /// <summary>
        /// Starts as an empty list; each entry becomes one ImptoReten element in Totales.
        /// </summary>
        public List<DTE_TablaImpuestosAdicionalesRetenciones> TablaImpuestosAdicORetenciones { get; set; } = new List<DTE_TablaImpuestosAdicionalesRetenciones>();
    }
}
