/*
 * Holds one contact's code, name, address, commune, two phones, fax, email and vigencia. Each
 * setter stores what an Obj_Valor helper returns: Largo for the code, Booleano for Vigente and
 * Texto for every other field. Getters report an unset field as DBNull.Value, except Vigente,
 * which reads as false.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Contacto
    {
        #region atributos
        private object _CodContacto, _NombreContacto, _Direccion, _Comuna, _Telefono1, _Telefono2, _Fax, _Email, _Vigente;
        #endregion

        #region propiedades
        public object CodContacto { get { return _CodContacto ?? DBNull.Value; } set { _CodContacto = Obj_Valor.Largo(value, "código del contacto"); } }
        public object NombreContacto { get { return _NombreContacto ?? DBNull.Value; } set { _NombreContacto = Obj_Valor.Texto(value); } }
        public object Direccion { get { return _Direccion ?? DBNull.Value; } set { _Direccion = Obj_Valor.Texto(value); } }
        public object Comuna { get { return _Comuna ?? DBNull.Value; } set { _Comuna = Obj_Valor.Texto(value); } }
        public object Telefono1 { get { return _Telefono1 ?? DBNull.Value; } set { _Telefono1 = Obj_Valor.Texto(value); } }
        public object Telefono2 { get { return _Telefono2 ?? DBNull.Value; } set { _Telefono2 = Obj_Valor.Texto(value); } }
        public object Fax { get { return _Fax ?? DBNull.Value; } set { _Fax = Obj_Valor.Texto(value); } }
        public object Email { get { return _Email ?? DBNull.Value; } set { _Email = Obj_Valor.Texto(value); } }
        /// <summary>
        /// An unset vigencia reads as false, not DBNull.Value, so a new contact appears not vigente
        /// until Vigente is assigned.
        /// </summary>
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        #endregion
    }
}
