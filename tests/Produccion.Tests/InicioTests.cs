/*
 * Checks the session that the shared BaseDatos fixture's connection leaves behind: the user name,
 * the access flags, the VAT parameter and the permissions. It then checks that a wrong password or
 * an unreachable server reports the error and keeps the login form open. It reconnects at the end
 * so the collection's later tests still have a connection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Obj_Produccion;
using Xunit;

namespace Produccion.Tests
{
    [Collection("BD")]
    public class InicioTests
    {
        private readonly BaseDatos bd;
        public InicioTests(BaseDatos bd) { this.bd = bd; }

        [Fact]
        public void ConectarCargaPermisosYParametrosDeLaBaseDeDatos()
        {
            Assert.Equal(BaseDatos.Usuario, S_NivelAcceso.Nombre_Usuario);
            Assert.True(S_NivelAcceso.Produccion && S_NivelAcceso.Ventas && S_NivelAcceso.Administrador);
            Assert.Equal(0.19m, Convert.ToDecimal(Obj_Parametros.Iva));
            Assert.NotEmpty(StaticHelper.permisosUsuario.Rows);
        }

        [Fact]
        public void ContrasenaErroneaOServidorSinRespuestaMuestranElErrorYLaConexionSigueAbierta()
        {
            // Disconnecting first makes the failed attempt start from no connection.
            S_ConexionBD.Desconectar();
            Exception error = Assert.ThrowsAny<Exception>(() => new BD_Conectar().Conectar(bd.Conexion("otra")));
            Assert.StartsWith("Error al conectar, verifique su nombre de usuario y contraseña.", error.Message);

            using (G_Login login = new G_Login())
            {
                login.Show();
                TextBox[] campos = login.Controls.OfType<TextBox>().ToArray();
                // Port 1 on the local machine is expected not to answer; the fields are picked by
                // their order among the login's controls, leaving the second one as it is.
                campos[0].Text = "127.0.0.1,1";
                campos[2].Text = BaseDatos.Usuario;
                campos[3].Text = BaseDatos.Contrasena;
                var vistos = Ventanas.Cerrando(() => ((Button)login.AcceptButton).PerformClick());
                Assert.Contains(vistos, v => v.Contains("Error al conectar"));
                Assert.True(login.Visible);
                Assert.NotEqual(DialogResult.OK, login.DialogResult);
            }
            // Reconnecting with the right password restores the state the other "BD" tests expect.
            new BD_Conectar().Conectar(bd.Conexion(BaseDatos.Contrasena));
        }
    }
}
