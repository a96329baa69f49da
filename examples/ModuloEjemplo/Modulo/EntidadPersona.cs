using System.Linq;
using BD;
using PelveBex;

namespace ModuloEjemplo
{
    /// <summary>
    /// Entidad persona: una fila de PAC_Persona cargada, creada, guardada y eliminada a través del
    /// DataContext de PGEntidadBD.
    /// </summary>
    public class EntidadPersona : PGEntidadBD
    {
        #region Propiedades

        /// <summary>
        /// Fila de la persona cargada (nueva mientras no se guarda).
        /// </summary>
        public PAC_Persona Persona { get; private set; }

        public override int? ID
        {
            get { return Persona == null || Persona.ID == 0 ? (int?)null : Persona.ID; }
        }

        #endregion

        #region PGEntidadBD

        public override void NuevoBD()
        {
            Persona = new PAC_Persona();
            DC.PAC_Personas.InsertOnSubmit(Persona);
        }

        public override void CargarBD(int id)
        {
            Persona = DC.PAC_Personas.FirstOrDefault(p => p.ID == id);
            if (Persona == null) throw new PGExcepcion_ElementoNoEncontrado("No existe la persona " + id);
        }

        /// <summary>
        /// El nombre es obligatorio.
        /// </summary>
        public override void Validar()
        {
            if (string.IsNullOrWhiteSpace(Persona.NombreCompleto))
                throw new System.Exception("El nombre de la persona es obligatorio.");
        }

        public override bool Eliminar(PGIContenedorCliente contenedor)
        {
            DC.PAC_Personas.DeleteOnSubmit(Persona);
            DC.SubmitChanges();
            return true;
        }

        public override string ToString()
        {
            return Persona == null || string.IsNullOrEmpty(Persona.NombreCompleto) ? "Persona" : Persona.NombreCompleto;
        }

        #endregion
    }
}
