/*
 * Models a note document as a head object, Obj_Nota, plus four child record types kept in its
 * lists: detail lines, reference documents, taxes and withholdings, and discounts and surcharges.
 * Most properties follow one pattern: the setter stores what the matching Obj_Valor method
 * returns, and the getter returns DBNull.Value when the field is unset, or false for flags. Two
 * members depart from that pattern. ArchivoPDF takes a byte array directly with no Obj_Valor call,
 * and IndicadorExencion narrows its value to short and reads back null rather than DBNull.Value.
 * DTE_SinDeclaracion is recomputed from DTE on every read.
 */
using System;
using System.Collections.Generic;

namespace Obj_Produccion
{
    /// <summary>
    /// The head holds totals, tax figures, address and the DTE and TED documents, and owns the four
    /// child lists. None of its setters read those lists, so no total here is derived from the
    /// lines.
    /// </summary>
    public class Obj_Nota
    {
        #region atributos
        private object _CodNota, _CodEnvioDTE, _NumeroNota, _Electronica, _Neto, _Iva, _Exenta, _OtrosImpuestos,
            _OtrosImpuestosRecuperables, _Total, _Fecha, _Observacion, _DebitoCredito, _Vigente, _TipoDT, _DTE, _TED,
            _TotalExento, _AjusteIva, _Direccion, _Comuna, _FechaImpresion, _NumeroDesignado, _IvaNoRetenido, _ValorNetoComision,
            _ValorExentoComision, _IvaComision;
        #endregion

