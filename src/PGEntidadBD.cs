using System;
using BD;

namespace PelveBex
{
    /// <summary>
    /// Esta clase implementa una entidad del programa principal
    /// No realiza uso de ningún registro en la BD referente a la propia entidad
    /// Si realiza uso de algún registro en la BD con el que comparta relaciones
    /// </summary>
    public abstract class PGEntidadBD : PGEntidad, IDisposable
    {
        /// <summary>
        /// The public field and the DC property expose the same context. RegenerarDC replaces it,
        /// so a reference to the context taken earlier will point to a disposed one.
        /// </summary>
        public BDDataContext _DC = new BDDataContext();

        public BDDataContext DC
        {
            get { return _DC; }
            set { _DC = value; }
        }


       
        private bool _AbiertoDesdeArbolDeZonas = false;
        public bool AbiertoDesdeArbolDeZonas
        {
            get { return _AbiertoDesdeArbolDeZonas; }
            set { _AbiertoDesdeArbolDeZonas = value; }
        }

        #region Métodos Públicos añadidos

        /// <summary>
        /// With an own context, every Nuevo first disposes the previous context. Any changes
        /// tracked there and not yet saved are discarded before NuevoBD fills the new one.
        /// </summary>
        public override void Nuevo()
        {
            if (!UsaDCExterno)
            {
                RegenerarDC();
            }
            NuevoBD();
        }
         
        /// <summary>
        /// As with Nuevo, an own context is recreated before CargarBD. When UsaDCExterno is true,
        /// the shared context is reused as it is.
        /// </summary>
        public override void Cargar(int id)
        {
            if (!UsaDCExterno)
            {
                RegenerarDC();
            }
            CargarBD(id);
        }

        public override void Guardar()
        {
            try
            {
                GuardarBD();
            }
            catch (System.Data.Linq.ChangeConflictException ex)
            {
                PGLog.LogError("Se ha detectado un conflicto guardando la información en la BD. Solucionando...", ex);
                // KeepChanges keeps the local values of conflicting members over the database
                // values, then submits once more. A second conflict in that retry is not caught
                // here.
                _DC.ChangeConflicts.ResolveAll(System.Data.Linq.RefreshMode.KeepChanges);
                _DC.SubmitChanges();
            }

        }



        public override bool HayDatosModificados()
        {
            try
            {
                if (HayDatosModificadosBD()) return true;
                // Reports changes pending in the context, whether or not HayDatosModificadosBD saw
                // any.
                return _DC.GetChangeSet().Deletes.Count != 0 || _DC.GetChangeSet().Inserts.Count != 0 ||
                   _DC.GetChangeSet().Updates.Count != 0;
            }
            catch (Exception)
            {
                // Any failure, for example reading a disposed context, is reported as "no
                // changes".
                return false;
            }
            
        }


        #endregion

        #region Métodos Públicos y Protegidos abstractos

        /// <summary>
        /// Invocado cuando se desea crear una nueva entidad, hay que rellenar el DC
        /// </summary>
        public abstract void NuevoBD();

        /// <summary>
        /// Invocado cuando se desea cargar una entidad, hay que rellenar el DC
        /// </summary>
        public abstract void CargarBD(int id);

        #endregion


        #region Métodos Virtuales


        /// <summary>
        /// Método invocado cuando se quiere saber si una entidad ha sido modificada, 
        /// para crear una instancia descendiente de Entidad_BD, recordar implementar este método, para 
        /// además de comprobar la comparación por defecto (si el DC ha sido modificado "sucio") comprobará 
        /// si las tablas indicadas en este método han sido modificadas.
        /// </summary>
        /// <returns></returns>
        public virtual bool HayDatosModificadosBD()
        {
            return false;
        }

        /// <summary>
        /// Método invocado cuando se desea guardar la entidad,
        /// para las entidades que utilizan el DC, recordar implementar este método en la clase descendente para llamar a:
        /// _DC.SubmitChanges()
        /// </summary>
        public virtual void GuardarBD()
        {
            // When the context is shared, this does nothing, so the owner of the shared context
            // has to submit it.
            if (!UsaDCExterno)
            {
                _DC.SubmitChanges();
            }
        }




        public bool UsaDCExterno = false;
        public void Dispose()
        {
            _DC.Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Protected so descendants can drop all tracked state and start with a fresh context.
        /// </summary>
        protected void RegenerarDC()
        {
            _DC.Dispose();
            _DC = new BDDataContext();
        }




        object _ListaConfiguracionRecursos = null;
        public object ListaConfiguracionRecursos
        {
            get { return _ListaConfiguracionRecursos; }
            set { _ListaConfiguracionRecursos = value; }
        }
    }
}
