/*
 * Models an invoice and its parts: the header in Obj_Factura, plus four line types held in lists
 * on it, for item details, referenced documents, taxes and retentions, and discounts or
 * surcharges. Setters store what an Obj_Valor helper returns, and getters report an unset field as
 * DBNull.Value, with flags reading false. ArchivoPDF keeps a byte array without conversion.
 * IndicadorExencion stores a short or null and returns null. DTE_SinDeclaracion has no field and
 * is derived from DTE on each read.
 */
using System;
using System.Collections.Generic;

namespace Obj_Produccion
{
    /// <summary>
    /// Invoice header: amounts, dates, client contact copies, SII document type and XML, sales,
    /// commission and transport data, and payment terms. Money amounts go through Obj_Valor.Largo,
    /// type and indicator fields through Obj_Valor.Entero, and free text through Obj_Valor.Texto.
    /// </summary>
    public class Obj_Factura
    {
        #region atributos
        /// <summary>
        /// Every field starts null. Nothing in the class computes values from others, so each one
        /// holds only what was assigned to it.
        /// </summary>
        private object _CodFactura, _NumeroFactura, _Electronica, _Fecha, _Neto, _Iva, _OtrosImpuestos,
            _OtrosImpuestosRecuperables, _Total, _TotalExento, _Exenta, _FechaImpresion, _Observacion, _OrdenCompra, _FechaOC,
            _NotaPedido, _FechaNotaPedido, _TelefonoCliente, _DireccionCliente, _ComunaCliente, _Vigente, _CodEnvioDTE, _TipoDT,
            _DTE, _TED, _TipoVenta, _AjusteIva, _IvaNoRetenido, _ValorNetoComision, _ValorExentoComision, _IvaComision,
            _IndicadorServicio, _TipoDespacho, _Chofer, _RutChofer, _Patente, _PatenteCarro, _RutTransportista, _FechaSalida,
            _FechaLlegada, _FormaPago, _DiasCredito, _FechaVencimiento;
        #endregion

