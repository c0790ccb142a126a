/*
 * Dialog that totals bulk weight from unit counts, with one grid row per given format. Each row's
 * kilos are the typed units times the format size converted to bulk. Every finished cell edit
 * recalculates the rows and the total. Accept recalculates once more, requires a positive total,
 * stores it rounded as text in Resultado and closes with OK. The conversion table is read from the
 * database on first use and then reused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;
using Obj_Produccion;

namespace Produccion
{
    /// <summary>
    /// Calculadora de kilos: la cantidad de unidades de cada formato del producto por su tamaño a granel (Kg o Lt).
    /// El total queda en Resultado al aceptar.
    /// </summary>
    public class G_Calculadora : Form
    {
        private DataGridView dataGridView_formatos = new DataGridView();
        private TextBox textBox_total = new TextBox();
        private List<Obj_Producto> formatos;
        private DataTable conv;

        public string Resultado { get; private set; }

        /// <summary>
        /// origen becomes the form's Name; the title uses the first format's description, or a
        /// plain title when the list is empty.
        /// </summary>
        public G_Calculadora(List<Obj_Producto> formatos, string origen)
        {
            this.formatos = formatos;
            Name = origen;
            Text = formatos.Count > 0 ? "Calcular kilos de " + formatos[0].Descripcion : "Calcular kilos";
            ClientSize = new System.Drawing.Size(520, 300);
            StartPosition = FormStartPosition.CenterParent;
            ShowIcon = false;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;

            dataGridView_formatos.Dock = DockStyle.Fill;
            dataGridView_formatos.AllowUserToAddRows = false;
            dataGridView_formatos.RowHeadersWidth = 15;
            dataGridView_formatos.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView_formatos.Columns.Add("DGVFormato", "Formato");
            dataGridView_formatos.Columns.Add("DGVTamano", "Tamaño");
            dataGridView_formatos.Columns.Add("DGVUnidades", "Unidades");
            dataGridView_formatos.Columns.Add("DGVKilos", "Kilos");
            dataGridView_formatos.Columns["DGVFormato"].ReadOnly = true;
            dataGridView_formatos.Columns["DGVTamano"].ReadOnly = true;
            dataGridView_formatos.Columns["DGVKilos"].ReadOnly = true;
            foreach (Obj_Producto p in formatos)
                dataGridView_formatos.Rows.Add(p.Formato, string.Format("{0:0.###} {1}", p.Tamano, p.UnidadMedida), string.Empty, string.Empty);
            dataGridView_formatos.CellEndEdit += (s, e) => calcular();

            FlowLayoutPanel pie = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            Button cancelar = new Button() { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            Button aceptar = new Button() { Text = "Aceptar" };
            aceptar.Click += aceptar_Click;
            // The right-to-left flow puts Cancel at the far right, then Accept, the total box and
            // its label; the total box stays editable, so a total can also be typed by hand.
            pie.Controls.AddRange(new Control[] { cancelar, aceptar, textBox_total, new Label() { Text = "Total kilos:", AutoSize = true, Margin = new Padding(3, 8, 3, 0) } });
            Controls.Add(dataGridView_formatos);
            Controls.Add(pie);
            AcceptButton = aceptar;
            CancelButton = cancelar;
        }

        /// <summary>
        /// Suma las unidades de cada formato por su tamaño a granel.
        /// </summary>
        private void calcular()
        {
            try
            {
                if (conv == null) conv = new BD_UnidadMedida().getConversiones();
                decimal total = 0;
                bool hayUnidades = false;
                for (int i = 0; i < formatos.Count; i++)
                {
                    DataGridViewRow dgvr = dataGridView_formatos.Rows[i];
                    decimal unidades = 0;
                    // A blank or non-numeric unit cell clears that row's kilos and leaves the row
                    // out of the total.
                    if (!decimal.TryParse(Convert.ToString(dgvr.Cells["DGVUnidades"].Value), out unidades))
                    {
                        dgvr.Cells["DGVKilos"].Value = string.Empty;
                        continue;
                    }
                    // Example: 3 units of a format whose bulk size comes out as 0.5 give 1.5
                    // kilos. The unrounded value goes into the total; only the cell shows the
                    // rounded figure.
                    decimal kilos = unidades * Utilidades.GetTamanoGranel(conv, formatos[i].Tamano.ToString(), formatos[i].UnidadMedida.ToString());
                    dgvr.Cells["DGVKilos"].Value = decimal.Round(kilos, 2);
                    total += kilos;
                    hayUnidades = true;
                }
                // When no row has units the total box is left alone, so a total typed by hand
                // survives the recalculation.
                if (hayUnidades) textBox_total.Text = decimal.Round(total, 2).ToString();
            }
            catch (Exception ex) { new Mensaje(TipoMensaje.ERROR, "Error al calcular los kilos", ex, this); }
        }

        private void aceptar_Click(object sender, EventArgs e)
        {
            // EndEdit commits a cell that is still being typed in, so the last change is included
            // in the calculation.
            dataGridView_formatos.EndEdit();
            calcular();
            decimal total;
            // A missing, non-numeric, zero or negative total keeps the dialog open and shows a
            // warning.
            if (!decimal.TryParse(textBox_total.Text, out total) || total <= 0)
            {
                new Mensaje(TipoMensaje.Advertencia, "Ingrese las unidades de algún formato o el total de kilos.", null, this);
                return;
            }
            Resultado = decimal.Round(total, 2).ToString();
            DialogResult = DialogResult.OK;
        }
    }
}
