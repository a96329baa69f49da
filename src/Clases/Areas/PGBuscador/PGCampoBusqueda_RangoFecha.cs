/*
 * Date range criterion whose Valor holds a PGRangoFecha with an optional Desde and Hasta.
 * CondicionSQL turns it into one parenthesised SQL condition built with
 * PGCampoBusqueda_Fecha.CondicionFechaSQL and this criterion's Formato. With Campo alone it tests
 * that the column lies between the bounds; with CampoFechaFin it tests that the record's interval
 * overlaps the range. The operator is fixed to Automatico, whose shown name comes from a resource
 * string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelveBex.Clases.Areas.PGConfigInforme;


namespace PelveBex.Clases.Areas.PGBuscador
{
    [Serializable]
    public class PGCampoBusqueda_RangoFecha : PGCampoBusqueda
    {
        #region Miembros

        /// <summary>
        /// When null, conditions apply to Campo alone. When set, Campo is the start and this column
        /// the end of each record's interval.
        /// </summary>
        public string CampoFechaFin
        {
            get;
            set;
        }



        private PGFormatoFecha _Formato = PGFormatoFecha.Fecha_Hora;
        public PGFormatoFecha Formato
        {
            get { return _Formato; }
            set { _Formato = value; }
        }
        #endregion

        #region Constructores

        public PGCampoBusqueda_RangoFecha()
        {
        }

        public PGCampoBusqueda_RangoFecha(string campo, string titulo)
            : this(campo, titulo, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_RangoFecha(string campo, string titulo, PGRangoFecha? valor)
            : this(campo, titulo, valor, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_RangoFecha(string campo, string titulo, PGRangoFecha? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador)
            : this(campo, titulo, valor, operador, true)
        {
        }

        public PGCampoBusqueda_RangoFecha(string campo, string titulo, PGRangoFecha? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, bool configurable)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Configurable = configurable;
        }

        public PGCampoBusqueda_RangoFecha(string campo, string titulo, PGRangoFecha? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, PGFormatoFecha formato)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Formato = formato;
        }

        /// <summary>
        /// Builds a fixed criterion for a predefined range. The TipoRangoEspecial itself is stored
        /// as Valor, the operator is Automatico, and the criterion is marked not configurable.
        /// </summary>
        public PGCampoBusqueda_RangoFecha(string campo, string titulo, PGConfigInforme.PGConfigInforme.TipoRangoEspecial rangoEspecial)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = rangoEspecial;
            this.Campo = campo;
            this.Operador = PGCampoBusqueda.TipoOperadorCampoBusqueda.Automatico;
            this.Configurable = false;
        }

        #endregion

        #region Propiedades Heredadas

        /// <summary>
        /// Formats a single DateTime with the format shared with PGCampoBusqueda_Fecha; null gives
        /// an empty string.
        /// </summary>
        public override string ConvertirValorACadenaSQL(object valor)
        {
            if (valor == null)
                return "";

            return "'" + ((DateTime)valor).ToString(PGCampoBusqueda_Fecha._FormatoFechaSQL, System.Globalization.CultureInfo.InvariantCulture) + "'";
        }

        public override Type TipoValor
        {
            get { return typeof(PGRangoFecha); }
        }

        /// <summary>
        /// Automatico is the only operator offered, since the range itself carries both bounds.
        /// </summary>
        public override List<PGCampoBusqueda.TipoOperadorCampoBusqueda> OperadoresPermitidos
        {
            get
            {
                return new List<PGCampoBusqueda.TipoOperadorCampoBusqueda>()
                {                    
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Automatico,
                };
            }
        }

        public override PGCampoBusqueda.TipoOperadorCampoBusqueda OperadorPorDefecto
        {
            get { return PGCampoBusqueda.TipoOperadorCampoBusqueda.Automatico; }
        }

        public override string NombreCondicionAutomatico
        {
            get { return Properties.Resources.PGBuscador_EnElRango; }
        }

        internal override string CondicionSQL
        {
            get
            {
                // A null value, or a range whose EsNulo is true, adds no condition and returns the
                // empty string.
                if (Valor == null)
                    return "";

                PGRangoFecha rango = (PGRangoFecha)Valor;
                if (rango.EsNulo)
                    return "";

                string condicion = "(";
                if (CampoFechaFin == null)
                {
                    // Both bounds are inclusive: Desde uses >= and Hasta uses <=, joined by AND
                    // only when both exist, so a range with only Desde gives "(Campo >= Desde)".
                    // With Formato Año, a range from one year to the same year keeps every row of
                    // that year.
                    if (rango.Desde.HasValue)
                        condicion += PGCampoBusqueda_Fecha.CondicionFechaSQL(this.Campo, rango.Desde.Value, Formato, PGCampoBusqueda.TipoOperadorCampoBusqueda.MayorIgual);
                    if (rango.Desde.HasValue && rango.Hasta.HasValue)
                        condicion += " AND ";
                    if (rango.Hasta.HasValue)
                        condicion += PGCampoBusqueda_Fecha.CondicionFechaSQL(this.Campo, rango.Hasta.Value, Formato, PGCampoBusqueda.TipoOperadorCampoBusqueda.MenorIgual);
                }
                else
                {
                    // With separate start and end columns a record matches when its interval
                    // overlaps the range, written as NOT(start > Hasta OR end < Desde). A start
                    // equal to Hasta is therefore included.
                    condicion += " NOT (";

                    // Only the bounds present are tested. With just Hasta the test is NOT(start >
                    // Hasta), and with just Desde it is NOT(end < Desde).
                    if (rango.Hasta.HasValue)
                        condicion += PGCampoBusqueda_Fecha.CondicionFechaSQL(this.Campo, rango.Hasta.Value, Formato, PGCampoBusqueda.TipoOperadorCampoBusqueda.Mayor);
                    if (rango.Desde.HasValue)
                    {
                        if (rango.Hasta.HasValue)
                            condicion += " OR ";
                        condicion += PGCampoBusqueda_Fecha.CondicionFechaSQL(this.CampoFechaFin, rango.Desde.Value, Formato, PGCampoBusqueda.TipoOperadorCampoBusqueda.Menor);
                    }

                    condicion += ")";
                }

                condicion += ")";



                return condicion;
            }
        }

        #endregion


    }
}