        #region propiedades
        public object CodNota { get { return _CodNota ?? DBNull.Value; } set { _CodNota = Obj_Valor.Largo(value, "código de la nota"); } }
        public object CodEnvioDTE { get { return _CodEnvioDTE ?? DBNull.Value; } set { _CodEnvioDTE = Obj_Valor.Largo(value, "código del envío DTE"); } }
        public object NumeroNota { get { return _NumeroNota ?? DBNull.Value; } set { _NumeroNota = Obj_Valor.Entero(value, "número de nota"); } }
        /// <summary>
        /// Electronica, Exenta and Vigente fall back to false, so these three never read
        /// DBNull.Value.
        /// </summary>
        public object Electronica { get { return _Electronica ?? false; } set { _Electronica = Obj_Valor.Booleano(value, "electrónica"); } }
        public object Neto { get { return _Neto ?? DBNull.Value; } set { _Neto = Obj_Valor.Largo(value, "neto"); } }
        public object Iva { get { return _Iva ?? DBNull.Value; } set { _Iva = Obj_Valor.Largo(value, "IVA"); } }
        public object Exenta { get { return _Exenta ?? false; } set { _Exenta = Obj_Valor.Booleano(value, "exenta"); } }
        public object OtrosImpuestos { get { return _OtrosImpuestos ?? DBNull.Value; } set { _OtrosImpuestos = Obj_Valor.Largo(value, "otros impuestos"); } }
        public object OtrosImpuestosRecuperables { get { return _OtrosImpuestosRecuperables ?? DBNull.Value; } set { _OtrosImpuestosRecuperables = Obj_Valor.Largo(value, "otros impuestos recuperables"); } }
        public object Total { get { return _Total ?? DBNull.Value; } set { _Total = Obj_Valor.Largo(value, "total"); } }
        public object Fecha { get { return _Fecha ?? DBNull.Value; } set { _Fecha = Obj_Valor.Fecha(value, "fecha"); } }
        public object Observacion { get { return _Observacion ?? DBNull.Value; } set { _Observacion = Obj_Valor.Texto(value); } }
        public object DebitoCredito { get { return _DebitoCredito ?? DBNull.Value; } set { _DebitoCredito = Obj_Valor.Texto(value); } }
        public object Vigente { get { return _Vigente ?? false; } set { _Vigente = Obj_Valor.Booleano(value, "vigencia"); } }
        public object TipoDT { get { return _TipoDT ?? DBNull.Value; } set { _TipoDT = Obj_Valor.Entero(value, "tipo de documento"); } }
        /// <summary>
        /// DTE_SinDeclaracion reads this getter rather than the field, so when DTE is unset it
        /// passes DBNull.Value, not null, to Obj_Valor.SinDeclaracion.
        /// </summary>
        public object DTE { get { return _DTE ?? DBNull.Value; } set { _DTE = Obj_Valor.Xml(value); } }
        /// <summary>El DTE sin la declaración XML, como se guarda.</summary>
        public object DTE_SinDeclaracion { get { return Obj_Valor.SinDeclaracion(DTE); } }
        /// <summary>
        /// TED is stored through Xml like DTE, but it has no counterpart without the declaration.
        /// </summary>
        public object TED { get { return _TED ?? DBNull.Value; } set { _TED = Obj_Valor.Xml(value); } }
        public object TotalExento { get { return _TotalExento ?? DBNull.Value; } set { _TotalExento = Obj_Valor.Largo(value, "total exento"); } }
        /// <summary>
        /// AjusteIva goes through Entero, while Iva and the other amounts on the head go through
        /// Largo.
        /// </summary>
        public object AjusteIva { get { return _AjusteIva ?? DBNull.Value; } set { _AjusteIva = Obj_Valor.Entero(value, "ajuste de IVA"); } }
        public object Direccion { get { return _Direccion ?? DBNull.Value; } set { _Direccion = Obj_Valor.Texto(value); } }
        public object Comuna { get { return _Comuna ?? DBNull.Value; } set { _Comuna = Obj_Valor.Texto(value); } }
        public object FechaImpresion { get { return _FechaImpresion ?? DBNull.Value; } set { _FechaImpresion = Obj_Valor.Fecha(value, "fecha de impresión"); } }
        public object NumeroDesignado { get { return _NumeroDesignado ?? DBNull.Value; } set { _NumeroDesignado = Obj_Valor.Entero(value, "número designado"); } }
        public object IvaNoRetenido { get { return _IvaNoRetenido ?? DBNull.Value; } set { _IvaNoRetenido = Obj_Valor.Largo(value, "IVA no retenido"); } }
        public object ValorNetoComision { get { return _ValorNetoComision ?? DBNull.Value; } set { _ValorNetoComision = Obj_Valor.Largo(value, "valor neto de comisiones"); } }
        public object ValorExentoComision { get { return _ValorExentoComision ?? DBNull.Value; } set { _ValorExentoComision = Obj_Valor.Largo(value, "valor exento de comisiones"); } }
        public object IvaComision { get { return _IvaComision ?? DBNull.Value; } set { _IvaComision = Obj_Valor.Largo(value, "IVA de comisiones"); } }
        /// <summary>
        /// Each child list starts empty, so items can be added to a new note without a null check.
        /// The setters accept any list, and no child object holds a reference back to its Obj_Nota.
        /// </summary>
        public List<Obj_Nota_DetalleNota> DetalleNotas { get; set; } = new List<Obj_Nota_DetalleNota>();
        public List<Obj_Nota_DocumentosReferencia> DocumentosReferencia { get; set; } = new List<Obj_Nota_DocumentosReferencia>();
        public List<Obj_Nota_ImpuestosRetenciones> ImpuestosRetenciones { get; set; } = new List<Obj_Nota_ImpuestosRetenciones>();
        public List<Obj_Nota_DescuentosRecargos> DescuentosRecargos { get; set; } = new List<Obj_Nota_DescuentosRecargos>();
        #endregion
    }

    /// <summary>
    /// One detail line of a note, with description, quantity, unit price, unit, item code, a
    /// retention code and optional price, code, factor and subtotal fields for another currency.
    /// DetalleExento and IndicadorAgenteRetenedor read false when unset, and every other field
    /// reads DBNull.Value.
    /// </summary>
    public class Obj_Nota_DetalleNota
    {
        #region atributos
        private object _Descripcion, _Cantidad, _PrecioUnitario, _DetalleExento, _UnidadMedida, _IndicadorAgenteRetenedor,
            _TipoCodigo, _ValorCodigo, _CodigoRetencionItem, _PrecioOtraMoneda, _CodigoOtraMoneda, _FactorOtraMoneda,
            _SubtotalOtraMoneda;
        #endregion

