/*
 * Builds read-only detail windows for documents. The base form turns the first row of the document
 * table into one Dato/Valor line per column. It stacks a titled grid for that table and for every
 * extra table passed in, in a single scrolling column. The factura subclass fetches the invoice
 * and each related table with its own BD_Factura query while the base constructor's arguments are
 * evaluated.
 */
using System.Data;
using System.Windows.Forms;
using Obj_Produccion;

namespace Produccion
{
    /// <summary>Ventana de solo lectura con el detalle de un documento: sus datos y una grilla por cada tabla.</summary>
    public class G_DetalleDocumento : Form
    {
        protected G_DetalleDocumento(string titulo, DataTable documento, params (string titulo, DataTable datos)[] tablas)
        {
            Text = titulo;
            ClientSize = new System.Drawing.Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            // los datos del documento, uno por línea
            DataTable datos = new DataTable();
            datos.Columns.Add("Dato");
            datos.Columns.Add("Valor");
            // Only the first row is shown; an empty result leaves the Documento grid with no
            // lines.
            if (documento.Rows.Count > 0)
                foreach (DataColumn c in documento.Columns)
                    datos.Rows.Add(c.ColumnName, documento.Rows[0][c].ToString());
            TableLayoutPanel p = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, AutoScroll = true };
            agregar(p, "Documento", datos);
            foreach (var t in tablas) agregar(p, t.titulo, t.datos);
            Controls.Add(p);
        }

        private static void agregar(TableLayoutPanel p, string titulo, DataTable datos)
        {
            p.Controls.Add(new Label { Text = titulo, AutoSize = true, Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold) });
            // Each grid has a fixed 760 by 160 size, so long tables scroll inside their own grid,
            // and the panel scrolls when the grids do not fit.
            p.Controls.Add(new DataGridView { DataSource = datos, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, Width = 760, Height = 160,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells });
        }
    }

    /// <summary>Detalle de una factura abierta desde el listado de documentos de la nota.</summary>
    public class G_DetalleFactura : G_DetalleDocumento
    {
        public G_DetalleFactura(Obj_Factura f) : base("Detalle de la factura",
            new BD_Factura().getFactura(f.CodFactura.ToString(), "Código Factura", false, string.Empty, false),
            ("Detalle", new BD_Factura().getDetalleFactura(f)),
            ("Referencias", new BD_Factura().getFacturaReferencias(f)),
            ("Impuestos y retenciones", new BD_Factura().getFacturaImpuestosRetenciones(f.CodFactura.ToString(), "Código Factura", string.Empty, false, string.Empty)),
            ("Descuentos y recargos", new BD_Factura().getFacturaDescuentos(f)))
        { }
    }
}
