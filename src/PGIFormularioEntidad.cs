using System;

namespace PelveBex
{
    /// <summary>
    /// Lo que una ventana de entidad (PGVentanaEntidad) debe aportar: su entidad y el paso de datos
    /// entre la entidad y los controles.
    /// </summary>
    public interface PGIFormularioEntidad
    {
        /// <summary>
        /// Clase de la entidad (descendiente de PGEntidad) que muestra la ventana.
        /// </summary>
        Type ClaseEntidad { get; }

        /// <summary>
        /// Escribe los datos de la entidad en los controles.
        /// </summary>
        void EscribirDatosEnControles();

        /// <summary>
        /// Lee los datos de los controles a la entidad.
        /// </summary>
        void LeerDatosDeControles();

        /// <summary>
        /// Valida los controles; devuelve falso si alguno no es correcto.
        /// </summary>
        bool ValidarControles();
    }
}
