using System;
using System.Linq;
using System.Xml.Linq;
using BD;

namespace PelveBex
{
    /// <summary>
    /// Clase base de las configuraciones (la del núcleo y las de los servicios), guardadas como
    /// XML en la base de datos.
    /// </summary>
    public abstract partial class PGConfiguracion : PGObjetoSerializableXML
    {
        #region Tipos

        /// <summary>
        /// Dónde se guarda la configuración.
        /// </summary>
        public enum TipoConfiguracion
        {
            /// <summary>
            /// Fila de PGT_Configuracion con el ID dado.
            /// </summary>
            Nucleo,
            /// <summary>
            /// Columna Configuracion de la fila de PGT_Servicio con el ID dado.
            /// </summary>
            Servicio
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Comprueba los valores; lanza una excepción con el mensaje del primer error.
        /// </summary>
        public virtual void Validar()
        {
        }

        /// <summary>
        /// Escribe la configuración serializada en la fila de la base de datos que le corresponde.
        /// La fila del núcleo se crea si no existe; la del servicio debe existir.
        /// </summary>
        public void EscribirEnBD(TipoConfiguracion tipo, int id = 1)
        {
            XElement xml = XElement.Parse(Serializar());
            using (BDDataContext bd = new BDDataContext())
            {
                if (tipo == TipoConfiguracion.Nucleo)
                {
                    PGT_Configuracion fila = bd.PGT_Configuracions.FirstOrDefault(c => c.ID == id);
                    if (fila == null)
                    {
                        fila = new PGT_Configuracion { ID = id };
                        bd.PGT_Configuracions.InsertOnSubmit(fila);
                    }
                    fila.Configuracion = xml;
                }
                else
                {
                    PGT_Servicio servicio = bd.PGT_Servicios.FirstOrDefault(s => s.ID == id);
                    if (servicio == null)
                        throw new InvalidOperationException("El servicio " + id + " no está registrado en la BD.");
                    servicio.Configuracion = xml;
                }
                bd.SubmitChanges();
            }
        }

        #endregion
    }
}
