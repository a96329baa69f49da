using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelveBex.IXVENIA
{
    /// <summary>
    /// Grafo de escena que contiene objetos en estructura de árbol
    /// </summary>
    public class IXVENIAEscena
    {
        /// <summary>
        /// Define los controles de manipulación
        /// </summary>
        public enum TipoControlManipulacion
        {
            R,
            N,
            S,
            E,
            O,
            NE,
            NO,
            SE,
            SO
        }
        /// <summary>
        /// Representa los tipos de modo cámara disponibles. El modo cámara indica la relación entre los valores de posición de los objetos
        /// que constituyen la escena y el área de pantalla sobre la que se dibuja la escena
        /// </summary>
        public enum TipoModoCamara
        {
            /// <summary>
            /// El modo normal no altera los valores de posición ni tamaño de los objetos. El área de pantalla sobre la que se dibuja la escena en modo normal se muestra
            /// en la esquina superior izquierda, y si el tamaño de los objetos es superior a la pantalla, la parte que no cabe se recorta
            /// </summary>
            Normal,
            /// <summary>
            /// En modo estirado los objetos que conforman la escena se desplazan y escalan para que su área total se ajuste
            /// totalmente, ocupando toda el área disponible de pantalla
            /// </summary>
            Estirar,
            /// <summary>
            /// En modo zoom la escena se centra y escala de manera uniforme para ocupar la mayor área de la pantalla posible sin estirar
            /// los objetos de la escena
            /// </summary>
            Zoom
        }

        public delegate void Delegate_OnFinalizarDibujado(IXVENIAEscena escena);
        /// <summary>
        /// Se ejecuta justo después de dibujar la escena
        /// </summary>
        public event Delegate_OnFinalizarDibujado OnFinalizarDibujado;

        private IXVENIAObjeto _ObjetoRaiz = null;
        private bool _PermitirSeleccionarObjetoRaiz = false;
        /// <summary>
        /// Si se pone a TRUE el objeto raíz se podrá seleccionar
        /// </summary>
        public bool PermitirSeleccionarObjetoRaiz
        {
            get
            {
                return _PermitirSeleccionarObjetoRaiz;
            }
            set
            {
                _PermitirSeleccionarObjetoRaiz = value;
                // Only the current root is updated; a root assigned later picks up the flag in
                // AñadirObjeto.
                if(ObjetoRaiz != null)
                {
                    ObjetoRaiz.Seleccionable = value;
                }
            }
        }

        /// <summary>
        /// Representa el área de la escena visible a través de la pantalla. Para definir esta área se utiliza el modo cámara, que adapta los objetos de la escena
        /// al área de la pantalla para dibujar. Por ejemplo en modo zoom se mantienen las proporciones en x e y de los objetos pero se puede hacer zoom y reflejar
        /// un área determinada de la escena en la pantalla
        /// </summary>
        private RectangleF _Camara = new RectangleF(0, 0, 1, 1);
                
        private Color _ColorFondo = Color.White;

        private TipoModoCamara _ModoCamara = TipoModoCamara.Zoom;

        /// <summary>
        /// Modo cámara utilizado para dibujar la escena
        /// </summary>
        public TipoModoCamara ModoCamara
        {
            get { return _ModoCamara; }
            set { _ModoCamara = value; }
        }

        /// <summary>
        /// Objeto raíz de la escena. Al asignarlo se añade como objeto raíz
        /// </summary>
        public IXVENIAObjeto ObjetoRaiz
        {
            get { return _ObjetoRaiz; }
            set { AñadirObjeto(value, null); }
        }

        /// <summary>
        /// Color con el que se borra el fondo antes de dibujar la escena
        /// </summary>
        public Color ColorFondo
        {
            get { return _ColorFondo; }
            set { _ColorFondo = value; }
        }

        /// <summary>
        /// Posición x de la cámara
        /// </summary>
        public float CamaraX
        {
            get { return _Camara.X; }
            set { _Camara.X = value; }
        }

        /// <summary>
        /// Posición y de la cámara
        /// </summary>
        public float CamaraY
        {
            get { return _Camara.Y; }
            set { _Camara.Y = value; }
        }

        /// <summary>
        /// Zoom medio de la cámara. Al asignarlo se aplica el mismo zoom en x e y
        /// </summary>
        public float CamaraZoom
        {
            // The getter averages both axes, so with zooms 2 and 4 it returns 3, and assigning
            // that value back does not restore the original pair.
            get { return (_Camara.Width + _Camara.Height) / 2; }
            set
            {
                _Camara.Width = value;
                _Camara.Height = value;
            }
        }

        /// <summary>
        /// Zoom de la cámara en x
        /// </summary>
        public float CamaraZoomX
        {
            get { return _Camara.Width; }
            set { _Camara.Width = value; }
        }

        /// <summary>
        /// Zoom de la cámara en y
        /// </summary>
        public float CamaraZoomY
        {
            get { return _Camara.Height; }
            set { _Camara.Height = value; }
        }

        /// <summary>
        /// Modo de selección de los objetos. En modo edición aparecen los controles de manipulación de los objetos y se pueden
        /// seleccionar múltiples objetos. En modo selección los objetos seleccionados aparecen iluminados. En modo ninguno los objetos
        /// seleccionados no aparecen iluminados
        /// </summary>
        public TipoModoSeleccionObjetos ModoSeleccion

        {
            get { return _ModoSeleccion; }
            set { _ModoSeleccion = value; }
        }
        private TipoModoSeleccionObjetos _ModoSeleccion = TipoModoSeleccionObjetos.Seleccion;

        

        /// <summary>
        /// Define los tipos de modo selección de objetos posibles
        /// </summary>
        public enum TipoModoSeleccionObjetos
        {
            /// <summary>
            /// Modo edición, se pueden seleccionar varios objetos y aparecen los controles de manipulación. La selección es visible como un rectángulo dibujado con línea punteada alrededor del objeto
            /// </summary>
            Edicion,
            /// <summary>
            /// Modo selección, en este modo los objetos seleccionados aparecen con mayor brillo que los objetos que no están seleccionados, mediante aumento de la intensidad del color. Para seleccionar mas de un objeto utilizando este modo hay
            /// que pulsar la tecla CTRL en el momento de hacer clic sobre los objetos.
            /// Cuando un objeto se selecciona toma automáticamente la propiedad brillo
            /// </summary>
            Seleccion,
            /// <summary>
            /// Modo ninguno, en este modo no se muestra ninguna información de selección, y los objetos seleccionados se muestran con el mismo brillo que los objetos no seleccionados
            /// </summary>
            Ninguno
        }

        /// <summary>
        /// Área de pantalla en la que se va a representar la escena visible a través de la cámara
        /// </summary>
        public RectangleF AreaPantalla
        {
            get
            {
                return _AreaPantalla;
            }
            set
            {
                _AreaPantalla = value;
            }
        }
        private RectangleF _AreaPantalla = new Rectangle();
        /// <summary>
        /// Vacía la escena quitando el objeto raíz
        /// </summary>
        public void Vaciar()
        {
            // Only the root reference is dropped; the selection and brightness flags on the
            // removed objects are left as they were.
            _ObjetoRaiz = null;
        }
        /// <summary>
        /// Añade un objeto a la escena
        /// </summary>
        /// <param name="objeto">Objeto a añadir</param>
        /// <param name="padre">Si el objeto padre es nulo el objeto se añade como objeto raíz. Si no es nulo el objeto se añade como hijo del objeto padre</param>
        public void AñadirObjeto(IXVENIAObjeto objeto, IXVENIAObjeto padre)
        {
            if(padre == null)
            {
                // A null object with a null parent leaves the scene without a root.
                _ObjetoRaiz = objeto;
                // A new root inherits the current root-selectability flag; setting the property
                // later updates the current root as well.
                if (_ObjetoRaiz != null)
                {
                    _ObjetoRaiz.Seleccionable = _PermitirSeleccionarObjetoRaiz;
                }
            }
            else
            {
                // Adding under a parent does not check that the parent belongs to this scene.
                padre.AñadirHijo(objeto);
            }
        }
        /// <summary>
        /// Elimina el objeto y sus descendientes de la escena
        /// </summary>
        /// <param name="objeto">Objeto a eliminar</param>
        public void EliminarObjeto(IXVENIAObjeto objeto)
        {
            objeto.Eliminar();
        }

        /// <summary>
        /// Devuelve todos los objetos en la escena a partir del objeto raíz en frente-atrás
        /// </summary>
        public IEnumerable<IXVENIAObjeto> Objetos
        {
            get
            {
                List<IXVENIAObjeto> lista = new List<IXVENIAObjeto>();
                if (_ObjetoRaiz == null)
                {
                    return lista;
                }
                lista.Add(_ObjetoRaiz);
                // Union also removes duplicates, so an object reached twice through the tree is
                // listed once.
                return lista.Union(_ObjetoRaiz.Descendientes);
            }
        }

        /// <summary>
        /// Devuelve todos los objetos en la escena a partir del objeto raíz en z invertido (atrás a delante)
        /// </summary>
        public IEnumerable<IXVENIAObjeto> ObjetosZInverso
        {
            get
            {
                List<IXVENIAObjeto> lista = new List<IXVENIAObjeto>();
                if (_ObjetoRaiz == null)
                {
                    return lista;
                }
                lista.Add(_ObjetoRaiz);
                // The root goes last because this order runs from front to back, and the root lies
                // behind all its descendants.
                return _ObjetoRaiz.DescendientesZInverso.Union(lista);
            }
        }

        /// <summary>
        /// Devuelve los objetos seleccionados. Si se asigna un valor se seleccionarán los objetos indicados en el valor (y se deseleccionarán los demás)
        /// </summary>
        public IEnumerable<IXVENIAObjeto> ObjetosSeleccionados
        {
            get
            {
                return Objetos.Where(o => o.Seleccionado);
            }
            set
            {
                //Primero se deseleccionan todos los objetos
                foreach(IXVENIAObjeto o in this.ObjetosSeleccionados)
                {
                    // The selected objects are read again on each step of this loop; it relies on
                    // ObjetosSeleccionados tolerating changes to the selection while it is being
                    // walked.
                    o.Seleccionado = false;
                }
                // Assigning null just clears the whole selection.
                if(value == null)
                {
                    return;
                }
                //Luego se seleccionan todos aquellos objetos que aparecen en el valor asignado
                foreach(IXVENIAObjeto o in value)
                {
                    // Objects in the value are marked even when they are not part of this scene's
                    // tree.
                    o.Seleccionado = true;
                }
            }
}
        /// <summary>
        /// Dibuja la escena en el objeto gráfico g indicado, utilizando la relación de cámara actual
        /// </summary>
        /// <param name="g">Objeto gráfico sobre el que se va a dibujar la escena</param>
        /// <param name="rPantalla">Rectángulo que representa el área de la pantalla en la que se va a dibujar la escena</param>
        public virtual void Dibujar(Graphics g, RectangleF rPantalla)
        {
            // The rectangle is stored before the size check, so AreaPantalla reflects the last
            // call even when nothing is drawn.
            this.AreaPantalla = rPantalla;
            // A zero or negative width or height skips drawing entirely: no background clear, no
            // OnFinalizarDibujado event.
            if (_AreaPantalla.Width <= 0 || _AreaPantalla.Height <= 0)
            {
                return;
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.Clear(_ColorFondo);

            if (_ObjetoRaiz == null)
            {
                return;
            }
            //Una vez borrado el fondo se guarda el estado del contexto gráfico para recuperarlo al final
            GraphicsState save_state = g.Save();
            //La matriz de transformación empieza como unidad (sin transformación)
            _ObjetoRaiz._MatrizEscena = new Matrix();

            //Se calculan las coordenadas de la cámara dependiendo del modo cámara
            //En modo normal la cámara no se modifica
            if (ModoCamara != TipoModoCamara.Normal)
            {
                if (ModoCamara == TipoModoCamara.Estirar)
                {
                    //En modo estirado hay que volver a cuadrar sin respetar proporción
                    _ObjetoRaiz.X = 0;
                    _ObjetoRaiz.Y = 0;
                    _Camara.X = _ObjetoRaiz.Area.X;
                    _Camara.Y = _ObjetoRaiz.Area.Y;
                    // Non-uniform scale: a 200x100 root on a 400x400 screen gives zoom 2 in x and
                    // 4 in y. A zero-width or zero-height root area yields an infinite factor.
                    _Camara.Width = _AreaPantalla.Width / _ObjetoRaiz.Area.Width;
                    _Camara.Height = _AreaPantalla.Height / _ObjetoRaiz.Area.Height;
                }
                else if (ModoCamara == TipoModoCamara.Zoom)
                {
                    //En modo zoom hace falta cuadrar según area pantalla pero respetando proporción
                    _ObjetoRaiz.X = 0;
                    _ObjetoRaiz.Y = 0;
                    // CuadrarSinDeformar returns the largest proportional rectangle of the root
                    // area inside the screen area; its offset is what centres the scene.
                    RectangleF area_normal = PGUtilidades.CuadrarSinDeformar(_ObjetoRaiz.Area, _AreaPantalla);
                    // Uniform scale: if the root area is 200x100 and the screen 400x400, the
                    // fitted area is 400x200, so both zooms become 2.
                    _Camara.Width = area_normal.Width / _ObjetoRaiz.Area.Width;
                    _Camara.Height = area_normal.Height / _ObjetoRaiz.Area.Height;
                    // The zoom is assigned above, so the camera offset uses the zoom of this draw.
                    _Camara.X = (-area_normal.X) + _ObjetoRaiz.Area.X * CamaraZoomX;
                    _Camara.Y = (-area_normal.Y) + _ObjetoRaiz.Area.Y * CamaraZoomY;

                }
            }

            // The translation is applied first and the scale is prepended, so a point is scaled
            // before it is shifted: pixel = point * zoom - camera.
            _ObjetoRaiz._MatrizEscena.Translate(-_Camara.X, -_Camara.Y);
            _ObjetoRaiz._MatrizEscena.Scale(_Camara.Width, _Camara.Height, MatrixOrder.Prepend);

            if (ModoSeleccion == TipoModoSeleccionObjetos.Seleccion)
            {
                // Brightness is only rewritten in selection mode; in the other modes the objects
                // keep whatever Brillar value they last had.
                foreach (IXVENIAObjeto o in this.Objetos)
                {
                    o.Brillar = o.Seleccionado;
                }
            }
            //Dibujar los objetos a partir del objeto raíz, en cascada
            _ObjetoRaiz.Dibujar(g);

            //Dibujar los controles de manipulación para los objetos seleccionados
            if (ModoSeleccion != TipoModoSeleccionObjetos.Ninguno)
            {
                // Handles are drawn for every selected object in edit mode; in selection mode this
                // loop runs but draws nothing.
                foreach (IXVENIAObjeto o in this.ObjetosSeleccionados)
                {
                    if (ModoSeleccion == TipoModoSeleccionObjetos.Edicion)
                    {
                        //Rectángulo del área de selección
                        g.DrawLine(Pens.SlateBlue, o.PuntoObjetoAPixel(new PointF(0, 0)), o.PuntoObjetoAPixel(new PointF(o.Ancho, 0)));
                        g.DrawLine(Pens.SlateBlue, o.PuntoObjetoAPixel(new PointF(o.Ancho, 0)), o.PuntoObjetoAPixel(new PointF(o.Ancho, o.Alto)));
                        g.DrawLine(Pens.SlateBlue, o.PuntoObjetoAPixel(new PointF(o.Ancho, o.Alto)), o.PuntoObjetoAPixel(new PointF(0, o.Alto)));
                        g.DrawLine(Pens.SlateBlue, o.PuntoObjetoAPixel(new PointF(0, o.Alto)), o.PuntoObjetoAPixel(new PointF(0, 0)));
                        
                        //Línea que une el objeto con la rueda de rotacion
                        PointF punto_centro_rotacion;
                        if (o.AreaFijaEnPixels)
                        {
                            // Objects with a fixed pixel area take the 24 offset as it is, with no
                            // zoom correction.
                            punto_centro_rotacion = o.PuntoObjetoAPixel(new PointF(o.Ancho / 2, -24f));
                        }
                        else
                        {
                            // The 24 offset is meant in pixels, so for objects whose area scales
                            // with the camera it is divided by the vertical zoom to stay 24 pixels
                            // long on screen.
                            punto_centro_rotacion = o.PuntoObjetoAPixel(new PointF(o.Ancho / 2, -24f / CamaraZoomY));
                        }
                        g.DrawLine(Pens.SlateBlue, o.PuntoObjetoAPixel(new PointF(o.Ancho /2, 0)), punto_centro_rotacion);

                        Rectangle rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlRotacion));
                        g.FillEllipse(Brushes.LightGreen, rPixel);
                        g.DrawEllipse(Pens.Black, rPixel);

                        //Control de manipulación intersecciones
                        rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlDeformarNO));
                        g.FillEllipse(Brushes.WhiteSmoke, rPixel);
                        g.DrawEllipse(Pens.Black, rPixel);
                        rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlDeformarNE));
                        g.FillEllipse(Brushes.WhiteSmoke, rPixel);
                        g.DrawEllipse(Pens.Black, rPixel);
                        rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlDeformarSO));
                        g.FillEllipse(Brushes.WhiteSmoke, rPixel);
                        g.DrawEllipse(Pens.Black, rPixel);
                        rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlDeformarSE));
                        g.FillEllipse(Brushes.WhiteSmoke, rPixel);
                        g.DrawEllipse(Pens.Black, rPixel);

                        //Manipulación de lados
                        rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlDeformarN));
                        g.FillRectangle(Brushes.WhiteSmoke, rPixel);
                        g.DrawRectangle(Pens.Black, rPixel);
                        rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlDeformarS));
                        g.FillRectangle(Brushes.WhiteSmoke, rPixel);
                        g.DrawRectangle(Pens.Black, rPixel);
                        rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlDeformarE));
                        g.FillRectangle(Brushes.WhiteSmoke, rPixel);
                        g.DrawRectangle(Pens.Black, rPixel);
                        rPixel = Rectangle.Round(o.RectObjetoAPixel(o.AreaControlDeformarO));
                        g.FillRectangle(Brushes.WhiteSmoke, rPixel);
                        g.DrawRectangle(Pens.Black, rPixel);
                    }
                }
            }
            //Recuperar la configuración gráfica que había guardada
            g.Restore(save_state);
            if (OnFinalizarDibujado != null)
            {
                OnFinalizarDibujado(this);
            }
        }

        /// <summary>
        /// Devuelve el objeto en una posición de pixel concreta
        /// </summary>
        /// <param name="pixel">Posición de pixel</param>
        /// <returns>Objeto situado en la posición de pixel. Si no hay ningún objeto en la posición de pixel devolverá el valor null</returns>
        public IXVENIAObjeto ObjetoEnPixel(Point pixel)
        {
            // Objects are tested from front to back, so the first match is the topmost one under
            // the pixel.
            foreach (IXVENIAObjeto o in ObjetosZInverso)
            {
                // Hidden objects, and the root object unless PermitirSeleccionarObjetoRaiz is set,
                // are never returned even when they cover the pixel.
                if (o.Seleccionable && o.Visible && o.ContienePixel(pixel))
                {
                    return o;
                }
            }
            return null;
        }
    }
}
