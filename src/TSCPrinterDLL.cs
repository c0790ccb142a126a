/*
 * Exposes functions of the native TSCLIB.dll label-printer library through P/Invoke and preloads
 * the build of that library that matches the process bitness. IniciarDriver should run before any
 * other member, because each import names only "TSCLIB.dll", and Windows binds it to a module of
 * that name that is already loaded. After that the static functions are called directly; most take
 * their numeric settings as strings, while windowsfont takes integers.
 */
using System;
using System.Runtime.InteropServices;

namespace Produccion
{
    public class TSCPrinterDLL
    {
        /// <summary>
        /// Used only by IniciarDriver to load the library from an explicit path.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary(string dllToLoad);


        [DllImport("TSCLIB.dll", EntryPoint = "about")]
        public static extern int about();

        [DllImport("TSCLIB.dll", EntryPoint = "openport")]
        public static extern int openport(string printername);

        [DllImport("TSCLIB.dll", EntryPoint = "barcode")]
        public static extern int barcode(string x, string y, string type, string height, string readable, string rotation, string narrow, string wide, string code);

        [DllImport("TSCLIB.dll", EntryPoint = "clearbuffer")]
        public static extern int clearbuffer();

        [DllImport("TSCLIB.dll", EntryPoint = "closeport")]
        public static extern int closeport();

        [DllImport("TSCLIB.dll", EntryPoint = "downloadpcx")]
        public static extern int downloadpcx(string filename, string image_name);

        [DllImport("TSCLIB.dll", EntryPoint = "formfeed")]
        public static extern int formfeed();

        [DllImport("TSCLIB.dll", EntryPoint = "nobackfeed")]
        public static extern int nobackfeed();

        [DllImport("TSCLIB.dll", EntryPoint = "printerfont")]
        public static extern int printerfont(string x, string y, string fonttype, string rotation, string xmul, string ymul, string text);
        
        [DllImport("TSCLIB.dll", EntryPoint = "printlabel")]
        public static extern int printlabel(string set, string copy);

        [DllImport("TSCLIB.dll", EntryPoint = "sendcommand")]
        public static extern int sendcommand(string printercommand);

        [DllImport("TSCLIB.dll", EntryPoint = "setup")]
        public static extern int setup(string width, string height, string speed, string density, string sensor, string vertical, string offset);

        /// <summary>
        /// Unlike the other drawing calls, coordinates, height, rotation and style flags are passed
        /// as integers.
        /// </summary>
        [DllImport("TSCLIB.dll", EntryPoint = "windowsfont")]
        public static extern int windowsfont(int x, int y, int fontheight, int rotation, int fontstyle, int fontunderline, string szFaceName, string content);

        

        public static void IniciarDriver()
        {
            // CodeBase is a file URI, so it is turned into a local path before taking its
            // directory.
            string codeBase = typeof(TSCPrinterDLL).Assembly.CodeBase;
            string path = new Uri(codeBase).LocalPath;
            string ruta = System.IO.Path.GetDirectoryName(path);
            
            // For example, an assembly in bin\Produccion.dll run as a 64-bit process loads
            // bin\x64\TSCLIB.dll, and a 32-bit process loads bin\x86\TSCLIB.dll.
            string rutaFinal = (Environment.Is64BitProcess? @"\x64\":@"\x86\");

            // The returned handle is not checked; if the file is missing, the first TSCLIB call
            // throws a DllNotFoundException.
            LoadLibrary(ruta + rutaFinal + @"TSCLIB.dll");
        }

        
        
    }
}
