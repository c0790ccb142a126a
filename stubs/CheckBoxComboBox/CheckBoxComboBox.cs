// Stands in for PresentationControls.CheckBoxComboBox, a third-party combo box whose drop-down list has a check box
// per item (not served by any package registry). Only what the program uses: Items, Clear(), Text (the checked items
// joined by ","; setting it checks exactly the items named in it) and Enabled.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PresentationControls
{
    public class CheckBoxComboBox : UserControl
    {
        private readonly TextBox texto = new TextBox();
        private readonly Button boton = new Button();
        private readonly CheckedListBox lista = new CheckedListBox();
        private readonly ToolStripDropDown desplegable = new ToolStripDropDown();

        public CheckBoxComboBox()
        {
            texto.ReadOnly = true;
            texto.Dock = DockStyle.Fill;
            texto.BackColor = SystemColors.Window;
            boton.Text = "▼";
            boton.Width = 22;
            boton.Dock = DockStyle.Right;
            lista.CheckOnClick = true;
            lista.BorderStyle = BorderStyle.None;
            lista.ItemCheck += (s, e) => { if (IsHandleCreated) BeginInvoke(new Action(() => texto.Text = Text)); };
            ToolStripControlHost host = new ToolStripControlHost(lista) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            desplegable.Padding = Padding.Empty;
            desplegable.Items.Add(host);
            boton.Click += (s, e) => Desplegar();
            texto.Click += (s, e) => Desplegar();
            Controls.Add(texto);
            Controls.Add(boton);
            Height = texto.PreferredHeight;
        }

        private void Desplegar()
        {
            if (!Enabled || lista.Items.Count == 0) return;
            lista.Size = new Size(Width, Math.Min(lista.ItemHeight * lista.Items.Count + 6, 200));
            desplegable.Items[0].Size = lista.Size;
            desplegable.Show(this, new Point(0, Height));
        }

        public CheckedListBox.ObjectCollection Items { get { return lista.Items; } }

        public void Clear()
        {
            lista.Items.Clear();
            texto.Text = string.Empty;
        }

        public override string Text
        {
            get { return string.Join(",", System.Linq.Enumerable.Cast<object>(lista.CheckedItems)); }
            set
            {
                string[] partes = (value ?? string.Empty).Split(',');
                for (int i = 0; i < lista.Items.Count; i++)
                    lista.SetItemChecked(i, Array.Exists(partes, p => p.Trim() == lista.Items[i].ToString()));
                texto.Text = Text;
            }
        }
    }
}
