namespace PelveBex
{
    /// <summary>
    /// Forma de presentar los campos de un GestorClase.
    /// </summary>
    public enum ModoVisualizacionGC
    {
        /// <summary>
        /// Con rótulos de categoría.
        /// </summary>
        Normal,

        /// <summary>
        /// Sin rótulos de categoría (formularios anidados).
        /// </summary>
        Compacto
    }
}
