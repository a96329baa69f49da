using System.Collections.Generic;

namespace PelveBex.Eventos
{
    /// <summary>
    /// Aviso de un cliente sobre un apartado: si tiene una ventana abierta que recibe eventos y qué eventos recibe.
    /// </summary>
    public class PGEvento_InformarActivacionApartado : PGEventoIP
    {
        #region Propiedades

        /// <summary>
        /// Identificador del apartado.
        /// </summary>
        public int IDApartado { get; set; }

        /// <summary>
        /// Usuario de la sesión del cliente.
        /// </summary>
        public int IDUsuario { get; set; }

        /// <summary>
        /// Puesto (PC cliente) desde el que se envía.
        /// </summary>
        public int? IDRecurso { get; set; }

        /// <summary>
        /// Indica si el apartado tiene una ventana abierta.
        /// </summary>
        public bool Activo { get; set; }

        /// <summary>
        /// Perfiles del usuario.
        /// </summary>
        public List<int> Perfiles { get; set; } = new List<int>();

        /// <summary>
        /// Nombres de las clases de evento que recibe la ventana.
        /// </summary>
        public List<string> ListaRecepcionEventos { get; set; } = new List<string>();

        #endregion Propiedades
    }
}
