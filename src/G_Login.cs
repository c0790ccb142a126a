/*
 * Connection dialog: server and database start from the application settings, while user and
 * password are typed in. Conectar copies the four fields into an Obj_Conectar and passes it to
 * BD_Conectar. Success closes the dialog with OK; a failure shows the error and leaves the dialog
 * open for another try, and Salir closes it with Cancel.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Util;

namespace Produccion
{
    /// <summary>
    /// Ventana de conexión: pide los datos de Obj_Conectar y conecta con BD_Conectar.
    /// </summary>
    public class G_Login : Form
    {
        private TextBox textBox_servidor, textBox_baseDatos, textBox_usuario, textBox_contrasena;

        public G_Login()
        {
            Text = "Producción - Conectar";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // The fixed border with no minimize or maximize keeps the dialog at its laid-out size.
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(330, 175);
            // A setting missing from the configuration gives null, which leaves the box empty.
            textBox_servidor = agregarCampo("Servidor", 10, ConfigurationManager.AppSettings["Servidor"]);
            textBox_baseDatos = agregarCampo("Base de datos", 40, ConfigurationManager.AppSettings["Base_Datos"]);
            textBox_usuario = agregarCampo("Usuario", 70, string.Empty);
            textBox_contrasena = agregarCampo("Contraseña", 100, string.Empty);
            textBox_contrasena.UseSystemPasswordChar = true;
            Button button_conectar = new Button { Text = "Conectar", Location = new System.Drawing.Point(140, 135), Width = 85 };
            Button button_salir = new Button { Text = "Salir", Location = new System.Drawing.Point(235, 135), Width = 85, DialogResult = DialogResult.Cancel };
            button_conectar.Click += button_conectar_Click;
            Controls.AddRange(new Control[] { button_conectar, button_salir });
            AcceptButton = button_conectar;
            CancelButton = button_salir;
        }

        /// <summary>
        /// Places a label and a 200-wide text box on the row at y, with the label 3 pixels lower to
        /// line up with the box text, and returns the box so the caller can keep it.
        /// </summary>
        private TextBox agregarCampo(string etiqueta, int y, string valor)
        {
            TextBox textBox = new TextBox { Location = new System.Drawing.Point(120, y), Width = 200, Text = valor };
            Controls.Add(new Label { Text = etiqueta, Location = new System.Drawing.Point(10, y + 3), AutoSize = true });
            Controls.Add(textBox);
            return textBox;
        }

        private void button_conectar_Click(object sender, EventArgs e)
        {
            Obj_Conectar con = new Obj_Conectar();
            con.Servidor = textBox_servidor.Text;
            con.Base_Datos = textBox_baseDatos.Text;
            con.Nombre_Usuario = textBox_usuario.Text;
            con.Contrasena = textBox_contrasena.Text;
            try
            {
                Cursor = Cursors.WaitCursor;
                new BD_Conectar().Conectar(con);
                // DialogResult is set only after Conectar returns without throwing, and setting it
                // closes the modal dialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally
            {
                // The cursor is restored whether the connection worked or failed.
                Cursor = Cursors.Default;
            }
        }
    }
}
