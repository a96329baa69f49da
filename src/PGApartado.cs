using System;
using System.Drawing;

namespace PelveBex
{
    /// <summary>
    /// Apartado de un módulo (fila PGT_Apartado): un botón de la página de inicio que abre una
    /// ventana. Dos apartados son iguales si tienen el mismo ID.
    /// </summary>
    public class PGApartado
    {
        #region Propiedades

        public int ID { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public Image Imagen { get; set; }
        public int Posicion { get; set; }

        /// <summary>
        /// Ventana (descendiente de PGVentanaCliente) que se abre al activar el apartado. Si es null,
        /// se abre el buscador de la entidad registrada con este apartado.
        /// </summary>
        public Type ClaseVentana { get; set; }

        /// <summary>
        /// Las acciones sobre entidades de este apartado se anotan en la auditoría cuando está activa.
        /// </summary>
        public bool Auditable { get; set; }

        #endregion

        #region Igualdad

        public override bool Equals(object obj)
        {
            return obj is PGApartado otro && otro.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }

        public override string ToString()
        {
            return Nombre;
        }

        #endregion
    }
}
