namespace dte
{
    /// <summary>Impuesto adicional o retención de los totales del DTE.</summary>
    public class DTE_TablaImpuestosAdicionalesRetenciones
    {
        public object TipoImpuestoRetencionAdicional { get; set; }
        public object TasaImpuestoRetencionAdicional { get; set; }
        public object ValorImpuestoRetencionAdicional { get; set; }
    }
}
