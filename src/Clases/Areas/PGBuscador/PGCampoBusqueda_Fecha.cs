/*
 * Builds SQL Server WHERE fragments for date criteria. CondicionFechaSQL turns one date, a date
 * part and an operator into a condition on a column, and PGCampoBusqueda_RangoFecha also uses it.
 * CondicionSQL builds one condition per value in Valores. An empty value gives IS NULL, and a set
 * CampoFechaFin gives an overlap test over a whole day, month or year. Otherwise it gives a
 * CondicionFechaSQL comparison using the configured Formato and Operador. The pieces are then
 * handed to PGConfigBuscador.CrearOrDeCondiciones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using PelveBex.Clases.Areas.PGConfigInforme;


namespace PelveBex.Clases.Areas.PGBuscador
{
    [Serializable]
    public class PGCampoBusqueda_Fecha : PGCampoBusqueda
    {

        #region Miembros

        /// <summary>
        /// Shared by every date criterion and by the date range criterion: ISO 8601 with 'T', read
        /// the same by SQL Server whatever SET DATEFORMAT or the culture.
        /// </summary>
        internal static string _FormatoFechaSQL = "yyyy-MM-dd'T'HH':'mm':'ss.fff";


        /// <summary>
        /// Name of an end-date column. When set, each value is read as a period that records
        /// spanning from Campo to this column must overlap.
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

        #region Static
        /// <summary>
        /// Builds a single comparison for one date part. Worked example: for Mes_Año, March 2024
        /// compares as 3+12*2024 = 24291, so months order correctly across years. Dia_Mes compares
        /// day+31*month, so the same day and month match whatever the year.
        /// </summary>
        internal static string CondicionFechaSQL(string campo, DateTime fecha, PGFormatoFecha formato, PGCampoBusqueda.TipoOperadorCampoBusqueda tipoOperador)
        {
            // First throws InvalidOperationException when ListaOperadores has no entry for
            // tipoOperador; Prefijo is the text placed between the two sides of the comparison.
            PGCampoBusqueda.OperadorBusqueda operador = PGCampoBusqueda.ListaOperadores.First(o => o.Tipo == tipoOperador);


            // Both sides of every comparison apply the same SQL function, one to the column and
            // one to this literal, so only the chosen date part is compared.
            string fechaCadena = "'" + fecha.ToString(_FormatoFechaSQL, System.Globalization.CultureInfo.InvariantCulture) + "'";
            string condicion = "";

            // Año, Mes and DiaSemana compare a single DATEPART, and weekday numbering follows the
            // session's DATEFIRST setting on both sides alike. The hour formats compare only the
            // time of day, as the first ten characters of style 114 text (hh:mi:ss:m), whose fixed
            // width makes text order follow time order. Any other format, such as Fecha_Hora,
            // compares the full column value with the literal.
            if (formato == PGFormatoFecha.Año)
                condicion = "DATEPART(year,[" + campo + "])" + operador.Prefijo + "DATEPART(year," + fechaCadena + ")";
            else if (formato == PGFormatoFecha.Dia_Mes)
                condicion = "DATEPART(day,[" + campo + "])+31*DATEPART(month,[" + campo + "])" + operador.Prefijo + "DATEPART(day," + fechaCadena + ")+31*DATEPART(month," + fechaCadena + ")";
            else if (formato == PGFormatoFecha.DiaSemana)
                condicion = "DATEPART(weekday,[" + campo + "])" + operador.Prefijo + "DATEPART(weekday," + fechaCadena + ")";
            else if (formato == PGFormatoFecha.Hora || formato == PGFormatoFecha.Hora_Segundo || formato == PGFormatoFecha.Hora_Segundo_Milisegundo)
                condicion = "CONVERT(nchar(10), [" + campo + "], 114)" + operador.Prefijo + "CONVERT(nchar(10), CONVERT(datetime, " + fechaCadena + "), 114)";
            else if (formato == PGFormatoFecha.Mes)
                condicion = "DATEPART(month,[" + campo + "])" + operador.Prefijo + "DATEPART(month," + fechaCadena + ")";
            else if (formato == PGFormatoFecha.Mes_Año)
                condicion = "DATEPART(month,[" + campo + "])+12*DATEPART(year,[" + campo + "])" + operador.Prefijo + "DATEPART(month," + fechaCadena + ")+12*DATEPART(year," + fechaCadena + ")";
            else
                condicion = "[" + campo + "]" + operador.Prefijo + fechaCadena;

            return condicion;
        }
        #endregion

        #region Constructores

        public PGCampoBusqueda_Fecha()
        {
        }

        public PGCampoBusqueda_Fecha(string campo, string titulo)
            : this(campo, titulo, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_Fecha(string campo, string titulo, DateTime? valor)
            : this(campo, titulo, valor, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_Fecha(string campo, string titulo, DateTime? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador)
            : this(campo, titulo, valor, operador, true)
        {
        }

        public PGCampoBusqueda_Fecha(string campo, string titulo, DateTime? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, bool configurable)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Configurable = configurable;
        }

        public PGCampoBusqueda_Fecha(string campo, string titulo, DateTime? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, PGFormatoFecha formato)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Formato = formato;
        }

        #endregion

        #region Propiedades Heredadas

        /// <summary>
        /// Writes a DateTime as the same quoted ISO literal used in the conditions. Null gives an
        /// empty string, and any other type throws on the cast.
        /// </summary>
        public override string ConvertirValorACadenaSQL(object valor)
        {
            if (valor == null)
                return "";

            return "'" + ((DateTime)valor).ToString(_FormatoFechaSQL, System.Globalization.CultureInfo.InvariantCulture) + "'";
        }

        public override Type TipoValor
        {
            get { return typeof(DateTime); }
        }

        /// <summary>
        /// A new list on each read; for dates only equality and the ordering operators are offered.
        /// </summary>
        public override List<PGCampoBusqueda.TipoOperadorCampoBusqueda> OperadoresPermitidos
        {
            get
            {
                return new List<PGCampoBusqueda.TipoOperadorCampoBusqueda>()
                {
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Mayor,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.MayorIgual,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Menor,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.MenorIgual
                };
            }
        }

        public override PGCampoBusqueda.TipoOperadorCampoBusqueda OperadorPorDefecto
        {
            get { return PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual; }
        }

        internal override string CondicionSQL
        {
            get
            {
                List<string> condiciones = new List<string>();

                foreach (object valor in Valores)
                {
                    string condicion = "";
                    // A null value, or one whose text is empty, selects rows where Campo is NULL
                    // whatever the operator.
                    if (valor == null || valor.ToString() == "")
                        condicion = "[" + this.Campo + "] IS NULL";
                    else if (CampoFechaFin != null)
                    {
                        DateTime valorFecha = (DateTime)valor;
                        DateTime desde = valorFecha.Date;
                        DateTime hasta;
                        // Worked example for a value on day 15 of month 3 at 10:30, where both
                        // bounds fall at midnight. With Mes_Año, desde is the 1st of month 3 and
                        // hasta the 1st of month 4. With Año, desde is 1 January and hasta the
                        // next 1 January. With any other format they are that day and the next
                        // day.
                        if (Formato == PGFormatoFecha.Mes_Año)
                        {
                            desde = new DateTime(valorFecha.Year, valorFecha.Month, 1);
                            hasta = desde.AddMonths(1);
                        }
                        else if (Formato == PGFormatoFecha.Año)
                        {
                            desde = new DateTime(valorFecha.Year, 1, 1);
                            hasta = desde.AddYears(1);
                        }
                        else
                        {
                            desde = valorFecha.Date;
                            hasta = desde.AddDays(1);
                        }

                        if (CampoFechaFin == null)
                            CampoFechaFin = Campo;
                        // hasta is exclusive, so a record that starts exactly at midnight of the
                        // next period does not match; desde is inclusive.
                        condicion = CondicionFechaSQL(this.Campo, hasta, PGFormatoFecha.Fecha_Hora_Segundo_Milisegundo, PGCampoBusqueda.TipoOperadorCampoBusqueda.Menor);
                        condicion += " AND (";
                        // The period overlaps a record when Campo starts before hasta and
                        // CampoFechaFin ends at or after desde. A NULL end counts as still open
                        // and passes that side. Both comparisons use the full timestamp whatever
                        // Formato is.
                        condicion += CondicionFechaSQL(CampoFechaFin, desde, PGFormatoFecha.Fecha_Hora_Segundo_Milisegundo, PGCampoBusqueda.TipoOperadorCampoBusqueda.MayorIgual);
                        condicion += " OR [" + CampoFechaFin + "] IS NULL)";
                    }
                    else
                        condicion = CondicionFechaSQL(this.Campo, (DateTime)valor, this.Formato, this.Operador);

                    condiciones.Add(condicion);

                }

                return PGConfigBuscador.CrearOrDeCondiciones(condiciones);
            }
        }

        #endregion

    }
}
