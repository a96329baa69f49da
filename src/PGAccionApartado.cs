using System;
using System.Collections.Generic;
using System.Drawing;

namespace PelveBex
{
    /// <summary>
    /// Acción que un módulo ofrece en el menú contextual del buscador de un apartado.
    /// </summary>
    public abstract class PGAccionApartado
    {
        #region Propiedades

        /// <summary>
        /// Apartado en cuyo buscador aparece la acción.
        /// </summary>
        public int IDApartado { get; set; }

        /// <summary>
        /// Grupo del menú; las acciones se ordenan por Grupo y luego por Posicion.
        /// </summary>
        public string Grupo { get; set; } = "";
        public int Posicion { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public Image IconoMenuContextual { get; set; }

        /// <summary>
        /// La acción necesita exactamente un elemento seleccionado.
        /// </summary>
        public bool RequiereIDEntidad { get; set; }

        /// <summary>
        /// La acción modifica datos: solo se habilita con permiso de modificación en el apartado.
        /// </summary>
        public bool ModificaDatos { get; set; }

        /// <summary>
        /// IDs de todos los resultados del buscador cuando se ejecuta la acción.
        /// </summary>
        public List<int> IdentificadoresResultado { get; set; }

        public DateTime? FechaMostrar { get; set; }

        #endregion

        /// <summary>
        /// Ejecuta la acción sobre el elemento indicado (null si no requiere elemento).
        /// </summary>
        public abstract void EjecutarAccion(int? idEntidad, object parametro);
    }
}
