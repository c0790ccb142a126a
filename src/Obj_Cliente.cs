/*
 * Holds one client record as untyped values. Each setter passes its input through an Obj_Valor
 * helper and stores what comes back. Most getters turn an unset field into DBNull.Value, but
 * Vigente gives false instead. Rut and Dv are kept apart, and RutCompleto joins or splits them
 * through those two properties, so any conversion their setters apply also applies to it. The flag
 * chosen in the constructor is read only by the CodCliente and CodPunto setters. A client also
 * carries its list of Obj_CondicionesCliente entries.
 */
using System;
using System.Collections.Generic;

namespace Obj_Produccion
{
    public class Obj_Cliente
    {
        #region atributos
        /// <summary>
        /// Every field starts null, so a property that was never assigned reads as DBNull.Value
        /// through its getter.
        /// </summary>
        private object _CodCliente, _CodPunto, _RazonSocial, _NombreFantasia, _Giro, _DireccionFacturacion, _ComunaFacturacion,
            _CiudadFacturacion, _Telefono, _Email, _FactorPrecio, _Observacion, _NumeroID, _CodNacionalidad, _Nacionalidad,
            _TipoID, _Vigente, _CodProductoCliente, _NombreProductoCliente;
        private object _Rut, _Dv;
        /// <summary>
        /// Only the constructor writes this flag. It is handed to Obj_Valor.Codigo by the two code
        /// setters and nothing else in the class reads it, so it must be chosen when the object is
        /// created.
        /// </summary>
        private bool permiteValoresVacios = false;
        #endregion

        #region constructores
        public Obj_Cliente() { }
        public Obj_Cliente(bool permiteValoresVacios) { this.permiteValoresVacios = permiteValoresVacios; }
        #endregion

        #region propiedades
        public object CodCliente { get { return _CodCliente ?? DBNull.Value; } set { _CodCliente = Obj_Valor.Codigo(value, "código del cliente", permiteValoresVacios); } }
        public object CodPunto { get { return _CodPunto ?? DBNull.Value; } set { _CodPunto = Obj_Valor.Codigo(value, "código del punto de consumo", permiteValoresVacios); } }
        public object RazonSocial { get { return _RazonSocial ?? DBNull.Value; } set { _RazonSocial = Obj_Valor.Texto(value); } }
        public object NombreFantasia { get { return _NombreFantasia ?? DBNull.Value; } set { _NombreFantasia = Obj_Valor.Texto(value); } }
        public object Giro { get { return _Giro ?? DBNull.Value; } set { _Giro = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Dots are stripped before conversion, so "12.345.678" reaches Obj_Valor.Entero as
        /// "12345678". A null input is passed on as null rather than having ToString called on it.
        /// </summary>
        public object Rut { get { return _Rut ?? DBNull.Value; } set { _Rut = Obj_Valor.Entero(value == null ? null : value.ToString().Replace(".", ""), "rut"); } }
        /// <summary>
        /// The check digit is upper-cased before it is stored, so "k" is kept as "K".
        /// </summary>
        public object Dv { get { return _Dv ?? DBNull.Value; } set { _Dv = Obj_Valor.Texto(value == null ? null : value.ToString().ToUpper()); } }
        /// <summary>Rut con dígito verificador (12345678-9); al asignarlo se separa en Rut y Dv.</summary>
        public object RutCompleto
        {
            // Reads through the properties, so an unset Rut gives DBNull.Value. If Rut is set but
            // Dv is not, the DBNull.Value from Dv concatenates as an empty string, giving for
            // example "12345678-".
            get { return Rut == DBNull.Value ? DBNull.Value : (object)(Rut + "-" + Dv); }
            set
            {
                // Input that Obj_Valor.Vacio reports as empty becomes an empty string. Otherwise
                // the value is trimmed and its dots and hyphens removed, and the last character is
                // taken as the check digit: "12.345.678-k" becomes "12345678k", Rut receives
                // "12345678" and Dv receives "k", which its setter stores as "K".
                string r = Obj_Valor.Vacio(value) ? string.Empty : value.ToString().Trim().Replace(".", "").Replace("-", "");
                // A string of one character or less cannot hold both parts, so both are cleared
                // with null. Rut is assigned before Dv, so if the Rut conversion throws, Dv keeps
                // its previous value.
                Rut = r.Length > 1 ? r.Substring(0, r.Length - 1) : null;
                Dv = r.Length > 1 ? r.Substring(r.Length - 1) : null;
            }
        }
        public object DireccionFacturacion { get { return _DireccionFacturacion ?? DBNull.Value; } set { _DireccionFacturacion = Obj_Valor.Texto(value); } }
        public object ComunaFacturacion { get { return _ComunaFacturacion ?? DBNull.Value; } set { _ComunaFacturacion = Obj_Valor.Texto(value); } }
        public object CiudadFacturacion { get { return _CiudadFacturacion ?? DBNull.Value; } set { _CiudadFacturacion = Obj_Valor.Texto(value); } }
        public object Telefono { get { return _Telefono ?? DBNull.Value; } set { _Telefono = Obj_Valor.Texto(value); } }
        public object Email { get { return _Email ?? DBNull.Value; } set { _Email = Obj_Valor.Texto(value); } }
        public object FactorPrecio { get { return _FactorPrecio ?? DBNull.Value; } set { _FactorPrecio = Obj_Valor.Numero(value, "factor de precio"); } }
        public object Observacion { get { return _Observacion ?? DBNull.Value; } set { _Observacion = Obj_Valor.Texto(value); } }
        public object NumeroID { get { return _NumeroID ?? DBNull.Value; } set { _NumeroID = Obj_Valor.Texto(value); } }
        public object CodNacionalidad { get { return _CodNacionalidad ?? DBNull.Value; } set { _CodNacionalidad = Obj_Valor.Largo(value, "código de nacionalidad"); } }
        public object Nacionalidad { get { return _Nacionalidad ?? DBNull.Value; } set { _Nacionalidad = Obj_Valor.Texto(value); } }
        public object TipoID { get { return _TipoID ?? DBNull.Value; } set { _TipoID = Obj_Valor.Entero(value, "tipo de identificación"); } }
        /// <summary>
        /// Unlike the other fields, an unset vigencia reads as false rather than DBNull.Value.
        /// </summary>
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        public object CodProductoCliente { get { return _CodProductoCliente ?? DBNull.Value; } set { _CodProductoCliente = Obj_Valor.Texto(value); } }
        public object NombreProductoCliente { get { return _NombreProductoCliente ?? DBNull.Value; } set { _NombreProductoCliente = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Starts as an empty list, so conditions can be added without creating it first.
        /// </summary>
        public List<Obj_CondicionesCliente> CondicionesCliente { get; set; } = new List<Obj_CondicionesCliente>();
        #endregion
    }
}
