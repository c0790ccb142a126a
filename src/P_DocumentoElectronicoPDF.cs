/*
 * Builds a PDF of an electronic tax document. Each page of P_DocumentoElectronico is rendered to a
 * bitmap and placed as a full-page image. Imprimir calls Preparar with all the data tables first,
 * and only then reads Paginas and calls Hoja for each page.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Produccion
{
    /// <summary>El documento tributario electrónico impreso (P_DocumentoElectronico) como archivo PDF, p. ej. para enviarlo al cliente.</summary>
    public class P_DocumentoElectronicoPDF
    {
        /// <summary>
        /// Resolution passed to Hoja for every page bitmap.
        /// </summary>
        const int resolucion = 200;

        /// <summary>Escribe en rutaArchivo un PDF con las páginas del documento, tal como se imprimen.</summary>
        public void Imprimir(DataTable datos, DataTable empresa, DataTable referencias, DataTable impuestosRetenciones, DataTable descuentosRecargos, bool cedible, string rutaArchivo)
        {
            P_DocumentoElectronico documento = new P_DocumentoElectronico();
            documento.Preparar(datos, empresa, referencias, impuestosRetenciones, descuentosRecargos, cedible);
            using (PdfDocument pdf = new PdfDocument())
            {
                // Requires at least one row in datos with the columns Tipo Documento and Número
                // Documento; otherwise the row indexer throws.
                pdf.Info.Title = "DTE " + datos.Rows[0]["Tipo Documento"] + " N° " + datos.Rows[0]["Número Documento"];
                for (int i = 0; i < documento.Paginas; i++)
                    using (Bitmap hoja = documento.Hoja(i, resolucion))
                    using (MemoryStream png = new MemoryStream())
                    {
                        // The page is encoded as PNG in memory so that XImage can load it from the
                        // stream.
                        hoja.Save(png, ImageFormat.Png);
                        PdfPage pagina = pdf.AddPage();
                        pagina.Width = XUnit.FromInch(8.5);
                        pagina.Height = XUnit.FromInch(11);
                        using (XGraphics x = XGraphics.FromPdfPage(pagina))
                            x.DrawImage(XImage.FromStream(png), 0, 0, pagina.Width.Point, pagina.Height.Point);
                    }
                pdf.Save(rutaArchivo);
            }
        }
    }
}
