/*
 * Holds one detail line as untyped values that DTE.crearDTEXML converts field by field. Validar,
 * fixed at construction, decides whether NombreItem and StandardTipoCodigo are cut to 80 and 10
 * characters.
 */
namespace dte
{
    /// <summary>Línea de detalle del DTE.</summary>
    public class DTE_DetalleDocumento
    {
        /// <param name="validar">Si es true, los textos se ajustan a los largos que admite el SII al crear el XML.</param>
        public DTE_DetalleDocumento(bool validar) { Validar = validar; }

        internal bool Validar { get; }
        public object NumeroLineaDetalle { get; set; }
        public object StandardTipoCodigo { get; set; }
        public object StandardCodigo { get; set; }
        public object IndicadorExencion { get; set; }
        /// <summary>
        /// Any non-empty value produces IndAgente R; the value itself is never written.
        /// </summary>
        public object IndicadorAgenteRetenedor { get; set; }
        public object NombreItem { get; set; }
        public object CantidadReferencia { get; set; }
        public object UnidadReferencia { get; set; }
        public object PrecioReferencia { get; set; }
        public object CantidadItem { get; set; }
        /// <summary>
        /// Takes a UnidadMedida name or description; SIN or empty gives no UnmdItem.
        /// </summary>
        public object UnidadMedida { get; set; }
        public object PrecioUnitarioItem { get; set; }
        /// <summary>
        /// Only when this is set are CodigoMoneda, FactorConversion and MontoItemOtraMoneda
        /// written, inside OtrMnda.
        /// </summary>
        public object PrecioUnitarioOtraMoneda { get; set; }
        public object CodigoMoneda { get; set; }
        public object FactorConversion { get; set; }
        public object MontoItemOtraMoneda { get; set; }
        public object MontoDescuento { get; set; }
        public object MontoRecargo { get; set; }
        public object CodigoImpuestoAdicional { get; set; }
        public object MontoItem { get; set; }
    }
}
