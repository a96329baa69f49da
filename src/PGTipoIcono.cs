namespace PelveBex
{
    /// <summary>
    /// Iconos que se superponen a la imagen de una ventana para indicar la acción.
    /// </summary>
    public enum PGTipoIcono
    {
        Buscar,
        Accion_Generica,
        Añadir,
        Eliminar,
        Asignar,
        Desasignar,
        Editar,
        Informe,
        Configurar,
        Verificar,
        Abrir,
        Informar,
        Preguntar,
        Bloquear,
        Intercambiar,
        Aviso
    }
}
