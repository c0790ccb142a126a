/*
 * Holds one dispatch-guide record as untyped object properties, each backed by a private object
 * field. Each setter hands the incoming value to the Obj_Valor method for that column kind (Largo,
 * Entero, Fecha, Texto, Xml, Booleano or Numero) and stores whatever comes back. The numeric, date
 * and flag setters also pass a Spanish description, while Texto and Xml receive only the value.
 * Getters never return null: an unset field reads as DBNull.Value, or as false for the three flag
 * properties. The same class serves as the header and as a detail line, with the lines kept in the
 * header's Detalle list.
 */
using System;
using System.Collections.Generic;

namespace Obj_Produccion
{
    /// <summary>
    /// Header fields and line fields share one flat set of members, and nothing here stops a caller
    /// from setting header fields on a line or line fields on a header. Whether an instance acts as
    /// the header or as a line depends only on where it sits: owning Detalle or inside it.
    /// </summary>
    public class Obj_GuiaDespacho
    {
        #region atributos
        /// <summary>
        /// Every backing field starts as null, which is the unset state the getters turn into
        /// DBNull.Value or false. Assigning a value that Obj_Valor maps to null puts the field back
        /// into that state.
        /// </summary>
        private object _CodGuia, _CodEnvioDTE, _NumeroGuia, _TipoDT, _Electronica, _Fecha, _DireccionDespacho, _ComunaDespacho,
            _Neto, _Iva, _OtrosImpuestos, _Total, _TipoGuia, _TipoDespacho, _FechaImpresion, _Observacion, _Chofer, _RutChofer,
            _Patente, _PatenteCarro, _RutTransportista, _FechaSalida, _HoraSalida, _FechaLlegada, _OrdenCompra, _FechaOC,
            _NotaPedido, _FechaNotaPedido, _DTE, _TED, _Vigente, _NumeroFacturaVendedora, _FechaDevolucion, _Motivo, _CodFormato,
            _Cantidad, _Descripcion, _PrecioUnitarioNeto, _PrecioLista, _Tamano, _UnidadMedida, _PesoBruto, _Impuesto,
            _UnidadMedidaReferencia, _CantidadReferencia, _PrecioReferencia, _CodTrazabilidad, _Cajas, _TemperaturaDespacho,
            _Pendiente, _NumeroPallet;
        #endregion

