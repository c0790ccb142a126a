namespace Util
{
    /// <summary>
    /// RUT chileno: número seguido de su dígito verificador (módulo 11).
    /// </summary>
    public class S_Rut
    {
        /// <summary>
        /// Valida el dígito verificador (último carácter, 0-9 o K) del RUT; se ignoran puntos y guión.
        /// </summary>
        public bool Validar(string rut)
        {
            rut = (rut ?? string.Empty).Replace(".", string.Empty).Replace("-", string.Empty).Trim().ToUpper();
            if (rut.Length < 2) return false;
            int suma = 0, factor = 2;
            for (int i = rut.Length - 2; i >= 0; i--)
            {
                if (!char.IsDigit(rut[i])) return false;
                suma += (rut[i] - '0') * factor;
                factor = factor == 7 ? 2 : factor + 1;
            }
            int resto = 11 - suma % 11;
            char dv = resto == 11 ? '0' : resto == 10 ? 'K' : (char)('0' + resto);
            return rut[rut.Length - 1] == dv;
        }
    }
}