        #region propiedades
        public object CodFactura { get { return _CodFactura ?? DBNull.Value; } set { _CodFactura = Obj_Valor.Largo(value, "código de la factura"); } }
        /// <summary>
        /// NumeroFactura is kept apart from CodFactura, and both go through Obj_Valor.Largo.
        /// </summary>
        public object NumeroFactura { get { return _NumeroFactura ?? DBNull.Value; } set { _NumeroFactura = Obj_Valor.Largo(value, "número de factura"); } }
        /// <summary>
        /// Electronica, Exenta and Vigente read as false until assigned, rather than DBNull.Value.
        /// </summary>
        public object Electronica { get { return _Electronica ?? false; } set { _Electronica = Obj_Valor.Booleano(value, "electrónica"); } }
        public object Fecha { get { return _Fecha ?? DBNull.Value; } set { _Fecha = Obj_Valor.Fecha(value, "fecha"); } }
        public object Neto { get { return _Neto ?? DBNull.Value; } set { _Neto = Obj_Valor.Largo(value, "neto"); } }
        public object Iva { get { return _Iva ?? DBNull.Value; } set { _Iva = Obj_Valor.Largo(value, "IVA"); } }
        public object OtrosImpuestos { get { return _OtrosImpuestos ?? DBNull.Value; } set { _OtrosImpuestos = Obj_Valor.Largo(value, "otros impuestos"); } }
        public object OtrosImpuestosRecuperables { get { return _OtrosImpuestosRecuperables ?? DBNull.Value; } set { _OtrosImpuestosRecuperables = Obj_Valor.Largo(value, "otros impuestos recuperables"); } }
        /// <summary>
        /// Total is not derived from Neto, Iva or the other taxes here, so a caller that changes
        /// one must set the others itself.
        /// </summary>
        public object Total { get { return _Total ?? DBNull.Value; } set { _Total = Obj_Valor.Largo(value, "total"); } }
        public object TotalExento { get { return _TotalExento ?? DBNull.Value; } set { _TotalExento = Obj_Valor.Largo(value, "total exento"); } }
        public object Exenta { get { return _Exenta ?? false; } set { _Exenta = Obj_Valor.Booleano(value, "exenta"); } }
        public object FechaImpresion { get { return _FechaImpresion ?? DBNull.Value; } set { _FechaImpresion = Obj_Valor.Fecha(value, "fecha de impresión"); } }
        public object Observacion { get { return _Observacion ?? DBNull.Value; } set { _Observacion = Obj_Valor.Texto(value); } }
        public object OrdenCompra { get { return _OrdenCompra ?? DBNull.Value; } set { _OrdenCompra = Obj_Valor.Texto(value); } }
        public object FechaOC { get { return _FechaOC ?? DBNull.Value; } set { _FechaOC = Obj_Valor.Fecha(value, "fecha de la orden de compra"); } }
        public object NotaPedido { get { return _NotaPedido ?? DBNull.Value; } set { _NotaPedido = Obj_Valor.Texto(value); } }
        public object FechaNotaPedido { get { return _FechaNotaPedido ?? DBNull.Value; } set { _FechaNotaPedido = Obj_Valor.Fecha(value, "fecha de la nota de pedido"); } }
        public object TelefonoCliente { get { return _TelefonoCliente ?? DBNull.Value; } set { _TelefonoCliente = Obj_Valor.Texto(value); } }
        public object DireccionCliente { get { return _DireccionCliente ?? DBNull.Value; } set { _DireccionCliente = Obj_Valor.Texto(value); } }
        public object ComunaCliente { get { return _ComunaCliente ?? DBNull.Value; } set { _ComunaCliente = Obj_Valor.Texto(value); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        public object CodEnvioDTE { get { return _CodEnvioDTE ?? DBNull.Value; } set { _CodEnvioDTE = Obj_Valor.Largo(value, "código del envío DTE"); } }
        public object TipoDT { get { return _TipoDT ?? DBNull.Value; } set { _TipoDT = Obj_Valor.Entero(value, "tipo de documento"); } }
        /// <summary>
        /// DTE and TED both go through Obj_Valor.Xml. DTE_SinDeclaracion passes the current DTE to
        /// Obj_Valor.SinDeclaracion on every read, so reassigning DTE changes its result too.
        /// </summary>
        public object DTE { get { return _DTE ?? DBNull.Value; } set { _DTE = Obj_Valor.Xml(value); } }
        /// <summary>El DTE sin la declaración XML, como se guarda.</summary>
        public object DTE_SinDeclaracion { get { return Obj_Valor.SinDeclaracion(DTE); } }
        public object TED { get { return _TED ?? DBNull.Value; } set { _TED = Obj_Valor.Xml(value); } }
        public object TipoVenta { get { return _TipoVenta ?? DBNull.Value; } set { _TipoVenta = Obj_Valor.Entero(value, "tipo de venta"); } }
        /// <summary>
        /// AjusteIva is an integer through Obj_Valor.Entero, unlike the IVA amounts around it,
        /// which go through Largo.
        /// </summary>
        public object AjusteIva { get { return _AjusteIva ?? DBNull.Value; } set { _AjusteIva = Obj_Valor.Entero(value, "ajuste de IVA"); } }
        public object IvaNoRetenido { get { return _IvaNoRetenido ?? DBNull.Value; } set { _IvaNoRetenido = Obj_Valor.Largo(value, "IVA no retenido"); } }
        /// <summary>
        /// The three commission figures are stored separately and are not added into Neto or Iva.
        /// </summary>
        public object ValorNetoComision { get { return _ValorNetoComision ?? DBNull.Value; } set { _ValorNetoComision = Obj_Valor.Largo(value, "valor neto de comisiones"); } }
        public object ValorExentoComision { get { return _ValorExentoComision ?? DBNull.Value; } set { _ValorExentoComision = Obj_Valor.Largo(value, "valor exento de comisiones"); } }
        public object IvaComision { get { return _IvaComision ?? DBNull.Value; } set { _IvaComision = Obj_Valor.Largo(value, "IVA de comisiones"); } }
        public object IndicadorServicio { get { return _IndicadorServicio ?? DBNull.Value; } set { _IndicadorServicio = Obj_Valor.Entero(value, "indicador de servicio"); } }
        /// <summary>
        /// Unlike Obj_Despacho.TipoDespacho, no check against Listados.TipoDespacho is done here;
        /// the value only goes through Obj_Valor.Entero.
        /// </summary>
        public object TipoDespacho { get { return _TipoDespacho ?? DBNull.Value; } set { _TipoDespacho = Obj_Valor.Entero(value, "tipo de despacho"); } }
        /// <summary>
        /// Driver and vehicle fields are plain text, so RutChofer and RutTransportista are neither
        /// split nor checked the way Obj_Cliente handles Rut and Dv.
        /// </summary>
        public object Chofer { get { return _Chofer ?? DBNull.Value; } set { _Chofer = Obj_Valor.Texto(value); } }
        public object RutChofer { get { return _RutChofer ?? DBNull.Value; } set { _RutChofer = Obj_Valor.Texto(value); } }
        public object Patente { get { return _Patente ?? DBNull.Value; } set { _Patente = Obj_Valor.Texto(value); } }
        public object PatenteCarro { get { return _PatenteCarro ?? DBNull.Value; } set { _PatenteCarro = Obj_Valor.Texto(value); } }
        public object RutTransportista { get { return _RutTransportista ?? DBNull.Value; } set { _RutTransportista = Obj_Valor.Texto(value); } }
        public object FechaSalida { get { return _FechaSalida ?? DBNull.Value; } set { _FechaSalida = Obj_Valor.Fecha(value, "fecha de salida"); } }
        public object FechaLlegada { get { return _FechaLlegada ?? DBNull.Value; } set { _FechaLlegada = Obj_Valor.Fecha(value, "fecha de llegada"); } }
        /// <summary>
        /// FormaPago and DiasCredito are stored separately from FechaVencimiento, and the class
        /// does not work out the due date from Fecha and the credit days.
        /// </summary>
        public object FormaPago { get { return _FormaPago ?? DBNull.Value; } set { _FormaPago = Obj_Valor.Entero(value, "forma de pago"); } }
        public object DiasCredito { get { return _DiasCredito ?? DBNull.Value; } set { _DiasCredito = Obj_Valor.Entero(value, "días de crédito"); } }
        public object FechaVencimiento { get { return _FechaVencimiento ?? DBNull.Value; } set { _FechaVencimiento = Obj_Valor.Fecha(value, "fecha de vencimiento"); } }
        /// <summary>
        /// Each list starts empty, so lines can be added without creating it. The public setter
        /// still lets a caller replace it, including with null.
        /// </summary>
        public List<Obj_Factura_DetalleFactura> DetallesFactura { get; set; } = new List<Obj_Factura_DetalleFactura>();
        public List<Obj_Factura_DocumentosReferencia> Referencias { get; set; } = new List<Obj_Factura_DocumentosReferencia>();
        public List<Obj_Factura_ImpuestosRetenciones> ImpuestosRetenciones { get; set; } = new List<Obj_Factura_ImpuestosRetenciones>();
        public List<Obj_Factura_DescuentosRecargos> DescuentosRecargos { get; set; } = new List<Obj_Factura_DescuentosRecargos>();
        #endregion
    }

