using System.Collections.Generic;
using System.Drawing;

namespace PelveBex
{
    /// <summary>
    /// Módulo de la aplicación cliente. Cada módulo es una subclase que el cliente encuentra en los
    /// ensamblados Modulo_*.dll de su carpeta y une por ID con la fila PGT_Modulo que lee PGSesion;
    /// solo los módulos licenciados llegan a la sesión.
    /// </summary>
    public abstract class PGModulo
    {
        #region Propiedades

        /// <summary>
        /// ID del módulo (PGT_Modulo.ID).
        /// </summary>
        public abstract int ID { get; }

        /// <summary>
        /// Nombre del módulo; si el módulo no lo da, se toma el de la BD.
        /// </summary>
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public Image Imagen { get; set; }

        /// <summary>
        /// Orden del módulo dentro de su sección en la página de inicio.
        /// </summary>
        public int Posicion { get; set; }

        /// <summary>
        /// Sección del módulo; la fija la sesión a partir de la BD.
        /// </summary>
        public int IDSeccion { get; set; }

        /// <summary>
        /// Apartados del módulo. Al iniciar la sesión quedan solo los que el usuario puede ver.
        /// </summary>
        public List<PGApartado> Apartados { get; set; } = new List<PGApartado>();

        /// <summary>
        /// Indica si el módulo tiene algún apartado.
        /// </summary>
        public bool TieneApartados
        {
            get { return Apartados.Count > 0; }
        }

        /// <summary>
        /// Ventanas de entidad que el módulo registra en el contenedor cliente.
        /// </summary>
        public List<PGFContenedorCliente.InfoVentanaCliente> Ventanas { get; set; } = new List<PGFContenedorCliente.InfoVentanaCliente>();

        /// <summary>
        /// Acciones que el módulo ofrece en los buscadores de los apartados.
        /// </summary>
        public List<PGAccionApartado> Acciones { get; set; } = new List<PGAccionApartado>();

        /// <summary>
        /// Identificación automática de usuarios que ofrece el módulo en el inicio de sesión (null si no ofrece).
        /// </summary>
        public virtual AutoIdentificacionUsuario IdentificacionUsuario
        {
            get { return null; }
        }

        #endregion

        #region Clases anidadas

        /// <summary>
        /// Fuente de identificación automática de usuarios (por ejemplo un lector de tarjetas): avisa
        /// al diálogo de inicio de sesión con el ID del usuario identificado.
        /// </summary>
        public class AutoIdentificacionUsuario
        {
            public delegate void Delegate_OnIdentificarUsuario(int idUsuario);

            public event Delegate_OnIdentificarUsuario OnIdentificarUsuario;

            /// <summary>
            /// Avisa de que se ha identificado al usuario indicado.
            /// </summary>
            public void IdentificarUsuario(int idUsuario)
            {
                if (OnIdentificarUsuario != null) OnIdentificarUsuario(idUsuario);
            }
        }

        #endregion
    }
}
