namespace PelveBex
{
    /// <summary>
    /// Sección de la aplicación (fila PGT_Seccion) que agrupa módulos en la página de inicio.
    /// </summary>
    public class PGSeccion
    {
        public int ID { get; set; }
        public string Nombre { get; set; }

        /// <summary>
        /// Orden de la sección en la página de inicio.
        /// </summary>
        public int Posicion { get; set; }
    }
}
