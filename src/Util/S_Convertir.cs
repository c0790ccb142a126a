using System;
using System.Data;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Conversiones de textos, montos, unidades de medida y grillas (ver Utilidades).
    /// </summary>
    public class S_Convertir
    {
        public string ToMoneda(string valor)
        {
            return Utilidades.ConvertirAMoneda(valor);
        }

        public string ToCapital(string texto)
        {
            return Utilidades.ConvertirACapital(texto);
        }

        public string agregarEspaciosEnLetraCapital(string texto, bool conservarSiglas)
        {
            return Utilidades.AgregarEspaciosEnLetraCapital(texto, conservarSiglas);
        }

        public DataTable DataGridView_a_DataTable(DataGridView dgv)
        {
            return Utilidades.ConvertirADataTable(dgv);
        }

        public void FillAllCells(DataGridView dgv, bool llenar)
        {
            Utilidades.FillAllCells(dgv, llenar);
        }

        /// <summary>
        /// Convierte un tamaño de una unidad de medida a otra, pasando por su valor a granel.
        /// </summary>
        public decimal convertirUnidadMedida(DataTable conversiones, string tamano, string unidadOrigen, string unidadDestino)
        {
            decimal granel = Utilidades.GetTamanoGranel(conversiones, tamano, unidadOrigen);
            DataRow conv = Utilidades.getConversion(conversiones, unidadDestino);
            if (conv == null) return granel;
            decimal factor = Convert.ToDecimal(conv["Factor"]);
            return conv["Operando"].ToString().Trim() == "/" ? granel * factor : granel / factor;
        }
    }
}
