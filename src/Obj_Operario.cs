/*
 * Holds one operator record. Setters normalise input through Obj_Valor: the code to a long, the
 * texts to trimmed strings or DBNull, and the validity to a bool. Getters return DBNull.Value, or
 * false for Vigente, while a field is unset.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Operario
    {
        #region atributos
        private object _CodOperario, _NombreCompleto, _Contraseña, _Vigente;
        #endregion

        #region propiedades
        public object CodOperario { get { return _CodOperario ?? DBNull.Value; } set { _CodOperario = Obj_Valor.Largo(value, "código del operario"); } }
        public object NombreCompleto { get { return _NombreCompleto ?? DBNull.Value; } set { _NombreCompleto = Obj_Valor.Texto(value); } }
        public object Contraseña { get { return _Contraseña ?? DBNull.Value; } set { _Contraseña = Obj_Valor.Texto(value); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        #endregion
    }
}
