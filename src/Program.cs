using System;
using System.Windows.Forms;

namespace Produccion
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada: conexión a la base de datos y ventana principal.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (G_Login login = new G_Login())
                if (login.ShowDialog() != DialogResult.OK)
                    return;
            Application.Run(new G_Principal());
        }
    }
}
