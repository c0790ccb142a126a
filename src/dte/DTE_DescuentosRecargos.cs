/*
 * Holds one global discount or surcharge as untyped values; crearDTEXML keeps only
 * TipoMovimiento's first letter and maps TipoValor to % or $.
 */
namespace dte
{
    /// <summary>Descuento o recargo global del DTE.</summary>
    public class DTE_DescuentosRecargos
    {
        public object NumeroLinea { get; set; }
        public object TipoMovimiento { get; set; }
        public object Glosa { get; set; }
        public object TipoValor { get; set; }
        public object Valor { get; set; }
        public object ValorOtraMoneda { get; set; }
        public object IndicadorExencion { get; set; }
    }
}