        #region propiedades
        public object Descripcion { get { return _Descripcion ?? DBNull.Value; } set { _Descripcion = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Cantidad and PrecioUnitario both go through Numero, and nothing here multiplies them, so
        /// no line total is kept on the line.
        /// </summary>
        public object Cantidad { get { return _Cantidad ?? DBNull.Value; } set { _Cantidad = Obj_Valor.Numero(value, "cantidad"); } }
        public object PrecioUnitario { get { return _PrecioUnitario ?? DBNull.Value; } set { _PrecioUnitario = Obj_Valor.Numero(value, "precio unitario"); } }
        public object DetalleExento { get { return _DetalleExento ?? false; } set { _DetalleExento = Obj_Valor.Booleano(value, "exento"); } }
        public object UnidadMedida { get { return _UnidadMedida ?? DBNull.Value; } set { _UnidadMedida = Obj_Valor.Texto(value); } }
        public object IndicadorAgenteRetenedor { get { return _IndicadorAgenteRetenedor ?? false; } set { _IndicadorAgenteRetenedor = Obj_Valor.Booleano(value, "indicador de agente retenedor"); } }
        public object TipoCodigo { get { return _TipoCodigo ?? DBNull.Value; } set { _TipoCodigo = Obj_Valor.Texto(value); } }
        public object ValorCodigo { get { return _ValorCodigo ?? DBNull.Value; } set { _ValorCodigo = Obj_Valor.Texto(value); } }
        /// <summary>
        /// CodigoRetencionItem goes through Entero, while TipoCodigo and ValorCodigo beside it are
        /// plain text.
        /// </summary>
        public object CodigoRetencionItem { get { return _CodigoRetencionItem ?? DBNull.Value; } set { _CodigoRetencionItem = Obj_Valor.Entero(value, "código de retención"); } }
        public object PrecioOtraMoneda { get { return _PrecioOtraMoneda ?? DBNull.Value; } set { _PrecioOtraMoneda = Obj_Valor.Numero(value, "precio en otra moneda"); } }
        public object CodigoOtraMoneda { get { return _CodigoOtraMoneda ?? DBNull.Value; } set { _CodigoOtraMoneda = Obj_Valor.Texto(value); } }
        public object FactorOtraMoneda { get { return _FactorOtraMoneda ?? DBNull.Value; } set { _FactorOtraMoneda = Obj_Valor.Numero(value, "factor de otra moneda"); } }
        public object SubtotalOtraMoneda { get { return _SubtotalOtraMoneda ?? DBNull.Value; } set { _SubtotalOtraMoneda = Obj_Valor.Numero(value, "subtotal en otra moneda"); } }
        #endregion
    }

    /// <summary>
    /// A document the note refers to, with both a CodFactura and a CodNotaReferencia field, plus a
    /// reference code, document type, folio, date, reason, file name and an optional PDF.
    /// </summary>
    public class Obj_Nota_DocumentosReferencia
    {
        #region atributos
        private object _CodFactura, _CodNotaReferencia, _CodigoReferenciaSII, _TipoDTReferencia, _FolioReferencia,
            _FechaReferencia, _RazonReferencia, _NombreArchivoReferencia;
        /// <summary>
        /// _ArchivoPDF is typed byte[] rather than object, so it can hold only an array or null.
        /// </summary>
        private byte[] _ArchivoPDF;
        #endregion

        #region propiedades
        public object CodFactura { get { return _CodFactura ?? DBNull.Value; } set { _CodFactura = Obj_Valor.Largo(value, "código de la factura"); } }
        public object CodNotaReferencia { get { return _CodNotaReferencia ?? DBNull.Value; } set { _CodNotaReferencia = Obj_Valor.Largo(value, "código de la nota de referencia"); } }
        public object CodigoReferenciaSII { get { return _CodigoReferenciaSII ?? DBNull.Value; } set { _CodigoReferenciaSII = Obj_Valor.Entero(value, "código de referencia SII"); } }
        public object TipoDTReferencia { get { return _TipoDTReferencia ?? DBNull.Value; } set { _TipoDTReferencia = Obj_Valor.Entero(value, "tipo de documento de referencia"); } }
        /// <summary>
        /// FolioReferencia is stored as text, unlike NumeroNota on the head, which goes through
        /// Entero.
        /// </summary>
        public object FolioReferencia { get { return _FolioReferencia ?? DBNull.Value; } set { _FolioReferencia = Obj_Valor.Texto(value); } }
        public object FechaReferencia { get { return _FechaReferencia ?? DBNull.Value; } set { _FechaReferencia = Obj_Valor.Fecha(value, "fecha de referencia"); } }
        public object RazonReferencia { get { return _RazonReferencia ?? DBNull.Value; } set { _RazonReferencia = Obj_Valor.Texto(value); } }
        public object NombreArchivoReferencia { get { return _NombreArchivoReferencia ?? DBNull.Value; } set { _NombreArchivoReferencia = Obj_Valor.Texto(value); } }
        /// <summary>
        /// The cast to object lets ?? choose between a byte[] and DBNull.Value, which otherwise
        /// share no type the operator can use. The setter skips Obj_Valor: as byte[] keeps the same
        /// array reference when given an array and stores null for anything else. Assigning
        /// DBNull.Value or a string therefore clears the file, which then reads back as
        /// DBNull.Value.
        /// </summary>
        public object ArchivoPDF { get { return (object)_ArchivoPDF ?? DBNull.Value; } set { _ArchivoPDF = value as byte[]; } }
        #endregion
    }

