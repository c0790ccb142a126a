using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Produccion
{
    /// <summary>
    /// Ventana de detalle (GH_Detalle): los datos de la primera fila de la tabla, campo por campo, y hasta dos grillas en pestañas.
    /// </summary>
    public class G_Detalle : Form
    {
        /// <param name="ajustar1">las columnas de la grilla 1 llenan el ancho (si no, se ajustan a su contenido)</param>
        /// <param name="pestana">pestaña que se muestra primero</param>
        public G_Detalle(DataTable dt, string titulo, string subtitulo, DataGridView dgv1, string titulo1, bool ajustar1,
            DataGridView dgv2, string titulo2, bool ajustar2, int pestana)
        {
            Text = titulo;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(820, 560);

            DataGridView datos = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = SystemColors.Window };
            datos.Columns.Add("Campo", "Campo");
            datos.Columns.Add("Valor", "Valor");
            datos.Columns[0].FillWeight = 35;
            if (dt != null && dt.Rows.Count > 0)
                foreach (DataColumn c in dt.Columns)
                {
                    object v = dt.Rows[0][c];
                    // Dates at midnight show without a time part. DBNull shows as an empty string.
                    datos.Rows.Add(c.ColumnName, v is DateTime && ((DateTime)v).TimeOfDay == TimeSpan.Zero ? ((DateTime)v).ToShortDateString() : v.ToString());
                }

            TabControl pestanas = new TabControl { Dock = DockStyle.Fill };
            Action restaurar1 = agregar(pestanas, dgv1, titulo1, ajustar1), restaurar2 = agregar(pestanas, dgv2, titulo2, ajustar2);
            // An out-of-range index leaves the first tab selected.
            if (pestana >= 0 && pestana < pestanas.TabCount)
                pestanas.SelectedIndex = pestana;

            SplitContainer division = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Panel2Collapsed = pestanas.TabCount == 0 };
            division.Panel1.Controls.Add(datos);
            division.Panel2.Controls.Add(pestanas);
            Controls.Add(division);
            // Added after the split container, so the label docks first and the container fills
            // the space below it.
            Controls.Add(new Label { Text = subtitulo, Dock = DockStyle.Top, Height = 32, Font = new Font(Font.FontFamily, 11, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(6, 0, 0, 0) });
            // Restoring and sizing wait for Load, when handles exist and Height is final. With a
            // height of 500 the data pane gets 200.
            Load += (s, e) =>
            {
                restaurar1();
                restaurar2();
                division.SplitterDistance = pestanas.TabCount == 0 ? division.Height : division.Height * 2 / 5;
            };
        }

        /// <summary>
        /// Pone la grilla en su pestaña; devuelve cómo volver a ocultar y ordenar sus columnas como lo dejó su creador
        /// (Mono las genera de nuevo al crear la ventana de la grilla en su nuevo lugar).
        /// </summary>
        private static Action agregar(TabControl pestanas, DataGridView dgv, string titulo, bool ajustar)
        {
            // No tab for a missing grid. The no-op lets the caller run both restorers without
            // checks.
            if (dgv == null) return () => { };
            // Keeps the creator's column objects and their settings from before the grid moves to
            // the tab.
            DataGridViewColumn[] columnas = dgv.Columns.Cast<DataGridViewColumn>().ToArray();
            TabPage pagina = new TabPage(titulo);
            dgv.Dock = DockStyle.Fill;
            dgv.AutoSizeColumnsMode = ajustar ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.AllCells;
            pagina.Controls.Add(dgv);
            pestanas.TabPages.Add(pagina);
            return () =>
            {
                // Forcing the handle now makes the grid regenerate its columns here, before the
                // settings are copied. If it happened later, it would undo them.
                _ = dgv.Handle;
                // Columns are placed in ascending original DisplayIndex. Placing one lower down
                // would shift the ones already placed.
                foreach (DataGridViewColumn c in columnas.OrderBy(c => c.DisplayIndex))
                    if (dgv.Columns.Contains(c.Name) && dgv.Columns[c.Name] != c)
                    {
                        dgv.Columns[c.Name].Visible = c.Visible;
                        dgv.Columns[c.Name].DefaultCellStyle.Format = c.DefaultCellStyle.Format;
                        // DisplayIndex must be below the column count, or the setter throws. The
                        // regenerated set can hold fewer columns.
                        dgv.Columns[c.Name].DisplayIndex = Math.Min(c.DisplayIndex, dgv.Columns.Count - 1);
                    }
            };
        }
    }
}