    /// <summary>
    /// One invoice line: source guide, format, description, quantity and net unit price, reference
    /// unit, quantity and price, item code, retention code, foreign-currency figures and item
    /// discount or surcharge. Quantities and prices go through Obj_Valor.Numero, while the discount
    /// and surcharge amounts go through Obj_Valor.Largo.
    /// </summary>
    public class Obj_Factura_DetalleFactura
    {
        #region atributos
        private object _CodGuia, _CodFormato, _Descripcion, _Cantidad, _PrecioUnitarioNeto, _DetalleExento, _Tamano,
            _UnidadMedida, _UnidadMedidaReferencia, _CantidadReferencia, _PrecioReferencia, _IndicadorAgenteRetenedor,
            _TipoCodigo, _ValorCodigo, _CodigoRetencionItem, _PrecioOtraMoneda, _CodigoOtraMoneda, _FactorOtraMoneda,
            _SubtotalOtraMoneda, _MontoDescuentoItem, _MontoRecargoItem;
        #endregion

        #region propiedades
        public object CodGuia { get { return _CodGuia ?? DBNull.Value; } set { _CodGuia = Obj_Valor.Largo(value, "código de la guía"); } }
        public object CodFormato { get { return _CodFormato ?? DBNull.Value; } set { _CodFormato = Obj_Valor.Largo(value, "código del formato"); } }
        public object Descripcion { get { return _Descripcion ?? DBNull.Value; } set { _Descripcion = Obj_Valor.Texto(value); } }
        public object Cantidad { get { return _Cantidad ?? DBNull.Value; } set { _Cantidad = Obj_Valor.Numero(value, "cantidad"); } }
        public object PrecioUnitarioNeto { get { return _PrecioUnitarioNeto ?? DBNull.Value; } set { _PrecioUnitarioNeto = Obj_Valor.Numero(value, "precio unitario neto"); } }
        /// <summary>
        /// DetalleExento and IndicadorAgenteRetenedor read as false until assigned.
        /// </summary>
        public object DetalleExento { get { return _DetalleExento ?? false; } set { _DetalleExento = Obj_Valor.Booleano(value, "exento"); } }
        public object Tamano { get { return _Tamano ?? DBNull.Value; } set { _Tamano = Obj_Valor.Numero(value, "tamaño"); } }
        public object UnidadMedida { get { return _UnidadMedida ?? DBNull.Value; } set { _UnidadMedida = Obj_Valor.Texto(value); } }
        public object UnidadMedidaReferencia { get { return _UnidadMedidaReferencia ?? DBNull.Value; } set { _UnidadMedidaReferencia = Obj_Valor.Texto(value); } }
        public object CantidadReferencia { get { return _CantidadReferencia ?? DBNull.Value; } set { _CantidadReferencia = Obj_Valor.Numero(value, "cantidad de referencia"); } }
        public object PrecioReferencia { get { return _PrecioReferencia ?? DBNull.Value; } set { _PrecioReferencia = Obj_Valor.Numero(value, "precio de referencia"); } }
        public object IndicadorAgenteRetenedor { get { return _IndicadorAgenteRetenedor ?? false; } set { _IndicadorAgenteRetenedor = Obj_Valor.Booleano(value, "indicador de agente retenedor"); } }
        public object TipoCodigo { get { return _TipoCodigo ?? DBNull.Value; } set { _TipoCodigo = Obj_Valor.Texto(value); } }
        public object ValorCodigo { get { return _ValorCodigo ?? DBNull.Value; } set { _ValorCodigo = Obj_Valor.Texto(value); } }
        public object CodigoRetencionItem { get { return _CodigoRetencionItem ?? DBNull.Value; } set { _CodigoRetencionItem = Obj_Valor.Entero(value, "código de retención"); } }
        /// <summary>
        /// The foreign-currency price, code, factor and subtotal are stored as given. Nothing here
        /// multiplies price by factor or checks the subtotal.
        /// </summary>
        public object PrecioOtraMoneda { get { return _PrecioOtraMoneda ?? DBNull.Value; } set { _PrecioOtraMoneda = Obj_Valor.Numero(value, "precio en otra moneda"); } }
        public object CodigoOtraMoneda { get { return _CodigoOtraMoneda ?? DBNull.Value; } set { _CodigoOtraMoneda = Obj_Valor.Texto(value); } }
        public object FactorOtraMoneda { get { return _FactorOtraMoneda ?? DBNull.Value; } set { _FactorOtraMoneda = Obj_Valor.Numero(value, "factor de otra moneda"); } }
        public object SubtotalOtraMoneda { get { return _SubtotalOtraMoneda ?? DBNull.Value; } set { _SubtotalOtraMoneda = Obj_Valor.Numero(value, "subtotal en otra moneda"); } }
        /// <summary>
        /// Item discount and surcharge are separate fields, each converted through Obj_Valor.Largo,
        /// and either can be set without the other.
        /// </summary>
        public object MontoDescuentoItem { get { return _MontoDescuentoItem ?? DBNull.Value; } set { _MontoDescuentoItem = Obj_Valor.Largo(value, "monto de descuento"); } }
        public object MontoRecargoItem { get { return _MontoRecargoItem ?? DBNull.Value; } set { _MontoRecargoItem = Obj_Valor.Largo(value, "monto de recargo"); } }
        #endregion
    }

