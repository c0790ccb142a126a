namespace dte
{
    /// <summary>Referencia del DTE a otro documento.</summary>
    public class DTE_ReferenciaDocumento
    {
        /// <param name="validar">Si es true, los textos se ajustan a los largos que admite el SII al crear el XML.</param>
        public DTE_ReferenciaDocumento(bool validar) { Validar = validar; }

        internal bool Validar { get; }
        public object NumeroLineaReferencia { get; set; }
        public object TipoDocumentoReferencia { get; set; }
        public object FolioReferencia { get; set; }
        public object FechaReferencia { get; set; }
        public object CodigoReferencia { get; set; }
        public object RazonReferencia { get; set; }
    }
}
