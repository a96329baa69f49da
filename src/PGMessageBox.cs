/*
 * Shows modal message, warning, error, information and yes/no or yes/no/cancel dialogs, each built
 * at runtime on a Krypton form. Every public method first checks PGUtilidades.UsuarioInteractivo;
 * when it is false nothing is shown and the question methods return the affirmative answer.
 * Otherwise a PGMessageBox_Ventana is created, then given an optional icon through PonerIcono, the
 * message text through PonerTexto, and finally its buttons, while the auto-sizing form grows to
 * fit. The order matters because buttons are placed from the form's Height and Width as they stand
 * after the text is added. A button click sets DialogResult, which ends ShowDialog; the window is
 * then disposed and the result is mapped to the return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    public static class PGMessageBox
    {
        /// <summary>
        /// Three-way answer returned by PreguntarConCancelar; Cancelar also covers any way of
        /// closing the window other than the Yes and No buttons.
        /// </summary>
        public enum Resultado
        {
            Si,
            No,
            Cancelar
        }

        /* Metodos estaticos */
        public static void Mensaje(string mensaje, string titulo)
        {
            // In a non-interactive session the message is dropped silently.
            if (!PGUtilidades.UsuarioInteractivo)
            {
                return;
            }

            // GrowOnly lets the form enlarge as controls are added, but never shrink below its
            // designer size of 153x28.
            PGMessageBox_Ventana ventana = new PGMessageBox_Ventana();
            ventana.Text = titulo;
            ventana.AutoSizeMode = AutoSizeMode.GrowOnly;

            // With no icon the margin is 10, which PonerTexto doubles, so the text starts at x =
            // 20.
            ventana.PonerTexto(10, mensaje);
            // Must come after PonerTexto, because the button's Top is taken from the form's
            // Height, which has only grown to cover the text by this point.
            ventana.PonerBotonOK();
            
            // Captures the auto-sized result and turns AutoSize off, so the form keeps that size
            // and the extra 10 pixels of height are added to a fixed window.
            Size tamaño = ventana.Size;
            ventana.AutoSize = false;
            ventana.Size = tamaño;
            ventana.Height += 10;

            // No icon was set, so the title bar icon is hidden; the other dialogs get one from
            // PonerIcono.
            ventana.ShowIcon = false;
            // Blocks until a button sets DialogResult or the user closes the window; a form shown
            // with ShowDialog is not disposed on close, hence the explicit Dispose.
            ventana.ShowDialog();
            ventana.Dispose();
        }

        public static bool Preguntar(string mensaje, string titulo)
        {
            // Returns true only when Yes is pressed.
            return PreguntarConIcono(mensaje, titulo, PGMessageBox_Ventana.Icono.Pregunta);
        }

        public static bool PreguntarConAviso(string mensaje, string titulo)
        {
            return PreguntarConIcono(mensaje, titulo, PGMessageBox_Ventana.Icono.Aviso);
        }

        public static bool PreguntarConAviso(string mensaje)
        {
            // The title comes from the Atención resource.
            return PreguntarConIcono(mensaje, PelveBex.Properties.Resources.Atención, PGMessageBox_Ventana.Icono.Aviso);
        }

        public static void Mensaje(string mensaje)
        {
            Mensaje(mensaje, PelveBex.Properties.Resources.TituloMensaje_Informacion);
        }

        public static void Error(string mensaje, string titulo)
        {
            if (!PGUtilidades.UsuarioInteractivo)
            {
                return;
            }

            PGMessageBox_Ventana ventana = new PGMessageBox_Ventana();
            ventana.Text = titulo;
            ventana.AutoSizeMode = AutoSizeMode.GrowOnly;
           
            // The icon sits at x = 10 and the text margin of 60 is doubled by PonerTexto, so the
            // text starts at x = 120, clear of the 64-pixel icon.
            ventana.PonerIcono(10, PGMessageBox_Ventana.Icono.Error);
            ventana.PonerTexto(60, mensaje);
            ventana.PonerBotonOK();

            Size tamaño = ventana.Size;
            ventana.AutoSize = false;
            ventana.Size = tamaño;
            ventana.Height += 10;

            ventana.ShowDialog();
            ventana.Dispose();
        }

        public static void Error(string mensaje)
        {
            Error(mensaje, PelveBex.Properties.Resources.TituloMensaje_Error);
        }

        /// <summary>
        /// Same layout as Error; only the icon key differs, and ListaIconos maps that key to the
        /// same image as Error.
        /// </summary>
        public static void ErrorFormulario(string mensaje, string titulo)
        {
            if (!PGUtilidades.UsuarioInteractivo)
            {
                return;
            }

            PGMessageBox_Ventana ventana = new PGMessageBox_Ventana();
            ventana.Text = titulo;
            ventana.AutoSizeMode = AutoSizeMode.GrowOnly;

            ventana.PonerIcono(10, PGMessageBox_Ventana.Icono.ErrorFormulario);
            ventana.PonerTexto(60, mensaje);
            ventana.PonerBotonOK();

            Size tamaño = ventana.Size;
            ventana.AutoSize = false;
            ventana.Size = tamaño;
            ventana.Height += 10;

            ventana.ShowDialog();
            ventana.Dispose();
        }

        public static void ErrorFormulario(string mensaje)
        {
            ErrorFormulario(mensaje, PelveBex.Properties.Resources.TituloMensaje_Error);
        }

        public static void Avisar(string mensaje, string titulo)
        {
            if (!PGUtilidades.UsuarioInteractivo)
            {
                return;
            }

            PGMessageBox_Ventana ventana = new PGMessageBox_Ventana();
            ventana.Text = titulo;
            ventana.AutoSizeMode = AutoSizeMode.GrowOnly;

            ventana.PonerIcono(10, PGMessageBox_Ventana.Icono.Aviso);
            ventana.PonerTexto(60, mensaje);
            ventana.PonerBotonOK();

            Size tamaño = ventana.Size;
            ventana.AutoSize = false;
            ventana.Size = tamaño;
            ventana.Height += 10;

            ventana.ShowDialog();
            ventana.Dispose();
        }

        public static void Avisar(string mensaje)
        {
            Avisar(mensaje, PelveBex.Properties.Resources.TituloMensaje_Aviso);
        }

        public static void Informar(string mensaje, string titulo)
        {
            if (!PGUtilidades.UsuarioInteractivo)
            {
                return;
            }

            PGMessageBox_Ventana ventana = new PGMessageBox_Ventana();
            ventana.Text = titulo;
            ventana.AutoSizeMode = AutoSizeMode.GrowOnly;

            ventana.PonerIcono(10, PGMessageBox_Ventana.Icono.Info);
            ventana.PonerTexto(60, mensaje);
            ventana.PonerBotonOK();

            Size tamaño = ventana.Size;
            ventana.AutoSize = false;
            ventana.Size = tamaño;
            // This dialog adds 15 pixels of bottom padding instead of the 10 used elsewhere.
            ventana.Height += 15;

            ventana.ShowDialog();
            ventana.Dispose();
        }

        public static void Informar(string mensaje)
        {
            Informar(mensaje, PelveBex.Properties.Resources.TituloMensaje_Informacion);
        }

        /// <summary>
        /// Shared body of the yes/no questions; the caller chooses the icon.
        /// </summary>
        private static bool PreguntarConIcono(string mensaje, string titulo, PGMessageBox_Ventana.Icono icono)
        {
            if (!PGUtilidades.UsuarioInteractivo)
            {
                // Without an interactive user, callers proceed as if the answer were Yes.
                return true;
            }

            PGMessageBox_Ventana ventana = new PGMessageBox_Ventana();
            ventana.Text = titulo;
            ventana.AutoSizeMode = AutoSizeMode.GrowOnly;

            ventana.PonerIcono(10, icono);
            ventana.PonerTexto(60, mensaje);

            KryptonButton botonSi = new KryptonButton();
            botonSi.AutoSize = true;
            botonSi.Text = PelveBex.Properties.Resources.PGMessageBox_TextoSi;
            // Placed 20 pixels above the current bottom of the form, which by now includes the
            // text.
            botonSi.Top = ventana.Height - 20;
            botonSi.Click += new EventHandler(ventana.Resultado_Si);

            KryptonButton botonNo = new KryptonButton();
            botonNo.AutoSize = true;
            botonNo.Text = PelveBex.Properties.Resources.PGMessageBox_TextoNo;
            botonNo.Top = ventana.Height - 20;
            botonNo.Click += new EventHandler(ventana.Resultado_No);

            ventana._Panel.Controls.Add(botonSi);
            ventana._Panel.Controls.Add(botonNo);

            // Centres the pair with a 20-pixel gap. For example, with a form width of 400 and
            // buttons 75 wide: Left = (400 - 170) / 2 = 115, and No starts at 115 + 75 + 20 = 210.
            botonSi.Left = (ventana.Width - (botonSi.Width + 20 + botonNo.Width)) / 2;
            botonNo.Left = botonSi.Right + 20;

            Size tamaño = ventana.Size;
            ventana.AutoSize = false;
            ventana.Size = tamaño;
            ventana.Height += 10;

            // Any result other than Yes, including closing the window, counts as No.
            if (ventana.ShowDialog() == DialogResult.Yes)
            {
                ventana.Dispose();
                return true;
            }
            else
            {
                ventana.Dispose();
                return false;
            }
        }

        public static bool Preguntar(string mensaje)
        {
            return Preguntar(mensaje, PelveBex.Properties.Resources.TituloMensaje_Pregunta);
        }

        public static Resultado PreguntarConCancelar(string mensaje, string titulo)
        {
            if (!PGUtilidades.UsuarioInteractivo)
            {
                // Without an interactive user the answer is Si, so callers go ahead.
                return Resultado.Si;
            }

            PGMessageBox_Ventana ventana = new PGMessageBox_Ventana();
            ventana.Text = titulo;
            ventana.AutoSizeMode = AutoSizeMode.GrowOnly;

            ventana.PonerIcono(10, PGMessageBox_Ventana.Icono.Pregunta);
            ventana.PonerTexto(60, mensaje);

            KryptonButton botonSi = new KryptonButton();
            botonSi.AutoSize = true;
            botonSi.Text = PelveBex.Properties.Resources.PGMessageBox_TextoSi;
            botonSi.Top = ventana.Height - 20;
            botonSi.Click += new EventHandler(ventana.Resultado_Si);

            KryptonButton botonNo = new KryptonButton();
            botonNo.AutoSize = true;
            botonNo.Text = PelveBex.Properties.Resources.PGMessageBox_TextoNo;
            botonNo.Top = ventana.Height - 20;
            botonNo.Click += new EventHandler(ventana.Resultado_No);

            KryptonButton botonCancelar = new KryptonButton();
            botonCancelar.AutoSize = true;
            botonCancelar.Text = PelveBex.Properties.Resources.PGMessageBox_TextoCancelar;
            botonCancelar.Top = ventana.Height - 20;
            botonCancelar.Click += new EventHandler(ventana.Resultado_Cancelar);

            ventana._Panel.Controls.Add(botonSi);
            ventana._Panel.Controls.Add(botonNo);
            ventana._Panel.Controls.Add(botonCancelar);

            botonSi.Left = (ventana.Width - (botonSi.Width + 20 + botonNo.Width + 20 + botonCancelar.Width)) / 2;
            // When the three buttons are wider than the form the centring goes negative: a width
            // of 200 with three 75-pixel buttons gives (200 - 265) / 2 = -32. In that case the
            // first button is pinned at 5 and the others follow to its right.
            if (botonSi.Left < 5)
                botonSi.Left = 5;
            botonNo.Left = botonSi.Right + 20;
            botonCancelar.Left = botonNo.Right + 20;

            Size tamaño = ventana.Size;
            ventana.AutoSize = false;
            ventana.Size = tamaño;
            ventana.Height += 10;

            DialogResult resultado = ventana.ShowDialog();
            // The result has already been captured, so disposing before the mapping is harmless.
            ventana.Dispose();

            if (resultado == DialogResult.Yes)
            {
                return Resultado.Si;
            }
            else if (resultado == DialogResult.No)
            {
                return Resultado.No;
            }
            else
            {
                // Cancel comes from the Cancelar button, and closing a modal form by other means
                // also makes ShowDialog return Cancel.
                return Resultado.Cancelar;
            }
        }

        public static Resultado PreguntarConCancelar(string mensaje)
        {
            return PreguntarConCancelar(mensaje, PelveBex.Properties.Resources.TituloMensaje_Pregunta);
        }
    }

    /// <summary>
    /// Dialog window holding a single panel that fills it; the static methods add every icon, label
    /// and button to that panel.
    /// </summary>
    class PGMessageBox_Ventana : KryptonForm
    {
        public enum Icono
        {
            Info = 0,
            Error = 1,
            Pregunta = 2,
            Aviso = 3,
            Excepcion = 4,
            ErrorFormulario = 5,
        }

        /// <summary>
        /// The 64x64 bitmaps are built once per process and shared by all windows. Every Icono
        /// value has an entry, so the lookup in PonerIcono cannot miss. ErrorFormulario reuses the
        /// Error image.
        /// </summary>
        static Dictionary<Icono, Bitmap> ListaIconos = new Dictionary<Icono, Bitmap>()
        {
            { Icono.Error, PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.PGMessageBox_Error, new Size(64, 64)) },
            { Icono.Info, PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.PGMessageBox_Info, new Size(64, 64))},
            { Icono.Aviso, PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.PGMessageBox_Aviso, new Size(64, 64)) },
            { Icono.Pregunta, PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.PGMessageBox_Pregunta, new Size(64, 64)) },
            { Icono.Excepcion, PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.PGMessageBox_Excepcion, new Size(64, 64)) },
            { Icono.ErrorFormulario, PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.PGMessageBox_Error, new Size(64, 64)) },
        };

        public PGMessageBox_Ventana()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Splits text at real newline characters and at the two-character sequence backslash
        /// followed by n; a backslash not followed by n stays in the text. For example, "a" +
        /// backslash + "nb" + newline + "c" gives "a", "b", "c". Empty text gives one empty string,
        /// and a trailing break gives a final empty string: "ab" + newline gives "ab" and "".
        /// </summary>
        internal string[] TroceaLineas(string texto)
        {
            List<int> listaInicios = new List<int>();
            List<int> listaFines = new List<int>();
            char[] eols = { '\n', '\\' };

            int inicio = 0;
            int inicioLinea = 0;
            int index = 0;
            while (inicio < texto.Length)
            {
                index = texto.IndexOfAny(eols, inicio);
                if (index == -1)
                    break;
                if ((index != texto.Length) && (texto[index] == '\\'))
                {
                    if ((index + 1 < texto.Length) && (texto[index + 1] == 'n'))
                    {
                        listaInicios.Add(inicioLinea);
                        listaFines.Add(index);
                        // Steps past the 'n' as well, so the next search starts after the
                        // two-character break.
                        index += 1;
                    }
                    else
                    {
                        // A lone backslash does not end the line; the search resumes after it and
                        // inicioLinea is left unchanged.
                        inicio = index + 1;
                        continue;
                    }
                }
                else
                {
                    listaInicios.Add(inicioLinea);
                    listaFines.Add(index);
                }
                inicio = index + 1;
                inicioLinea = inicio;
            }

            // Adds the segment after the last break, or the whole text when there are no breaks.
            listaInicios.Add(inicioLinea);
            listaFines.Add(texto.Length);

            string[] aRetorno = new string[listaInicios.Count];

            for (int i = 0; i < listaInicios.Count; i++)
            {
                aRetorno[i] = texto.Substring(listaInicios[i], listaFines[i] - listaInicios[i]);
            }

            return aRetorno;
        }

        internal void PonerTexto(int margenIzq, string mensaje)
        {
            // Only messages without real newline characters are re-wrapped at 70 characters by
            // CrearParrafo; messages that contain newlines keep their own line breaks.
            if (!mensaje.Contains('\n'))
            {
                const int numCaracteresMax = 70;
                mensaje = PGUtilidades.CrearParrafo(mensaje, numCaracteresMax, false);
            }

            string[] lineas = TroceaLineas(mensaje);

            List<Control> listaControles = new List<Control>();

            int posIzq = margenIzq;
            int posTop = 10;
            int ancho = 0;

            foreach (string linea in lineas)
            {
                // One label per line, stacked downward from y = 10, each at most 450 pixels wide.
                KryptonWrapLabel label = new KryptonWrapLabel();
                label.AutoSize = true;
                label.MaximumSize = new Size(450, 0);
                label.Text = linea;
                // The margin is doubled here, so callers pass half the desired x offset.
                label.Location = new Point(2 * posIzq, posTop);
                _Panel.Controls.Add(label);
                listaControles.Add(label);

                // Freezes each label at its measured size plus 5 pixels of line spacing, so the
                // next label starts below that gap.
                Size tamaño = label.Size;
                tamaño.Height += 5;
                label.AutoSize = false;
                label.Size = tamaño;

                posTop = label.Bottom;
                ancho = Math.Max(ancho, tamaño.Width);
            }

            // All labels are widened to the longest line plus 40 so they share one width, and the
            // auto-sizing form widens to match.
            ancho += 40;

            foreach (KryptonWrapLabel label in listaControles)
            {
                label.Width = ancho;
                label.TextAlign = ContentAlignment.TopLeft;
            }
        } // Fin metodo PonerTexto

        internal void PonerBotonOK()
        {
            KryptonButton BotonOK = new KryptonButton();
            BotonOK.AutoSize = true;
            BotonOK.Text = PelveBex.Properties.Resources.PGMessageBox_TextoAceptar;
            // Placed 20 pixels above the form's current bottom edge, which already includes any
            // text added before this call.
            BotonOK.Top = this.Height - 20;
            BotonOK.Click += new System.EventHandler(Resultado_OK);

            _Panel.Controls.Add(BotonOK);

            // Centred horizontally on the form's current width.
            BotonOK.Left = (this.Width - BotonOK.Width) / 2;
        } // Fin metodo PonerBotonOK

        internal void PonerIcono(int izquierda, Icono imagen)
        {
            KryptonLabel label = new KryptonLabel();
            // Fixed top offset of 20 for the icon.
            int altura = 20;

            label.AutoSize = true;
            label.Text = "";
            label.Location = new Point(izquierda, altura);
            label.Values.Image = ListaIconos[imagen];
            _Panel.Controls.Add(label);

            // Establecemos el icono de la ventana
            IntPtr handleIcon = PGUtilidades.GenerarBitmapDeImagen(ListaIconos[imagen], new Size(16, 16)).GetHicon();
            // The handle comes from a 16x16 copy of the bitmap. The Icon is cloned because
            // Icon.FromHandle does not own the handle, which is then destroyed so the native icon
            // is not leaked.
            Icon = Icon.FromHandle(handleIcon).Clone() as Icon;
            PGUtilidades.User32.DestroyIcon(handleIcon);
        } // Fin metodo PonerIcono

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it, and that value becomes
        /// the return of ShowDialog.
        /// </summary>
        internal void Resultado_OK(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        internal void Resultado_Si(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
        }

        internal void Resultado_No(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
        }

        internal void Resultado_Cancelar(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Panel docked to fill the form; it is the parent of all dialog content.
        /// </summary>
        internal KryptonPanel _Panel;

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _Panel = new KryptonPanel();
            ((System.ComponentModel.ISupportInitialize)(_Panel)).BeginInit();
            base.SuspendLayout();
            // 
            // _Panel
            // 
            _Panel.AutoSize = true;
            _Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            _Panel.Location = new System.Drawing.Point(0, 0);
            _Panel.Name = "_Panel";
            _Panel.Size = new System.Drawing.Size(153, 28);
            _Panel.TabIndex = 0;
            // 
            // PGMessageBox_Ventana
            // 
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            base.AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            base.ClientSize = new System.Drawing.Size(153, 28);
            base.Controls.Add(_Panel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "PGMessageBox_Ventana";
            base.StartPosition = FormStartPosition.CenterScreen;
            Text = "VentanaMensaje";
            ((System.ComponentModel.ISupportInitialize)(_Panel)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        #endregion

    } // Fin clase PGMessageBox_Ventana
} // Fin namespace PelveBex