        #region propiedades
        /// <summary>
        /// DBNull.Value is the value ADO.NET uses for a database null, so a getter result can go
        /// straight into a command parameter. A caller that compares the property with null will
        /// see a non-null value even when CodGuia was never set.
        /// </summary>
        public object CodGuia { get { return _CodGuia ?? DBNull.Value; } set { _CodGuia = Obj_Valor.Largo(value, "código de la guía"); } }
        public object CodEnvioDTE { get { return _CodEnvioDTE ?? DBNull.Value; } set { _CodEnvioDTE = Obj_Valor.Largo(value, "código del envío DTE"); } }
        public object NumeroGuia { get { return _NumeroGuia ?? DBNull.Value; } set { _NumeroGuia = Obj_Valor.Largo(value, "número de guía"); } }
        public object TipoDT { get { return _TipoDT ?? DBNull.Value; } set { _TipoDT = Obj_Valor.Entero(value, "tipo de documento"); } }
        /// <summary>
        /// Electronica reads false when unset, so from outside an unset flag cannot be told apart
        /// from an explicit false.
        /// </summary>
        public object Electronica { get { return _Electronica ?? false; } set { _Electronica = Obj_Valor.Booleano(value, "electrónica"); } }
        public object Fecha { get { return _Fecha ?? DBNull.Value; } set { _Fecha = Obj_Valor.Fecha(value, "fecha"); } }
        /// <summary>
        /// Text columns such as DireccionDespacho go through Obj_Valor.Texto, which takes only the
        /// value and no description.
        /// </summary>
        public object DireccionDespacho { get { return _DireccionDespacho ?? DBNull.Value; } set { _DireccionDespacho = Obj_Valor.Texto(value); } }
        public object ComunaDespacho { get { return _ComunaDespacho ?? DBNull.Value; } set { _ComunaDespacho = Obj_Valor.Texto(value); } }
        public object Neto { get { return _Neto ?? DBNull.Value; } set { _Neto = Obj_Valor.Largo(value, "neto"); } }
        public object Iva { get { return _Iva ?? DBNull.Value; } set { _Iva = Obj_Valor.Largo(value, "IVA"); } }
        public object OtrosImpuestos { get { return _OtrosImpuestos ?? DBNull.Value; } set { _OtrosImpuestos = Obj_Valor.Largo(value, "otros impuestos"); } }
        public object Total { get { return _Total ?? DBNull.Value; } set { _Total = Obj_Valor.Largo(value, "total"); } }
        public object TipoGuia { get { return _TipoGuia ?? DBNull.Value; } set { _TipoGuia = Obj_Valor.Texto(value); } }
        public object TipoDespacho { get { return _TipoDespacho ?? DBNull.Value; } set { _TipoDespacho = Obj_Valor.Entero(value, "tipo de despacho"); } }
        public object FechaImpresion { get { return _FechaImpresion ?? DBNull.Value; } set { _FechaImpresion = Obj_Valor.Fecha(value, "fecha de impresión"); } }
        public object Observacion { get { return _Observacion ?? DBNull.Value; } set { _Observacion = Obj_Valor.Texto(value); } }
        public object Chofer { get { return _Chofer ?? DBNull.Value; } set { _Chofer = Obj_Valor.Texto(value); } }
        public object RutChofer { get { return _RutChofer ?? DBNull.Value; } set { _RutChofer = Obj_Valor.Texto(value); } }
        public object Patente { get { return _Patente ?? DBNull.Value; } set { _Patente = Obj_Valor.Texto(value); } }
        public object PatenteCarro { get { return _PatenteCarro ?? DBNull.Value; } set { _PatenteCarro = Obj_Valor.Texto(value); } }
        public object RutTransportista { get { return _RutTransportista ?? DBNull.Value; } set { _RutTransportista = Obj_Valor.Texto(value); } }
        public object FechaSalida { get { return _FechaSalida ?? DBNull.Value; } set { _FechaSalida = Obj_Valor.Fecha(value, "fecha de salida"); } }
        /// <summary>
        /// HoraSalida is stored through Texto, not Fecha, so the departure time is held as whatever
        /// Texto returns and not in the same way as FechaSalida, FechaLlegada and the other dates.
        /// </summary>
        public object HoraSalida { get { return _HoraSalida ?? DBNull.Value; } set { _HoraSalida = Obj_Valor.Texto(value); } }
        public object FechaLlegada { get { return _FechaLlegada ?? DBNull.Value; } set { _FechaLlegada = Obj_Valor.Fecha(value, "fecha de llegada"); } }
        public object OrdenCompra { get { return _OrdenCompra ?? DBNull.Value; } set { _OrdenCompra = Obj_Valor.Texto(value); } }
        public object FechaOC { get { return _FechaOC ?? DBNull.Value; } set { _FechaOC = Obj_Valor.Fecha(value, "fecha de la orden de compra"); } }
        public object NotaPedido { get { return _NotaPedido ?? DBNull.Value; } set { _NotaPedido = Obj_Valor.Texto(value); } }
        public object FechaNotaPedido { get { return _FechaNotaPedido ?? DBNull.Value; } set { _FechaNotaPedido = Obj_Valor.Fecha(value, "fecha de la nota de pedido"); } }
        /// <summary>
        /// DTE and TED pass through Obj_Valor.Xml with no description argument. This class has no
        /// member that strips the XML declaration, unlike Obj_Nota.
        /// </summary>
        public object DTE { get { return _DTE ?? DBNull.Value; } set { _DTE = Obj_Valor.Xml(value); } }
        public object TED { get { return _TED ?? DBNull.Value; } set { _TED = Obj_Valor.Xml(value); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        public object NumeroFacturaVendedora { get { return _NumeroFacturaVendedora ?? DBNull.Value; } set { _NumeroFacturaVendedora = Obj_Valor.Largo(value, "número de factura vendedora"); } }
        public object FechaDevolucion { get { return _FechaDevolucion ?? DBNull.Value; } set { _FechaDevolucion = Obj_Valor.Fecha(value, "fecha de devolución"); } }
        public object Motivo { get { return _Motivo ?? DBNull.Value; } set { _Motivo = Obj_Valor.Texto(value); } }
        #endregion

