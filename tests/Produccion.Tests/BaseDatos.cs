using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Produccion;
using Util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Produccion.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port with the tests' data (datos/*.sql)
    /// and logs in through BD_Conectar, as the program's login does.
    /// </summary>
    public sealed class BaseDatos : IDisposable
    {
        public const string Usuario = "admin", Contrasena = "clave-de-prueba";
        private readonly Process servidor;
        public readonly int Puerto;

        public BaseDatos()
        {
            string carpeta = Path.GetDirectoryName(typeof(BaseDatos).Assembly.Location), raiz = carpeta;
            // Walks up from the test assembly's folder until a folder holds stubs/SqlServer; the
            // server's DLL path is built from that folder.
            while (!Directory.Exists(Path.Combine(raiz, "stubs", "SqlServer")))
                raiz = Path.GetDirectoryName(raiz);
            string datos = Path.GetTempFileName();
            // Each script's text becomes one line of the temporary file, in file-name order, so
            // the server gets the scripts in the order their names sort.
            File.WriteAllLines(datos, Directory.GetFiles(Path.Combine(carpeta, "datos"), "*.sql")
                .OrderBy(f => f).Select(File.ReadAllText));
            // Binding to port 0 makes the OS choose a free port; the listener is stopped so the
            // server can bind that same port.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            string dll = Path.Combine(raiz, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServer.dll");
            servidor = Process.Start(new ProcessStartInfo("dotnet",
                $"\"{dll}\" --port {Puerto} --user {Usuario} --password {Contrasena} --data \"{datos}\"")
            { UseShellExecute = false });
            // Polls every 100 ms; the exception filter stops catching at i = 300, so the 301st
            // failed try, about 30 seconds in, throws.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", Puerto).Close(); break; }
                catch (SocketException) when (i < 300) { Thread.Sleep(100); }
            }
            // Runs only once the port answers, so the login reaches a listening server.
            new BD_Conectar().Conectar(Conexion(Contrasena));
        }

        public Obj_Conectar Conexion(string contrasena)
        {
            // A host and port joined by a comma is SQL Server's way of naming a non-default port.
            return new Obj_Conectar { Servidor = "127.0.0.1," + Puerto, Base_Datos = "Produccion", Nombre_Usuario = Usuario, Contrasena = contrasena };
        }

        public void Dispose()
        {
            if (!servidor.HasExited) servidor.Kill();
        }
    }

    [CollectionDefinition("BD")]
    public class ColeccionBD : ICollectionFixture<BaseDatos> { }
}
