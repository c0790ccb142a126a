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

        public CheckBoxComboBox()
        {
            texto.ReadOnly = true;
            texto.Dock = DockStyle.Fill;
            texto.BackColor = SystemColors.Window;
            boton.Width = 22;
            boton.Paint += (s, e) => e.Graphics.FillPolygon(Enabled ? Brushes.Black : Brushes.Gray, new[] {
                new Point(boton.Width / 2 - 4, boton.Height / 2 - 2), new Point(boton.Width / 2 + 4, boton.Height / 2 - 2), new Point(boton.Width / 2, boton.Height / 2 + 2) });
            boton.Dock = DockStyle.Right;
            lista.CheckOnClick = true;
            lista.Visible = false;
            lista.IntegralHeight = false;
            lista.ItemCheck += (s, e) => { if (IsHandleCreated) BeginInvoke(new Action(() => texto.Text = Text)); };
            lista.Leave += (s, e) => lista.Hide();
            boton.Click += (s, e) => Desplegar();
            texto.Click += (s, e) => Desplegar();
            Controls.Add(texto);
            Controls.Add(boton);
            Height = texto.PreferredHeight;
        }

        // LA LISTA SE MUESTRA SOBRE EL FORMULARIO, BAJO EL CONTROL, HASTA QUE PIERDE EL FOCO
        private void Desplegar()
        {
            Form f = FindForm();
            if (!Enabled || lista.Items.Count == 0 || f == null) return;
            if (lista.Visible) { lista.Hide(); return; }
            lista.Bounds = new Rectangle(f.PointToClient(PointToScreen(new Point(0, Height))), new Size(Width, Math.Min(lista.ItemHeight * lista.Items.Count + 8, 200)));
            if (lista.Parent != f) f.Controls.Add(lista);
            lista.BringToFront();
            lista.Show();
            lista.Focus();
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
