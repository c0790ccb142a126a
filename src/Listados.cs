using System;
using System.ComponentModel;
using System.Reflection;

namespace Obj_Produccion
{
    /// <summary>Listas de valores fijos que usan los mantenedores, y sus descripciones.</summary>
    public class Listados
    {
        /// <summary>Acción con que se guarda un registro (se envía con su nombre a los procedimientos).</summary>
        public enum Opciones { NUEVO, nuevo, modifica, modisinchoferetc, Guardar, eliminar, EditarNota, AsociarPedidosAPackingList }

        public enum TipoEquipos { Jet, TurboJet, Horno }

        public enum TipoDespacho { Separado, Consolidado }

        /// <summary>Estados en orden de avance.</summary>
        public enum EstadoPackingList
        {
            [Description("Pendiente")] Pendiente,
            [Description("Impresión")] Impresion,
            [Description("Guía Emitida")] GuiaEmitida
        }

        /// <summary>Descripción del valor ([Description]) o su nombre.</summary>
        public static string GetDescription(Enum valor)
        {
            if (valor == null) return string.Empty;
            FieldInfo campo = valor.GetType().GetField(valor.ToString());
            DescriptionAttribute d = campo == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(DescriptionAttribute));
            return d == null ? valor.ToString() : d.Description;
        }

        /// <summary>Valor entero de un enum dado como el enum, su número, su nombre o su descripción.</summary>
        public static int GetIntFromEnumOrDescription<T>(object valor) where T : struct
        {
            if (valor is T) return Convert.ToInt32(valor);
            string s = valor == null ? string.Empty : valor.ToString().Trim();
            T e;
            if (Enum.TryParse(s, true, out e) && Enum.IsDefined(typeof(T), e)) return Convert.ToInt32(e);
            foreach (Enum v in Enum.GetValues(typeof(T)))
                if (string.Equals(GetDescription(v), s, StringComparison.OrdinalIgnoreCase)) return Convert.ToInt32(v);
            throw new ArgumentException("El valor '" + s + "' no corresponde a " + typeof(T).Name + ".");
        }
    }
}
