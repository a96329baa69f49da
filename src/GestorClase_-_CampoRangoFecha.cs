/*
 * A date-range field made of two KryptonDateTimePickers in a FlowLayoutPanel, which is stored as
 * _Valor. Each read of Valor builds a new PGRangoFecha from both pickers, passing each date
 * through CampoFecha.ProcesarFecha. Desde is processed as a start and Hasta as an end. Each
 * picker's optional check box lets that end be null. Writing Valor copies each end back to its
 * picker. Validation requires at least one end when the field is Obligatorio and rejects Desde
 * later than Hasta. When EnOrigenDatos is set, it also rejects a range that SetPropiedadObjeto
 * refuses, before the base checks run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Properties;

namespace PelveBex
{
    public partial class GestorClase
    {
        /// <summary>
        /// Rango de fechas con dos selectores (desde, hasta). El valor es un PGRangoFecha; cada
        /// extremo con check desmarcado queda sin fecha. "Desde" se normaliza al principio del
        /// periodo del formato y "hasta" a su final.
        /// </summary>
        public class CampoRangoFecha : Campo
        {
            /// <summary>
            /// The format is applied to the pickers only when CrearSelector creates them.
            /// LeerExtremo, however, reads the current value on every read.
            /// </summary>
            private PGFormatoFecha _FormatoDateTime = PGFormatoFecha.Fecha;
            private KryptonDateTimePicker _Desde;
            private KryptonDateTimePicker _Hasta;

            public CampoRangoFecha(Campo c) : base(c)
            {
            }

            public CampoRangoFecha()
            {
            }

            public CampoRangoFecha(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
            }

            #region Propiedades

            public PGFormatoFecha FormatoDateTime
            {
                get { return _FormatoDateTime; }
                set { _FormatoDateTime = value; }
            }

            /// <summary>
            /// Los dos selectores uno debajo del otro en lugar de uno al lado del otro.
            /// </summary>
            [DefaultValue(false)]
            public bool EnColumna { get; set; }

            [DefaultValue(false)]
            public bool MostrarCheckDesde { get; set; }

            [DefaultValue(false)]
            public bool MostrarCheckHasta { get; set; }

            /// <summary>
            /// Check en los dos extremos (cada extremo puede quedar vacío).
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public bool MostrarCheck
            {
                // This is true only when both ends show a check box. Setting it sets both ends.
                get { return MostrarCheckDesde && MostrarCheckHasta; }
                set
                {
                    MostrarCheckDesde = value;
                    MostrarCheckHasta = value;
                }
            }

            [XmlIgnore]
            public override object Valor
            {
                get
                {
                    if (_Valor == null)
                        return _ValorInicial;
                    return new PGRangoFecha
                    {
                        Desde = LeerExtremo(_Desde, MostrarCheckDesde, false),
                        Hasta = LeerExtremo(_Hasta, MostrarCheckHasta, true)
                    };
                }
                set
                {
                    if (_Valor == null)
                    {
                        _ValorInicial = value;
                        return;
                    }
                    // Anything that is not a PGRangoFecha, null included, is written as an empty
                    // range. Ends with a check box become unchecked, and ends without one keep
                    // their date.
                    PGRangoFecha rango = value is PGRangoFecha ? (PGRangoFecha)value : new PGRangoFecha();
                    EscribirExtremo(_Desde, MostrarCheckDesde, rango.Desde);
                    EscribirExtremo(_Hasta, MostrarCheckHasta, rango.Hasta);
                }
            }

            #endregion

            #region Funciones

            private DateTime? LeerExtremo(KryptonDateTimePicker selector, bool conCheck, bool final)
            {
                // An unchecked end reads as null only when its check box is shown. Without a check
                // box, an end always yields a date.
                if (conCheck && !selector.Checked)
                    return null;
                // The final flag is true only for Hasta, so each end is normalised in its own
                // direction.
                return CampoFecha.ProcesarFecha(selector.Value, _FormatoDateTime, final);
            }

            private static void EscribirExtremo(KryptonDateTimePicker selector, bool conCheck, DateTime? fecha)
            {
                // Dates outside the picker's supported range would make the Value setter throw, so
                // they are skipped and the picker keeps its previous date. For example,
                // DateTime.MinValue (year 1) is below DateTimePicker.MinimumDateTime (1753). It is
                // skipped, but a shown check box is still ticked because the date is not null.
                if (fecha != null && fecha.Value >= DateTimePicker.MinimumDateTime && fecha.Value <= DateTimePicker.MaximumDateTime)
                    selector.Value = fecha.Value;
                // Without a check box, null cannot be shown, so the picker keeps its current date.
                if (conCheck)
                    selector.Checked = fecha != null;
            }

            private KryptonDateTimePicker CrearSelector(bool conCheck)
            {
                KryptonDateTimePicker selector = new KryptonDateTimePicker();
                selector.Format = DateTimePickerFormat.Custom;
                selector.CustomFormat = PGUtilidades.FormatoDePGFormatoFecha(_FormatoDateTime);
                // The calendar drop-down is replaced by up-down arrows when
                // CampoFecha.MostrarCalendario returns false for the format.
                selector.ShowUpDown = !CampoFecha.MostrarCalendario(_FormatoDateTime);
                selector.ShowCheckBox = conCheck;
                selector.CalendarShowToday = false;
                selector.Enabled = !SoloLectura;
                selector.Margin = new Padding(0, 0, 3, 0);
                // Any change in either picker raises OnValorCambiado for the whole field.
                selector.ValueChanged += Selector_ValueChanged;
                return selector;
            }

            internal override Point CrearControles(GestorClase contenedor, Point pos)
            {
                _Contenedor = contenedor;
                _LEtiqueta = new KryptonLabel();
                _LEtiqueta.AutoSize = true;
                _LEtiqueta.Text = _MostrarEtiqueta ? Etiqueta : "";
                _LEtiqueta.Visible = Visible;
                _LEtiqueta.Dock = DockStyle.Right;
                _LEtiqueta.StateCommon.ShortText.TextH = PaletteRelativeAlign.Near;
                _LEtiqueta.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
                _LEtiqueta.Margin = new Padding(MargenEtiqueta.Left, SeparacionVertical, MargenEtiqueta.Right, SeparacionVertical);

                // The check boxes follow the MostrarCheckDesde and MostrarCheckHasta flags as they
                // are at this moment.
                _Desde = CrearSelector(MostrarCheckDesde);
                _Hasta = CrearSelector(MostrarCheckHasta);
                FlowLayoutPanel panel = new FlowLayoutPanel();
                panel.FlowDirection = EnColumna ? FlowDirection.TopDown : FlowDirection.LeftToRight;
                panel.WrapContents = false;
                panel.AutoSize = true;
                panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                panel.BackColor = Color.Transparent;
                panel.Visible = Visible;
                panel.Dock = DockStyle.Fill;
                panel.Margin = new Padding(MargenControl.Left, SeparacionVertical, MostrarErrorProvider ? TamanoErrorProvider : 0, SeparacionVertical);
                panel.Controls.Add(_Desde);
                panel.Controls.Add(_Hasta);
                // Validation is attached to the panel, not to the pickers. Moving focus between
                // the two pickers does not validate; leaving the panel does.
                panel.Validating += Validar;
                panel.Validated += ActualizaDato;
                contenedor.ToolTip.SetTitulo(_LEtiqueta, Etiqueta);
                contenedor.ToolTip.SetTexto(_LEtiqueta, TextoAyuda);
                // From here on, Valor reads and writes the pickers instead of _ValorInicial.
                _Valor = panel;

                if (_MostrarEtiqueta)
                {
                    AnadirControl(_LEtiqueta, panel, pos.X, pos.Y);
                }
                else
                {
                    AnadirControl(panel, pos.X, pos.Y);
                    contenedor.TLPanel.SetColumnSpan(panel, 2);
                }
                // The value is written even when it is null if a check box is shown, so those ends
                // start unchecked. With no check boxes and no initial value, the pickers keep
                // their default dates.
                if (_ValorInicial != null || MostrarCheckDesde || MostrarCheckHasta)
                    Valor = _ValorInicial;
                return pos;
            }

            private void Selector_ValueChanged(object sender, EventArgs e)
            {
                OnValorCambiado();
            }

            /// <summary>
            /// Obligatorio: al menos un extremo. Con los dos, "desde" no puede pasar de "hasta".
            /// </summary>
            internal override void Validar(object sender, CancelEventArgs e)
            {
                if (!Visible)
                    return;
                Error = "";
                // Reads Valor, so the range already holds the dates normalised by ProcesarFecha.
                PGRangoFecha rango = Valor is PGRangoFecha ? (PGRangoFecha)Valor : new PGRangoFecha();
                if (Obligatorio && rango.Desde == null && rango.Hasta == null)
                {
                    e.Cancel = true;
                    Error = string.Format(Resources.GestorClase_Obligatorio, Etiqueta);
                    return;
                }
                // Because || short-circuits, SetPropiedadObjeto is called only when the ends are
                // in order. A false return from it is reported as an incorrect value.
                if ((rango.Desde != null && rango.Hasta != null && rango.Desde > rango.Hasta) ||
                    (EnOrigenDatos && !_Contenedor.SetPropiedadObjeto(_Nombre, rango, true)))
                {
                    e.Cancel = true;
                    Error = string.Format(Resources.GestorClase_ValorIncorrecto, Etiqueta);
                    return;
                }
                // The base validation runs only after the range has passed both checks above.
                base.Validar(sender, e);
            }

            internal override void AsignarValor()
            {
                base.AsignarValor();
                // The bound property receives a new PGRangoFecha built from the pickers.
                if (EnOrigenDatos)
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false);
            }

            #endregion
        }
    }
}
