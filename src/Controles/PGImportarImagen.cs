using ComponentFactory.Krypton.Toolkit;
using log4net;
using PelveBex.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PelveBex.Controles
{
    /// <summary>
    /// Control de usuario para poder importar una imagen
    /// </summary>
    public partial class PGImportarImagen : UserControl
    {
        #region Atributos

        //Capturador Web
        WebCam _WebCam = null;

        //Boton de Captura
        KryptonButton _BCaptura = null;
        //Guarda la Imagen antigua si se esta capturando
        Image _ImagenAnterior = null;
        /// <summary>
        /// Guarda la imagen seleccionada
        /// </summary>
        Image _Imagen = null;
        /// <summary>
        /// Guarda el tamaño máximo de la imágen a almacenar
        /// </summary>
        Size? _TamañoMax = null;
        /// <summary>
        /// Indica si la imagen se convierte a Jpeg
        /// </summary>
        bool _ConvertirAJpeg = false;
        /// <summary>
        /// Imagen a mostrar si no hay ninguna seleccionada
        /// </summary>
        Image _ImagenSinSeleccion;    

        #endregion

        #region Propiedades
        public delegate void Delegate_ImagenModificada (object sender);
        /// <summary>
        /// Evento que se produce cuando se modifica por el usuario de la imagen
        /// </summary>
        [Category("Imagen"), Description("Notifica que la imagen almacenada se ha modificado")]
        public event Delegate_ImagenModificada ImagenModificada;

        /// <summary>
        /// Obtiene o establece el tamaño máximo de la imagen
        /// </summary>
        public Size? TamañoMax
        {
            get { return _TamañoMax; }
            set { _TamañoMax = value; }
        }
        /// <summary>
        /// Obtiene o establece si se debe convertir a jpeg la imagen
        /// </summary>
        public bool ConvertirAJpeg
        {
            get { return _ConvertirAJpeg; }
            set { _ConvertirAJpeg = value; }
        }
        /// <summary>
        /// Obtiene o establece la imagen seleccionada
        /// </summary>
        [Category("Imagen")]
        public Image Imagen
        {
            get { return _Imagen; }
            set
            {
                if (value != null)
                {
                    Image AImagen = value;
                    if (_TamañoMax.HasValue)
                    {
                        Size SMax = _TamañoMax.Value;
                        // Shrinks only when one side exceeds the maximum; a smaller picture keeps
                        // its size.
                        if ((value.Height > SMax.Height) || (value.Width > SMax.Width))
                            AImagen = value.GenerarBitmapDeImagen(value.Size.CuadrarSinDeformar(SMax));
                    }
                    // Conversion runs after shrinking, so the encoder sees the reduced picture.
                    if ((_ConvertirAJpeg) && (AImagen.RawFormat != ImageFormat.Jpeg))
                    {
                        // The stream is never closed because an image built with Image.FromStream
                        // needs its stream for as long as the image lives.
                        MemoryStream AMemoria = new MemoryStream();

                        ImageCodecInfo ICodecParams = ImageCodecInfo.GetImageDecoders().FirstOrDefault(x => x.FormatDescription.Equals("jpeg", StringComparison.InvariantCultureIgnoreCase));

                        // Parámetro de calidad del Jpeg
                        System.Drawing.Imaging.Encoder AImagenParams = System.Drawing.Imaging.Encoder.Quality;
                        EncoderParameters AParametrosCodecs = new EncoderParameters(1);
                        // The quality parameter takes a long; 100 is the top of the 0–100 range.
                        AParametrosCodecs.Param[0] = new EncoderParameter(AImagenParams, 100L);

                        AImagen.Save(AMemoria, ICodecParams, AParametrosCodecs);
                        // Save leaves the stream position at the end, so it is rewound before the
                        // image is read back.
                        AMemoria.Seek(0, SeekOrigin.Begin);

                        _Imagen = Image.FromStream(AMemoria);
                    }
                    else
                        _Imagen = AImagen;
                }
                else
                    _Imagen = value;
                // A null picture shows the placeholder. Otherwise the preview fits the button
                // width and its height minus 14 pixels, so a 120x134 button gives a 120x120 box.
                if (_Imagen == null)
                    _PBImagen.StateCommon.Back.Image = _ImagenSinSeleccion;
                else
                    _PBImagen.StateCommon.Back.Image = value.GenerarBitmapDeImagen(value.Size.CuadrarSinDeformar(new Size(_PBImagen.Width, _PBImagen.Height - 14))); ;
            }
        }

        /// <summary>
        /// Obtiene o establece si el elemento es de solo lectura
        /// </summary>
        [Category("Imagen")]
        public bool SoloLectura
        {
            // Read-only has no field of its own; it is just the inverse of the button's Enabled.
            get { return !_PBImagen.Enabled; }
            set { _PBImagen.Enabled = !value; }
        }
        /// <summary>
        /// Obtiene o establece la imagen que se muestra cuando no hay ninguna seleccionada
        /// </summary>
        [Category("Imagen")]
        public Image ImagenSinSeleccion
        {
            get { return _ImagenSinSeleccion; }
            set { _ImagenSinSeleccion = value; }
        }

        /// <summary>
        /// Carpeta raiz de busqueda
        /// </summary>
        public string CarpetaRaiz
        {
            get;
            set;
        }
        /// <summary>
        /// Nombre de la imagen
        /// </summary>
        public string NombreArchivo
        {
            get;
            set;
        }
        /// <summary>
        /// Ruta de la imagen
        /// </summary>
        public string RutaArchivo
        {
            get;
            set;
        } = string.Empty;
        #endregion
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public PGImportarImagen()
        {
            InitializeComponent();            
        }
        /// <summary>
        /// Evento que se produce cuando se pulsa el boton de Abrir
        /// Lanza el dialogo de abrir imagenes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BAbrir_Click(object sender, EventArgs e)
        {
            OpenFileDialog AFichero = new OpenFileDialog();
            AFichero.CheckFileExists = true;
            AFichero.Filter = Resources.PGImportarImagen_Imagenes + " (*.bmp;*.jpg;*.gif;*.png;*.emf;*.wmf)|*.BMP;*.JPG;*.GIF;*.PNG;*.EMF;*.WMF";
            AFichero.RestoreDirectory = true;
            if (!string.IsNullOrEmpty(CarpetaRaiz))
                AFichero.InitialDirectory = CarpetaRaiz;
            if (AFichero.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                try
                {
                    // .emf and .wmf files load as Metafile so they stay vector. Everything else
                    // goes through Image.FromFile, which keeps the file locked while the image
                    // lives.
                    if (AFichero.FileName.EndsWith(".emf", StringComparison.CurrentCultureIgnoreCase) || AFichero.FileName.EndsWith(".wmf", StringComparison.CurrentCultureIgnoreCase))
                        Imagen = new Metafile(AFichero.FileName);
                    else
                        Imagen = Image.FromFile(AFichero.FileName);
                    // The event fires before RutaArchivo and NombreArchivo change, so handlers
                    // still see the previous path and name.
                    if (ImagenModificada != null)
                        ImagenModificada(this);
                    RutaArchivo = AFichero.FileName;
                    NombreArchivo = AFichero.SafeFileName;
                }
                catch (Exception EErr)
                {
                    // A file that fails to load leaves the picture, path and name as they were.
                    PGMessageBox.Error(string.Format(Resources.PGImportarImagen_ErrorArchivo, AFichero.FileName) + "\n" + EErr.Message, Resources.PGImportarImagen_ErrorImportar);
                }
        }
        /// <summary>
        /// Evento que se produce cuando se pulsa el boton de pegar
        /// Captura la imagen/archivo que hay en el clipboard y la importa
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BPegar_Click(object sender, EventArgs e)
        {
            // Formats are tried in order: bitmap, enhanced metafile, metafile picture, then file
            // list. The first one present wins.
            if (Clipboard.GetDataObject() != null)
            {
                IDataObject ADatos = Clipboard.GetDataObject();
                if (ADatos.GetDataPresent(DataFormats.Bitmap))
                {
                    // When a bitmap is offered, the PNG form is preferred because it keeps
                    // transparency that the plain bitmap format drops.
                    if (Clipboard.GetDataObject().GetFormats().Contains("PNG"))
                    {
                        Stream DatosPng = (Stream)Clipboard.GetData("PNG");
                        Imagen = Image.FromStream(DatosPng);
                    }
                    else
                        Imagen = Clipboard.GetImage();
                    if (ImagenModificada != null)
                        ImagenModificada(this);
                }
                else
                    if (ADatos.GetDataPresent(DataFormats.EnhancedMetafile))
                    {
                        Imagen = (Image)ADatos.GetData(DataFormats.EnhancedMetafile, true);
                        if (ImagenModificada != null)
                            ImagenModificada(this);
                    }
                    else
                        if (ADatos.GetDataPresent(DataFormats.MetafilePict))
                        {
                            Imagen = (Image)ADatos.GetData(DataFormats.MetafilePict, true);
                            if (ImagenModificada != null)
                                ImagenModificada(this);
                        }
                        else
                            if (ADatos.GetDataPresent(DataFormats.FileDrop))
                            {
                                // Only the first file in the list is imported.
                                string[] ArchivosCopiados = (string[])ADatos.GetData(DataFormats.FileDrop);
                                try
                                {
                                    if (ArchivosCopiados[0].EndsWith(".emf", StringComparison.CurrentCultureIgnoreCase) || ArchivosCopiados[0].EndsWith(".wmf", StringComparison.CurrentCultureIgnoreCase))
                                        Imagen = new Metafile(ArchivosCopiados[0]);
                                    else
                                        Imagen = Image.FromFile(ArchivosCopiados[0]);
                                    if (ImagenModificada != null)
                                        ImagenModificada(this);
                                }
                                catch (Exception EErr)
                                {
                                    PGMessageBox.Error(string.Format(Resources.PGImportarImagen_ErrorArchivo, ArchivosCopiados) + "\n" + EErr.Message, Resources.PGImportarImagen_ErrorImportar);
                                }
                            }
                            else PGMessageBox.Error(Resources.PGImportarImagen_NoDatos, Resources.PGImportarImagen_ErrorImportar);
            }
            else
                MessageBox.Show(Resources.PGImportarImagen_NoDatos, Resources.PGImportarImagen_ErrorImportar);
        }

        /// <summary>
        /// Evento que se produce cuando se pulsa el botón de Capturar.  
        /// Pasa a modo de captura y muestra el boton de captura
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BCapturar_Click(object sender, EventArgs e)
        {
            // A second click while capturing does nothing.
            if (_WebCam != null)
                return;
            _WebCam = new WebCam();
            // If start-up fails, the camera is released and the field reset, so a later click
            // starts over.
            if (!_WebCam.Inicializar(_PBImagen))
            {
                _WebCam.Finalizar();
                _WebCam = null;

                PGMessageBox.Error(Resources.PGImportarImagen_ErrorCaptura, Resources.PGImportarImagen_ErrorImportar);
                return;
            }
            // The current picture is kept so that Escape can restore it. Setting null shows the
            // placeholder while the video runs, and disabling the button blocks its menu until
            // capture ends.
            _ImagenAnterior = Imagen;
            Imagen = null;
            this._PBImagen.Enabled = false;
            _BCaptura = new KryptonButton();
            _BCaptura.Text = Resources.PGImportarImagen_Capturar;
            // The capture button is 24 pixels high and spans the full width along the bottom edge.
            // Child index 0 puts it in front of the drop button.
            _BCaptura.Top = _PBImagen.Bottom - 24;
            _BCaptura.Height = 24;
            _BCaptura.Width = _PBImagen.Width;
            _BCaptura.Click += _BCaptura_Click;
            Controls.Add(_BCaptura);
            Controls.SetChildIndex(_BCaptura, 0);

            Size TamanoVideo= _WebCam.TamanoVideo;
            Point UbicacionVideo = new Point(0, 0);
            // The video is only scaled down, never up, in two passes. For example, 640x480 in a
            // 320x200 button becomes 320x240 after the width pass, then about 266x200 after the
            // height pass. It is then centred at (27, 0).
            if (TamanoVideo.Width > _PBImagen.Size.Width)
            {
                double Proporcion = (double)_PBImagen.Size.Width / (double)TamanoVideo.Width;
                TamanoVideo.Height = (int)(TamanoVideo.Height * Proporcion);
                TamanoVideo.Width = _PBImagen.Width;
            }
            if (TamanoVideo.Height > _PBImagen.Size.Height)
            {
                double Proporcion = (double)_PBImagen.Size.Height / (double)TamanoVideo.Height;
                TamanoVideo.Width = (int)(TamanoVideo.Width * Proporcion);
                TamanoVideo.Height = _PBImagen.Height;
            }
            UbicacionVideo.X = (_PBImagen.Width - TamanoVideo.Width) / 2;
            UbicacionVideo.Y = (_PBImagen.Height - TamanoVideo.Height) / 2;
            _WebCam.MostrarVideo(UbicacionVideo, TamanoVideo, true);
            // Focus moves here so the Escape key reaches PGImportarImagen_KeyPress.
            Focus();
        }
        /// <summary>
        /// Evento que se produce cuando se pulsa el boton de captura
        /// Se captura la imágen para almacenarla y se finaliza el modo de captura.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BCaptura_Click(object sender, EventArgs e)
        {
            if (_WebCam == null)
                return;
            Imagen = _WebCam.CapturarFrame();
            if (ImagenModificada != null)
                ImagenModificada(this);
            _WebCam.Finalizar();
            _WebCam = null;
            Controls.Remove(_BCaptura);
            _PBImagen.Enabled = true;
        }
        /// <summary>
        /// Evento que se produce cuando se Cierra el control
        /// Si se estaba capturando se finaliza la captura.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // If the handle is destroyed while capturing, the camera is released here.
            base.OnHandleDestroyed(e);
            if (_WebCam == null)
                return;
            _WebCam.Finalizar();
            _WebCam = null;
        }

        ~PGImportarImagen()
        {
        }

        /// <summary>
        /// Evento que se produce cuando se pulsa el botón de borrar
        /// Borra la imagen actual.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BBorrar_Click(object sender, EventArgs e)
        {
            // Clearing shows the placeholder and still notifies listeners.
            Imagen = null;
            if (ImagenModificada != null)
                ImagenModificada(this);
        }
        /// <summary>
        /// Captura del botón escape para cancelar la captura de la cámara
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PGImportarImagen_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (_WebCam == null)
                return;
            // Character 27 is Escape. The previous picture is restored and no ImagenModificada is
            // raised, because the user kept what was there.
            if (e.KeyChar == 27)
            {
                Imagen = _ImagenAnterior;
                _ImagenAnterior = null;
                _WebCam.Finalizar();
                _WebCam = null;
                Controls.Remove(_BCaptura);
                _PBImagen.Enabled = true;
            }
        }
        /// <summary>
        /// Evento que se produce cuando se pulsa el botón de copiar la imagen al clipboard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BCopiar_Click(object sender, EventArgs e)
        {
            // Metafiles are copied as enhanced metafiles and everything else as a bitmap.
            if (Imagen is Metafile)
                Clipboard.SetData(DataFormats.EnhancedMetafile, Imagen);
            else
                Clipboard.SetData(DataFormats.Bitmap, Imagen);
        }
    }
}
