/*
 * Holds company data used alongside the SII: the company and certificate codes, the
 * electronic-invoicing flag, the SII resolution date and number, branch code and name, economic
 * activity code and web site. Setters store what Obj_Valor helpers return, and unset fields read
 * as DBNull.Value, except FacturacionElectronica, which reads as false. The authorized-documents
 * DataTable has no initializer, so it is null until a caller assigns one.
 */
using System;
using System.Data;

namespace Obj_Produccion
{
    public class Obj_Empresa
    {
        #region atributos
        private object _CodEmpresa, _CodCertificado, _FacturacionElectronica, _FechaResolucionSII, _NumeroResolucionSII,
            _CodigoSucursalSII, _NombreSucursalSII, _CodigoActividadEconomica, _SitioWeb;
        #endregion

        #region propiedades
        /// <summary>
        /// CodEmpresa goes through Obj_Valor.Entero but CodCertificado goes through
        /// Obj_Valor.Largo.
        /// </summary>
        public object CodEmpresa { get { return _CodEmpresa ?? DBNull.Value; } set { _CodEmpresa = Obj_Valor.Entero(value, "código de la empresa"); } }
        public object CodCertificado { get { return _CodCertificado ?? DBNull.Value; } set { _CodCertificado = Obj_Valor.Largo(value, "código del certificado"); } }
        /// <summary>
        /// Reads as false until assigned, not DBNull.Value.
        /// </summary>
        public object FacturacionElectronica { get { return _FacturacionElectronica ?? false; } set { _FacturacionElectronica = Obj_Valor.Booleano(value, "facturación electrónica"); } }
        public object FechaResolucionSII { get { return _FechaResolucionSII ?? DBNull.Value; } set { _FechaResolucionSII = Obj_Valor.Fecha(value, "fecha de resolución SII"); } }
        public object NumeroResolucionSII { get { return _NumeroResolucionSII ?? DBNull.Value; } set { _NumeroResolucionSII = Obj_Valor.Texto(value); } }
        public object CodigoSucursalSII { get { return _CodigoSucursalSII ?? DBNull.Value; } set { _CodigoSucursalSII = Obj_Valor.Texto(value); } }
        public object NombreSucursalSII { get { return _NombreSucursalSII ?? DBNull.Value; } set { _NombreSucursalSII = Obj_Valor.Texto(value); } }
        public object CodigoActividadEconomica { get { return _CodigoActividadEconomica ?? DBNull.Value; } set { _CodigoActividadEconomica = Obj_Valor.Texto(value); } }
        public object SitioWeb { get { return _SitioWeb ?? DBNull.Value; } set { _SitioWeb = Obj_Valor.Texto(value); } }
        /// <summary>Filas con "Código Empresa" y "Código TipoDT".</summary>
        public DataTable DocumentosAutorizados { get; set; }
        #endregion
    }
}
