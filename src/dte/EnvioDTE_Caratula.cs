using System;

namespace dte
{
    /// <summary>Carátula del envío: quién envía, a quién y con qué resolución del SII.</summary>
    public class EnvioDTE_Caratula
    {
        public string RutEmisor { get; set; }
        public string RutEnvia { get; set; }
        public string RutReceptor { get; set; }
        public string NumeroResolucion { get; set; }
        public DateTime FechaResolucion { get; set; }
    }
}
