namespace Util
{
    /// <summary>
    /// Par código-nombre para listas de combos (DisplayMember "Nombre", ValueMember "Codigo").
    /// </summary>
    public class CodigoNombre<T1, T2>
    {
        private T1 _Codigo;
        private T2 _Nombre;

        public CodigoNombre(T1 codigo, T2 nombre)
        {
            _Codigo = codigo;
            _Nombre = nombre;
        }

        public T1 Codigo { get { return _Codigo; } set { _Codigo = value; } }
        public T2 Nombre { get { return _Nombre; } set { _Nombre = value; } }
    }
}