        #region detalle (cada línea es una Obj_GuiaDespacho)
        /// <summary>
        /// Detalle starts as an empty list, so lines can be added to a new header without a null
        /// check, but its setter accepts any list, including null. Each line is itself an
        /// Obj_GuiaDespacho whose own Detalle list is also created empty.
        /// </summary>
        public List<Obj_GuiaDespacho> Detalle { get; set; } = new List<Obj_GuiaDespacho>();
        public object CodFormato { get { return _CodFormato ?? DBNull.Value; } set { _CodFormato = Obj_Valor.Largo(value, "código del formato"); } }
        /// <summary>
        /// Cantidad, the price fields, Tamano, PesoBruto, Impuesto and TemperaturaDespacho go
        /// through Obj_Valor.Numero. CodFormato and CodTrazabilidad use Largo, and Cajas and
        /// NumeroPallet use Entero, so one line mixes several numeric kinds.
        /// </summary>
        public object Cantidad { get { return _Cantidad ?? DBNull.Value; } set { _Cantidad = Obj_Valor.Numero(value, "cantidad"); } }
        public object Descripcion { get { return _Descripcion ?? DBNull.Value; } set { _Descripcion = Obj_Valor.Texto(value); } }
        public object PrecioUnitarioNeto { get { return _PrecioUnitarioNeto ?? DBNull.Value; } set { _PrecioUnitarioNeto = Obj_Valor.Numero(value, "precio unitario neto"); } }
        public object PrecioLista { get { return _PrecioLista ?? DBNull.Value; } set { _PrecioLista = Obj_Valor.Numero(value, "precio de lista"); } }
        public object Tamano { get { return _Tamano ?? DBNull.Value; } set { _Tamano = Obj_Valor.Numero(value, "tamaño"); } }
        public object UnidadMedida { get { return _UnidadMedida ?? DBNull.Value; } set { _UnidadMedida = Obj_Valor.Texto(value); } }
        public object PesoBruto { get { return _PesoBruto ?? DBNull.Value; } set { _PesoBruto = Obj_Valor.Numero(value, "peso bruto"); } }
        public object Impuesto { get { return _Impuesto ?? DBNull.Value; } set { _Impuesto = Obj_Valor.Numero(value, "impuesto"); } }
        public object UnidadMedidaReferencia { get { return _UnidadMedidaReferencia ?? DBNull.Value; } set { _UnidadMedidaReferencia = Obj_Valor.Texto(value); } }
        public object CantidadReferencia { get { return _CantidadReferencia ?? DBNull.Value; } set { _CantidadReferencia = Obj_Valor.Numero(value, "cantidad de referencia"); } }
        public object PrecioReferencia { get { return _PrecioReferencia ?? DBNull.Value; } set { _PrecioReferencia = Obj_Valor.Numero(value, "precio de referencia"); } }
        public object CodTrazabilidad { get { return _CodTrazabilidad ?? DBNull.Value; } set { _CodTrazabilidad = Obj_Valor.Largo(value, "código de trazabilidad"); } }
        public object Cajas { get { return _Cajas ?? DBNull.Value; } set { _Cajas = Obj_Valor.Entero(value, "cajas"); } }
        public object TemperaturaDespacho { get { return _TemperaturaDespacho ?? DBNull.Value; } set { _TemperaturaDespacho = Obj_Valor.Numero(value, "temperatura de despacho"); } }
        /// <summary>
        /// Pendiente is the only line field that falls back to false instead of DBNull.Value.
        /// </summary>
        public object Pendiente { get { return _Pendiente ?? false; } set { _Pendiente = Obj_Valor.Booleano(value, "pendiente"); } }
        public object NumeroPallet { get { return _NumeroPallet ?? DBNull.Value; } set { _NumeroPallet = Obj_Valor.Entero(value, "número de pallet"); } }
        #endregion
    }
}