    /// <summary>
    /// One tax or withholding entry of a note, holding its type code, description, rate and amount,
    /// each of which reads DBNull.Value when unset.
    /// </summary>
    public class Obj_Nota_ImpuestosRetenciones
    {
        #region atributos
        private object _TipoImpuesto, _DescripcionImpuesto, _TasaImpuesto, _MontoImpuesto;
        #endregion

        #region propiedades
        public object TipoImpuesto { get { return _TipoImpuesto ?? DBNull.Value; } set { _TipoImpuesto = Obj_Valor.Entero(value, "tipo de impuesto"); } }
        public object DescripcionImpuesto { get { return _DescripcionImpuesto ?? DBNull.Value; } set { _DescripcionImpuesto = Obj_Valor.Texto(value); } }
        /// <summary>
        /// TasaImpuesto uses Numero and MontoImpuesto uses Largo, the same split that Obj_Libro
        /// uses for its rate and amount fields.
        /// </summary>
        public object TasaImpuesto { get { return _TasaImpuesto ?? DBNull.Value; } set { _TasaImpuesto = Obj_Valor.Numero(value, "tasa de impuesto"); } }
        public object MontoImpuesto { get { return _MontoImpuesto ?? DBNull.Value; } set { _MontoImpuesto = Obj_Valor.Largo(value, "monto del impuesto"); } }
        #endregion
    }

    /// <summary>
    /// One discount or surcharge line of a note, numbered by NumeroLinea, with movement type, text,
    /// value type, value and value in another currency. It also has an exemption indicator that
    /// does not follow the DBNull.Value pattern.
    /// </summary>
    public class Obj_Nota_DescuentosRecargos
    {
        #region atributos
        private object _NumeroLinea, _TipoMovimiento, _Glosa, _TipoValor, _Valor, _ValorOtraMoneda;
        /// <summary>
        /// _IndicadorExencion holds a boxed short or null, never DBNull.Value. The setter takes the
        /// Entero result and, if it is a boxed int, unboxes it to int before narrowing to short,
        /// because unboxing a boxed int straight to short throws InvalidCastException. Any other
        /// result stores null. In an unchecked context the narrowing keeps the low 16 bits, so
        /// 70000 becomes 4464. The getter returns the field unchanged, so a caller that needs a
        /// database null must map null itself.
        /// </summary>
        private object _IndicadorExencion;
        #endregion

        #region propiedades
        public object NumeroLinea { get { return _NumeroLinea ?? DBNull.Value; } set { _NumeroLinea = Obj_Valor.Entero(value, "número de línea"); } }
        public object TipoMovimiento { get { return _TipoMovimiento ?? DBNull.Value; } set { _TipoMovimiento = Obj_Valor.Texto(value); } }
        public object Glosa { get { return _Glosa ?? DBNull.Value; } set { _Glosa = Obj_Valor.Texto(value); } }
        public object TipoValor { get { return _TipoValor ?? DBNull.Value; } set { _TipoValor = Obj_Valor.Texto(value); } }
        /// <summary>
        /// Valor and ValorOtraMoneda go through Numero, while TipoValor beside them is free text.
        /// Nothing in the class checks how TipoValor relates to Valor.
        /// </summary>
        public object Valor { get { return _Valor ?? DBNull.Value; } set { _Valor = Obj_Valor.Numero(value, "valor"); } }
        public object ValorOtraMoneda { get { return _ValorOtraMoneda ?? DBNull.Value; } set { _ValorOtraMoneda = Obj_Valor.Numero(value, "valor en otra moneda"); } }
        /// <summary>Short, o null si no se indica.</summary>
        public object IndicadorExencion { get { return _IndicadorExencion; } set { object i = Obj_Valor.Entero(value, "indicador de exención"); _IndicadorExencion = i is int ? (object)(short)(int)i : null; } }
        #endregion
    }
}
