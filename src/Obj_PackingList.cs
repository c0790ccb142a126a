/*
 * Holds a packing list header, with its detail rows in DetallePackingList. Each scalar setter
 * normalises through Obj_Valor: the four codes to long, the vehicle temperature to decimal, the
 * pallet total to int, the two dates to DateTime, the two flags to bool and the rest to trimmed
 * text. Empty input is kept as DBNull. Getters return DBNull.Value for an unset field and false
 * for the unset flags, so callers never receive null.
 */
using System;
using System.Collections.Generic;

namespace Obj_Produccion
{
    public class Obj_PackingList
    {
        #region atributos
        private object _CodPackingList, _CodDespacho, _CodPedido, _CodGuia, _OrdenCompra, _NumeroCamion, _TemperaturaVehiculo,
            _Estado, _TotalPallets, _Vigente, _Eliminar, _RutTransportista, _Chofer, _RutChofer, _Patente, _PatenteCarro,
            _FechaSalida, _FechaLlegada, _Precargas;
        #endregion

        #region propiedades
        public object CodPackingList { get { return _CodPackingList ?? DBNull.Value; } set { _CodPackingList = Obj_Valor.Largo(value, "código del packing list"); } }
        public object CodDespacho { get { return _CodDespacho ?? DBNull.Value; } set { _CodDespacho = Obj_Valor.Largo(value, "código del despacho"); } }
        public object CodPedido { get { return _CodPedido ?? DBNull.Value; } set { _CodPedido = Obj_Valor.Largo(value, "código del pedido"); } }
        public object CodGuia { get { return _CodGuia ?? DBNull.Value; } set { _CodGuia = Obj_Valor.Largo(value, "código de la guía"); } }
        public object OrdenCompra { get { return _OrdenCompra ?? DBNull.Value; } set { _OrdenCompra = Obj_Valor.Texto(value); } }
        public object NumeroCamion { get { return _NumeroCamion ?? DBNull.Value; } set { _NumeroCamion = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Under a culture whose decimal separator is a comma, "-18.5" is read as -18.5. A string
        /// with no comma has its dots turned into the separator before parsing.
        /// </summary>
        public object TemperaturaVehiculo { get { return _TemperaturaVehiculo ?? DBNull.Value; } set { _TemperaturaVehiculo = Obj_Valor.Numero(value, "temperatura del vehículo"); } }
        /// <summary>Nombre del Listados.EstadoPackingList.</summary>
        public object Estado { get { return _Estado ?? DBNull.Value; } set { _Estado = Obj_Valor.Texto(value); } }
        /// <summary>
        /// The whole-number check runs first and the int range check second: "3000000000" is whole
        /// but exceeds int.MaxValue, so it throws.
        /// </summary>
        public object TotalPallets { get { return _TotalPallets ?? DBNull.Value; } set { _TotalPallets = Obj_Valor.Entero(value, "total de pallets"); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        public object Eliminar { get { return _Eliminar ?? false; } set { _Eliminar = Obj_Valor.Booleano(value, "eliminar"); } }
        public object RutTransportista { get { return _RutTransportista ?? DBNull.Value; } set { _RutTransportista = Obj_Valor.Texto(value); } }
        public object Chofer { get { return _Chofer ?? DBNull.Value; } set { _Chofer = Obj_Valor.Texto(value); } }
        public object RutChofer { get { return _RutChofer ?? DBNull.Value; } set { _RutChofer = Obj_Valor.Texto(value); } }
        public object Patente { get { return _Patente ?? DBNull.Value; } set { _Patente = Obj_Valor.Texto(value); } }
        public object PatenteCarro { get { return _PatenteCarro ?? DBNull.Value; } set { _PatenteCarro = Obj_Valor.Texto(value); } }
        /// <summary>
        /// A DateTime is kept as given. A string goes through DateTime.TryParse with the current
        /// culture, and an unparsable one throws.
        /// </summary>
        public object FechaSalida { get { return _FechaSalida ?? DBNull.Value; } set { _FechaSalida = Obj_Valor.Fecha(value, "fecha de salida"); } }
        public object FechaLlegada { get { return _FechaLlegada ?? DBNull.Value; } set { _FechaLlegada = Obj_Valor.Fecha(value, "fecha de llegada"); } }
        public object Precargas { get { return _Precargas ?? DBNull.Value; } set { _Precargas = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Starts as an empty list rather than null, so details can be added without a null check.
        /// Unlike the other members, it is not normalised.
        /// </summary>
        public List<Obj_DetallePackingList> DetallePackingList { get; set; } = new List<Obj_DetallePackingList>();
        #endregion
    }
}
