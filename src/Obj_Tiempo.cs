/*
 * Holds period filters (month, year, week number and a from/to date range) as objects that are
 * either DBNull.Value or a converted int or DateTime, rejecting bad input with Spanish-message
 * exceptions. FechaDesde is moved to the start of its day and FechaHasta to its last whole second,
 * so together they cover whole days inclusively. Only the two date setters consult
 * permiteValoresVacios; the three numeric setters always refuse empty text.
 */
using System;

namespace Obj_Produccion
{
    public class Obj_Tiempo
    {
        #region Atributos
        private object _Mes;
        private object _Anio;
        private object _NumeroSemana;
        private object _FechaDesde;
        private object _FechaHasta; 

        /// <summary>
        /// Set only through the constructor and read only by FechaDesde and FechaHasta.
        /// </summary>
        bool permiteValoresVacios = false;

        //Constructores
        public Obj_Tiempo()
        { }
        public Obj_Tiempo(bool permiteValoresVacios)
        {
            this.permiteValoresVacios = permiteValoresVacios;
        }
        #endregion

        /// <summary>
        /// Month: must parse as a non-negative short of at most 2 digits, so 0 to 99 pass and are
        /// stored as int; null, DBNull.Value and "null" become DBNull.Value, while empty text
        /// throws whatever the flag holds.
        /// </summary>
        public object Mes
        {
            get
            {
                if (_Mes == null)
                    _Mes = DBNull.Value;
                return _Mes;
            }
            set
            {
                //Tamaño del Campo del mes
                int maxDig = 2;
                if (value == null)
                    _Mes = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Mes = DBNull.Value;
                else
                {
                    if (value.ToString() == string.Empty)
                        throw new Exception("El mes no puede estar vacío.");

                    short numeroCodigo = 0;

                    if (!short.TryParse(value.ToString().Trim(), out numeroCodigo))
                        throw new Exception("El mes debe ser numérico, entero y menor a 32000");

                    if (numeroCodigo < 0)
                        throw new Exception("El mes no debe ser menor que cero.");

                    if (numeroCodigo.ToString().Length > maxDig)
                        throw new Exception("El mes no puede tener más de " + maxDig.ToString() + " dígitos.");


                    _Mes = (int)numeroCodigo;
                }
            }
        }
        /// <summary>
        /// Year: same checks as Mes with a 4-digit limit, so 0 to 9999 pass.
        /// </summary>
        public object Anio
        {
            get
            {
                if (_Anio == null)
                    _Anio = DBNull.Value;
                return _Anio;
            }
            set
            {
                //Tamaño del Campo del año
                int maxDig = 4;
                if (value == null)
                    _Anio = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _Anio = DBNull.Value;
                else
                {
                    if (value.ToString() == string.Empty)
                        throw new Exception("El año no puede estar vacío.");

                    short numeroCodigo = 0;

                    if (!short.TryParse(value.ToString().Trim(), out numeroCodigo))
                        throw new Exception("El año debe ser numérico, entero y menor a 32000");

                    if (numeroCodigo < 0)
                        throw new Exception("El año no debe ser menor que cero.");

                    if (numeroCodigo.ToString().Length > maxDig)
                        throw new Exception("El año no puede tener más de " + maxDig.ToString() + " dígitos.");


                    _Anio = (int)numeroCodigo;
                }
            }
        }
        /// <summary>
        /// Week number: same checks as Mes, so 0 to 99 pass.
        /// </summary>
        public object NumeroSemana
        {
            get
            {
                if (_NumeroSemana == null)
                    _NumeroSemana = DBNull.Value;
                return _NumeroSemana;
            }
            set
            {
                //Tamaño del Campo del número de semana
                int maxDig = 2;
                if (value == null)
                    _NumeroSemana = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _NumeroSemana = DBNull.Value;
                else
                {
                    if (value.ToString() == string.Empty)
                        throw new Exception("El número de semana no puede estar vacío.");

                    short numeroCodigo = 0;

                    if (!short.TryParse(value.ToString().Trim(), out numeroCodigo))
                        throw new Exception("El número de semana debe ser numérico, entero y menor a 32000");

                    if (numeroCodigo < 0)
                        throw new Exception("El número de semana no debe ser menor que cero.");

                    if (numeroCodigo.ToString().Length > maxDig)
                        throw new Exception("El número de semana no puede tener más de " + maxDig.ToString() + " dígitos.");


                    _NumeroSemana = (int)numeroCodigo;
                }
            }
        }
        public object FechaDesde
        {
            get
            {
                if (_FechaDesde == null)
                    _FechaDesde = DBNull.Value;
                return _FechaDesde;
            }
            set
            {
                if (value == null)
                    _FechaDesde = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _FechaDesde = DBNull.Value;
                else
                {
                    // The extra DBNull test keeps DBNull.Value, whose ToString() is empty, from
                    // throwing here so that it reaches the DBNull branch below.
                    if (!permiteValoresVacios & value.ToString() == string.Empty & value != DBNull.Value)
                        throw new Exception("La fecha desde no puede estar vacía.");

                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaDesde = DBNull.Value;
                    else
                    {
                        try
                        {
                            // The parsed date is written as a short date and parsed again with "
                            // 00:00:00" appended, which drops any time given; an input at 14:30
                            // becomes midnight of the same day. Both steps use the current
                            // culture.
                            string date = DateTime.Parse(value.ToString()).ToShortDateString() + " 00:00:00";

                            _FechaDesde = DateTime.Parse(date);
                        }
                        catch
                        {
                            throw new Exception("La fecha desde debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }
        public object FechaHasta
        {
            get
            {
                if (_FechaHasta == null)
                    _FechaHasta = DBNull.Value;
                return _FechaHasta;
            }
            set
            {
                if (value == null)
                    _FechaHasta = DBNull.Value;
                else if (permiteValoresVacios & value.ToString() == string.Empty)
                    _FechaHasta = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios & value.ToString() == string.Empty & value != DBNull.Value)
                        throw new Exception("La fecha hasta no puede estar vacía.");

                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaHasta = DBNull.Value;
                    else
                    {
                        try
                        {
                            // Same round trip ending at 23:59:59, so a range ending on a given day
                            // includes that day up to its last whole second.
                            string date = DateTime.Parse(value.ToString()).ToShortDateString() + " 23:59:59";

                            _FechaHasta = DateTime.Parse(date);
                        }
                        catch
                        {
                            throw new Exception("La fecha hasta debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }
    }
}
