using Obj_Produccion;

namespace Produccion
{
    /// <summary>Detalle de una nota abierta desde el listado de documentos de la nota.</summary>
    public class G_DetalleNota : G_DetalleDocumento
    {
        public G_DetalleNota(Obj_Nota n) : base("Detalle de la nota",
            new BD_Nota().getNota(n.CodNota.ToString(), "Código Nota", false, string.Empty, string.Empty, false),
            ("Detalle", new BD_Nota().getDetalleNota(n)),
            ("Referencias", new BD_Nota().getNotaReferencias(n)),
            ("Impuestos y retenciones", new BD_Nota().getNotaImpuestosRetenciones(n)),
            ("Descuentos y recargos", new BD_Nota().getNotaDescuentos(n)))
        { }
    }
}
