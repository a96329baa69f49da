/*
 * A date or time field of GestorClase built on a Krypton date-time picker, whose visible precision
 * follows a PGFormatoFecha. Before CrearControles, the Valor and FormatoDateTime setters only
 * store values; afterwards they drive the picker. Reading Valor passes the picker's date through
 * ProcesarFecha, so parts outside the format come back as fixed values. With MostrarCheck, the
 * picker shows a check box and reads as null while unchecked. Validar and AsignarValor send that
 * normalized value to the edited object's property, and MostrarCalendario chooses between a
 * drop-down calendar and spin buttons for each format.
 */
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelveBex
{
    public partial class GestorClase
    {
        public class CampoFecha : Campo
        {
            /// <summary>
            /// Defaults to Fecha, so with no setting only year, month and day survive
            /// normalization.
            /// </summary>
            protected PGFormatoFecha _FormatoDateTime = PGFormatoFecha.Fecha;
            /// <summary>
            /// When true the field may be empty: the picker gets a check box, and unchecked means
            /// null.
            /// </summary>
            bool _MostrarCheck = false;
            public CampoFecha(Campo c) : base(c)
            {
            }
            public CampoFecha()
            {
            }
            public CampoFecha(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// <para>Si el control ya está creado, Es el valor que tiene el control de la interfaz.</para>
            /// <para>Si el control estaba NO creado, Es el valor que se usará para establecer ese Valor</para>
            /// <para>Si se quiere obtener el valor directo del control antes de la creación, usar ValorInicial</para>
            /// </summary>
            [XmlIgnore()]
            public override object Valor
            {
                get
                {
                    // Before creation the stored start value comes back as stored, without
                    // normalization.
                    if (_Valor == null)
                    {
                        return _ValorInicial;
                    }
                    else
                    {
                        // An unchecked picker reads as null only while MostrarCheck is on;
                        // otherwise the picker's date is always returned.
                        if (MostrarCheck && !((KryptonDateTimePicker)_Valor).Checked)
                        {
                            return null;
                        }
                        else
                        {
                            // final is false, so parts outside the format drop to their lowest
                            // value; under Fecha, a picker showing 14:35:12.250 on some day reads
                            // as 00:00:00.000 of that same day.
                            return ProcesarFecha(((KryptonDateTimePicker)_Valor).Value, _FormatoDateTime, false);
                        }
                    }
                }
                set
                {
                    if (_Valor == null)
                    {
                        _ValorInicial = value;
                        return;
                    }
                    // A boxed DateTime is written to the picker and, with MostrarCheck, also
                    // checks it.
                    if (value != null && value.GetType().IsAssignableFrom(typeof(DateTime)))
                    {
                        ((KryptonDateTimePicker)_Valor).Value = (DateTime)value;
                        if (MostrarCheck)
                        {
                            ((KryptonDateTimePicker)_Valor).Checked = true;
                        }
                    }
                    else if (value != null && value.GetType().IsAssignableFrom(typeof(string)))
                    {
                        DateTime fecha;
                        // Strings are parsed with the current culture; text that does not parse
                        // throws ArgumentException and leaves the picker as it was.
                        if (DateTime.TryParse((string)value, out fecha))
                        {
                            ((KryptonDateTimePicker)_Valor).Value = fecha;
                            if (MostrarCheck)
                            {
                                ((KryptonDateTimePicker)_Valor).Checked = true;
                            }
                        }
                        else
                        {
                            throw new ArgumentException("Solo se pueden asignar DateTime o Strings");
                        }
                    }
                    else
                    {
                        ((KryptonDateTimePicker)_Valor).Text = "";
                        // Null and any other type blank the picker text just above and, with
                        // MostrarCheck, uncheck it; this is how a null start value empties the
                        // field.
                        if (MostrarCheck)
                        {
                            ((KryptonDateTimePicker)_Valor).Checked = false;
                        }
                    }
                }
            }

            public PGFormatoFecha FormatoDateTime
            {
                get
                {
                    return _FormatoDateTime;
                }
                set
                {
                    _FormatoDateTime = value;
                    // Without a picker the format is only stored, and CrearControles applies it
                    // later; with a picker, the custom format string and the calendar or
                    // spin-button choice update at once.
                    if (_Valor != null && _Valor is KryptonDateTimePicker)
                    {
                        var con = (KryptonDateTimePicker)_Valor;
                        con.CustomFormat = PGUtilidades.FormatoDePGFormatoFecha(value);
                        con.ShowUpDown = !MostrarCalendario(value);
                    }
                }
            }
            [DefaultValue(false)]
            public bool MostrarCheck
            {
                get { return _MostrarCheck; }
                set
                {
                    // Valor and Validar read this on every call, but the picker's ShowCheckBox is
                    // only set from it in CrearControles.
                    _MostrarCheck = value;
                }
            }
            public DateTime? ValorInicial
            {
                get
                {
                    // With no value this gives null when MostrarCheck is on and the default
                    // DateTime otherwise; after creation it reflects the normalized picker value.
                    return Valor == null ? (MostrarCheck ? new DateTime?() : new DateTime?(new DateTime())) : (DateTime?)Valor;
                }
                set
                {
                    // A null DateTime? arrives as a null object, so before creation it stores null
                    // and after creation it blanks the picker.
                    Valor = value;
                }
            }

            [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText", Justification = "Reviewed. Suppression is OK here.")]
            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.AutoSize = true;
                _LEtiqueta.Location = new Point(0, 0);
                if (_MostrarEtiqueta)
                {
                    _LEtiqueta.Text = Etiqueta;
                }
                else
                {
                    _LEtiqueta.Text = "";
                }
                _LEtiqueta.Visible = Visible;
                _LEtiqueta.Dock = DockStyle.Right;
                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Near;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
                _LEtiqueta.Margin = MargenEtiqueta;

                var box = new KryptonDateTimePicker();
                box.Text = "";
                box.Location = new Point(0, 0);
                box.Enabled = !SoloLectura;
                box.Visible = Visible;
                box.Margin = MargenControl;
                // Formats without a day use spin buttons instead of the drop-down calendar, as
                // MostrarCalendario decides.
                box.ShowUpDown = !MostrarCalendario(_FormatoDateTime);
                box.Dock = DockStyle.Left;
                box.CalendarShowToday = false;
                // ValueChanged is attached before the start value is applied, so applying that
                // value can already raise OnValorCambiado.
                box.ValueChanged += new EventHandler(box_ValueChanged);
                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);

                //Si se quita la etiqueta, se desplaza el check un espacio a la derecha para no perder la visual de que es un control
                box.Margin = new Padding(box.Margin.Left, SeparacionVertical, MostrarErrorProvider ? 25 : 0, SeparacionVertical);
                // Both controls take SeparacionVertical above and below; the picker's right margin
                // is 25 with MostrarErrorProvider and 0 otherwise.
                _LEtiqueta.Margin = new Padding(_LEtiqueta.Margin.Left, SeparacionVertical, _LEtiqueta.Margin.Right, SeparacionVertical);

                // A custom format lets the string from PGUtilidades.FormatoDePGFormatoFecha decide
                // which date and time parts the picker displays.
                box.Format = DateTimePickerFormat.Custom;
                box.CustomFormat = PGUtilidades.FormatoDePGFormatoFecha(_FormatoDateTime);
                // This Fill replaces the Left dock set above.
                box.Dock = DockStyle.Fill;

                if (MostrarCheck)
                {
                    box.ShowCheckBox = true;
                }

                box.Validating += Validar;
                box.Validated += ActualizaDato;

                // This is set before the start value is applied below, because the Valor setter
                // only reaches the picker once _Valor is not null.
                _Valor = box;

                if (_MostrarEtiqueta)
                {
                    AnadirControl(_LEtiqueta, box, pos.X, pos.Y);
                }
                else
                {
                    // Without a label, the picker is indented by both left margins plus 15 and
                    // spread over both columns.
                    box.Margin = new Padding(_LEtiqueta.Margin.Left + box.Margin.Left + 15, // no tengo ni idea de donde sale este 15...
                                                box.Margin.Top,
                                                box.Margin.Right,
                                                box.Margin.Bottom);
                    AnadirControl(box, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(box, 2);
                }

                //Establecer el valor inicial si tuviese
                if (MostrarCheck)
                {
                    // With MostrarCheck even a null start value is applied, so the picker starts
                    // unchecked; without it, a null leaves the picker showing its own default
                    // date.
                    Valor = _ValorInicial;
                }
                else if (_ValorInicial != null)
                {
                    Valor = _ValorInicial;
                }

                return pos;
            }
            void box_ValueChanged(object sender, EventArgs e)
            {
                OnValorCambiado();
            }
            /// <summary>
            /// Keeps only the parts of a date that the format shows and fixes the rest. Missing
            /// years become 1900, missing months and days become 1, and missing times become
            /// 00:00:00.000, or 23:59:59 with zero milliseconds when final is true, so the result
            /// can close a range. Null input and unknown formats give null; DiaSemana and
            /// Hora_Minuto return the date unchanged.
            /// </summary>
            public static DateTime? ProcesarFecha(DateTime? fecha, PGFormatoFecha formato, bool final)
            {
                if (fecha == null)
                {
                    return null;
                }
                var diaInicialNormalizado = 1;
                var mesInicialNormalizado = 1;
                var añoInicialNormalizado = 1900;
                var horaNormalizado = final ? 23 : 0;
                var minutoNormalizado = final ? 59 : 0;
                var segundoNormalizado = final ? 59 : 0;
                var milisegundoNormalizado = 0;

                var fechaDT = (DateTime)fecha;
                switch (formato)
                {
                    case PGFormatoFecha.Año:
                        if (final)
                        {
                            // For Año, final gives the last second of that year; otherwise it
                            // gives the first instant.
                            return new DateTime(fechaDT.Year, 12, 31, 23, 59, 59, 0);
                        }
                        else
                        {
                            return new DateTime(fechaDT.Year, 1, 1, 0, 0, 0, 0);
                        }
                    case PGFormatoFecha.Dia_Mes:
                        // The day is capped to the month's length in 1900, which is not a leap
                        // year, so day 29 of month 2 becomes day 28.
                        return new DateTime(añoInicialNormalizado, fechaDT.Month, Math.Min(fechaDT.Day, DateTime.DaysInMonth(añoInicialNormalizado, fechaDT.Month)), horaNormalizado, minutoNormalizado, segundoNormalizado, milisegundoNormalizado);
                    case PGFormatoFecha.DiaSemana:
                        return fechaDT;
                    case PGFormatoFecha.Fecha:
                        // Fecha drops the time and uses 00:00:00, or 23:59:59 when final.
                        return new DateTime(fechaDT.Year, fechaDT.Month, fechaDT.Day, horaNormalizado, minutoNormalizado, segundoNormalizado, milisegundoNormalizado);
                    case PGFormatoFecha.Fecha_Hora:
                        // Fecha_Hora keeps hour and minute; seconds become 0, or 59 when final,
                        // and milliseconds become 0.
                        return new DateTime(fechaDT.Year, fechaDT.Month, fechaDT.Day, fechaDT.Hour, fechaDT.Minute, segundoNormalizado, milisegundoNormalizado);
                    case PGFormatoFecha.Fecha_Hora_Segundo:
                        return new DateTime(fechaDT.Year, fechaDT.Month, fechaDT.Day, fechaDT.Hour, fechaDT.Minute, fechaDT.Second, milisegundoNormalizado);
                    case PGFormatoFecha.Fecha_Hora_Segundo_Milisegundo:
                        return new DateTime(fechaDT.Year, fechaDT.Month, fechaDT.Day, fechaDT.Hour, fechaDT.Minute, fechaDT.Second, fechaDT.Millisecond);

                    case PGFormatoFecha.Hora:
                        // Time-only formats move the time onto the first of January 1900; Hora
                        // keeps hour and minute, with seconds 0 or 59 depending on final.
                        return new DateTime(añoInicialNormalizado, mesInicialNormalizado, diaInicialNormalizado, fechaDT.Hour, fechaDT.Minute, segundoNormalizado, milisegundoNormalizado);
                    case PGFormatoFecha.Hora_Segundo:
                        return new DateTime(añoInicialNormalizado, mesInicialNormalizado, diaInicialNormalizado, fechaDT.Hour, fechaDT.Minute, fechaDT.Second, milisegundoNormalizado);
                    case PGFormatoFecha.Hora_Segundo_Milisegundo:
                        return new DateTime(añoInicialNormalizado, mesInicialNormalizado, diaInicialNormalizado, fechaDT.Hour, fechaDT.Minute, fechaDT.Second, fechaDT.Millisecond);
                    case PGFormatoFecha.Mes:
                        if (final)
                        {
                            // For Mes, final gives the month's last day in 1900 at 23:59:59, for
                            // example day 30 for month 4; otherwise it gives day 1 at midnight.
                            return new DateTime(añoInicialNormalizado, fechaDT.Month, DateTime.DaysInMonth(añoInicialNormalizado, fechaDT.Month), horaNormalizado, minutoNormalizado, segundoNormalizado, milisegundoNormalizado);
                        }
                        else
                        {
                            return new DateTime(añoInicialNormalizado, fechaDT.Month, diaInicialNormalizado, horaNormalizado, minutoNormalizado, segundoNormalizado, milisegundoNormalizado);
                        }
                    case PGFormatoFecha.Mes_Año:
                        // Mes_Año keeps year and month on day 1; only the time follows final, so
                        // the day never moves to the month's end here.
                        return new DateTime(fechaDT.Year, fechaDT.Month, diaInicialNormalizado, horaNormalizado, minutoNormalizado, segundoNormalizado, milisegundoNormalizado);
                    case PGFormatoFecha.Hora_Minuto:
                        return fechaDT;
                    default:
                        return null;
                }//switch
            }
            /// <summary>
            /// True selects the drop-down calendar and false selects spin buttons; only Dia_Mes,
            /// Fecha, the three Fecha_Hora formats and unknown values get the calendar.
            /// </summary>
            internal static bool MostrarCalendario(PGFormatoFecha formato)
            {
                switch (formato)
                {
                    case PGFormatoFecha.Año:
                        return false;
                    case PGFormatoFecha.Dia_Mes:
                        return true;
                    case PGFormatoFecha.DiaSemana:
                        return false;
                    case PGFormatoFecha.Fecha:
                        return true;
                    case PGFormatoFecha.Fecha_Hora:
                        return true;
                    case PGFormatoFecha.Fecha_Hora_Segundo:
                        return true;
                    case PGFormatoFecha.Fecha_Hora_Segundo_Milisegundo:
                        return true;
                    case PGFormatoFecha.Hora:
                        return false;
                    case PGFormatoFecha.Hora_Segundo:
                        return false;
                    case PGFormatoFecha.Hora_Segundo_Milisegundo:
                        return false;
                    case PGFormatoFecha.Mes:
                        return false;
                    case PGFormatoFecha.Mes_Año:
                        return false;
                    case PGFormatoFecha.Hora_Minuto:
                        return false;
                    default:
                        return true;
                }
            }
            internal override void Validar(object sender, System.ComponentModel.CancelEventArgs e)
            {
                if (this.Visible == false)
                {
                    return;
                }

                Error = "";
                // A required field with MostrarCheck fails while the picker is unchecked; without
                // MostrarCheck the picker always holds a date, so no emptiness check is made.
                if (MostrarCheck && ((KryptonDateTimePicker)_Valor).Checked == false && Obligatorio)
                {
                    e.Cancel = true;
                    Error = string.Format(Resources.GestorClase_Obligatorio, Etiqueta);
                    return;
                }
                //Como se cambia el formato según le vayan pulsando al control, aquí es donde hay que normalizar la fecha para la salida.

                if (EnOrigenDatos && !_Contenedor.SetPropiedadObjeto(_Nombre, Valor, true))
                {
                    // Reached when the object's property refuses the normalized value sent with
                    // true as third argument; focus stays on the picker and the invalid-value
                    // message is shown.
                    e.Cancel = true;
                    Error = string.Format(Resources.GestorClase_ValorIncorrecto, Etiqueta);
                    return;
                }
                base.Validar(sender, e);
            }

            internal override void AsignarValor()
            {
                base.AsignarValor();
                // Bound fields push the normalized value, or null from an unchecked picker.
                if (EnOrigenDatos)
                {
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false); //Aquí no se produce ValorCambiado
                }
            }
        }



    }
}
