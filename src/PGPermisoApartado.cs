namespace PelveBex
{
    /// <summary>
    /// Permiso de la sesión sobre un apartado.
    /// </summary>
    public class PGPermisoApartado
    {
        /// <summary>
        /// Indica si el usuario puede modificar datos en el apartado.
        /// </summary>
        public bool Modificar { get; set; }
    }
}
