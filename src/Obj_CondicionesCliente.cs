/*
 * Links a client and a consumption point to a condition through three codes. Each code is
 * converted with Obj_Valor.Largo on assignment and reads as DBNull.Value while unset, with no
 * empty-value flag as in Obj_Cliente.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_CondicionesCliente
    {
        #region atributos
        private object _CodCliente, _CodPunto, _CodCondicion;
        #endregion

        #region propiedades
        public object CodCliente { get { return _CodCliente ?? DBNull.Value; } set { _CodCliente = Obj_Valor.Largo(value, "código del cliente"); } }
        public object CodPunto { get { return _CodPunto ?? DBNull.Value; } set { _CodPunto = Obj_Valor.Largo(value, "código del punto de consumo"); } }
        public object CodCondicion { get { return _CodCondicion ?? DBNull.Value; } set { _CodCondicion = Obj_Valor.Largo(value, "código de la condición"); } }
        #endregion
    }
}
