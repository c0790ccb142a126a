/*
 * Holds one DTE submission: the envelope XML, the issuer, sender, receiver and client data, and
 * the result of the upload. Assigning RespuestaXML parses the response and fills Status, TrackID,
 * FechaEnvio and Errores through their own setters, so those values pass the same conversions as a
 * direct assignment. ArchivosPDF is a list the caller fills.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Obj_Produccion
{
    public class Obj_EnvioDTE
    {
        #region atributos
        private object _CodEnvioDTE, _EnvioDTEXML, _RutEmisor, _RazonSocialEmisor, _RutEnvia, _RutReceptor, _RutCliente,
            _RazonSocialCliente, _EmailCliente, _Vigente, _Status, _TrackID, _FechaEnvio;
        private object _RespuestaXML;
        #endregion

        #region propiedades
        public object CodEnvioDTE { get { return _CodEnvioDTE ?? DBNull.Value; } set { _CodEnvioDTE = Obj_Valor.Largo(value, "código del envío DTE"); } }
        public object EnvioDTEXML { get { return _EnvioDTEXML ?? DBNull.Value; } set { _EnvioDTEXML = Obj_Valor.Xml(value); } }
        public object RutEmisor { get { return _RutEmisor ?? DBNull.Value; } set { _RutEmisor = Obj_Valor.Texto(value); } }
        public object RazonSocialEmisor { get { return _RazonSocialEmisor ?? DBNull.Value; } set { _RazonSocialEmisor = Obj_Valor.Texto(value); } }
        public object RutEnvia { get { return _RutEnvia ?? DBNull.Value; } set { _RutEnvia = Obj_Valor.Texto(value); } }
        public object RutReceptor { get { return _RutReceptor ?? DBNull.Value; } set { _RutReceptor = Obj_Valor.Texto(value); } }
        public object RutCliente { get { return _RutCliente ?? DBNull.Value; } set { _RutCliente = Obj_Valor.Texto(value); } }
        public object RazonSocialCliente { get { return _RazonSocialCliente ?? DBNull.Value; } set { _RazonSocialCliente = Obj_Valor.Texto(value); } }
        public object EmailCliente { get { return _EmailCliente ?? DBNull.Value; } set { _EmailCliente = Obj_Valor.Texto(value); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        /// <summary>
        /// Respuesta del SII a la subida del envío (RECEPCIONDTE); al asignarla se leen de ella
        /// Status (STATUS), TrackID (TRACKID), FechaEnvio (TIMESTAMP) y Errores (DETAIL/ERROR).
        /// </summary>
        public object RespuestaXML
        {
            get { return _RespuestaXML ?? DBNull.Value; }
            set
            {
                _RespuestaXML = Obj_Valor.Xml(value);
                // Errores is replaced before the empty check, so assigning an empty response still
                // clears earlier errors.
                Errores = new List<string>();
                // Status, TrackID and FechaEnvio are not reset, so they keep earlier values when
                // the new response is empty, malformed or lacks the matching element.
                if (_RespuestaXML == DBNull.Value) return;
                XmlDocument x = new XmlDocument();
                // On malformed XML the raw text stays stored, Errores stays empty and nothing else
                // is read.
                try { x.LoadXml(_RespuestaXML.ToString()); } catch (XmlException) { return; }
                // Each "//" path finds the first element of that name anywhere in the document.
                // The text of STATUS then passes through Obj_Valor.Entero in the Status setter.
                XmlNode n = x.SelectSingleNode("//STATUS");
                if (n != null) Status = n.InnerText;
                n = x.SelectSingleNode("//TRACKID");
                if (n != null) TrackID = n.InnerText;
                n = x.SelectSingleNode("//TIMESTAMP");
                DateTime f;
                // The timestamp is parsed with DateTime.TryParse under the current culture, and
                // text it cannot read leaves FechaEnvio unchanged.
                if (n != null && DateTime.TryParse(n.InnerText, out f)) FechaEnvio = f;
                // Every ERROR element is added, trimmed, in document order.
                foreach (XmlNode e in x.SelectNodes("//ERROR")) Errores.Add(e.InnerText.Trim());
            }
        }
        public object Status { get { return _Status ?? DBNull.Value; } set { _Status = Obj_Valor.Entero(value, "estado del envío"); } }
        public object TrackID { get { return _TrackID ?? DBNull.Value; } set { _TrackID = Obj_Valor.Texto(value); } }
        public object FechaEnvio { get { return _FechaEnvio ?? DBNull.Value; } set { _FechaEnvio = Obj_Valor.Fecha(value, "fecha de envío"); } }
        /// <summary>
        /// Has a public setter and starts empty, but RespuestaXML replaces it with a new list on
        /// every assignment.
        /// </summary>
        public List<string> Errores { get; set; } = new List<string>();
        /// <summary>PDF de los documentos del envío, para adjuntarlos al correo del cliente.</summary>
        public List<Obj_Archivo> ArchivosPDF { get; set; } = new List<Obj_Archivo>();
        #endregion
    }
}