    /// <summary>
    /// A document the invoice refers to, with its type, folio, date, reason and an optional PDF
    /// with its file name. Every field except the PDF goes through an Obj_Valor helper.
    /// </summary>
    public class Obj_Factura_DocumentosReferencia
    {
        #region atributos
        private object _CodGuia, _TipoDTReferencia, _FolioReferencia, _FechaReferencia, _RazonReferencia,
            _NombreArchivoReferencia;
        /// <summary>
        /// Typed as byte[] rather than object, so only a byte array or null can be held here.
        /// </summary>
        private byte[] _ArchivoPDF;
        #endregion

        #region propiedades
        public object CodGuia { get { return _CodGuia ?? DBNull.Value; } set { _CodGuia = Obj_Valor.Largo(value, "código de la guía"); } }
        public object TipoDTReferencia { get { return _TipoDTReferencia ?? DBNull.Value; } set { _TipoDTReferencia = Obj_Valor.Entero(value, "tipo de documento de referencia"); } }
        /// <summary>
        /// The folio is text through Obj_Valor.Texto, whereas TipoDTReferencia is an integer
        /// through Entero.
        /// </summary>
        public object FolioReferencia { get { return _FolioReferencia ?? DBNull.Value; } set { _FolioReferencia = Obj_Valor.Texto(value); } }
        public object FechaReferencia { get { return _FechaReferencia ?? DBNull.Value; } set { _FechaReferencia = Obj_Valor.Fecha(value, "fecha de referencia"); } }
        public object RazonReferencia { get { return _RazonReferencia ?? DBNull.Value; } set { _RazonReferencia = Obj_Valor.Texto(value); } }
        public object NombreArchivoReferencia { get { return _NombreArchivoReferencia ?? DBNull.Value; } set { _NombreArchivoReferencia = Obj_Valor.Texto(value); } }
        /// <summary>
        /// The cast to object gives the ?? operator a type it shares with DBNull. Any value that is
        /// not a byte array, null and DBNull.Value included, is stored as null and read back as
        /// DBNull.Value. A value of the wrong type therefore clears the file instead of raising an
        /// error.
        /// </summary>
        public object ArchivoPDF { get { return (object)_ArchivoPDF ?? DBNull.Value; } set { _ArchivoPDF = value as byte[]; } }
        #endregion
    }

