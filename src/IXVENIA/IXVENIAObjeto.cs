/*
 * Base class for items in a nested drawing scene. Each item keeps a rectangle in its parent's
 * coordinates, a rotation angle, a Z value and a list of child items, and subclasses supply only
 * DibujarObjeto. MatrizMundo chains the root's _MatrizEscena with every ancestor's MatrizObjeto
 * down to this item, and every pixel/object conversion runs points through that matrix or its
 * inverse. Dibujar sets that matrix on the Graphics, optionally paints a highlight, calls
 * DibujarObjeto, then recurses into the children in ascending Z and restores the Graphics state.
 * The matrix properties reuse per-instance scratch matrices, so a result is valid only until the
 * next get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PelveBex.IXVENIA
{
    public abstract class IXVENIAObjeto : Panel
    {

        /// <summary>
        /// Static, so every instance shares these same two objects.
        /// </summary>
        internal static SolidBrush BrushBrillo = new SolidBrush(Color.Gold);

        internal static Pen PenBrillo = new Pen(Color.FromArgb(192, 168, 117));

        /// <summary>
        /// Set only by AñadirHijo and cleared by Eliminar. Null marks a root, whose transform comes
        /// from _MatrizEscena instead of a parent.
        /// </summary>
        private IXVENIAObjeto _Padre = null;
        /// <summary>
        /// Location is in the parent's coordinate space, or in scene space for a root. Width and
        /// Height are in the object's own units, which MatrizObjeto scales by 1/zoom when
        /// AreaFijaEnPixels is set.
        /// </summary>
        private RectangleF _Area = new RectangleF();
        /// <summary>
        /// Degrees, as passed to Matrix.RotateAt, with the area's centre as the pivot.
        /// </summary>
        private float _Angulo = 0;
        /// <summary>
        /// Orders only siblings: Hijos sorts ascending for drawing and HijosZInverso descending.
        /// </summary>
        private float _Z = 0;
        private bool _AreaFijaEnPixels = false;
        private bool _Seleccionado;
        private bool _Seleccionable = true;
        private bool _Visible = true;
        /// <summary>
        /// Kept in insertion order. Indice reports a position in this raw list, while drawing order
        /// comes from Hijos.
        /// </summary>
        private List<IXVENIAObjeto> _Hijos = new List<IXVENIAObjeto>();
        /// <summary>
        /// When true, Dibujar paints a gradient under the object and a white outline over it, and
        /// IXVENIAObjeto_Forma skips its own fill.
        /// </summary>
        private bool _Brillar;
        
        /// <summary>
        /// Dibujar calls this with the Graphics already in object space, so area starts at (0,0)
        /// and has the rounded Area size.
        /// </summary>
        protected abstract void DibujarObjeto(Graphics g, Rectangle area);

        internal bool Brillar
        {
            get { return _Brillar; }
            set { _Brillar = value; }
        }

        private string _TextoToolTip = string.Empty;
        private string _TituloToolTip = string.Empty;
        private System.Windows.Forms.ToolTip _tt = new System.Windows.Forms.ToolTip();
        public object Tag { get; set; }
        public object ID { get; set; }

        /// <summary>
        /// Read-only; the link changes only through AñadirHijo and Eliminar.
        /// </summary>
        public IXVENIAObjeto Padre
        {
            get { return _Padre; }
        }

        public RectangleF Area
        {
            get { return _Area; }
            set { _Area = value; }
        }

        public float Angulo
        {
            get { return _Angulo; }
            set { _Angulo = value; }
        }


        public float Z
        {
            get { return _Z; }
            set { _Z = value; }
        }

        /// <summary>
        /// Writes are ignored while Seleccionable is false.
        /// </summary>
        public bool Seleccionado
        {
            get { return _Seleccionado; }
            set
            {
                if (_Seleccionable)
                {
                    _Seleccionado = value;
                }
                else { _Seleccionable = false; }
            }
        }


        public bool Seleccionable
        {
            get { return _Seleccionable; }
            set
            {
                _Seleccionable = value;
                // Turning selection off also clears any current selection, so an unselectable item
                // is never left selected.
                if (value == false)
                {
                    _Seleccionado = false;
                }
            }
        }

        

        /// <summary>
        /// Si es True el tamaño del objeto se conserva invariable a los cambios en el zoom del visualizador
        /// Tambien en este modo, el objeto se mueve en la direccion de las filas y columnas de pixels de la pantalla independientemente de las coordenadas de mundo.
        /// </summary>
        public bool AreaFijaEnPixels
        {
            get { return _AreaFijaEnPixels; }
            set { _AreaFijaEnPixels = value; }
        }

        #region Posicion

        /// <summary>
        /// These shortcuts write straight into _Area, so changing X or Y moves the object in parent
        /// space.
        /// </summary>
        public float X
        {
            get { return _Area.X; }
            set { _Area.X = value; }
        }

        public float Y
        {
            get { return _Area.Y; }
            set { _Area.Y = value; }
        }

        public float Ancho
        {
            get { return _Area.Width; }
            set { _Area.Width = value; }
        }

        public float Alto
        {
            get { return _Area.Height; }
            set { _Area.Height = value; }
        }

        #endregion

        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        /// <summary>
        /// Scene transform, used only while this item is a root. Its elements 0 and 3 supply ZoomX
        /// and ZoomY for the whole subtree.
        /// </summary>
        internal Matrix _MatrizEscena = new Matrix();

        #region Propiedades internas

        internal Matrix MatrizObjeto
        {
            get
            {
                // The same scratch matrix is returned on every get, so it must be reset or
                // transforms would pile up.
                _TempMatrizObjeto.Reset();

                // In pixel-fixed mode the Prepend scale by 1/zoom is applied to points first, so
                // Width and Height render as pixels, and the pivot uses the centre divided by
                // zoom. Example: at zoom 2 a Width of 40 spans 20 units in parent space, with its
                // centre at X + 10.
                if (AreaFijaEnPixels)
                {
                    _TempMatrizObjeto.Translate(_Area.Location.X, _Area.Location.Y, MatrixOrder.Append);
                    _TempMatrizObjeto.RotateAt(_Angulo, new PointF(_Area.Location.X + Centro.X / ZoomX,
                                                                 _Area.Location.Y + Centro.Y / ZoomY), MatrixOrder.Append);
                    _TempMatrizObjeto.Scale(1f / ZoomX, 1f / ZoomY, MatrixOrder.Prepend);
                }
                else
                {
                    _TempMatrizObjeto.Translate(_Area.Location.X, _Area.Location.Y, MatrixOrder.Append);
                    _TempMatrizObjeto.RotateAt(_Angulo, new PointF(_Area.Location.X + Centro.X,
                                                                 _Area.Location.Y + Centro.Y), MatrixOrder.Append);
                }
                return _TempMatrizObjeto;
            }
        }

        internal Matrix MatrizMundo
        {
            get
            {
                // Built root-down: the scene or parent world matrix goes in first, then Multiply
                // prepends this item's matrix. A point is therefore mapped by MatrizObjeto before
                // the ancestors' transforms.
                _TempMatrizMundo.Reset();
                if (_Padre == null)
                { _TempMatrizMundo.Multiply(_MatrizEscena);}
                else
                { _TempMatrizMundo.Multiply(_Padre.MatrizMundo); }

                _TempMatrizMundo.Multiply(this.MatrizObjeto);
                return _TempMatrizMundo;
            }
        }

        /// <summary>
        /// Sum of the ancestors' Angulo values, not counting this item's own; a root gives 0.
        /// Example: root angle 15, then a parent at 30, gives 45 for this item.
        /// </summary>
        internal float AnguloMundo
        {
            get
            {
                if (_Padre == null)
                { return 0f; }
                return Padre.Angulo + Padre.AnguloMundo;
            }
        }

        /// <summary>
        /// Read from the root's scene matrix. Descendants defer up the chain, so the whole tree
        /// shares one zoom.
        /// </summary>
        protected float ZoomX
        {
            get
            {
                if (_Padre == null)
                {
                    return _MatrizEscena.Elements[0];
                }
                return _Padre.ZoomX;
            }
        }

        protected float ZoomY
        {
            get
            {
                if (_Padre == null)
                {
                    return _MatrizEscena.Elements[3];
                }
                return _Padre.ZoomY;
            }
        }

        /// <summary>
        /// Rotation handle: a 10×10 pixel square centred 24 pixels above the midpoint of the top
        /// edge. In world-sized mode the 24 is divided by ZoomY so the gap stays 24 pixels at any
        /// zoom; in pixel-fixed mode object units are already pixels.
        /// </summary>
        internal RectangleF AreaControlRotacion
        {
            get
            {
                RectangleF r;
                if (AreaFijaEnPixels)
                { r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(_Area.Width / 2, -24)), 5); }
                else
                { r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(_Area.Width / 2, -24 / ZoomY)), 5); }
                // Returned in object coordinates so it can be compared with points from
                // PuntoPixelAObjeto.
                return RectPixelAObjeto(r);
            }
        }

        /// <summary>
        /// The corner handles use radius 5 (10-pixel squares), and the edge-midpoint handles below
        /// use radius 4 (8-pixel squares).
        /// </summary>
        internal RectangleF AreaControlDeformarNO
        {
            get
            {
                RectangleF r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(0, 0)), 5);
                return RectPixelAObjeto(r);
            }
        }

        internal RectangleF AreaControlDeformarNE
        {
            get
            {
                RectangleF r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(_Area.Width, 0)), 5);
                return RectPixelAObjeto(r);
            }
        }

        internal RectangleF AreaControlDeformarSO
        {
            get
            {
                RectangleF r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(0, _Area.Height)), 5);
                return RectPixelAObjeto(r);
            }
        }

        internal RectangleF AreaControlDeformarSE
        {
            get
            {
                RectangleF r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(_Area.Width, _Area.Height)), 5);
                return RectPixelAObjeto(r);
            }
        }

        internal RectangleF AreaControlDeformarN
        {
            get
            {
                RectangleF r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(_Area.Width / 2, 0)), 4);
                return RectPixelAObjeto(r);
            }
        }

        internal RectangleF AreaControlDeformarS
        {
            get
            {
                RectangleF r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(_Area.Width / 2, _Area.Height)), 4);
                return RectPixelAObjeto(r);
            }
        }

        internal RectangleF AreaControlDeformarO
        {
            get
            {
                RectangleF r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(0, _Area.Height / 2)), 4);
                return RectPixelAObjeto(r);
            }
        }

        internal RectangleF AreaControlDeformarE
        {
            get
            {
                RectangleF r = RectDePuntoCentral(PuntoObjetoAPixel(new PointF(_Area.Width, _Area.Height / 2)), 4);
                return RectPixelAObjeto(r);
            }
        }

        #endregion

        #region Propiedades en pixels

        /// <summary>
        /// Scratch array rewritten on each get of PuntosEsquina, so every caller receives the same
        /// array instance.
        /// </summary>
        private PointF[] _TempEsquinas = new PointF[4];
        private PointF[] PuntosEsquina
        {
            get
            {
                _TempEsquinas[0].X = 0;
                _TempEsquinas[0].Y = 0;

                _TempEsquinas[1].X = _Area.Width;
                _TempEsquinas[1].Y = 0;

                _TempEsquinas[2].X = _Area.Width;
                _TempEsquinas[2].Y = _Area.Height;

                _TempEsquinas[3].X = 0;
                _TempEsquinas[3].Y = _Area.Height;

                return _TempEsquinas;
            }
        }

        public RectangleF AreaPixel
        {
            get
            {
                // Maps the local rectangle through MatrizMundo. Only the top-left and bottom-right
                // corners are transformed, and the result is spanned between them.
                return RectObjetoAPixel(new RectangleF(new PointF(), _Area.Size));
            }
            set
            {
                // The pixel rectangle converted to object space is relative to the current
                // location, so the old location is added back as an offset.
                PointF pOriginal = _Area.Location;
                _Area = RectPixelAObjeto(value);
                _Area.X += pOriginal.X;
                _Area.Y += pOriginal.Y;
            }
        }

        /// <summary>
        /// (Aunque se puede utilizar, se recomienda usar AreaPixel)
        /// </summary>
        public PointF[] PuntosPixel
        {
            get
            {
                return new PointF[] {
                    PuntoObjetoAPixel(new PointF(0,0)),
                    PuntoObjetoAPixel(new PointF(Ancho,0)),
                    PuntoObjetoAPixel(new PointF(Ancho,Alto)),
                    PuntoObjetoAPixel(new PointF(0,Alto))
                };
            }

            set
            {
                // Uses value[0..2] as top-left, top-right and bottom-right. Width is the distance
                // p0–p1 and height the distance p1–p2, both in local units.
                PointF p0 = PuntoPixelAObjeto(value[0]);
                _Area.Location = p0;
                PointF p1 = PuntoPixelAObjeto(value[1]);
                PointF p2 = PuntoPixelAObjeto(value[2]);
                float ancho = (float)Math.Sqrt((p1.X - p0.X) * (p1.X - p0.X) + (p1.Y - p0.Y) * (p1.Y - p0.Y));
                float alto = (float)Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
                _Area.Width = ancho;
                _Area.Height = alto;
                // p0 is converted again because setting the location and size changed MatrizMundo:
                // Centro, the rotation pivot, moved.
                p0 = PuntoPixelAObjeto(value[0]);
                _Area.Location = p0;
                PuntoObjetoAPixel(_Area.Location);
                while (!PuntosIguales(value[0], PuntoObjetoAPixel(PuntoPixelAObjeto(value[0]))))
                {
                    break;
                }
                while (!PuntosIguales(value[0], PuntosPixel[0]))
                {

                    break;
                }
                while (!PuntosIguales(value, PuntosPixel))
                {

                    break;
                }
            }
        }
        #endregion

        public RectangleF RectObjetoAPixel(RectangleF rObjeto)
        {
            PointF[] puntos = new PointF[2];
            puntos[0] = rObjeto.Location;
            puntos[1].X = rObjeto.X + rObjeto.Width;
            puntos[1].Y = rObjeto.Y + rObjeto.Height;
            MatrizMundo.TransformPoints(puntos);
            return new RectangleF()
            {
                Location = puntos[0],
                Width = puntos[1].X - puntos[0].X,
                Height = puntos[1].Y - puntos[0].Y
            };
        }

        public RectangleF RectPixelAObjeto(RectangleF rPixel)
        {
            PointF[] puntos = new PointF[2];
            puntos[0] = rPixel.Location;
            puntos[1].X = rPixel.X + rPixel.Width;
            puntos[1].Y = rPixel.Y + rPixel.Height;
            // Invert changes the scratch matrix that MatrizMundo returned; the next get resets and
            // rebuilds it.
            Matrix m = MatrizMundo;
            m.Invert();
            m.TransformPoints(puntos);
            return new RectangleF()
            {
                X = puntos[0].X,
                Y = puntos[0].Y,
                Width = puntos[1].X - puntos[0].X,
                Height = puntos[1].Y - puntos[0].Y
            };
        }

        public PointF PuntoObjetoAPixel(PointF pObjeto)
        {
            PointF[] puntos = new PointF[1];
            puntos[0] = pObjeto;
            MatrizMundo.TransformPoints(puntos);
            return puntos[0];
        }

        public PointF PuntoPixelAObjeto(PointF pPixel)
        {
            PointF[] puntos = new PointF[1];
            puntos[0] = pPixel;
            Matrix m = MatrizMundo;
            m.Invert();
            m.TransformPoints(puntos);
            return puntos[0];
        }

        /// <summary>
        /// Measures a horizontal pixel length in object units as the X difference of two mapped
        /// points. Example: at zoom 2 with no rotation, 10 pixels gives 5.
        /// </summary>
        public float ValorPixelAObjeto(float vPixel)
        {
            return PuntoPixelAObjeto(new PointF(vPixel, 0)).X - PuntoPixelAObjeto(new PointF(0, 0)).X;
        }

        public float ValorObjetoAPixel(float vObjeto)
        {
            return PuntoObjetoAPixel(new PointF(vObjeto, 0)).X - PuntoObjetoAPixel(new PointF(0, 0)).X;
        }

        /// <summary>
        /// Hit test done in local space, so rotation is honoured: the pixel is mapped back and
        /// tested against (0,0,Width,Height). RectangleF.Contains excludes the right and bottom
        /// edges.
        /// </summary>
        public bool ContienePixel(PointF pPixel)
        {
            PointF pPunto = PuntoPixelAObjeto(pPixel);
            RectangleF r = new RectangleF(new PointF(), _Area.Size);
            return r.Contains(pPunto);
        }

        #region Metodos estaticos de Comparacion

        /// <summary>
        /// Tolerance of half a unit. Example: 10.2 and 10.6 match, but 10.0 and 10.6 do not.
        /// </summary>
        private bool CantidadesIguales(float f1, float f2)
        {
            return (Math.Abs(f1 - f2) <= .5);
        }

        private bool PuntosIguales(PointF p1, PointF p2)
        {
            return (CantidadesIguales(p1.X, p2.X) && CantidadesIguales(p1.Y, p2.Y));
        }

        /// <summary>
        /// Iterates over p1's length only, so p2 must have at least as many points.
        /// </summary>
        private bool PuntosIguales(PointF[] p1, PointF[] p2)
        {
            for (int i = 0; i < p1.Length; i++)
            {
                if (!PuntosIguales(p1[i], p2[i])) { return false; }
            }
            return true;
        }

        private bool RectangulosIguales(RectangleF r1, RectangleF r2)
        {
            return (PuntosIguales(r1.Location, r2.Location)
                && CantidadesIguales(r1.Width, r2.Width)
                && CantidadesIguales(r1.Height, r2.Height));
        }

        #endregion



        /// <summary>
        /// Position in the parent's child list in insertion order, not Z order; a root reports 0.
        /// </summary>
        public int Indice
        {
            get
            {
                if (_Padre == null)
                {
                    return 0;
                }
                return _Padre._Hijos.IndexOf(this);
            }
        }

        private PointF _TempCentro;
        /// <summary>
        /// PointF is a struct, so the value returned from the reused field is a copy.
        /// </summary>
        public PointF Centro
        {
            get
            {
                _TempCentro.X = _Area.Width / 2;
                _TempCentro.Y = _Area.Height / 2;
                return _TempCentro;
            }
        }

        /// <summary>
        /// Sorted again on each enumeration. OrderBy is stable, so children with equal Z keep
        /// insertion order.
        /// </summary>
        public IEnumerable<IXVENIAObjeto> Hijos
        {
            get
            { return _Hijos.OrderBy(h => h.Z); }
        }

        public IEnumerable<IXVENIAObjeto> HijosZInverso
        {
            get
            { return _Hijos.OrderByDescending(h => h.Z); }
        }

        /// <summary>
        /// Direct children come first, then every deeper level. Union also drops duplicates.
        /// </summary>
        public IEnumerable<IXVENIAObjeto> Descendientes
        {
            get { return Hijos.Union(Hijos.SelectMany(h => h.Descendientes)); }
        }

        public IEnumerable<IXVENIAObjeto> DescendientesZInverso
        {
            // Each child's descendants before the child and highest Z first, the reverse of
            // drawing order, so the topmost item is found first in hit testing.
            get { return HijosZInverso.SelectMany(h => h.DescendientesZInverso.Union(new[] { h })); }
        }

        /// <summary>
        /// Nearest ancestor first, up to the root.
        /// </summary>
        public IEnumerable<IXVENIAObjeto> Ascendientes
        {
            get
            {
                List<IXVENIAObjeto> l = new List<IXVENIAObjeto>();
                if (_Padre == null) { return l; }
                l.Add(_Padre);
                return l.Union(_Padre.Ascendientes);
            }
        }

        public string TextoToolTip
        {
            get { return _TextoToolTip; }
            set { _TextoToolTip = value; }
        }

        public string TituloToolTip
        {
            get { return _TituloToolTip; }
            set { _TituloToolTip = value; }
        }

        /// <summary>
        /// An object can have only one parent, so it must be detached with Eliminar before being
        /// added elsewhere.
        /// </summary>
        public void AñadirHijo(IXVENIAObjeto objeto)
        {
            if (objeto._Padre != null) { throw new Exception("El objeto que se quiere añadir ya pertenece a otro objeto."); }
            _Hijos.Add(objeto);
            objeto._Padre = this;
        }

        /// <summary>
        /// Objects that are not direct children of this item are ignored.
        /// </summary>
        public void EliminarHijo(IXVENIAObjeto objeto)
        {
            if (_Hijos.Contains(objeto))
            {
                objeto.Eliminar();
            }
        }

        /// <summary>
        /// Detaches only this item; its own children stay attached to it.
        /// </summary>
        public void Eliminar()
        {
            if (_Padre != null)
            {
                _Padre._Hijos.Remove(this);
            }
            _Padre = null;
        }

        private RectangleF _TempArea = new RectangleF();
        private Matrix _TempMatrizObjeto = new Matrix();
        private Matrix _TempMatrizMundo = new Matrix();
        private Matrix _TempMatrizMundoInversa = new Matrix();

        /// <summary>
        /// Square with side 2*radio centred on the point. Example: (100,50) with radio 5 gives
        /// (95,45,10,10).
        /// </summary>
        internal static RectangleF RectDePuntoCentral(PointF pCentral, int radio)
        {
            return new RectangleF(pCentral.X - radio, pCentral.Y - radio, radio * 2, radio * 2);
        }

        public void Dibujar(Graphics g)
        {
            if (!Visible)
            { return; }

            // A clip narrower or shorter than 2 units skips this item and its whole subtree.
            if (g.ClipBounds.Width < 2 || g.ClipBounds.Height < 2)
            { return; }

            // Ancho and Alto are in object units, so in pixel-fixed mode this is a pixel test and
            // otherwise a world-unit test.
            if (Ancho < 1 || Alto < 1)
            { return; }

            // The saved state is restored at the end so siblings don't inherit this transform.
            // Children set their own full world matrix anyway.
            GraphicsState gs = g.Save();
            g.Transform = MatrizMundo;


            // _TempArea's X and Y stay 0, so the rectangle passed on is local to the object's
            // origin.
            _TempArea.Width = _Area.Width;
            _TempArea.Height = _Area.Height;

            Rectangle rect = Rectangle.Round(_TempArea);

            // Highlight: the upper half gets a light gradient and the lower half a stronger one,
            // with angle 90 so the colours run top to bottom.
            if (_Brillar)
            {
                RectangleF r1 = new RectangleF(0, 0, Ancho, Alto / 2);
                LinearGradientBrush b1 = new LinearGradientBrush(r1,
                    Color.FromArgb(255, 233, 205),Color.FromArgb(255, 210, 155),90);
                g.FillRectangle(b1, r1);

                RectangleF r2 = new RectangleF(0, Alto / 2, Ancho, Alto / 2);
                LinearGradientBrush b2 = new LinearGradientBrush(r2,
                    Color.FromArgb(254, 175, 77),Color.FromArgb(254, 218, 123), 90);
                g.FillRectangle(b2, r2);
            }


            DibujarObjeto(g, Rectangle.Round(_TempArea));
            // Children are drawn after DibujarObjeto and before the highlight outline, so the
            // outline lies on top of them.
            foreach (IXVENIAObjeto hijo in Hijos)
            {
                hijo.Dibujar(g);
            }

            if (_Brillar)
            {
                g.DrawRectangle(new Pen(Color.FromArgb(255, 255, 255)), Rectangle.Round(_TempArea));
            }

            g.Restore(gs);

        }

        public override string ToString()
        {
            return this.GetType().Name + ": " + ID;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Updates the control's tooltip only when the given object has text. The title and text
        /// come from that argument, not from this instance.
        /// </summary>
        public void onHover(IXVENIAControl c, IXVENIAObjeto objeto)
        {
            if (!String.IsNullOrEmpty(objeto.TextoToolTip))
            {
                c.ToolTip.ToolTipTitle = objeto.TituloToolTip;
                c.ToolTip.SetToolTip(c, objeto.TextoToolTip);
            }
        }
    }
}
