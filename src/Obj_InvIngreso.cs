/*
 * Holds one inventory-intake record with production, temperature, shift and date fields as object
 * properties. Each property stores whatever its Obj_Valor method returns and reads back
 * DBNull.Value when unset, or false for Eliminar. Only CodIngreso depends on the
 * permiteValoresVacios flag. That flag is fixed when the object is constructed and is forwarded to
 * Obj_Valor.Codigo on every CodIngreso assignment.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_InvIngreso
    {
        #region atributos
        private object _CodIngreso, _NumeroBatch, _HoraIniCocimiento, _HoraFinCocimiento, _TemperaturaSalida, _HoraIniSalida,
            _HoraFinSalida, _HoraEntradaEnfriador, _HoraSalidaEnfriador, _TemperaturaSalidaEnfriador, _Turno, _FechaProduccion,
            _FechaVencimiento, _FechaIngreso, _Cantidad, _Encargado, _Observacion, _Motivo, _CodTrazabilidad, _Eliminar;
        /// <summary>
        /// No setter exists for permiteValoresVacios, so the choice is fixed for the life of the
        /// object and must be made in the constructor before CodIngreso is assigned. The
        /// initializer gives false to objects built with the parameterless constructor.
        /// </summary>
        private bool permiteValoresVacios = false;
        #endregion

        #region constructores
        /// <summary>
        /// Keeps permiteValoresVacios false, so every CodIngreso assignment calls Obj_Valor.Codigo
        /// with false as its third argument.
        /// </summary>
        public Obj_InvIngreso() { }
        /// <summary>
        /// The argument reaches Obj_Valor.Codigo as its third argument on every CodIngreso
        /// assignment. No other property reads it.
        /// </summary>
        public Obj_InvIngreso(bool permiteValoresVacios) { this.permiteValoresVacios = permiteValoresVacios; }
        #endregion

        #region propiedades
        /// <summary>
        /// CodIngreso is the only setter in these classes that uses Codigo. CodTrazabilidad here,
        /// and the code fields of the other classes, go through Largo instead.
        /// </summary>
        public object CodIngreso { get { return _CodIngreso ?? DBNull.Value; } set { _CodIngreso = Obj_Valor.Codigo(value, "código de ingreso", permiteValoresVacios); } }
        public object NumeroBatch { get { return _NumeroBatch ?? DBNull.Value; } set { _NumeroBatch = Obj_Valor.Entero(value, "número de batch"); } }
        /// <summary>
        /// Each Hora start and end field goes through Obj_Valor.Fecha, the same method used for
        /// FechaProduccion and FechaVencimiento. The guide's HoraSalida, by contrast, is stored as
        /// text.
        /// </summary>
        public object HoraIniCocimiento { get { return _HoraIniCocimiento ?? DBNull.Value; } set { _HoraIniCocimiento = Obj_Valor.Fecha(value, "hora de inicio del cocimiento"); } }
        public object HoraFinCocimiento { get { return _HoraFinCocimiento ?? DBNull.Value; } set { _HoraFinCocimiento = Obj_Valor.Fecha(value, "hora de fin del cocimiento"); } }
        public object TemperaturaSalida { get { return _TemperaturaSalida ?? DBNull.Value; } set { _TemperaturaSalida = Obj_Valor.Numero(value, "temperatura de salida"); } }
        public object HoraIniSalida { get { return _HoraIniSalida ?? DBNull.Value; } set { _HoraIniSalida = Obj_Valor.Fecha(value, "hora de inicio de salida"); } }
        public object HoraFinSalida { get { return _HoraFinSalida ?? DBNull.Value; } set { _HoraFinSalida = Obj_Valor.Fecha(value, "hora de fin de salida"); } }
        public object HoraEntradaEnfriador { get { return _HoraEntradaEnfriador ?? DBNull.Value; } set { _HoraEntradaEnfriador = Obj_Valor.Fecha(value, "hora de entrada al enfriador"); } }
        public object HoraSalidaEnfriador { get { return _HoraSalidaEnfriador ?? DBNull.Value; } set { _HoraSalidaEnfriador = Obj_Valor.Fecha(value, "hora de salida del enfriador"); } }
        public object TemperaturaSalidaEnfriador { get { return _TemperaturaSalidaEnfriador ?? DBNull.Value; } set { _TemperaturaSalidaEnfriador = Obj_Valor.Numero(value, "temperatura de salida del enfriador"); } }
        /// <summary>
        /// Turno and NumeroBatch go through Entero, while the two temperature fields use Numero.
        /// </summary>
        public object Turno { get { return _Turno ?? DBNull.Value; } set { _Turno = Obj_Valor.Entero(value, "turno"); } }
        public object FechaProduccion { get { return _FechaProduccion ?? DBNull.Value; } set { _FechaProduccion = Obj_Valor.Fecha(value, "fecha de producción"); } }
        public object FechaVencimiento { get { return _FechaVencimiento ?? DBNull.Value; } set { _FechaVencimiento = Obj_Valor.Fecha(value, "fecha de vencimiento"); } }
        public object FechaIngreso { get { return _FechaIngreso ?? DBNull.Value; } set { _FechaIngreso = Obj_Valor.Fecha(value, "fecha de ingreso"); } }
        public object Cantidad { get { return _Cantidad ?? DBNull.Value; } set { _Cantidad = Obj_Valor.Entero(value, "cantidad"); } }
        public object Encargado { get { return _Encargado ?? DBNull.Value; } set { _Encargado = Obj_Valor.Texto(value); } }
        public object Observacion { get { return _Observacion ?? DBNull.Value; } set { _Observacion = Obj_Valor.Texto(value); } }
        public object Motivo { get { return _Motivo ?? DBNull.Value; } set { _Motivo = Obj_Valor.Texto(value); } }
        public object CodTrazabilidad { get { return _CodTrazabilidad ?? DBNull.Value; } set { _CodTrazabilidad = Obj_Valor.Largo(value, "código de trazabilidad"); } }
        /// <summary>
        /// Eliminar reads false when unset, so a record is not marked unless a caller sets the
        /// flag.
        /// </summary>
        public object Eliminar { get { return _Eliminar ?? false; } set { _Eliminar = Obj_Valor.Booleano(value, "eliminar"); } }
        #endregion
    }
}
