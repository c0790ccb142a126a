/*
 * Builds and shows a modal message box entirely inside its constructor, so creating a Mensaje
 * blocks until the user closes it, and the form is disposed before the constructor returns. The
 * two shorter constructors forward to the full one. The message type picks the title and icon. The
 * label height and the optional exception box decide where the button goes and how tall the window
 * is.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Ventana de mensaje: se muestra (modal) al crearla. Con una excepción muestra además su detalle.
    /// </summary>
    public class Mensaje : Form
    {
        public Mensaje(string texto, IWin32Window owner)
            : this(TipoMensaje.INFORMACION, texto, null, owner)
        {
        }

        public Mensaje(TipoMensaje tipo, string texto, IWin32Window owner)
            : this(tipo, texto, null, owner)
        {
        }

        public Mensaje(TipoMensaje tipo, string texto, Exception ex = null, IWin32Window owner = null)
        {
            Icon icono = SystemIcons.Information;
            // Any type without its own case gets the "Error" title and error icon; ERROR,
            // ERROR_USUARIO and Error all reach the default branch.
            switch (tipo)
            {
                case TipoMensaje.Actualizar: Text = "Actualización"; break;
                case TipoMensaje.Aprobacion: Text = "Aprobación"; break;
                case TipoMensaje.INFORMACION: Text = "Información"; break;
                case TipoMensaje.Advertencia: Text = "Advertencia"; icono = SystemIcons.Warning; break;
                case TipoMensaje.Alerta: Text = "Alerta"; icono = SystemIcons.Warning; break;
                case TipoMensaje.MENSAJE_ERROR_DESCONOCIDO: Text = "Error desconocido"; icono = SystemIcons.Error; break;
                default: Text = "Error"; icono = SystemIcons.Error; break;
            }
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            // Measures the wrapped text at the label's 400-pixel width, so the label grows tall
            // enough to show every line.
            Size medida = TextRenderer.MeasureText(texto ?? string.Empty, Font, new Size(400, 0), TextFormatFlags.WordBreak);
            Controls.Add(new PictureBox { Image = icono.ToBitmap(), Size = new Size(32, 32), Location = new Point(15, 15) });
            Controls.Add(new Label { Text = texto, Location = new Point(60, 15), Size = new Size(400, medida.Height + 5) });
            // The icon ends at 47 pixels, so y never goes below 57. For example, a text 20 pixels
            // tall gives max(57, 50) = 57, and a 60-pixel text gives 90.
            int y = Math.Max(57, medida.Height + 30);
            if (ex != null)
            {
                string detalle = string.IsNullOrEmpty(ex.Source) ? string.Empty : ex.Source + Environment.NewLine;
                // Walks the whole InnerException chain, writing one message per line after the
                // Source line.
                for (Exception e = ex; e != null; e = e.InnerException)
                    detalle += e.Message + Environment.NewLine;
                Controls.Add(new TextBox { Text = detalle, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Location = new Point(15, y), Size = new Size(445, 90) });
                y += 100;
            }
            Button aceptar = new Button { Text = "Aceptar", DialogResult = DialogResult.OK, Location = new Point(385, y) };
            Controls.Add(aceptar);
            AcceptButton = CancelButton = aceptar;
            ActiveControl = aceptar;
            // With the 57-pixel example and an exception, y becomes 157 and the client area is 475
            // by 192.
            ClientSize = new Size(475, y + 35);
            Control control = owner as Control;
            // If the owner is a control created on another thread, the dialog is shown through
            // Invoke so it runs on that control's UI thread.
            if (control != null && control.InvokeRequired)
                control.Invoke((Action)(() => ShowDialog(owner)));
            else
                ShowDialog(owner);
            Dispose();
        }
    }
}
