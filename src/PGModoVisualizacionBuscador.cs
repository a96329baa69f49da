using PelveBex.Clases.Areas.PGBuscador;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelveBex {
    /// <summary>
    /// XmlInclude lists the concrete modes so the serializer can write and read them through the
    /// base type.
    /// </summary>
    [Serializable]
    //Datos adjuntos para la serialización
    [XmlInclude(typeof(PGModoVisualizacionBuscador_Grid))]
    [XmlInclude(typeof(PGModoVisualizacionBuscador_Report))]
    public abstract class PGModoVisualizacionBuscador {

        //Delegado para los eventos de selección
        public delegate void Delegate_GPModoVisualizacionBuscador(object sender);

        //Eventos lanzados por el control de visualización
        public event Delegate_GPModoVisualizacionBuscador Evento_OnSeleccionAbierta;
        public event Delegate_GPModoVisualizacionBuscador Evento_OnSeleccionModificada;
        public event Delegate_GPModoVisualizacionBuscador Evento_OnSeleccionMenu;
        /// <summary>
        /// Retorna el nombre de la clase implementada
        /// </summary>
        public abstract string Nombre { get; }

        /// <summary>
        /// Retorna la descripción de la clase implementada
        /// </summary>
        public abstract string Descripcion { get; }

        /// <summary>
        /// Retorna la imagen de la clase implementada
        /// </summary>
        public abstract System.Drawing.Image Imagen { get; }

        protected abstract Control CrearControlInterno(PGConfigBuscador config);

        /// <summary>
        /// Actualiza el control con los datos de la tabla
        /// </summary>
        /// <param name="tabla">Tabla con los datos a mostrar</param>
        /// <param name="config">Configuración del buscador</param>
        public abstract void ActualizarControl(DataTable tabla, PGConfigBuscador config);
        
        /// <summary>
        /// Retorna una lista con los identificadores de los elementos seleccionados
        /// </summary>
        public abstract List<int> LeerSeleccion(PGConfigBuscador config);

        /// <summary>
        /// Retorna una lista con los DataRow de los elementos que resultaron de la busqueda
        /// </summary>
        public abstract List<DataRow> LeerResultadosBusqueda();

        /// <summary>
        /// Retorna una lista con los identificadores de los elementos que resultaron de la busqueda
        /// </summary>
        public abstract List<int> LeerIDResultadoBusqueda(PGConfigBuscador config);

        public abstract bool PermiteAbrir { get; }
        public abstract bool PermiteImprimir { get; }
        public abstract Boolean ModoInforme { get; set; }

        public abstract void Imprimir();

        /// <summary>
        /// Retorna una lista con los DataRow seleccionados
        /// </summary>
        public abstract List<DataRow> LeerDataRowsSeleccionados(DataTable tabla);

        /// <summary>
        /// The control is not serialized, so after deserialization it stays null until CrearControl
        /// is called.
        /// </summary>
        [XmlIgnore]
        public Control Control { get; private set; }

        /// <summary>
        /// Each raise method does nothing when no handler is attached.
        /// </summary>
        public void OnSeleccionAbierta() {
            if (Evento_OnSeleccionAbierta != null) {
                Evento_OnSeleccionAbierta(this);
            }
        }

        public void OnSeleccionModificada() {
            if (Evento_OnSeleccionModificada != null) {
                Evento_OnSeleccionModificada(this);
            }
        }

        public void OnSeleccionMenu() {
            if (Evento_OnSeleccionMenu != null) {
                Evento_OnSeleccionMenu(this);
            }
        }

        /// <summary>
        /// Crea un control interno que se utilizará como control de visualización del buscador
        /// Guarda un puntero al control
        /// </summary>
        /// <param name="config">Configuración con los datos y estilo a montar</param>
        public Control CrearControl(PGConfigBuscador config) {
            // The created control is stored in Control, and the read and select methods depend on
            // it being set first.
            Control = CrearControlInterno(config);

            return Control;
        }

        /// <summary>
        /// Selecciona la fila (DataRow) indicada en la vista
        /// </summary>
        /// <param name="row">Fila a seleccionar</param>
        public void SeleccionarDataRow(DataRow row) {
            List<DataRow> listaRows = new List<DataRow>();

            // A null row gives an empty list, which clears the current selection.
            if (row != null) {
                listaRows.Add(row);
            }
            SeleccionarDataRows(listaRows);
        }


        /// <summary>
        /// Selecciona las filas de la vista que estén en la lista de filas (DataRow) que se reciben como parámetro
        /// </summary>
        /// <param name="rows"></param>
        public abstract void SeleccionarDataRows(List<DataRow> rows);
    }
}
