/*
 * Draws an IXVENIAEscena and turns mouse input into changes to it: selecting objects, dragging the
 * selected ones, resizing or rotating one through its handles, panning the camera and zooming with
 * the wheel. Painting is handed to Escena.Dibujar, and a counter lets callers suspend repainting,
 * which both Refresh and OnPaint check. On a press, OnMouseDown hit-tests through
 * ElementoBajoPixel and either records the pressed handle or updates the selection. OnMouseMove
 * then uses that record and _UltimaPosicionRaton to resize or rotate, or else to pan or move
 * objects, and OnMouseUp clears the record. Refresh also raises an event whenever the scene's root
 * object has changed since the last call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace PelveBex.IXVENIA
{
    public partial class IXVENIAControl : Control
    {
        /// <summary>
        /// Scene drawn and edited by the control; while it is null, painting falls back to the base
        /// control and the mouse handlers return early.
        /// </summary>
        public IXVENIAEscena Escena { get; set; }
        public float? MinZoom { get; set; }
        public float? MaxZoom { get; set; }
        /// <summary>
        /// Reads 1 when there is no scene; writes are ignored without a scene.
        /// </summary>
        public float CamaraZoom
        {
            get
            {
                if (Escena == null) return 1f;
                return Escena.CamaraZoom;
            }
            set
            {
                if (Escena == null) return;
                // This equality test runs before clamping, so a value outside the limits still
                // passes it when it differs from the current zoom.
                if (CamaraZoom == value) return;
                // Clamp to the optional limits; either limit may be left null to leave that side
                // open.
                if (MinZoom != null) value = Math.Max(MinZoom.Value, value);
                if (MaxZoom != null) value = Math.Min(MaxZoom.Value, value);
                // Ratio of new to current zoom, applied below to the camera offset as well as to
                // the zoom.
                float fZoomFactor = value / CamaraZoom;
                // Offsets the camera so the control's centre stays on the same scene point.
                // Example: Width 200, CamaraX 0, zoom 1 to 2 gives factor 2 and CamaraX += (100 +
                // 0) * 1 = 100.
                Escena.CamaraX += (Width / 2f + Escena.CamaraX) * (fZoomFactor - 1);
                Escena.CamaraY += (Height / 2f + Escena.CamaraY) * (fZoomFactor - 1);
                Escena.CamaraZoom *= fZoomFactor;
                Refresh();

                // After scaling, the stored zoom is read back; if it ended 0.1 or more away from
                // the requested value, the value is assigned directly.
                if (Math.Abs(CamaraZoom - value) >= 0.1)
                {
                    Escena.CamaraZoom = value;
                }

                // Raised after every change that passes the early returns, including wheel zooms.
                if (OnZoomModificado != null) OnZoomModificado(this, Escena);
            }
        }
        public IXVENIAControl()
        {
            // User painting with double buffering into the paint message, so the scene is drawn in
            // one pass.
            DoubleBuffered = true;
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.UserMouse |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            
            SetStyle(ControlStyles.SupportsTransparentBackColor, false);
            
            // The tooltip instance exists already here because field initializers run before the
            // constructor body; these settings apply only to that first instance, not to one
            // assigned later through ToolTip.
            ToolTip.ToolTipIcon = ToolTipIcon.Info;
            ToolTip.AutoPopDelay = 2000;
            ToolTip.InitialDelay = 500;
            ToolTip.ReshowDelay = 500;
            

            InitializeComponent();
        }

        /// <summary>
        /// True only in the scene's Edicion selection mode; it enables handle hit-testing in
        /// ElementoBajoPixel and left-drag moving in OnMouseMove.
        /// </summary>
        public bool ModoEdicion => Escena.ModoSeleccion == IXVENIAEscena.TipoModoSeleccionObjetos.Edicion;

        public delegate void Delegate_Objeto_Raton(object sender, IXVENIAObjeto objeto, MouseEventArgs e);
        public delegate void Delegate_ZoomModificado(object sender, IXVENIAEscena escena);

        public event Delegate_Objeto_Raton OnObjetoClick;
        public event Delegate_Objeto_Raton OnObjetoDobleClick;
        public event Delegate_ZoomModificado OnZoomModificado;
        /// <summary>
        /// Raised from Refresh when Escena.ObjetoRaiz differs from the root seen on the previous
        /// Refresh.
        /// </summary>
        public event Delegate_ZoomModificado OnObjetoRaizModificado;

        /// <summary>
        /// When false, right-drag and non-edit left-drag do not pan and the wheel does not zoom.
        /// </summary>
        bool _PermitirManejoCamaraConRaton = false;
        
        public bool PermitirManejoCamaraConRaton
        {
            get { return _PermitirManejoCamaraConRaton; }
            set { _PermitirManejoCamaraConRaton = value; }
        }

        /// <summary>
        /// Root object seen by the last Refresh, kept to detect when the scene's root changes.
        /// </summary>
        IXVENIAObjeto _ObjetoRaiz = null;

        /// <summary>
        /// Count of pending SuspenderRepintado calls; painting is allowed only at zero.
        /// </summary>
        int _DesactivacionesRepintado;
        bool PuedePintar => _DesactivacionesRepintado <= 0;
        /// <summary>
        /// While suspended, only the repaint is skipped; the root-change check still runs.
        /// </summary>
        public override void Refresh()
        {
            if (PuedePintar) base.Refresh();

            if (Escena != null)
            {
                if (_ObjetoRaiz != Escena.ObjetoRaiz)
                {
                    OnObjetoRaizModificado?.Invoke(this, Escena);
                }
                _ObjetoRaiz = Escena.ObjetoRaiz;
            }
        }

        /// <summary>
        /// Calls nest: two suspensions need two ContinuarRepintado calls before painting resumes.
        /// </summary>
        public void SuspenderRepintado()
        {
            _DesactivacionesRepintado++;
        }
        /// <summary>
        /// Never goes below zero, and does not repaint by itself, so call Refresh after the last
        /// resume.
        /// </summary>
        public void ContinuarRepintado()
        {
            if (_DesactivacionesRepintado > 0) _DesactivacionesRepintado--;
        }

        bool _SoloLectura = false;
        public bool SoloLectura
        {
            get
            {
                return _SoloLectura;
            }
            set
            {
                // Setting true forces the scene's selection mode to Ninguno, which turns
                // ModoEdicion off; setting false does not restore the previous mode, and a scene
                // assigned afterwards is not changed.
                _SoloLectura = value;
                if (value && Escena != null)
                {
                    Escena.ModoSeleccion = IXVENIAEscena.TipoModoSeleccionObjetos.Ninguno;
                }
            }
        }

        public System.Windows.Forms.ToolTip ToolTip
        {
            get
            {
                return _tt;
            }
            set
            {
                _tt = value;
            }
        }
        System.Windows.Forms.ToolTip _tt = new System.Windows.Forms.ToolTip();
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }

        /// <summary>
        /// Checks run in order: suspended, no scene (base painting), hidden, zero size; only then
        /// is the scene drawn into the client rectangle.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (PuedePintar == false) return;

            if (Escena == null)
            {
                base.OnPaint(pe);
                return;
            }
            if (Visible == false) return;
            if (Width == 0 || Height == 0) return;

            Escena.Dibujar(pe.Graphics, ClientRectangle);
        }

        /// <summary>
        /// Result of a hit-test: the object under the pixel and, when a handle of a selected object
        /// was hit, which handle and the cursor to show; otherwise those two stay null.
        /// </summary>
        private class ElementoCursor
        {
            public IXVENIAObjeto Objeto { get; set; }
            public IXVENIAEscena.TipoControlManipulacion?
                ControlManipulacion { get; set; }
            public Cursor Cursor { get; set; }
        }

        /// <summary>
        /// Returns null only when there is no scene. Starts from the object at the pixel; in edit
        /// mode a handle hit on a selected object replaces it with that handle's owner.
        /// </summary>
        private ElementoCursor ElementoBajoPixel(Point pixel)
        {
            if (Escena == null) return null;
            ElementoCursor ec = new ElementoCursor();

            ec.Objeto = Escena.ObjetoEnPixel(pixel);
            
            if (ModoEdicion == true)
            {
                // Snapshot of the selected objects in the order ObjetosZInverso gives them; the
                // first object with a hit handle wins.
                var objs = Escena.ObjetosZInverso.Where(o => o.Seleccionado).ToList();
                foreach (IXVENIAObjeto o in objs)
                {
                    // Handles are tested in the fixed order E, O, N, S, NO, SE, NE, SO, then
                    // rotation, each area converted from object coordinates to a pixel rectangle;
                    // when areas overlap, the earlier one wins.
                    if (o.RectObjetoAPixel(o.AreaControlDeformarE)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.SizeWE;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.E;
                        ec.Objeto = o;
                        break;
                    }
                    else
                      if (o.RectObjetoAPixel(o.AreaControlDeformarO)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.SizeWE;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.O;
                        ec.Objeto = o;
                        break;
                    }
                    else
                      if (o.RectObjetoAPixel(o.AreaControlDeformarN)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.SizeNS;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.N;
                        ec.Objeto = o;
                        break;
                    }
                    else
                      if (o.RectObjetoAPixel(o.AreaControlDeformarS)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.SizeNS;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.S;
                        ec.Objeto = o;
                        break;
                    }
                    else
                      if (o.RectObjetoAPixel(o.AreaControlDeformarNO)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.SizeNWSE;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.NO;
                        ec.Objeto = o;
                        break;
                    }
                    else
                      if (o.RectObjetoAPixel(o.AreaControlDeformarSE)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.SizeNWSE;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.SE;
                        ec.Objeto = o;
                        break;
                    }
                    else
                      if (o.RectObjetoAPixel(o.AreaControlDeformarNE)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.SizeNESW;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.NE;
                        ec.Objeto = o;
                        break;
                    }
                    else
                      if (o.RectObjetoAPixel(o.AreaControlDeformarSO)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.SizeNESW;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.SO;
                        ec.Objeto = o;
                        break;
                    }
                    else 
                      if (o.RectObjetoAPixel(o.AreaControlRotacion)
                        .Contains(pixel))
                    {
                        ec.Cursor = Cursors.VSplit;
                        ec.ControlManipulacion =
                            IXVENIAEscena.TipoControlManipulacion.R;
                        ec.Objeto = o;
                        break;
                    }
                }
            }
            return ec;
        }

        /// <summary>
        /// Handle grabbed by a left press; set in OnMouseDown, cleared by any mouse up or by a left
        /// press off a handle.
        /// </summary>
        ElementoCursor _ElementoCursorPulsado;
        /// <summary>
        /// Previous mouse position, the base for every drag delta.
        /// </summary>
        Point _UltimaPosicionRaton;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Escena == null) return;
            // Stored first, so the first move of a drag is measured from the press point.
            _UltimaPosicionRaton = e.Location;

            ElementoCursor ec = ElementoBajoPixel(e.Location);
            // Raised for any button whenever an object or handle owner is under the pointer,
            // before the selection changes.
            if (ec.Objeto != null) OnObjetoClick?.Invoke(this, ec.Objeto, e);

            if (e.Button == MouseButtons.Left)
            {
                if (ec.ControlManipulacion != null)
                {
                    _ElementoCursorPulsado = ec;
                }
                else
                {
                    _ElementoCursorPulsado = null;
                    IXVENIAObjeto o = Escena.ObjetoEnPixel(e.Location);
                    // Only Shift alone or Control alone toggles; with both held the plain-click
                    // branch runs.
                    if (ModifierKeys == Keys.Shift || ModifierKeys == Keys.Control)
                    {
                        if (o != null) o.Seleccionado = !o.Seleccionado;
                    }
                    else
                    {
                        // Clicking empty space or an unselected object replaces the selection;
                        // clicking an already selected object keeps the whole selection so it can
                        // be dragged as a group.
                        if (o == null || o.Seleccionado == false)
                        {
                            var se = Escena.Objetos.Where(ob => ob.Seleccionado);
                            foreach (var s in se)
                            {
                                s.Seleccionado = false;
                            }

                            if (o != null) o.Seleccionado = true;
                        }
                    }
                }

                Refresh();
            }
        }

        /// <summary>
        /// Ends any handle drag, for any button.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _ElementoCursorPulsado = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Escena == null) return;

            // Handle drag path: runs instead of panning and moving, and returns at the end.
            if (_ElementoCursorPulsado != null)
            {
                if (_ElementoCursorPulsado.ControlManipulacion != null)
                {
                    if (e.Location.X != _UltimaPosicionRaton.X ||
                        e.Location.Y != _UltimaPosicionRaton.Y)
                    {
                        IXVENIAObjeto o = _ElementoCursorPulsado.Objeto;
                        // Both points are converted into the object's coordinates, so resize
                        // deltas follow the object's own axes rather than the screen's.
                        float incX = (o.PuntoPixelAObjeto(e.Location).X -
                            o.PuntoPixelAObjeto(_UltimaPosicionRaton).X);
                        float incY = (o.PuntoPixelAObjeto(e.Location).Y -
                            o.PuntoPixelAObjeto(_UltimaPosicionRaton).Y);
                        float incXNoIluminado = incX;
                        float incYNoIluminado = incY;

                        // Width-to-height ratio before this step, used for the Shift constraint
                        // below.
                        float fAS = o.Ancho / o.Alto;

                        if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.E)
                        {
                            _ElementoCursorPulsado.Objeto.Ancho += incXNoIluminado;
                        }
                        else if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.O)
                        {
                            // West-side handles shrink the width and shift X by the same amount so
                            // X + Ancho stays fixed: X 0 and Ancho 100 with incX 10 give X 10 and
                            // Ancho 90.
                            _ElementoCursorPulsado.Objeto.Ancho -= incXNoIluminado;
                            _ElementoCursorPulsado.Objeto.X += incXNoIluminado;
                        }
                        else if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.N)
                        {
                            _ElementoCursorPulsado.Objeto.Alto -= incYNoIluminado;
                            _ElementoCursorPulsado.Objeto.Y += incYNoIluminado;
                        }
                        else if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.S)
                        {
                            _ElementoCursorPulsado.Objeto.Alto += incYNoIluminado;
                        }
                        else if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.SE)
                        {
                            _ElementoCursorPulsado.Objeto.Alto += incYNoIluminado;
                            _ElementoCursorPulsado.Objeto.Ancho += incXNoIluminado;
                        }
                        else if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.SO)
                        {
                            _ElementoCursorPulsado.Objeto.Alto += incYNoIluminado;
                            _ElementoCursorPulsado.Objeto.Ancho -= incXNoIluminado;
                            _ElementoCursorPulsado.Objeto.X += incXNoIluminado;
                        }
                        else if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.NE)
                        {
                            _ElementoCursorPulsado.Objeto.Alto -= incYNoIluminado;
                            _ElementoCursorPulsado.Objeto.Ancho += incXNoIluminado;
                            _ElementoCursorPulsado.Objeto.Y += incYNoIluminado;
                        }
                        else if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.NO)
                        {
                            _ElementoCursorPulsado.Objeto.Alto -= incYNoIluminado;
                            _ElementoCursorPulsado.Objeto.Ancho -= incXNoIluminado;
                            _ElementoCursorPulsado.Objeto.Y += incYNoIluminado;
                            _ElementoCursorPulsado.Objeto.X += incXNoIluminado;
                        }
                        else if (_ElementoCursorPulsado.ControlManipulacion == IXVENIAEscena.TipoControlManipulacion.R)
                        {
                            // Rotation uses the raw horizontal pixel delta: one unit of Angulo per
                            // pixel.
                            _ElementoCursorPulsado.Objeto.Angulo += e.Location.X - _UltimaPosicionRaton.X;
                        }

                        // Width and height are held at 5 or more; for west and north handles the
                        // position is moved back by whatever the clamp added, keeping the opposite
                        // edge fixed. Example: O drag, Ancho 8, incX 6 gives Ancho 2 and X + 6;
                        // the clamp gives Ancho 5, so X - 3, net X + 3, and X + Ancho is
                        // unchanged.
                        float minTam = 5;
                        float anchoPrevio = _ElementoCursorPulsado.Objeto.Ancho;
                        float altoPrevio = _ElementoCursorPulsado.Objeto.Alto;
                        _ElementoCursorPulsado.Objeto.Ancho = Math.Max(_ElementoCursorPulsado.Objeto.Ancho, minTam);
                        _ElementoCursorPulsado.Objeto.Alto = Math.Max(_ElementoCursorPulsado.Objeto.Alto, minTam);
                        var cm = _ElementoCursorPulsado.ControlManipulacion;
                        if (cm == IXVENIAEscena.TipoControlManipulacion.O || cm == IXVENIAEscena.TipoControlManipulacion.SO || cm == IXVENIAEscena.TipoControlManipulacion.NO)
                            _ElementoCursorPulsado.Objeto.X -= _ElementoCursorPulsado.Objeto.Ancho - anchoPrevio;
                        if (cm == IXVENIAEscena.TipoControlManipulacion.N || cm == IXVENIAEscena.TipoControlManipulacion.NE || cm == IXVENIAEscena.TipoControlManipulacion.NO)
                            _ElementoCursorPulsado.Objeto.Y -= _ElementoCursorPulsado.Objeto.Alto - altoPrevio;

                        // With Shift held, the width is recomputed from the height using the ratio
                        // from before this step; this runs after the minimum-size clamp.
                        if (ModifierKeys == Keys.Shift)
                        {
                            o.Ancho = o.Alto * fAS;
                        }

                        Refresh();
                    }

                    // Updated even when the pointer did not move, which also runs the hover
                    // notification.
                    ActualizarPosicionRaton(e.Location);
                    return;
                }
            }

            List<IXVENIAObjeto> oSeleccionados = Escena.ObjetosZInverso.Where(
                o => o.Seleccionado).ToList();

            ElementoCursor elementoBajoCursor = ElementoBajoPixel(e.Location);

            // Shows the handle's cursor, or the default one when no handle is under the pointer.
            if(elementoBajoCursor.Cursor==null){
                Cursor = Cursors.Default;
            }else
            Cursor = elementoBajoCursor.Cursor;

            // Panning moves the camera against the pixel delta: right-drag always, and left-drag
            // only outside edit mode.
            if (e.Button == MouseButtons.Right || (e.Button == MouseButtons.Left && !ModoEdicion))
            {
                if (_PermitirManejoCamaraConRaton)
                {
                    Escena.CamaraX -= e.Location.X - _UltimaPosicionRaton.X;
                    Escena.CamaraY -= e.Location.Y - _UltimaPosicionRaton.Y;
                    Refresh();
                }
            }

            if (e.Button == MouseButtons.Left && ModoEdicion)
            {
                if (e.Location.X != _UltimaPosicionRaton.X || e.Location.Y != _UltimaPosicionRaton.Y)
                {
                    foreach (IXVENIAObjeto o in oSeleccionados)
                    {
                        // Skips any selected object that also has a selected ancestor, so only the
                        // topmost selected object of each chain is moved directly.
                        if (!oSeleccionados.Exists(oe => o.Ascendientes.Contains(oe)))
                        {
                            float fIncPantX = e.Location.X - _UltimaPosicionRaton.X;
                            float fIncPantY = e.Location.Y - _UltimaPosicionRaton.Y;

                            // Degrees to radians, then the screen delta is rotated into the
                            // object's world angle and divided by the zoom on each axis. Example:
                            // 90 degrees and delta (10, 0) give (0, -10), or (0, -5) at zoom 2.
                            float angulo = o.AnguloMundo * 2 * (float)Math.PI / 360;
                            double fcosa = Math.Cos(angulo);
                            double fsena = Math.Sin(angulo);
                            float fIncObjReaX = fIncPantX * ((float)fcosa) + fIncPantY * ((float)fsena);
                            float fIncObjReaY = -fIncPantX * ((float)fsena) + fIncPantY * ((float)fcosa);

                            o.X += fIncObjReaX / Escena.CamaraZoomX;
                            o.Y += fIncObjReaY / Escena.CamaraZoomY;
                        }
                    }
                    Refresh();
                }
            }
            ActualizarPosicionRaton(e.Location);
        }

        /// <summary>
        /// Stores the new position and notifies hover. While the pointer stays over objects, the
        /// flag flips on each call, so onHover fires on every second call.
        /// </summary>
        private void ActualizarPosicionRaton(Point posicion)
        {
            _UltimaPosicionRaton = posicion;

            ElementoCursor elementoBajoRaton = ElementoBajoPixel(_UltimaPosicionRaton);
            // _HoverNotificado stops onHover from firing on two consecutive calls.
            if (elementoBajoRaton.Objeto != null && !_HoverNotificado)
            {
                elementoBajoRaton.Objeto.onHover(this, elementoBajoRaton.Objeto);
                _HoverNotificado = true;
                return;
            }

            _HoverNotificado = false;
        }

        /// <summary>
        /// Goes through the CamaraZoom setter, so clamping, centre keeping and the zoom event
        /// apply. Example: zoom 1 becomes 1.1, or about 0.909 for a negative Delta; a Delta of 0
        /// zooms in.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            float fFactorZoom = 1.1f;

            if (PermitirManejoCamaraConRaton)
            {
                if (e.Delta < 0) fFactorZoom = 1 / fFactorZoom;
                CamaraZoom *= fFactorZoom;
            }
        }

        /// <summary>
        /// Raised only for an object that is not the scene's root; clicks on empty space, or with
        /// no scene or no root, are ignored.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (Escena == null) return;
            if (Escena.ObjetoRaiz == null) return;
            ElementoCursor ec = ElementoBajoPixel(e.Location);
            if (ec == null) return;
            if (ec.Objeto == null) return;
            if (ec.Objeto == Escena.ObjetoRaiz) return;
            OnObjetoDobleClick?.Invoke(this, ec.Objeto,e);
        }

        private bool _HoverNotificado=false;
    }
}
