using System.ComponentModel;
using PelveBex;

namespace ModuloEjemplo
{
    /// <summary>
    /// Datos de la persona que edita el GestorClase de VentanaPersona.
    /// </summary>
    public class FichaPersona
    {
        [DisplayName("Nombre completo"), Obligatorio(true), StringLength(250)]
        public string NombreCompleto { get; set; }

        [DisplayName("Correo electrónico"), StringLength(250)]
        public string Email { get; set; }
    }
}