    /// <summary>
    /// One tax or retention line with its type code, description, rate and amount. The rate goes
    /// through Obj_Valor.Numero and the amount through Obj_Valor.Largo, and the amount is not
    /// computed from the rate here.
    /// </summary>
    public class Obj_Factura_ImpuestosRetenciones
    {
        #region atributos
        private object _TipoImpuesto, _DescripcionImpuesto, _TasaImpuesto, _MontoImpuesto;
        #endregion

        #region propiedades
        public object TipoImpuesto { get { return _TipoImpuesto ?? DBNull.Value; } set { _TipoImpuesto = Obj_Valor.Entero(value, "tipo de impuesto"); } }
        public object DescripcionImpuesto { get { return _DescripcionImpuesto ?? DBNull.Value; } set { _DescripcionImpuesto = Obj_Valor.Texto(value); } }
        public object TasaImpuesto { get { return _TasaImpuesto ?? DBNull.Value; } set { _TasaImpuesto = Obj_Valor.Numero(value, "tasa de impuesto"); } }
        public object MontoImpuesto { get { return _MontoImpuesto ?? DBNull.Value; } set { _MontoImpuesto = Obj_Valor.Largo(value, "monto del impuesto"); } }
        #endregion
    }

    /// <summary>
    /// A global discount or surcharge line with its line number, movement type, text, value type,
    /// value, foreign-currency value and exemption indicator.
    /// </summary>
    public class Obj_Factura_DescuentosRecargos
    {
        #region atributos
        private object _NumeroLinea, _TipoMovimiento, _Glosa, _TipoValor, _Valor, _ValorOtraMoneda;
        /// <summary>
        /// Unlike the other fields, this one is returned as is and holds only a boxed short or
        /// null, never DBNull.Value. Its setter converts through Obj_Valor.Entero and keeps the
        /// result only when it is a boxed int. It unboxes as int before casting, because a boxed
        /// int cannot be unboxed straight to short. For example, 2 is stored as (short)2. In the
        /// default unchecked context a value outside the short range wraps, so 40000 becomes
        /// -25536. Any other result is stored as null.
        /// </summary>
        private object _IndicadorExencion;
        #endregion

        #region propiedades
        public object NumeroLinea { get { return _NumeroLinea ?? DBNull.Value; } set { _NumeroLinea = Obj_Valor.Entero(value, "número de línea"); } }
        public object TipoMovimiento { get { return _TipoMovimiento ?? DBNull.Value; } set { _TipoMovimiento = Obj_Valor.Texto(value); } }
        public object Glosa { get { return _Glosa ?? DBNull.Value; } set { _Glosa = Obj_Valor.Texto(value); } }
        public object TipoValor { get { return _TipoValor ?? DBNull.Value; } set { _TipoValor = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Valor and ValorOtraMoneda are stored independently, and TipoValor does not change how
        /// Valor is converted.
        /// </summary>
        public object Valor { get { return _Valor ?? DBNull.Value; } set { _Valor = Obj_Valor.Numero(value, "valor"); } }
        public object ValorOtraMoneda { get { return _ValorOtraMoneda ?? DBNull.Value; } set { _ValorOtraMoneda = Obj_Valor.Numero(value, "valor en otra moneda"); } }
        /// <summary>Short, o null si no se indica.</summary>
        public object IndicadorExencion { get { return _IndicadorExencion; } set { object i = Obj_Valor.Entero(value, "indicador de exención"); _IndicadorExencion = i is int ? (object)(short)(int)i : null; } }
        #endregion
    }
}
