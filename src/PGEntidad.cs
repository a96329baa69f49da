namespace PelveBex
{
    /// <summary>
    /// Entidad que muestra y edita una ventana de entidad (PGVentanaEntidad): un elemento con ID que
    /// se crea, carga, valida, guarda y elimina.
    /// </summary>
    public abstract class PGEntidad
    {
        #region Propiedades

        /// <summary>
        /// ID del elemento cargado; null mientras es un elemento nuevo sin guardar.
        /// </summary>
        public abstract int? ID { get; }

        /// <summary>
        /// Nombre del elemento que se anota en la auditoría. Por defecto, ToString().
        /// </summary>
        public virtual string NombreElemento
        {
            get { return ToString(); }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Deja la entidad preparada para un elemento nuevo.
        /// </summary>
        public abstract void Nuevo();

        /// <summary>
        /// Carga el elemento con ese ID.
        /// </summary>
        public abstract void Cargar(int id);

        /// <summary>
        /// Carga el elemento con ese ID; con null, prepara uno nuevo.
        /// </summary>
        public void Cargar(int? id)
        {
            if (id.HasValue) Cargar(id.Value);
            else Nuevo();
        }

        /// <summary>
        /// Comprueba las reglas de la entidad; lanza Excepcion_ListaErrores (o una excepción) si no
        /// se cumplen. Por defecto no comprueba nada.
        /// </summary>
        public virtual void Validar()
        {
        }

        /// <summary>
        /// Guarda el elemento.
        /// </summary>
        public abstract void Guardar();

        /// <summary>
        /// Elimina el elemento cargado; devuelve si se ha eliminado. Lanza PGExcepcion_EliminarElemento
        /// si no puede eliminarse.
        /// </summary>
        public abstract bool Eliminar(PGIContenedorCliente contenedor);

        /// <summary>
        /// Indica si hay cambios sin guardar.
        /// </summary>
        public abstract bool HayDatosModificados();

        #endregion
    }
}
