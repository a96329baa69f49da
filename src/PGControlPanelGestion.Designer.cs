using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelveBex.Controles
{
    [System.ComponentModel.Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class PGControlPanelGestion : UserControl
    {
        private bool _SoloLectura = false;
        private readonly Dictionary<ComponentFactory.Krypton.Toolkit.ButtonSpecAny, ComponentFactory.Krypton.Toolkit.ButtonEnabled> _EstadosPrevios = new Dictionary<ComponentFactory.Krypton.Toolkit.ButtonSpecAny, ComponentFactory.Krypton.Toolkit.ButtonEnabled>();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonHeader _Cabecera;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BNuevo;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BEliminar;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BEditar;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BSubir;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BBajar;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BExtra1;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny _BExtra2;

        #region Eventos
        /// <summary>
        /// Delegado del evento pulsar boton
        /// </summary>
        public delegate void Delegate_BotonPulsado(object sender);

        /// <summary>
        /// Evento de boton pulsado nuevo
        /// </summary>
        [System.ComponentModel.DisplayName("Boton Nuevo Pulsado")]
        [System.ComponentModel.Category("Botones del Panel")]
        public event Delegate_BotonPulsado BotonNuevoPulsado;
        /// <summary>
        /// Evento de boton pulsado eliminar
        /// </summary>
        [System.ComponentModel.DisplayName("Boton Eliminar Pulsado")]
        [System.ComponentModel.Category("Botones del Panel")]
        public event Delegate_BotonPulsado BotonEliminarPulsado;
        /// <summary>
        /// Evento de boton pulsado editar
        /// </summary>
        [System.ComponentModel.DisplayName("Boton Editar Pulsado")]
        [System.ComponentModel.Category("Botones del Panel")]
        public event Delegate_BotonPulsado BotonEditarPulsado;
        /// <summary>
        /// Evento de boton pulsado subir
        /// </summary>
        [System.ComponentModel.DisplayName("Boton Subir Pulsado")]
        [System.ComponentModel.Category("Botones del Panel")]
        public event Delegate_BotonPulsado BotonSubirPulsado;
        /// <summary>
        /// Evento de boton pulsado bajar
        /// </summary>
        [System.ComponentModel.DisplayName("Boton Bajar Pulsado")]
        [System.ComponentModel.Category("Botones del Panel")]
        public event Delegate_BotonPulsado BotonBajarPulsado;
        /// <summary>
        /// Evento de boton pulsado 1
        /// </summary>
        [System.ComponentModel.DisplayName("Boton Extra1 Pulsado")]
        [System.ComponentModel.Category("Botones del Panel")]
        public event Delegate_BotonPulsado BotonExtra1Pulsado;
        /// <summary>
        /// Evento de boton pulsado extra2
        /// </summary>
        [System.ComponentModel.DisplayName("Boton Extra2 Pulsado")]
        [System.ComponentModel.Category("Botones del Panel")]
        public event Delegate_BotonPulsado BotonExtra2Pulsado;
        #endregion

        #region Atributos Básicos
        /// <summary>
        /// Propiedad editable de Titulo
        /// </summary>
        [System.ComponentModel.DisplayName("Título")]
        [System.ComponentModel.Category("Atributos Básicos")]
        [System.ComponentModel.Localizable(true)]
        public string Titulo
        {
            get => _Cabecera.Values.Heading;
            set => _Cabecera.Values.Heading = value;
        }
        /// <summary>
        /// Propiedad editable de Descripcion
        /// </summary>
        [System.ComponentModel.DisplayName("Descripción")]
        [System.ComponentModel.Category("Atributos Básicos")]
        [System.ComponentModel.Localizable(true)]
        public string Descripcion
        {
            get => _Cabecera.Values.Description;
            set => _Cabecera.Values.Description = value;
        }
        /// <summary>
        /// Propiedad editable de Imagen
        /// </summary>
        [System.ComponentModel.DisplayName("Imagen")]
        [System.ComponentModel.Category("Atributos Básicos")]
        public System.Drawing.Image Imagen
        {
            get => _Cabecera.Values.Image;
            set => _Cabecera.Values.Image = value;
        }
        /// <summary>
        /// Propiedad editable de SoloLectura
        /// </summary>
        [System.ComponentModel.DisplayName("SoloLectura")]
        [System.ComponentModel.Category("Atributos Básicos")]
        public bool SoloLectura
        {
            get => _SoloLectura;
            set
            {
                bool anterior = _SoloLectura;
                _SoloLectura = value;
                foreach (ComponentFactory.Krypton.Toolkit.ButtonSpecAny b in _Cabecera.ButtonSpecs)
                {
                    if (value)
                    {
                        if (!anterior)
                        {
                            _EstadosPrevios[b] = b.Enabled;
                        }
                        b.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                    }
                    else if (anterior)
                    {
                        b.Enabled = _EstadosPrevios.TryGetValue(b, out ComponentFactory.Krypton.Toolkit.ButtonEnabled estado) ? estado : ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                    }
                }
            }
        }
        #endregion Atributos Básicos

        #region Atributos Botón Extra1

        /// <summary>
        /// Propiedad editable de Visible para el Botón Extra 1
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra 1 Visible")]
        [System.ComponentModel.Category("Atributos Botón Extra1")]
        public bool BotonExtra1Visible
        {
            get => _BExtra1.Visible;
            set => _BExtra1.Visible = value;
        }
        /// <summary>
        /// Propiedad editable de Enabled para el Boton Extra1
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra1 Enabled")]
        [System.ComponentModel.Category("Atributos Botón Extra1")]
        public bool BotonExtra1Enabled
        {
            get
            {
                if (_BExtra1.Enabled == ComponentFactory.Krypton.Toolkit.ButtonEnabled.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value && !SoloLectura)
                {
                    _BExtra1.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                }
                else
                {
                    _BExtra1.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                }
            }
        }
        /// <summary>
        /// Propiedad editable de Texto para el boton Extra1
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra1 Texto")]
        [System.ComponentModel.Category("Atributos Botón Extra1")]
        [System.ComponentModel.Localizable(true)]
        public string BotonExtra1Texto
        {
            get => _BExtra1.Text;
            set
            {
                _BExtra1.Text = value;
                _BExtra1.ToolTipTitle = value;
            }
        }
        /// <summary>
        /// Propiedad editable de Tooltip para el boton Extra1
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra1 Tooltip")]
        [System.ComponentModel.Category("Atributos Botón Extra1")]
        [System.ComponentModel.Localizable(true)]
        public string BotonExtra1Tooltip
        {
            get => _BExtra1.ToolTipBody;
            set => _BExtra1.ToolTipBody = value;
        }
        /// <summary>
        /// Propiedad editable de Image para el botón Extra1
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra1 Imagen")]
        [System.ComponentModel.Category("Atributos Botón Extra1")]
        public System.Drawing.Image BotonExtra1Imagen
        {
            get => _BExtra1.Image;
            set => _BExtra1.Image = PGUtilidades.GenerarBitmapDeImagen(value, new System.Drawing.Size(18, 18));
        }
        #endregion Atributos Botón Extra1

        #region Atributos Botón Extra2

        /// <summary>
        /// Propiedad editable de Visible para el Botón Extra 2
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra 2 Visible")]
        [System.ComponentModel.Category("Atributos Botón Extra2")]
        public bool BotonExtra2Visible
        {
            get => _BExtra2.Visible;
            set => _BExtra2.Visible = value;
        }
        /// <summary>
        /// Propiedad editable de Enabled para el Boton Extra2
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra2 Enabled")]
        [System.ComponentModel.Category("Atributos Botón Extra2")]
        public bool BotonExtra2Enabled
        {
            get
            {
                if (_BExtra2.Enabled == ComponentFactory.Krypton.Toolkit.ButtonEnabled.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value && !SoloLectura)
                {
                    _BExtra2.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                }
                else
                {
                    _BExtra2.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                }
            }
        }
        /// <summary>
        /// Propiedad editable de Texto para el boton Extra2
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra2 Texto")]
        [System.ComponentModel.Category("Atributos Botón Extra2")]
        [System.ComponentModel.Localizable(true)]
        public string BotonExtra2Texto
        {
            get => _BExtra2.Text;
            set
            {
                _BExtra2.Text = value;
                _BExtra2.ToolTipTitle = value;
            }
        }
        /// <summary>
        /// Propiedad editable de Tooltip para el boton Extra2
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra2 Tooltip")]
        [System.ComponentModel.Category("Atributos Botón Extra2")]
        [System.ComponentModel.Localizable(true)]
        public string BotonExtra2Tooltip
        {
            get => _BExtra2.ToolTipBody;
            set => _BExtra2.ToolTipBody = value;
        }
        /// <summary>
        /// Propiedad editable de Image para el botón Extra2
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Extra2 Imagen")]
        [System.ComponentModel.Category("Atributos Botón Extra2")]
        public System.Drawing.Image BotonExtra2Imagen
        {
            get => _BExtra2.Image;
            set => _BExtra2.Image = PGUtilidades.GenerarBitmapDeImagen(value, new System.Drawing.Size(18, 18));
        }
        #endregion Atributos Botón Extra2

        #region Atributos Botón Nuevo

        /// <summary>
        /// Propiedad editable de Visible para el Botón Nuevo
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Nuevo Visible")]
        [System.ComponentModel.Category("Atributos Botón Nuevo")]
        public bool BotonNuevoVisible
        {
            get => _BNuevo.Visible;
            set => _BNuevo.Visible = value;
        }
        #endregion Atributos Botón Nuevo

        #region Atributos Botón Eliminar

        /// <summary>
        /// Propiedad editable de Visible para el Botón Eliminar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Eliminar Visible")]
        [System.ComponentModel.Category("Atributos Botón Eliminar")]
        public bool BotonEliminarVisible
        {
            get => _BEliminar.Visible;
            set => _BEliminar.Visible = value;
        }
        #endregion Atributos Botón Eliminar

        #region Atributos Botón Editar

        /// <summary>
        /// Propiedad editable de Visible para el Botón Editar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Editar Visible")]
        [System.ComponentModel.Category("Atributos Botón Editar")]
        public bool BotonEditarVisible
        {
            get => _BEditar.Visible;
            set => _BEditar.Visible = value;
        }
        #endregion Atributos Botón Editar

        #region Atributos Botón Subir

        /// <summary>
        /// Propiedad editable de Visible para el Botón Subir
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Subir Visible")]
        [System.ComponentModel.Category("Atributos Botón Subir")]
        public bool BotonSubirVisible
        {
            get => _BSubir.Visible;
            set => _BSubir.Visible = value;
        }
        #endregion Atributos Botón Subir

        #region Atributos Botón Bajar

        /// <summary>
        /// Propiedad editable de Visible para el Botón Bajar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Bajar Visible")]
        [System.ComponentModel.Category("Atributos Botón Bajar")]
        public bool BotonBajarVisible
        {
            get => _BBajar.Visible;
            set => _BBajar.Visible = value;
        }
        #endregion Atributos Botón Bajar

        #region Atributos Botón Nuevo
        /// <summary>
        /// Propiedad editable de Enabled para el Boton Nuevo
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Nuevo Enabled")]
        [System.ComponentModel.Category("Atributos Botón Nuevo")]
        public bool BotonNuevoEnabled
        {
            get
            {
                if (_BNuevo.Enabled == ComponentFactory.Krypton.Toolkit.ButtonEnabled.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value && !SoloLectura)
                {
                    _BNuevo.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                }
                else
                {
                    _BNuevo.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                }
            }
        }

        #endregion Atributos Botón Nuevo

        #region Atributos Botón Eliminar

        /// <summary>
        /// Propiedad editable de Enabled para el Boton Eliminar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Eliminar Enabled")]
        [System.ComponentModel.Category("Atributos Botón Eliminar")]
        public bool BotonEliminarEnabled
        {
            get
            {
                if (_BEliminar.Enabled == ComponentFactory.Krypton.Toolkit.ButtonEnabled.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value && !SoloLectura)
                {
                    _BEliminar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                }
                else
                {
                    _BEliminar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                }
            }
        }

        #endregion Atributos Botón Eliminar

        #region Atributos Botón Editar

        /// <summary>
        /// Propiedad editable de Enabled para el Boton Editar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Editar Enabled")]
        [System.ComponentModel.Category("Atributos Botón Editar")]
        public bool BotonEditarEnabled
        {
            get
            {
                if (_BEditar.Enabled == ComponentFactory.Krypton.Toolkit.ButtonEnabled.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value && !SoloLectura)
                {
                    _BEditar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                }
                else
                {
                    _BEditar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                }
            }
        }
        #endregion Atributos Botón Editar

        #region Atributos Botón Subir
        /// <summary>
        /// Propiedad editable de Enabled para el Boton Subir
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Subir Enabled")]
        [System.ComponentModel.Category("Atributos Botón Subir")]
        public bool BotonSubirEnabled
        {
            get
            {
                if (_BSubir.Enabled == ComponentFactory.Krypton.Toolkit.ButtonEnabled.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value && !SoloLectura)
                {
                    _BSubir.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                }
                else
                {
                    _BSubir.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                }
            }
        }
        #endregion Atributos Botón Subir

        #region Atributos Botón Bajar
        /// <summary>
        /// Propiedad editable de Enabled para el Boton Bajar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Bajar Enabled")]
        [System.ComponentModel.Category("Atributos Botón Bajar")]
        public bool BotonBajarEnabled
        {
            get
            {
                if (_BBajar.Enabled == ComponentFactory.Krypton.Toolkit.ButtonEnabled.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value && !SoloLectura)
                {
                    _BBajar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.True;
                }
                else
                {
                    _BBajar.Enabled = ComponentFactory.Krypton.Toolkit.ButtonEnabled.False;
                }
            }
        }
        #endregion Atributos Botón Bajar

        #region Atributos Botón Nuevo

        /// <summary>
        /// Propiedad editable de Texto para el boton Nuevo
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Nuevo Texto")]
        [System.ComponentModel.Category("Atributos Botón Nuevo")]
        [System.ComponentModel.Localizable(true)]
        public string BotonNuevoTexto
        {
            get => _BNuevo.Text;
            set
            {
                _BNuevo.Text = value;
                _BNuevo.ToolTipTitle = value;
            }
        }
        #endregion Atributos Botón Nuevo

        #region Atributos Botón Editar

        /// <summary>
        /// Propiedad editable de Texto para el boton Editar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Editar Texto")]
        [System.ComponentModel.Category("Atributos Botón Editar")]
        [System.ComponentModel.Localizable(true)]
        public string BotonEditarTexto
        {
            get => _BEditar.Text;
            set
            {
                _BEditar.Text = value;
                _BEditar.ToolTipTitle = value;
            }
        }
        #endregion

        #region Atributos Botón Eliminar

        /// <summary>
        /// Propiedad editable de Texto para el boton Eliminar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Eliminar Texto")]
        [System.ComponentModel.Category("Atributos Botón Eliminar")]
        [System.ComponentModel.Localizable(true)]
        public string BotonEliminarTexto
        {
            get => _BEliminar.Text;
            set
            {
                _BEliminar.Text = value;
                _BEliminar.ToolTipTitle = value;
            }
        }

        #endregion Atributos Botón Eliminar

        #region Atributos Botón Subir
        /// <summary>
        /// Propiedad editable de Texto para el boton Subir
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Subir Texto")]
        [System.ComponentModel.Category("Atributos Botón Subir")]
        [System.ComponentModel.Localizable(true)]
        public string BotonSubirTexto
        {
            get => _BSubir.Text;
            set
            {
                _BSubir.Text = value;
                _BSubir.ToolTipTitle = value;
            }
        }
        #endregion Atributos Botón Subir

        #region Atributos Botón Bajar
        /// <summary>
        /// Propiedad editable de Texto para el boton Bajar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Bajar Texto")]
        [System.ComponentModel.Category("Atributos Botón Bajar")]
        [System.ComponentModel.Localizable(true)]
        public string BotonBajarTexto
        {
            get => _BBajar.Text;
            set
            {
                _BBajar.Text = value;
                _BBajar.ToolTipTitle = value;
            }
        }
        #endregion

        #region Atributos Botón Nuevo

        /// <summary>
        /// Propiedad editable de Tooltip para el boton Nuevo
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Nuevo Tooltip")]
        [System.ComponentModel.Category("Atributos Botón Nuevo")]
        [System.ComponentModel.Localizable(true)]
        public string BotonNuevoTooltip
        {
            get => _BNuevo.ToolTipBody;
            set => _BNuevo.ToolTipBody = value;
        }
        #endregion Atributos Botón Nuevo

        #region Atributos Botón Editar

        /// <summary>
        /// Propiedad editable de Tooltip para el boton Editar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Editar Tooltip")]
        [System.ComponentModel.Category("Atributos Botón Editar")]
        [System.ComponentModel.Localizable(true)]
        public string BotonEditarTooltip
        {
            get => _BEditar.ToolTipBody;
            set => _BEditar.ToolTipBody = value;
        }
        #endregion Atributos Botón Editar

        #region Atributos Botón Eliminar
        /// <summary>
        /// Propiedad editable de Tooltip para el boton Eliminar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Eliminar Tooltip")]
        [System.ComponentModel.Category("Atributos Botón Eliminar")]
        [System.ComponentModel.Localizable(true)]
        public string BotonEliminarTooltip
        {
            get => _BEliminar.ToolTipBody;
            set => _BEliminar.ToolTipBody = value;
        }
        #endregion Atributos Botón Eliminar

        #region Atributos Botón Subir
        /// <summary>
        /// Propiedad editable de Tooltip para el boton Subir
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Subir Tooltip")]
        [System.ComponentModel.Category("Atributos Botón Subir")]
        [System.ComponentModel.Localizable(true)]
        public string BotonSubirTooltip
        {
            get => _BSubir.ToolTipBody;
            set => _BSubir.ToolTipBody = value;
        }
        #endregion Atributos Botón Subir

        #region Atributos Botón Bajar
        /// <summary>
        /// Propiedad editable de Tooltip para el boton Bajar
        /// </summary>
        [System.ComponentModel.DisplayName("Botón Bajar Tooltip")]
        [System.ComponentModel.Category("Atributos Botón Bajar")]
        [System.ComponentModel.Localizable(true)]
        public string BotonBajarTooltip
        {
            get => _BBajar.ToolTipBody;
            set => _BBajar.ToolTipBody = value;
        }
        #endregion Atributos Botón Bajar

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public PGControlPanelGestion()
        {
            this.InitializeComponent();

            DockPadding.Top = _Cabecera.Height - 1;
            _Cabecera.Top = 0;
            _Cabecera.Left = 0;
            _Cabecera.Width = ClientSize.Width;

            _BEditar.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Editar, new System.Drawing.Size(18, 18));
            _BEditar.ToolTipImage = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Editar, new System.Drawing.Size(18, 18));
            _BNuevo.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Nuevo, new System.Drawing.Size(18, 18));
            _BNuevo.ToolTipImage = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Nuevo, new System.Drawing.Size(18, 18));
            _BEliminar.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Cancelar, new System.Drawing.Size(18, 18));
            _BEliminar.ToolTipImage = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Cancelar, new System.Drawing.Size(18, 18));
            _BSubir.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.FlechaArriba, new System.Drawing.Size(18, 18));
            _BSubir.ToolTipImage = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.FlechaArriba, new System.Drawing.Size(18, 18));
            _BBajar.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.FlechaAbajo, new System.Drawing.Size(18, 18));
            _BBajar.ToolTipImage = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.FlechaAbajo, new System.Drawing.Size(18, 18));
        }

        #region Métodos comunes
        /// <summary>
        /// Lanza el evento Nuevo
        /// </summary>
        public void Nuevo()
        {
            if (BotonNuevoPulsado != null)
            {
                BotonNuevoPulsado(this);
            }
        }
        /// <summary>
        /// Lanza el evento Eliminar
        /// </summary>
        public void Eliminar()
        {
            if (BotonEliminarPulsado != null)
            {
                BotonEliminarPulsado(this);
            }
        }
        /// <summary>
        /// Lanza el evento Editar
        /// </summary>
        public void Editar()
        {
            if (BotonEditarPulsado != null)
            {
                BotonEditarPulsado(this);
            }
        }
        /// <summary>
        /// Lanza el evento Subir
        /// </summary>
        public void Subir()
        {
            if (BotonSubirPulsado != null)
            {
                BotonSubirPulsado(this);
            }
        }
        /// <summary>
        /// Lanza el evento Bajar
        /// </summary>
        public void Bajar()
        {
            if (BotonBajarPulsado != null)
            {
                BotonBajarPulsado(this);
            }
        }
        /// <summary>
        /// Lanza el evento BExtra1
        /// </summary>
        public void BExtra1()
        {
            if (BotonExtra1Pulsado != null)
            {
                BotonExtra1Pulsado(this);
            }
        }
        /// <summary>
        /// Lanza el evento BExtra2
        /// </summary>
        public void BExtra2()
        {
            if (BotonExtra2Pulsado != null)
            {
                BotonExtra2Pulsado(this);
            }
        }
        #endregion
        #region Manejadores de eventos

        #region Redimensionar
        /// <summary>
        /// Al redimensionar el formulario, rediseña el panel para adaptarlo a la medida del control
        /// </summary>
        /// <param name="sender">panel</param>
        /// <param name="e">evento de redimensión</param>
        private void PGControlPanelGestion_Resize(object sender, EventArgs e)
        {
            _Cabecera.Top = 0;
            _Cabecera.Left = 0;
            _Cabecera.Width = ClientSize.Width;
        }
        #endregion 

        /// <summary>
        /// Manejador del evento de pulsar nuevo
        /// </summary>
        /// <param name="sender">botón nuevo</param>
        /// <param name="e">evento de boton pulsado</param>
        private void _BNuevo_Click(object sender, EventArgs e)
        {
            this.Nuevo();
        }
        /// <summary>
        /// Manejador del evento de pulsar eliminar
        /// </summary>
        /// <param name="sender">botón eliminar</param>
        /// <param name="e">evento de boton pulsado</param>
        private void _BEliminar_Click(object sender, EventArgs e)
        {
            this.Eliminar();
        }

        /// <summary>
        /// Manejador del evento de pulsar editar
        /// </summary>
        /// <param name="sender">botón editar</param>
        /// <param name="e">evento de boton pulsado</param>
        private void _BEditar_Click(object sender, EventArgs e)
        {
            this.Editar();
        }
        /// <summary>
        /// Manejador del evento de pulsar subir
        /// </summary>
        /// <param name="sender">botón subir</param>
        /// <param name="e">evento de boton pulsado</param>
        private void _BSubir_Click(object sender, EventArgs e)
        {
            this.Subir();
        }
        /// <summary>
        /// Manejador del evento de pulsar bajar
        /// </summary>
        /// <param name="sender">botón bajar</param>
        /// <param name="e">evento de boton pulsado</param>
        private void _BBajar_Click(object sender, EventArgs e)
        {
            this.Bajar();
        }

        /// <summary>
        /// Manejador del evento de pulsar Extra1
        /// </summary>
        /// <param name="sender">botón BExtra1</param>
        /// <param name="e">evento de boton pulsado</param>
        private void _BExtra1_Click(object sender, EventArgs e)
        {
            this.BExtra1();
        }
        /// <summary>
        /// Manejador del evento de pulsar Extra2
        /// </summary>
        /// <param name="sender">botón BExtra2</param>
        /// <param name="e">evento de boton pulsado</param>
        private void _BExtra2_Click(object sender, EventArgs e)
        {
            this.BExtra2();
        }
        #endregion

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGControlPanelGestion));
            this._Cabecera = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
            this._BExtra1 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this._BExtra2 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this._BSubir = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this._BBajar = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this._BNuevo = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this._BEliminar = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this._BEditar = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.SuspendLayout();
            // 
            // _Cabecera
            // 
            this._Cabecera.AllowButtonSpecToolTips = true;
            resources.ApplyResources(this._Cabecera, "_Cabecera");
            this._Cabecera.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this._BExtra1,
            this._BExtra2,
            this._BSubir,
            this._BBajar,
            this._BNuevo,
            this._BEliminar,
            this._BEditar});
            this._Cabecera.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom2;
            this._Cabecera.Name = "_Cabecera";
            this._Cabecera.Values.Description = resources.GetString("_Cabecera.Values.Description");
            this._Cabecera.Values.Heading = resources.GetString("_Cabecera.Values.Heading");
            this._Cabecera.Values.Image = null;
            // 
            // _BExtra1
            // 
            resources.ApplyResources(this._BExtra1, "_BExtra1");
            this._BExtra1.UniqueName = "C1326C81249049E3C1326C81249049E3";
            this._BExtra1.Click += new System.EventHandler(this._BExtra1_Click);
            // 
            // _BExtra2
            // 
            resources.ApplyResources(this._BExtra2, "_BExtra2");
            this._BExtra2.UniqueName = "D7CB78E4756546BED7CB78E4756546BE";
            this._BExtra2.Click += new System.EventHandler(this._BExtra2_Click);
            // 
            // _BSubir
            // 
            resources.ApplyResources(this._BSubir, "_BSubir");
            this._BSubir.UniqueName = "5F639AEF7FB64D3A5F639AEF7FB64D3A";
            this._BSubir.Click += new System.EventHandler(this._BSubir_Click);
            // 
            // _BBajar
            // 
            resources.ApplyResources(this._BBajar, "_BBajar");
            this._BBajar.UniqueName = "79BD4ACEA6A649C979BD4ACEA6A649C9";
            this._BBajar.Click += new System.EventHandler(this._BBajar_Click);
            // 
            // _BNuevo
            // 
            resources.ApplyResources(this._BNuevo, "_BNuevo");
            this._BNuevo.UniqueName = "C8416F0FDA814E19C8416F0FDA814E19";
            this._BNuevo.Click += new System.EventHandler(this._BNuevo_Click);
            // 
            // _BEliminar
            // 
            resources.ApplyResources(this._BEliminar, "_BEliminar");
            this._BEliminar.UniqueName = "FC2F3AB2B23A4FDBFC2F3AB2B23A4FDB";
            this._BEliminar.Click += new System.EventHandler(this._BEliminar_Click);
            // 
            // _BEditar
            // 
            resources.ApplyResources(this._BEditar, "_BEditar");
            this._BEditar.UniqueName = "735C504381274862735C504381274862";
            this._BEditar.Click += new System.EventHandler(this._BEditar_Click);
            // 
            // PGControlPanelGestion
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._Cabecera);
            this.Name = "PGControlPanelGestion";
            this.Resize += new System.EventHandler(this.PGControlPanelGestion_Resize);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
