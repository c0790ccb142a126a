using System;
using System.Data;

namespace Obj_Produccion
{
    /// <summary>
    /// Parámetros de la empresa, cargados al conectar desde la tabla parametros
    /// (una fila por parámetro: PARAMETRO con su nombre, VALOR_NUMERICO con su valor).
    /// </summary>
    public static class Obj_Parametros
    {
        private static decimal _Iva;
        private static decimal _FactorVidaUtil;
        private static decimal _DiaPickingRefrigerado;
        private static decimal _DiaPickingCongelado;

        /// <summary>Tasa del IVA (0,19 = 19%)</summary>
        public static decimal Iva { get { return _Iva; } }
        /// <summary>Fracción de la vida útil del producto que debe quedarle al llegar al cliente</summary>
        public static decimal FactorVidaUtil { get { return _FactorVidaUtil; } }
        /// <summary>Días de preparación (picking) antes del despacho de productos refrigerados</summary>
        public static decimal DiaPickingRefrigerado { get { return _DiaPickingRefrigerado; } }
        /// <summary>Días de preparación (picking) antes del despacho de productos congelados</summary>
        public static decimal DiaPickingCongelado { get { return _DiaPickingCongelado; } }

        public static void setParametros(DataTable parametros)
        {
            foreach (DataRow dr in parametros.Rows)
            {
                if (dr["VALOR_NUMERICO"] == DBNull.Value) continue;
                decimal valor = Convert.ToDecimal(dr["VALOR_NUMERICO"]);
                switch (dr["PARAMETRO"].ToString().Trim().ToUpper())
                {
                    case "IVA": _Iva = valor; break;
                    case "FACTOR_VIDA_UTIL": _FactorVidaUtil = valor; break;
                    case "DIA_PICKING_REFRIGERADO": _DiaPickingRefrigerado = valor; break;
                    case "DIA_PICKING_CONGELADO": _DiaPickingCongelado = valor; break;
                }
            }
        }
    }
}
