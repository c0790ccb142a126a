using System.Drawing.Printing;

namespace Util
{
    /// <summary>
    /// Márgenes físicos de la impresora (en centésimas de pulgada) de la página que se imprime.
    /// </summary>
    public class S_PrinterBounds
    {
        private int _HardMarginLeft;
        private int _HardMarginTop;

        public S_PrinterBounds(PrintPageEventArgs e)
        {
            _HardMarginLeft = (int)e.PageSettings.HardMarginX;
            _HardMarginTop = (int)e.PageSettings.HardMarginY;
        }

        public int HardMarginLeft { get { return _HardMarginLeft; } }
        public int HardMarginTop { get { return _HardMarginTop; } }
    }
}
