/*
 * Sets up the note form: it wires the grid events, then loads the issuing company, the note types
 * it may issue and the code lists for the grid combo columns. The formatting and selection
 * handlers make combo cells show names and store the chosen codes, working around Mono behavior.
 * Switching to the note tab builds the address choices from the referenced documents.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using dte;
using Obj_Produccion;
using Util;
using static Obj_Produccion.Listados;

namespace Produccion
{
    public partial class G_Nota : Form
    {
        /// <summary>
        /// cargandoDatos is true while the constructor loads lists. valorizando stops the tax
        /// grid's change event from running again while it is already running.
        /// </summary>
        private bool cargandoDatos, valorizando;
        private Obj_Cliente cl = new Obj_Cliente();
        private Opciones contexto;
        private Obj_Nota n = new Obj_Nota();
        private GH_Nota ghn = new GH_Nota();
        private DataTable empresa, documentosAutorizados, impuestosRetencionesHeredados;
        private int maxItemsDetalle = 60, maxItemsReferencias = 40, retencionHeredada;
        private string monedaHeredada = string.Empty;
        private decimal factorHeredado;
        private byte[] selectedFileBytes;

        public G_Nota()
        {
            InitializeComponent();
            // The tax grid is left out because it has no combo columns.
            foreach (DataGridView g in new[] { dataGridView_referencias, dataGridView_detalleNota, dataGridView_descuentosRecargos })
            {
                g.CellFormatting += grilla_CellFormatting;
                g.EditingControlShowing += (s, e) =>
                {
                    if (!(e.Control is ComboBox cb)) return;
                    // The editing control is reused between cells, so the handler is removed
                    // before it is added again to keep it attached only once.
                    cb.SelectionChangeCommitted -= combo_SelectionChangeCommitted;
                    cb.SelectionChangeCommitted += combo_SelectionChangeCommitted;
                };
            }
            // Mono avisa el cambio de una celda aunque su valor no cambie: valorizar, que escribe en esta grilla, no se llama a sí mismo
            dataGridView_impuestosRetenciones.CellValueChanged += (s, e) =>
            {
                if (valorizando) return;
                valorizando = true;
                try { dataGridView_impuestosRetenciones_CellValueChanged(s, e); }
                finally { valorizando = false; }
            };
            // The finally block resets the flag even when loading fails.
            cargandoDatos = true;
            try
            {
                // la empresa emisora (con todas sus columnas: la nota electrónica lee también [Rut]), sus documentos autorizados
                // que son notas y las listas de códigos
                empresa = ConsultaBD.BuscarCualquierColumna("Facturación Electrónica", "1", "Vigente", string.Empty, string.Empty, "getEmpresas",
                    "Código Empresa", false, S_ConexionBD.getConexion());
                // An empty result jumps to the catch, so the document types and code lists are not
                // loaded.
                if (empresa.Rows.Count < 1) throw new Exception("No se encuentra la empresa emisora.");
                // Restricts the authorized documents to note types, joined as a comma list for an
                // "in" condition.
                documentosAutorizados = new BD_Empresa().getDocumentosAutorizados(empresa.Rows[0]["Código Empresa"].ToString(), "Código Empresa",
                    " and [Tipo Documento] in (" + string.Join(",", new BD_Util().getCodigosTipoDTnotas()) + ")");
                foreach (DataRow r in documentosAutorizados.Rows)
                    comboBox_tipoDocumento.Items.Add(Utilidades.AgregarEspaciosEnLetraCapital(r["Desc. Tipo Documento"].ToString(), false));

                lista(DGVCodReferencia, listaCodigos<Tipos.CodigoReferencia>(c => Tipos.GetDescription(c)));
                lista(DGVUnidadMedida, listaCodigos<Tipos.UnidadMedida>(u => Tipos.GetDescription(u)));
                lista(DGVDescripcionRetItem, listaCodigos<Tipos.TipoImpuestoRetencionAdicional>(i => Tipos.GetDescription(i)));
                lista(DGVCodOtraMoneda, listaCodigos<Tipos.TipoMoneda>(m => m.ToString()));
                comboBox_tipoDTREF.DisplayMember = "Nombre";
                comboBox_tipoDTREF.ValueMember = "Codigo";
                // Here no blank code 0 is added, unlike the grid lists.
                comboBox_tipoDTREF.DataSource = listaCodigos<Tipos.TipoDT>(t => Tipos.GetDescription(t), false);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.ERROR, ex.Message, ex, this);
            }
            finally
            {
                cargandoDatos = false;
            }
        }

        private static void lista(DataGridViewComboBoxColumn c, object datos)
        {
            // The members are set before DataSource so that binding uses the Codigo and Nombre
            // properties.
            c.DisplayMember = "Nombre";
            c.ValueMember = "Codigo";
            c.DataSource = datos;
        }

        /// <summary>Los valores de un enum como código y nombre, con el código 0 en blanco (si se pide y el enum no lo tiene).</summary>
        private static System.Collections.Generic.List<CodigoNombre<int, string>> listaCodigos<T>(Func<T, string> nombre, bool conCero = true) where T : Enum
        {
            // Each enum value becomes its integer code and a name. An enum with 1 and 2 gives
            // [(0,""),(1,…),(2,…)], and one that already has 0 is left as it is.
            var l = Enum.GetValues(typeof(T)).Cast<T>().Select(x => new CodigoNombre<int, string>(Convert.ToInt32(x), nombre(x))).ToList();
            if (conCero && !l.Any(x => x.Codigo == 0)) l.Insert(0, new CodigoNombre<int, string>(0, string.Empty));
            return l;
        }

        /// <summary>Una celda de lista muestra el nombre de su código (Mono muestra el código mismo).</summary>
        private void grilla_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView g = (DataGridView)sender;
            // Skips header rows, null values, cells that are not combo cells and data sources that
            // are not lists.
            if (e.RowIndex < 0 || e.Value == null || !(g.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn) ||
                !(g[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell c) || !(c.DataSource is System.Collections.IList l)) return;
            foreach (object i in l)
                if (System.ComponentModel.TypeDescriptor.GetProperties(i)[c.ValueMember]?.GetValue(i)?.ToString() == e.Value.ToString())
                {
                    e.Value = System.ComponentModel.TypeDescriptor.GetProperties(i)[c.DisplayMember].GetValue(i);
                    e.FormattingApplied = true;
                    return;
                }
        }

        /// <summary>Lo elegido en una celda de lista queda como su valor (Mono no lo traspasa a la celda).</summary>
        private void combo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            // The current cell is null when the control is not editing inside a grid.
            DataGridViewCell celda = ((IDataGridViewEditingControl)cb).EditingControlDataGridView?.CurrentCell;
            // Lists with plain items and no ValueMember, such as D/R or %/$, have no
            // SelectedValue, so the item itself is stored.
            if (celda != null) celda.Value = cb.SelectedValue ?? cb.SelectedItem;
        }

        /// <summary>Al pasar a la nota se ofrecen las direcciones de los documentos referenciados.</summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the "Nota" tab.
            if (tabControl1.SelectedIndex != 1) return;
            DataTable dt = new DataTable();
            dt.Columns.Add("Dirección");
            dt.Columns.Add("Comuna");
            foreach (DataGridViewRow r in dataGridView_referencias.Rows)
            {
                string dir = r.Cells[DGVDireccion.Name].Value?.ToString(), com = r.Cells[DGVComuna.Name].Value?.ToString();
                // Blank addresses are skipped, and each address and comuna pair is kept once, so
                // two references sharing both give a single entry.
                if (!string.IsNullOrEmpty(dir) && !dt.Rows.Cast<DataRow>().Any(x => x[0].ToString() == dir && x[1].ToString() == com))
                    dt.Rows.Add(dir, com);
            }
            comboBox_direccion.DisplayMember = "Dirección";
            comboBox_direccion.DataSource = dt;
            // Called directly so the comuna label matches the newly bound first address.
            comboBox_direccion_SelectedIndexChanged(sender, e);
        }

        private void comboBox_direccion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selected row the label is cleared.
            label_comuna.Text = (comboBox_direccion.SelectedItem as DataRowView)?["Comuna"].ToString() ?? string.Empty;
        }
    }
}
