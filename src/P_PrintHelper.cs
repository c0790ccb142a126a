/*
 * Lets the user print a P_Nota, either as a preview or to a printer, choosing whether to print
 * legends and a vertical offset. A non-null constructor argument fixes that choice and disables
 * its control; null leaves the control editable, with legends checked and offset 0 by default. The
 * buttons read the controls at click time and pass them to the report along with this form. The
 * dialog stays open after each action; only Cerrar closes it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Produccion
{
    /// <summary>Diálogo de impresión de una nota en papel (P_Nota): leyendas, ajuste vertical, vista preliminar o impresora.</summary>
    public class P_PrintHelper : Form
    {
        private readonly CheckBox checkBox_conLeyenda = new CheckBox { Text = "Imprimir con leyendas (papel en blanco)", AutoSize = true, Location = new Point(12, 12) };
        /// <summary>
        /// Limited to -200..200; a fixed ajusteVertical outside that range makes setting Value
        /// throw.
        /// </summary>
        private readonly NumericUpDown numericUpDown_ajusteVertical = new NumericUpDown { Minimum = -200, Maximum = 200, Location = new Point(150, 40), Width = 70 };

        /// <param name="conLeyenda">null: lo elige el usuario (marcado por omisión).</param>
        /// <param name="ajusteVertical">null: lo elige el usuario (0 por omisión).</param>
        public P_PrintHelper(P_Nota reporte, DataTable datos, DataTable facturas, bool? conLeyenda, float? ajusteVertical)
        {
            Text = "Imprimir nota";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(330, 110);
            checkBox_conLeyenda.Checked = conLeyenda ?? true;
            checkBox_conLeyenda.Enabled = conLeyenda == null;
            numericUpDown_ajusteVertical.Value = (decimal)(ajusteVertical ?? 0);
            numericUpDown_ajusteVertical.Enabled = ajusteVertical == null;
            // The three buttons sit 110 apart on one row, each 100 wide.
            Controls.AddRange(new Control[] { checkBox_conLeyenda, new Label { Text = "Ajuste vertical (puntos):", AutoSize = true, Location = new Point(12, 43) }, numericUpDown_ajusteVertical,
                boton("Vista preliminar", 12, (s, e) => reporte.Preliminar(datos, facturas, checkBox_conLeyenda.Checked, (float)numericUpDown_ajusteVertical.Value, this)),
                boton("Imprimir...", 122, (s, e) => reporte.Imprimir(datos, facturas, checkBox_conLeyenda.Checked, (float)numericUpDown_ajusteVertical.Value, this)),
                boton("Cerrar", 232, (s, e) => Close()) });
        }

        /// <summary>
        /// Creates a 100-wide button at height 75, with the handler attached.
        /// </summary>
        private static Button boton(string texto, int x, EventHandler click)
        {
            Button b = new Button { Text = texto, Location = new Point(x, 75), Width = 100 };
            b.Click += click;
            return b;
        }
    }
}
