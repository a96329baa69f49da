using PelveBex;

namespace ModuloEjemplo
{
    /// <summary>
    /// Módulo de ejemplo: un apartado "Personas" cuya entidad es la persona (PAC_Persona). El
    /// cliente lo encuentra en Modulo_Ejemplo.dll y lo une por ID con la fila PGT_Modulo 900 que
    /// crea Ejemplo.sql; solo llega a la sesión si la licencia incluye ese módulo.
    /// </summary>
    public class ModuloEjemplo : PGModulo
    {
        #region Constantes

        public const int IDModulo = 900;
        public const int IDApartadoPersonas = 90001;

        #endregion

        #region Constructor

        public ModuloEjemplo()
        {
            Nombre = "Ejemplo";
            Descripcion = "Módulo de ejemplo de PelveBex";

            // Sin ClaseVentana: al activar el apartado se abre el buscador de la entidad registrada con él.
            PGApartado personas = new PGApartado { ID = IDApartadoPersonas, Nombre = "Personas", Descripcion = "Alta, consulta y búsqueda de personas", Auditable = true };
            Apartados.Add(personas);

            Ventanas.Add(new PGFContenedorCliente.InfoVentanaCliente
            {
                ClaseEntidad = typeof(EntidadPersona),
                ClaseVentana = typeof(VentanaPersona),
                ConfigBuscador = BuscadorPersonas.Crear(),
                Imagen = PelveBex.Properties.Resources.Login,
                ImagenBuscador = PelveBex.Properties.Resources.Buscar,
                Apartado = personas
            });
        }

        #endregion

        #region Propiedades

        public override int ID
        {
            get { return IDModulo; }
        }

        #endregion
    }
}
