/*
 * Runs an action while a 50 ms timer closes each modal form that opens during it, recording the
 * form's title and texts and giving it the chosen DialogResult. The WinForms timer ticks on the UI
 * thread, and a modal form's own message loop keeps it ticking while the action is blocked inside
 * ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Produccion.Tests
{
    /// <summary>
    /// Runs code that may open modal windows (messages, previews, questions) and closes each one
    /// it opens, keeping the texts it showed, as a user reading and closing them would.
    /// </summary>
    public static class Ventanas
    {
        public static List<string> Cerrando(Action accion, DialogResult respuesta = DialogResult.OK)
        {
            List<string> vistos = new List<string>();
            // Forms open beforehand are left alone.
            HashSet<Form> antes = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the list because closing forms changes OpenForms while it is being
                // read.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !antes.Contains(f)).ToList())
                {
                    vistos.Add(f.Text + ": " + string.Join(" ", Textos(f)));
                    // ShowDialog returns the DialogResult set before Close, so passing Yes answers
                    // a confirmation.
                    f.DialogResult = respuesta;
                    f.Close();
                }
            };
            timer.Start();
            // The timer stops even if the action throws.
            try { accion(); }
            finally { timer.Stop(); timer.Dispose(); }
            return vistos;
        }

        private static IEnumerable<string> Textos(Control c)
        {
            foreach (Control h in c.Controls)
            {
                // Button captions are skipped, grid cells add their values, and nested controls
                // are read recursively.
                if (!(h is Button) && !string.IsNullOrEmpty(h.Text)) yield return h.Text;
                if (h is DataGridView)
                    foreach (DataGridViewRow r in ((DataGridView)h).Rows)
                        foreach (DataGridViewCell celda in r.Cells) yield return Convert.ToString(celda.Value);
                foreach (string t in Textos(h)) yield return t;
            }
        }
    }
}
