/*
 * Holds SII code tables as enums whose numeric values are the codes and whose Description
 * attributes carry readable names. Two extension methods convert between a member and its
 * description. DTE.crearDTEXML relies on these tables to turn caller text into codes: unit
 * descriptions to unit names, currency numbers to letters, and product descriptions to numbers.
 * Several enums declare aliases that share one value and one Description, so the text found stays
 * the same whichever alias ToString picks.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace dte
{
    /// <summary>Tablas de códigos del SII usadas en los documentos tributarios electrónicos.</summary>
    public static class Tipos
    {
        /// <summary>Tipos de documentos tributarios (código SII).</summary>
        public enum TipoDT
        {
            /// <summary>
            /// Each value is the numeric type code; the Description is the readable name returned
            /// by GetDescription.
            /// </summary>
            [Description("Factura")] Factura = 30,
            [Description("Factura no afecta o exenta")] FacturaNoAfectaOExenta = 32,
            [Description("Factura electrónica")] FacturaElectrónica = 33,
            [Description("Factura no afecta o exenta electrónica")] FacturaNoAfectaOExentaElectrónica = 34,
            [Description("Liquidación factura electrónica")] LiquidaciónFacturaElectrónica = 43,
            [Description("Factura de compra")] FacturaDeCompra = 45,
            [Description("Factura de compra electrónica")] FacturaDeCompraElectrónica = 46,
            [Description("Guía de despacho")] GuíaDeDespacho = 50,
            [Description("Guía de despacho electrónica")] GuíaDeDespachoElectrónica = 52,
            [Description("Nota de débito")] NotaDeDébito = 55,
            [Description("Nota de débito electrónica")] NotaDeDébitoElectrónica = 56,
            [Description("Nota de crédito")] NotaDeCrédito = 60,
            [Description("Nota de crédito electrónica")] NotaDeCréditoElectrónica = 61,
            [Description("Factura de exportación")] FacturaDeExportación = 101,
            [Description("Factura de venta exenta a zona franca primaria")] FacturaDeVentaExentaAZonaFrancaPrimaria = 102,
            [Description("Nota de débito de exportación")] NotaDeDébitoDeExportación = 104,
            [Description("Nota de crédito de exportación")] NotaDeCréditoDeExportación = 106,
            [Description("Factura de exportación electrónica")] FacturaDeExportaciónElectrónica = 110,
            [Description("Nota de débito de exportación electrónica")] NotaDeDébitoDeExportaciónElectrónica = 111,
            [Description("Nota de crédito de exportación electrónica")] NotaDeCréditoDeExportaciónElectrónica = 112
        }

        /// <summary>Código de referencia (CodRef) de una nota sobre el documento que corrige.</summary>
        public enum CodigoReferencia
        {
            /// <summary>
            /// crearDTEXML writes CodRef only when its text parses as a positive integer. So pass
            /// these as int: a member itself formats as its name and is dropped, and
            /// GENERA_DOCUMENTO, being 0, is always dropped.
            /// </summary>
            [Description("Genera documento")] GENERA_DOCUMENTO = 0,
            [Description("Anula documento de referencia")] ANULA_DOCUMENTO_REFERENCIADO = 1,
            [Description("Corrige texto del documento de referencia")] CORRIGE_DATOS_DE_REFERENCIAS = 2,
            [Description("Corrige montos")] CORRIGE_DESCUENTO = 3
        }

        /// <summary>Productos de cambio de sujeto (CPCS); los dos primeros dígitos son el código de la retención.</summary>
        public enum CodigoProductoCambioSujeto
        {
            /// <summary>
            /// DTE's Codigo maps these descriptions to numbers, so "Carne ovina" gives "1703". Per
            /// the summary, 1701 carries retention code 17, the value of
            /// IVAAnticipadoFaenamientoCarne below.
            /// </summary>
            [Description("Carne bovina")] CarneBovina = 1701,
            [Description("Carne porcina")] CarnePorcina = 1702,
            [Description("Carne ovina")] CarneOvina = 1703,
            [Description("Carne bovina (venta)")] CarneBovinaVenta = 1801,
            [Description("Carne porcina (venta)")] CarnePorcinaVenta = 1802,
            [Description("Carne ovina (venta)")] CarneOvinaVenta = 1803,
            [Description("Harina de trigo")] HarinaTrigo = 1901,
            [Description("Ganado bovino")] GanadoBovino = 3201,
            [Description("Ganado porcino")] GanadoPorcino = 3202,
            [Description("Ganado ovino")] GanadoOvino = 3203
        }

        /// <summary>Indicador de exención (IndExe / IndExeDR).</summary>
        public enum IndicadorExencion
        {
            /// <summary>
            /// Passed as IndicadorExencion, a member goes through M, which converts it to its
            /// number: Afecto gives 0 and is omitted, while Exento writes 1.
            /// </summary>
            [Description("Afecto")] Afecto = 0,
            /// <summary>
            /// An alias sharing Afecto's value; its Description must equal Afecto's because
            /// ToString of 0 may give either name.
            /// </summary>
            [Description("Afecto")] AfectoIVA = Afecto,
            [Description("No afecto o exento de IVA")] No_Afecto = 1,
            /// <summary>
            /// Same value and Description as No_Afecto, so either name gives the same XML.
            /// </summary>
            [Description("No afecto o exento de IVA")] Exento = No_Afecto
        }

        /// <summary>Indicador de agente retenedor del ítem (IndAgente).</summary>
        public enum IndicadorAgenteRetendor
        {
            /// <summary>
            /// crearDTEXML writes R for any non-empty value, so which member is passed makes no
            /// difference.
            /// </summary>
            [Description("R")] Producto_Agente_Retenedor = 1,
            /// <summary>
            /// Alias of Producto_Agente_Retenedor with the same value and Description.
            /// </summary>
            [Description("R")] Si = Producto_Agente_Retenedor
        }

        /// <summary>Tipo de envío que se sube al SII.</summary>
        public enum TipoDocumentoEnvioSII
        {
            /// <summary>
            /// The only member.
            /// </summary>
            [Description("EnvioDTE")] EnvioDTE = 0
        }

        /// <summary>Impuestos adicionales y retenciones (TipoImp / CodImpAdic).</summary>
        public enum TipoImpuestoRetencionAdicional
        {
            /// <summary>
            /// TipoImp is written through E, which uses ToString, so a member gives its name while
            /// an int gives the code. CodImpAdic goes through M, which turns a member into its
            /// number.
            /// </summary>
            [Description("IVA de margen de comercialización")] IVAMargenComercializacion = 14,
            [Description("IVA retenido total")] IVARetenidoTotal = 15,
            [Description("IVA anticipado faenamiento carne")] IVAAnticipadoFaenamientoCarne = 17,
            [Description("IVA anticipado carne")] IVAAnticipadoCarne = 18,
            [Description("IVA anticipado harina")] IVAAnticipadoHarina = 19,
            [Description("Impuesto adicional art. 37 letras a, b, c")] ImpuestoArt37abc = 23,
            [Description("Impuesto licores, piscos, whisky")] ImpuestoLicores = 24,
            [Description("Impuesto vinos")] ImpuestoVinos = 25,
            [Description("Impuesto cervezas y bebidas alcohólicas")] ImpuestoCervezas = 26,
            [Description("Impuesto bebidas analcohólicas y minerales")] ImpuestoBebidasAnalcoholicas = 27,
            /// <summary>
            /// The one three-digit code; Enum.GetValues lists members by value, so it comes last
            /// there.
            /// </summary>
            [Description("Impuesto bebidas azucaradas")] ImpuestoBebidasAzucaradas = 271,
            [Description("IVA retenido legumbres")] IVARetenidoLegumbres = 30,
            [Description("IVA retenido silvestres")] IVARetenidoSilvestres = 31,
            [Description("IVA retenido ganado")] IVARetenidoGanado = 32,
            [Description("IVA retenido madera")] IVARetenidoMadera = 33,
            [Description("IVA retenido trigo")] IVARetenidoTrigo = 34,
            [Description("IVA retenido arroz")] IVARetenidoArroz = 36,
            [Description("IVA retenido especies hidrobiológicas")] IVARetenidoHidrobiologicas = 37,
            [Description("IVA retenido chatarra")] IVARetenidoChatarra = 38,
            [Description("IVA retenido construcción")] IVARetenidoConstruccion = 41,
            [Description("Impuesto adicional art. 37 letras e, h, i, l")] ImpuestoArt37ehil = 44,
            [Description("Impuesto adicional art. 37 letra j")] ImpuestoArt37j = 45,
            [Description("IVA retenido berries")] IVARetenidoBerries = 48
        }

        /// <summary>Monedas (código ISO 4217) de los montos en otra moneda.</summary>
        public enum TipoMoneda
        {
            /// <summary>
            /// DTE's Moneda turns the number into the member name, so 840 writes USD; the
            /// Description is never written.
            /// </summary>
            [Description("Dólar estadounidense")] USD = 840,
            [Description("Euro")] EUR = 978,
            [Description("Peso argentino")] ARS = 32,
            [Description("Real brasileño")] BRL = 986,
            [Description("Sol peruano")] PEN = 604,
            [Description("Libra esterlina")] GBP = 826,
            [Description("Yuan chino")] CNY = 156,
            [Description("Yen japonés")] JPY = 392
        }

        /// <summary>Unidades de medida del ítem (el nombre es la unidad que va en el XML).</summary>
        public enum UnidadMedida
        {
            /// <summary>
            /// Unidad returns null for SIN. Empty input is rejected before the lookup, so the empty
            /// Description never matches there.
            /// </summary>
            [Description("")] SIN = 0,
            [Description("Unidades")] UNID = 1,
            [Description("Kilogramo")] KG = 2,
            [Description("Gramo")] GR = 3,
            [Description("Litro")] LT = 4,
            /// <summary>
            /// CAJA is exactly four characters, so Unidad's cut leaves it intact.
            /// </summary>
            [Description("Caja")] CAJA = 5
        }

        /// <summary>Obtiene la descripción ([Description]) de un valor de enumeración, o su nombre si no la tiene.</summary>
        public static string GetDescription<T>(this T valor) where T : Enum
        {
            // For an undefined value ToString gives digits and GetField finds nothing, so
            // (TipoMoneda)999 returns "999".
            string nombre = valor.ToString();
            DescriptionAttribute d = (DescriptionAttribute)typeof(T).GetField(nombre)?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();
            // Members without a Description fall back to their name.
            return d == null ? nombre : d.Description;
        }

        /// <summary>Obtiene el valor de la enumeración cuya descripción (o nombre) es el texto dado.</summary>
        public static T GetValueFromDescription<T>(this string descripcion) where T : Enum
        {
            // Matches on Description or on name, ignoring case, and the first match in GetValues
            // order wins: "kilogramo" and "kg" both give KG, and "" gives SIN through its empty
            // Description.
            foreach (T valor in Enum.GetValues(typeof(T)))
                if (valor.GetDescription().Equals(descripcion, StringComparison.OrdinalIgnoreCase) || valor.ToString().Equals(descripcion, StringComparison.OrdinalIgnoreCase))
                    return valor;
            // Thrown when neither a description nor a name matches.
            throw new ArgumentException("No se encuentra \"" + descripcion + "\" en " + typeof(T).Name + ".");
        }
    }
}
