/*
 * Holds a saved report setup and replays it onto a PGConfigBuscador: title, description, ordering,
 * grouping, and lists of saved search and result fields. AplicarEnBusqueda changes the given
 * configuration in place. It reorders and hides result columns to match the saved ones. It
 * rebuilds the search fields by cloning the configuration's own field of the same name and
 * overlaying the saved operator and values, then copies the report's scalar settings. Saved
 * relative date ranges are turned into concrete dates at that moment by CalculaValorFecha, so the
 * same report yields different dates on different days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Web;
using System.Xml.Serialization;
using PelveBex.Clases.Areas.PGBuscador;
using System.Globalization;
using System.Reflection;

namespace PelveBex.Clases.Areas.PGConfigInforme
{
    /// <summary>
    /// Esta clase sirve para guardar en un fichero el estado de todos los campos del buscador, por lo que luego
    /// en conjunto con la clase PGDatosInforme, se puede volver a abrir el buscador con la misma configuración de búsqueda con la que se realizó.
    /// Simplemente se copian los campos del buscador en esta configuración y se guardan en el fichero designado, de forma que
    /// cuando se desee se pueda volver a abrir el buscador con los datos de este informe
    /// </summary>
    [Serializable]
    public class PGConfigInforme : PGObjetoSerializableXML
    {

        private string _Titulo = "Informe";
        private string _Descripcion = "";
        private string _CampoOrden = "";
        private bool _OrdenarAscendente = true;
        private string _CampoGrupo = "";
        private string _CampoInfoExtra = "";
        private System.Drawing.Image _Imagen;
        private string _CampoAudio;
        private bool _ResultadosAgrupadosEnMismoSheet;


        private List<PGCampoBusquedaInforme> _CamposBusqueda = new List<PGCampoBusquedaInforme>();
        private List<PGCampoResultadoInforme> _CamposResultado = new List<PGCampoResultadoInforme>();

        public List<PGCampoBusquedaInforme> CamposBusqueda
        {
            get { return _CamposBusqueda; }
            set { _CamposBusqueda = value; }
        }

        public List<PGCampoResultadoInforme> CamposResultado
        {
            get { return _CamposResultado; }
            set { _CamposResultado = value; }
        }

        public string Titulo
        {
            get { return _Titulo; }
            set { _Titulo = value; }
        }

        public string Descripcion
        {
            get { return _Descripcion; }
            set { _Descripcion = value; }
        }

        public System.Drawing.Image Imagen
        {
            get
            {
                return _Imagen;
            }
            set
            {
                _Imagen = value;
            }
        }
        /// <summary>
        /// Campo de la configuración del buscador para ordenar los resultados.
        /// </summary>
        public string CampoOrden
        {
            get
            {
                // An empty sort field falls back to the first saved result field: with no
                // CampoOrden and result fields [Fecha, Importe] it returns Fecha, and with no
                // result fields it stays empty.
                if (_CampoOrden == "" && _CamposResultado.Count > 0)
                {
                    return _CamposResultado[0].Campo;
                }
                return _CampoOrden;
            }
            set
            {
                _CampoOrden = value;
            }
        }

        public string CampoGrupo
        {
            get
            {
                return _CampoGrupo;
            }
            set
            {
                _CampoGrupo = value;
            }
        }

        public string CampoInfoExtra
        {
            get { return _CampoInfoExtra; }
            set { _CampoInfoExtra = value; }
        }

        public string CampoAudio
        {
            get { return _CampoAudio; }
            set { _CampoAudio = value; }
        }

        public bool ResultadosAgrupadosEnMismoSheet
        {
            get { return _ResultadosAgrupadosEnMismoSheet; }
            set { _ResultadosAgrupadosEnMismoSheet = value; }
        }

        public bool OrdenarAscendente
        {
            get
            {
                return _OrdenarAscendente;
            }
            set
            {
                _OrdenarAscendente = value;
            }
        }

        /// <summary>
        /// Este enum indica un rango de fecha que no es fijo sino que el buscador lo calcula con respecto a la fecha actual (hoy)
        /// </summary>
        public enum TipoRangoEspecial
        {
            DiaActual = -1,
            DiaAnterior = -2,
            SemanaActual = -3,
            SemanaAnterior = -4,
            MesActual = -5,
            MesAnterior = -6,
            AnyoActual = -7,
            AnyoAnterior = -8,
        }

        /// <summary>
        /// Builds each range from the local clock, running from 00:00:00 of its first day to
        /// 23:59:59 of its last; values outside the enum reach the default branch and get a
        /// default-constructed PGRangoFecha.
        /// </summary>
        public static PGRangoFecha CalculaValorFecha(TipoRangoEspecial tipo)
        {
            DateTime fechaActual = DateTime.Now;
            switch (tipo)
            {
                case TipoRangoEspecial.DiaActual:
                    return new PGRangoFecha(new DateTime(fechaActual.Year, fechaActual.Month, fechaActual.Day, 0, 0, 0), new DateTime(fechaActual.Year, fechaActual.Month, fechaActual.Day, 23, 59, 59));
                case TipoRangoEspecial.DiaAnterior:
                    // AddDays crosses month and year boundaries, so on 1 January this yields 31
                    // December of the previous year.
                    fechaActual = fechaActual.AddDays(-1);
                    return new PGRangoFecha(new DateTime(fechaActual.Year, fechaActual.Month, fechaActual.Day, 0, 0, 0), new DateTime(fechaActual.Year, fechaActual.Month, fechaActual.Day, 23, 59, 59));
                case TipoRangoEspecial.MesActual:
                    // DaysInMonth supplies the last day, e.g. 29 for February of a leap year.
                    return new PGRangoFecha(new DateTime(fechaActual.Year, fechaActual.Month, 1, 0, 0, 0), new DateTime(fechaActual.Year, fechaActual.Month, DateTime.DaysInMonth(fechaActual.Year, fechaActual.Month), 23, 59, 59));
                case TipoRangoEspecial.MesAnterior:
                    // AddMonths clamps the day, so 31 March becomes the last day of February; only
                    // year and month are used afterwards.
                    fechaActual = fechaActual.AddMonths(-1);
                    return new PGRangoFecha(new DateTime(fechaActual.Year, fechaActual.Month, 1, 0, 0, 0), new DateTime(fechaActual.Year, fechaActual.Month, DateTime.DaysInMonth(fechaActual.Year, fechaActual.Month), 23, 59, 59));
                case TipoRangoEspecial.AnyoActual:
                    return new PGRangoFecha(new DateTime(fechaActual.Year, 1, 1, 0, 0, 0), new DateTime(fechaActual.Year, 12, 31, 23, 59, 59));
                case TipoRangoEspecial.AnyoAnterior:
                    fechaActual = fechaActual.AddYears(-1);
                    return new PGRangoFecha(new DateTime(fechaActual.Year, 1, 1, 0, 0, 0), new DateTime(fechaActual.Year, 12, 31, 23, 59, 59));
                case TipoRangoEspecial.SemanaActual:
                    // Steps back to the culture's first day of the week; adding 7 keeps the
                    // difference non-negative before the modulo. With Monday first, a Wednesday
                    // (3) gives (7+3-1)%7 = 2 days back and a Sunday (0) gives 6. The time of day
                    // is dropped when the start is rebuilt at 00:00:00.
                    fechaActual = fechaActual.AddDays(-((7 + (int)fechaActual.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek) % 7));
                    DateTime finSemana = fechaActual.AddDays(6);
                    return new PGRangoFecha(new DateTime(fechaActual.Year, fechaActual.Month, fechaActual.Day, 0, 0, 0), new DateTime(finSemana.Year, finSemana.Month, finSemana.Day, 23, 59, 59));
                case TipoRangoEspecial.SemanaAnterior:
                    fechaActual = fechaActual.AddDays(-((7 + (int)fechaActual.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek) % 7));
                    // The previous week starts seven days before the current week's first day and
                    // ends six days after its own start.
                    fechaActual = fechaActual.AddDays(-7);
                    finSemana = fechaActual.AddDays(6);
                    return new PGRangoFecha(new DateTime(fechaActual.Year, fechaActual.Month, fechaActual.Day, 0, 0, 0), new DateTime(finSemana.Year, finSemana.Month, finSemana.Day, 23, 59, 59));
                default:
                    return new PGRangoFecha();
            }
        }

        public PGConfigInforme()
        {
        }

        /// <summary>
        /// Mutates config rather than returning a new one. Saved fields are only applied where
        /// config already has a field with the same Campo, so config must already describe the
        /// current search.
        /// </summary>
        public void AplicarEnBusqueda(PGConfigBuscador config)
        {
            // With no saved result fields, the configuration's result columns are left exactly as
            // they were.
            if (CamposResultado != null && CamposResultado.Count > 0)
            {
                List<PGCampoResultado> camposResultadoNuevos = config.CamposResultado;
                config.CamposResultado = new List<PGCampoResultado>();

                // Only saved columns marked Mostrar are placed, ordered by Posicion. Each reuses
                // the configuration's own column object and takes only Longitud from the report;
                // saved columns the configuration lacks are dropped.
                foreach (PGCampoResultadoInforme campo in this.CamposResultado.Where(x => x.Mostrar).OrderBy(x => x.Posicion))
                {
                    PGCampoResultado copiaCampoResultado = camposResultadoNuevos.FirstOrDefault(x => x.Campo == campo.Campo);
                    if (copiaCampoResultado != null)
                    {
                        copiaCampoResultado.Longitud = campo.Longitud;
                        config.CamposResultado.Add(copiaCampoResultado);
                    }
                }
                // Columns the report does not place are appended after the placed ones and hidden,
                // except Centro, which is shown. ToList fixes the set before
                // config.CamposResultado grows.
                foreach (PGCampoResultado campoR in camposResultadoNuevos.Where(x => !config.CamposResultado.Exists(w => w.Campo == x.Campo)).ToList())
                {
                    if (campoR.Campo == "Centro")
                    {
                        campoR.Mostrar = true;
                    }
                    else
                    {
                        campoR.Mostrar = false;
                    }
                    config.CamposResultado.Add(campoR);
                }
            }
            // The new search list holds only fields present in both the report and the
            // configuration, in the report's order. Configuration fields the report does not name
            // are lost when this list replaces config.CamposBusqueda.
            List<PelveBex.Clases.Areas.PGBuscador.PGCampoBusqueda> listaCamposBusqueda = new List<PGCampoBusqueda>();
            foreach (PGCampoBusquedaInforme campo in this.CamposBusqueda)
            {
                PGCampoBusqueda campoExistente = config.CamposBusqueda.FirstOrDefault(x => x.Campo == campo.Campo);
                if (campoExistente != null)
                {
                    // The serialize and deserialize round trip yields a separate instance of the
                    // same concrete type, so the overlay below leaves the configuration's original
                    // field object untouched.
                    PGCampoBusqueda campoNuevo = (PGCampoBusqueda)PGObjetoSerializableXML.Deserializar(campoExistente.GetType(), PGObjetoSerializableXML.Serializar(campoExistente));
                    if (campoNuevo != null)
                    {
                        //mantengo parámetros del informe
                        campoNuevo.Configurable = campo.Configurable;
                        campoNuevo.Obligatorio = campo.Obligatorio;
                        // A field marked No_Utilizar is kept with its value cleared, and the
                        // clone's own operator is left unchanged.
                        if (campo.Operador == PelveBex.Clases.Areas.PGBuscador.PGCampoBusqueda.TipoOperadorCampoBusqueda.No_Utilizar)
                        {
                            campoNuevo.Valor = null;
                            listaCamposBusqueda.Add(campoNuevo);
                            continue;
                        }
                        else
                        {
                            if (campoNuevo is PGCampoBusqueda_RangoFecha)
                            {
                                bool rangoEspecial = false;
                                if (campo.Valores != null && campo.Valores.Count > 0 && campo.Valores[0] != null)
                                {
                                    // A first value stored as the enum or as an int marks a
                                    // relative range: -5 resolves to MesActual, the whole current
                                    // month, and the operator becomes Automatico. An int that is
                                    // not a defined member reaches the default branch of
                                    // CalculaValorFecha.
                                    if (campo.Valores[0] is PGConfigInforme.TipoRangoEspecial || campo.Valores[0] is int)
                                    {
                                        campoNuevo.Valor = PGConfigInforme.CalculaValorFecha((TipoRangoEspecial)campo.Valores[0]);
                                        campoNuevo.Operador = PGCampoBusqueda.TipoOperadorCampoBusqueda.Automatico;
                                        rangoEspecial = true;
                                    }
                                }
                                if (!rangoEspecial)
                                {
                                    // Otherwise the operator and values are taken as saved;
                                    // Valores is assigned by reference, so the clone shares the
                                    // report's list.
                                    campoNuevo.Operador = campo.Operador;
                                    campoNuevo.Valores = campo.Valores;
                                }
                            }
                            else if (campoNuevo is PGCampoBusqueda_ComboBox && campo.Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene)
                            {
                                //obtengo valor literal
                                PGCampoBusqueda_ComboBox combo = campoNuevo as PGCampoBusqueda_ComboBox;
                                campoNuevo.Operador = campo.Operador;
                                combo.PermitirMultiplesValores = true;
                                campoNuevo.Valores = new List<object>();
                                if (combo.DataSource is System.Data.DataTable)
                                {
                                    System.Data.DataTable dt = combo.DataSource as System.Data.DataTable;
                                    foreach (object valorLogico in campo.Valores)
                                    {
                                        foreach (System.Data.DataRow fila in dt.Rows)
                                        {
                                            // Equals compares boxed values, so the saved key must
                                            // have the column's exact type; an int 3 does not
                                            // equal a long 3.
                                            if (fila[combo.ValueMember].Equals(valorLogico))
                                            {
                                                campoNuevo.Valores.Add(fila[combo.DisplayMember]);
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (combo.DataSource.GetType().GetGenericTypeDefinition() == typeof(System.Data.Linq.Table<>))
                                {
                                    // For a LINQ to SQL table, the rows come from
                                    // IListSource.GetList, and the key and display properties are
                                    // looked up by name on the row type.
                                    IList listaTabla = ((System.ComponentModel.IListSource)combo.DataSource).GetList();
                                    PropertyInfo propValor = combo.DataSource.GetType().GetGenericArguments()[0].GetProperties().FirstOrDefault(x => x.Name == combo.ValueMember);
                                    PropertyInfo propNombre = combo.DataSource.GetType().GetGenericArguments()[0].GetProperties().FirstOrDefault(x => x.Name == combo.DisplayMember);

                                    foreach (object valorLogico in campo.Valores)
                                    {
                                        foreach (var fila in listaTabla)
                                        {
                                            if (propValor.GetValue(fila, null).Equals(valorLogico))
                                            {
                                                campoNuevo.Valores.Add(propNombre.GetValue(fila, null));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Other field types take the saved operator and values directly;
                                // the Operador setter throws ArgumentException if the saved
                                // operator is not allowed for the field's type.
                                campoNuevo.Operador = campo.Operador;
                                campoNuevo.Valores = campo.Valores;
                            }

                            listaCamposBusqueda.Add(campoNuevo);
                        }
                    }
                }
            }

            // The report's scalar settings go last; CampoOrden is read through its getter, so an
            // empty sort field arrives as the first saved result field.
            config.CamposBusqueda = listaCamposBusqueda;
            config.Titulo = _Titulo;
            config.Descripcion = _Descripcion;
            config.CampoOrden = CampoOrden;
            config.CampoGrupo = CampoGrupo;
            config.ResultadosAgrupadosEnMismoSheet = ResultadosAgrupadosEnMismoSheet;
            config.OrdenarAscendente = OrdenarAscendente;
        }
    }
}
