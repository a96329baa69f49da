namespace PelveBex
{
    /// <summary>
    /// Ventana que atiende los botones de la barra de herramientas del contenedor cliente.
    /// </summary>
    public interface PGIFormulario
    {
        #region Estado de los botones

        /// <summary>
        /// Indica si pueden abrirse varias instancias de la ventana a la vez.
        /// </summary>
        bool PermitirMultiplesInstancias { get; }
        bool BotonNuevoActivo { get; }
        bool BotonBuscarActivo { get; }
        bool BotonGuardarActivo { get; }
        bool BotonEliminarActivo { get; }
        bool BotonActualizarActivo { get; }
        bool BotonDeshacerActivo { get; }
        bool BotonImprimirActivo { get; }

        #endregion

        #region Acciones de los botones

        void OnBotonNuevo();
        void OnBotonBuscar();
        void OnBotonGuardar();
        void OnBotonEliminar();
        void OnBotonActualizar();
        void OnBotonImprimir();
        void OnBotonDeshacer();

        #endregion
    }
}
