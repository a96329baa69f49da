using System;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace PelveBex
{
    /// <summary>
    ///Clase para la creación de un usercontrol de control de Progreso 
    /// GPControlProgreso
    /// </summary>
    public partial class PGControlProgreso : UserControl
    {
        #region "Propiedades"
        #region "Públicas"
        private delegate void Delegate_Actualizar();
        /// <summary>
        /// Enumeración para los dos modos del control: Progreso y Animación.
        /// </summary>
        public enum ModoProgreso : int
        {
            Progreso,
            
            Animacion
        }
        
        private double _ValorMinimo;
        /// <summary>
        /// Valor minimo de el progreso
        /// </summary>
        public double ValorMinimo
        {
            get { return _ValorMinimo; }
            set
            {
                _ValorMinimo = value;
                Actualizar();
            }
        }

        private double _ValorMaximo = 100;
        /// <summary>
        /// Valor máximo del progreso. 100 por defecto
        /// </summary>
        public double ValorMaximo
        {
            get { return _ValorMaximo; }
            set
            {
                _ValorMaximo = value;
                Actualizar();
            }
        }

        private double _ValorActual;
        /// <summary>
        /// Valor actual del progreso
        /// </summary>
        public double ValorActual
        {
            get { return _ValorActual; }
            set
            {
                _ValorActual = value;
                Actualizar();
            }
        }

        private int _AnchoBarraAnimacion = 100;
        /// <summary>
        /// Ancho de la barra de animación
        /// </summary>
        public int AnchoBarraAnimacion
        {
            get { return _AnchoBarraAnimacion; }
            set
            {
                _AnchoBarraAnimacion = value;
                Actualizar();
            }
        } 
        #endregion

        private ModoProgreso _Modo;
        /// <summary>
        /// Modo del progreso.(Progreso o Animación)
        /// </summary>
        public ModoProgreso Modo
        {
            get { return _Modo; }
            set
            {
                _Modo = value;
                Actualizar();
            }
        }
        #region "Privadas"

        private int MaxAncho
        {
            // Usable width is the outer group's width less 8 px.
            get { return _GPPrincipal.Width - 8; }
        }

        private System.Windows.Forms.Timer _TimerAnimacion = new System.Windows.Forms.Timer();

        #endregion
        #endregion
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public PGControlProgreso()
        {
            InitializeComponent();
            // A Windows Forms timer ticks on the UI thread, so the tick handler can resize the bar
            // without Invoke.
            _TimerAnimacion.Interval = 20;
            _TimerAnimacion.Start();
            _TimerAnimacion.Tick += new EventHandler(_TimerAnimacion_Tick);
            this.Disposed += (s, e) => { _TimerAnimacion.Stop(); _TimerAnimacion.Dispose(); };
        }
        /// <summary>
        /// Control de el timer lo ejecuta desde el hilo principal asegurando la seguridad del mismo
        /// </summary>
        /// <param name="param"></param>
        private void OnTimer(object param)
        {
            if ((this.Modo == ModoProgreso.Animacion))
            {
                this.Invoke(new Delegate_Actualizar(Actualizar));

            }
        }

        private void _TimerAnimacion_Tick(object sender, EventArgs e)
        {
            // The timer runs in both modes, but ticks only move the bar in Animacion.
            if (this.Modo == ModoProgreso.Animacion)
            {
                Actualizar();
            }
        }

        /// <summary>
        /// Realiza una actualización de el componene del progreso mostrando un porcentaje calculado en función de 
        /// los datos registrados en las diferentes propiedades.
        /// </summary>
        public void Actualizar()
        {
            if (this.Modo == ModoProgreso.Progreso)
            {
                // Scales the value's share of the range to the usable width. With the default 318
                // px control, MaxAncho is 310, so range 0–100 and value 50 give 155 px.
                Int32 _NAnchoCalculado = (Int32)Math.Round(MaxAncho * (ValorActual - ValorMinimo) / (ValorMaximo - ValorMinimo));
                // The clamp keeps the bar between 0 and MaxAncho when the value falls outside the
                // range.
                _NAnchoCalculado = Math.Max(0, _NAnchoCalculado);
                _NAnchoCalculado = Math.Min(MaxAncho, _NAnchoCalculado);
                _GPBarra.Width = _NAnchoCalculado;
                // Left is reset because animation mode leaves the bar shifted or off to the left.
                _GPBarra.Left = 0;

            }

            if (this.Modo == ModoProgreso.Animacion)
            {
                _GPBarra.Width = _AnchoBarraAnimacion;
                // At 5 px per 20 ms tick, the bar moves about 250 px per second.
                _GPBarra.Left = _GPBarra.Left + 5;

                // Once the bar's left edge passes the usable width, it restarts fully off the left
                // side so it slides back in.
                if (_GPBarra.Left >= MaxAncho)
                {
                    _GPBarra.Left = -_AnchoBarraAnimacion;
                }

            }
            this.Refresh();
        }


        /// <summary>
        /// MaxAncho depends on the control's width, so a resize must recompute the bar.
        /// </summary>
        private void GPControlProgreso_Resize(object sender, EventArgs e)
        {
            Actualizar();
        }



    }
}
