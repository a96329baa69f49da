using PelveBex.Clases.Areas.PGBuscador;
using System;
using System.Collections.Generic;
using System.Data;

namespace PelveBex {
    public static class PGBuscador {

        /// <summary>
        /// Abre una ventana modal de búsqueda con la configuración indicada
        /// </summary>
        /// <param name="configuracion">Configurcación del buscador</param>
        /// <returns>ID del objeto seleccionado o null si se cancela</returns>
        public static int? BuscarElementoModal(PGConfigBuscador configuracion) {

            // The flag is set before the window clones the configuration, so the grid reads it.
            // This overwrites the caller's configuration object.
            configuracion.PermitirSeleccionMultiple = false;
            PGVentanaBuscador buscador = new PGVentanaBuscador(configuracion);

            // An OK result with no selected row is treated the same as a cancel and returns null.
            if (buscador.ShowDialog() == System.Windows.Forms.DialogResult.OK && buscador.Seleccion.Count > 0) {
                // Only the first selected ID is returned, even if the grid allowed several rows to
                // be selected.
                int id = buscador.Seleccion[0];
                buscador.Dispose();
                // A full garbage collection runs after every search, whichever way the window was
                // closed.
                GC.Collect();
                return id;
            } else {
                buscador.Dispose();
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Abre una ventana modal de búsqueda con la configuración indicada
        /// </summary>
        /// <param name="configuracion">Configurcación del buscador</param>
        /// <returns>DataRow del objeto seleccionado o null si se cancela</returns>
        public static System.Data.DataRow BuscarDataRowModal(PGConfigBuscador configuracion) {

            configuracion.PermitirSeleccionMultiple = false;
            PGVentanaBuscador buscador = new PGVentanaBuscador(configuracion);

            // The returned row still belongs to the DataTable that was shown, so it stays
            // reachable after the window is disposed.
            if (buscador.ShowDialog() == System.Windows.Forms.DialogResult.OK && buscador.DataRowSeleccionados.Count > 0) {
                System.Data.DataRow row = buscador.DataRowSeleccionados[0];

                buscador.Dispose();
                GC.Collect();

                return row;
            } else {
                buscador.Dispose();
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Abre una ventana modal de búsqueda con la configuración indicada
        /// </summary>
        /// <param name="configuracion">Configurcación del buscador</param>
        /// <returns>Lista de IDs de objetos seleccionados o null si se cancela</returns>
        public static List<int> BuscarElementosModal(PGConfigBuscador configuracion) {

            configuracion.PermitirSeleccionMultiple = true;
            PGVentanaBuscador buscador = new PGVentanaBuscador(configuracion);

            // An OK result with nothing selected returns an empty list, while a cancel returns
            // null, so callers must check for both.
            if (buscador.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                List<int> idsSeleccionados = buscador.Seleccion;

                buscador.Dispose();
                GC.Collect();

                return idsSeleccionados;
            } else {
                buscador.Dispose();
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Abre una ventana modal de búsqueda con la configuración indicada
        /// </summary>
        /// <param name="configuracion">Configurcación del buscador</param>
        /// <returns>Lista de DataRow de objetos seleccionados o lista vacía si se cancela</returns>
        public static List<System.Data.DataRow> BuscarDataRowsModal(PGConfigBuscador configuracion) {

            configuracion.PermitirSeleccionMultiple = true;
            PGVentanaBuscador buscador = new PGVentanaBuscador(configuracion);

            // Unlike the single-row variant, a cancel here returns an empty list and never null.
            if (buscador.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                List<System.Data.DataRow> idsSeleccionados = buscador.DataRowSeleccionados;

                buscador.Dispose();
                GC.Collect();

                return idsSeleccionados;
            } else {
                buscador.Dispose();
                GC.Collect();
                return new List<System.Data.DataRow>();
            }
        }

        /// <summary>
        /// Abre una ventana modal de búsqueda con la configuración de la entidad indicada
        /// Si la configuración no tiene asociada ninguna imagen se le asigna la imagen de la ventana que permite abrirla
        /// </summary>
        /// <param name="claseElemento">Clase que representa al elemento que se quiere abrir (TablaEntidad)</param>
        internal static int? BuscarEntidadModal(Type claseElemento) {
            PGFContenedorCliente.InfoVentanaCliente infoVentana = PGFContenedorCliente._VentanaPrincipal.InfoVentanaDeClaseEntidad(claseElemento);
            PGConfigBuscador config = infoVentana.ConfigBuscador;

            if (config.Imagen == null) {
                // The single search uses ImagenBuscador, but the multiple search below falls back
                // to Imagen, so the two can show different pictures.
                config.Imagen = infoVentana.ImagenBuscador;
            }

            return BuscarElementoModal(config);
        }

        /// <summary>
        /// Abre una ventana modal de búsqueda con la configuración de la entidad indicada
        /// Si la configuración no tiene asociada ninguna imagen se le asigna la imagen de la ventana que permite abrirla
        /// </summary>
        /// <param name="claseElemento">Clase que representa al elemento que se quiere abrir (TablaEntidad)</param>
        internal static List<int> BuscarEntidadesModal(Type claseElemento) {
            PGFContenedorCliente.InfoVentanaCliente infoVentana = PGFContenedorCliente._VentanaPrincipal.InfoVentanaDeClaseEntidad(claseElemento);
            PGConfigBuscador config = infoVentana.ConfigBuscador;

            if (config.Imagen == null) {
                // Setting this writes the image into the shared ConfigBuscador, so later searches
                // for the same entity keep it.
                config.Imagen = infoVentana.Imagen;
            }

            return BuscarElementosModal(config);
        }
    }
}
