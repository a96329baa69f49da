/*
 * Builds a data-entry window: a header with an image, a title, a composite description, an
 * optional warning banner and an error drop button sits above a left-bar navigator whose pages
 * each wrap one of twenty pre-built category panels. Each category in ListaCategorias is tied to a
 * panel by its NumPanel index into _PanelesCategoria. CrearTab wraps that panel in a new
 * KryptonPage, either for the whole list in ActualizarTabs or one at a time in
 * ListaCategorias.Add. Errors from MostrarErrorEnControl and MostrarErrorGeneral, plus those
 * returned by any GestorClase among the child controls, are regrouped by page into _MenuErrores
 * each time ActualizarMensajesError runs. Changing page rewrites the header description from the
 * matching category and raises cambioTab.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using PelveBex.ToolTip;

namespace PelveBex
{
    /// <summary>
    /// Ventana de introducción de datos con funciones básicas:
    /// <list type="bullet">
    ///     <item>
    ///         <description>Interfaz con categorías / solapas</description>
    ///     </item>
    /// </list>
    /// 
    /// <example>
    /// Inicio rápido:
    /// <list type="bullet">
    ///     <item>
    ///         <description>Configurar la lista de categorías de la ventana</description>
    ///         <description>Por cada categoría añadir a su panel los controles de introducción de datos que sean pertinentes</description>
    ///     </item>
    /// </list>
    /// </example>
    /// </summary>
    public class PGVentana : KryptonForm, PGIGestionErroresVentana
    {
        /// <summary>
        /// Forzar el cierre de esta ventana sin realizar las comprobaciones de seguridad
        /// </summary>
        public static bool ForzarCierre = false;

        #region Atributos Clase Ventana Base

        #region Tabs

        /// <summary>
        /// Backing fields for HabilitarCategorias, MostrarCabecera, SoloLectura and Imagen; the
        /// first two start true, and the navigator and header also begin visible.
        /// </summary>
        bool _HabilitarCategorias = true;
        bool _MostrarCabecera = true;
        bool _SoloLectura = false;
        /// <summary>
        /// Holds the image as it was passed to Imagen, not the resized copy shown in _PBImagen; the
        /// setter compares against this reference to skip repeated assignments.
        /// </summary>
        Image _Imagen = null;

        /// <summary>
        /// Lista de categorias
        /// </summary>
        ListaCategorias _Categorias;
        /// <summary>
        /// Static and shared by every instance. While it is false, the constructor returns before
        /// creating _Categorias, the designer controls or the panel list, so windows built in that
        /// state have those fields null.
        /// </summary>
        public static bool InicializarComponentes = true;

        #region Changes

        /// <summary>
        /// Delegado usado al cambiar de tab
        /// </summary>
        public delegate void CambioTab(int page);

        /// <summary>
        /// Evento que salta cuando se cambia de tab
        /// </summary>
        public event CambioTab cambioTab;

        #endregion
        /// <summary>
        /// Index into _Tab.Pages. It also indexes Categorias, because ActualizarTabs creates one
        /// page per category in list order.
        /// </summary>
        public int TabActual { get { return _Tab.SelectedIndex; } }

        /// <summary>
        /// Lista de las categorías que serán usadas en la ventana
        /// </summary>
        [Category("Atributos Ventana Base"), Description("Lista de las categorías (solapas) del navegador.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(EditorLista), typeof(UITypeEditor))]
        public ListaCategorias Categorias
        {
            get { return _Categorias; }
            set
            {
                // Replacing the list rebuilds every page at once. NumPanel values already stored
                // in the new categories are kept, so each category gets back the same panel and
                // the controls placed in it.
                _Categorias = value;
                ActualizarTabs();
            }
        }
        /// <summary>
        /// Holds the twenty PanelCategoria fields in order, with index 0 being PanelCategoria1. A
        /// category's NumPanel is an index into this list, which is why at most twenty categories
        /// fit.
        /// </summary>
        List<PanelCategoria> _PanelesCategoria = new List<PanelCategoria>();
        /// <summary>
        /// Public fields, so code in forms derived from this window can place controls into a given
        /// panel; EditorBrowsable Never hides them from code completion. Each panel is created with
        /// the window even when no category uses it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria1 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria2 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria3 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria4 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria5 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria6 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria7 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria8 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria9 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria10 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria11 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria12 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria13 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria14 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria15 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria16 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria17 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria18 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria19 = new PanelCategoria();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanelCategoria PanelCategoria20 = new PanelCategoria();
        /// <summary>
        /// Must run once, after InitializeComponent and before any category reaches CrearTab, which
        /// indexes this list by NumPanel. A second call would append the same twenty panels again
        /// at indices 20 to 39.
        /// </summary>
        private void InicializarPaneles()
        {
            _PanelesCategoria.Add(PanelCategoria1);
            _PanelesCategoria.Add(PanelCategoria2);
            _PanelesCategoria.Add(PanelCategoria3);
            _PanelesCategoria.Add(PanelCategoria4);
            _PanelesCategoria.Add(PanelCategoria5);
            _PanelesCategoria.Add(PanelCategoria6);
            _PanelesCategoria.Add(PanelCategoria7);
            _PanelesCategoria.Add(PanelCategoria8);
            _PanelesCategoria.Add(PanelCategoria9);
            _PanelesCategoria.Add(PanelCategoria10);
            _PanelesCategoria.Add(PanelCategoria11);
            _PanelesCategoria.Add(PanelCategoria12);
            _PanelesCategoria.Add(PanelCategoria13);
            _PanelesCategoria.Add(PanelCategoria14);
            _PanelesCategoria.Add(PanelCategoria15);
            _PanelesCategoria.Add(PanelCategoria16);
            _PanelesCategoria.Add(PanelCategoria17);
            _PanelesCategoria.Add(PanelCategoria18);
            _PanelesCategoria.Add(PanelCategoria19);
            _PanelesCategoria.Add(PanelCategoria20);
        }
        /// <summary>
        /// Only acts in design mode, when Site is set; at run time CrearTab docks each panel to
        /// fill its page instead. Every one of the twenty panels gets the navigator width minus 7
        /// pixels per character of the longest page title. For example, a 600-pixel navigator whose
        /// longest title has 7 characters gives 600 - 7 * 7 = 551.
        /// </summary>
        private void AjustarAnchoPanel()
        {
            if (Site != null)
            {
                int maximoCaracteres = 0;
                // With no pages there is no title to measure, so the panels keep their current
                // width.
                if (_Tab.Pages.Count < 1) { return; }
                foreach (var tab in _Tab.Pages)
                {
                    maximoCaracteres = Math.Max(tab.Text.Length, maximoCaracteres);
                }
                foreach (var panel in _PanelesCategoria)
                {
                    panel.Width = _Tab.Width - maximoCaracteres * 7;
                }

            }
        }
        /// <summary>
        /// KryptonPanel whose layout and colour properties are marked Hidden for designer
        /// serialization, so the values CrearTab assigns are not written into the designer code of
        /// the forms that use these panels. Every override passes straight through to the base
        /// member.
        /// </summary>
        public class PanelCategoria : KryptonPanel
        {
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public override DockStyle Dock
            {
                get { return base.Dock; }
                set { base.Dock = value; }
            }
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public override Color BackColor
            {
                get { return base.BackColor; }
                set
                {
                    base.BackColor = value;
                }
            }
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new Size ClientSize
            {
                get { return base.ClientSize; }
                set
                {
                    base.ClientSize = value;
                }
            }
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new Size Size
            {
                get { return base.Size; }
                set { base.Size = value; }
            }
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new PaletteBack StateCommon
            {
                get { return base.StateCommon; }
                // Assignments to StateCommon through a PanelCategoria reference are discarded. The
                // getter still returns the base palette, which is how CrearTab sets its Color1.
                set { }
            }
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public override bool AutoScroll
            {
                get { return base.AutoScroll; }
                set { base.AutoScroll = value; }
            }
            /// <summary>
            /// Read-only here and hidden from the property grid. CrearTab can still set the
            /// position because it holds the panel as a KryptonPanel, and a member declared with
            /// new is bypassed when accessed through the base type.
            /// </summary>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new Point Location { get { return base.Location; } }
        }

        #endregion
        #region Clases Auxiliares para Categoria

        /// <summary>
        /// Categoría dentro de la ventana.
        /// El uso de ToString debe de devolver el identicativo interno del objeto, puesto que será usado para la gestión de tabs
        /// </summary>
        public class PGCategoriaVentana
        {
            /// <summary>
            /// A NumPanel of -1 means no panel has been assigned yet; ListaCategorias.Add and
            /// ActualizarTabs then give the category the lowest free index from 0 to 19.
            /// </summary>
            int _NumPanel = -1;
            KryptonPage _Pagina;
            string _Titulo, _Descripcion;
            KryptonPanel _Panel;
            bool _IncluirTituloEnDescripcion = true;
            bool _SoloLectura = false;

            /// <summary>
            /// Panel que contiene los controles de la categoría.
            /// No debe de ser usado por diseñador, ya que es configurado por el contenedor 
            /// </summary>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            public KryptonPanel Panel
            {
                get { return _Panel; }

                // Assigned by CrearTab with the panel taken from _PanelesCategoria; SoloLectura
                // applies its flag to whatever panel is stored here.
                set
                {
                    _Panel = value;
                }
            }

            /// <summary>
            /// Página que usa como presentador
            /// </summary>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public KryptonPage Pagina
            {
                // Null until CrearTab runs; Titulo, Descripcion and Visible only push their values
                // to the page once it exists.
                get { return _Pagina; }
                set { _Pagina = value; }
            }

            /// <summary>
            /// Identificador del panel dentro del conjunto interno usado para mapear las distintas categorias con el panel interno usado por cada una ellas.
            /// Este dato se inicializa automaticamente a -1.
            /// </summary>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            public int NumPanel
            {
                // Serialized by the designer, so the index saved in a form's code is reused on
                // load instead of being assigned again, and the category finds the same panel each
                // time.
                get { return _NumPanel; }
                set { _NumPanel = value; }
            }

            /// <summary>
            /// Titulo de la categoría
            /// </summary>
            [Browsable(true), Localizable(true)]
            public string Titulo
            {
                get { return _Titulo; }

                set
                {
                    // The page title is also the text that CategoriaDeControl and
                    // PestañaDeCategoria match errors against, so renaming a category changes
                    // which page its error entries point to.
                    _Titulo = value;
                    if (_Pagina != null)
                    {
                        _Pagina.Text = _Titulo;
                    }
                }
            }

            /// <summary>
            /// Descripcion de la categoria
            /// </summary>
            [Browsable(true), Localizable(true)]
            public string Descripcion
            {
                get { return _Descripcion; }

                set
                {
                    _Descripcion = value;
                    // Only the page's TextDescription changes here. The window header picks up the
                    // value the next time PonerDescripcionEnVentana runs, on a page change or when
                    // the window is shown.
                    if (_Pagina != null) { _Pagina.TextDescription = _Descripcion; }
                }
            }

            /// <summary>
            /// Indica si la categoría es visible en la ventana.
            /// Si se cambia puede no aplicarse este cambio a nivel visual si es llamado cuando se está editando la ventana.
            /// </summary>
            [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            public bool Visible
            {
                // Reads false while no page exists, and a value set before CrearTab runs is
                // dropped, so a category cannot be hidden before it has a page.
                get { return _Pagina?.Visible ?? false; }
                set
                {
                    if (_Pagina != null)
                    { _Pagina.Visible = value; }
                }
            }

            /// <summary>
            /// Permite que en la descripción de la categoría aparezca "Título : Descripción" o sólo "Descripción".
            /// </summary>
            [Browsable(true), Description("Indica si en la descripción de la ventana aparece Titulo : Descripción ó sólo Descripción")]
            public bool IncluirTituloEnDescripcion { get => _IncluirTituloEnDescripcion; set => _IncluirTituloEnDescripcion = value; }

            /// <summary>
            /// Indica si el la página está en modo sólo lectura
            /// </summary>
            public bool SoloLectura
            {
                get => _SoloLectura;
                set
                {
                    // Skipping unchanged values avoids walking the panel's controls again.
                    // CrearTab does not read this flag, so a value set before the category has a
                    // panel is only stored.
                    if (_SoloLectura == value) return;
                    _SoloLectura = value;
                    if (Panel != null)
                    {
                        PGUtilidades.SoloLecturaContenedor(Panel, _SoloLectura);
                    }
                }
            }

            public override string ToString()
            {
                // Returns Titulo, which stays null until a title is set.
                return Titulo;
            }
        }
        /// <summary>
        /// Colección de categorias de navegador que detecta la arquitectura del navegador y realiza las tareas correspondientes automaticamente ante operaciones básicas de una colección (Add, Clear, Create, etc)
        /// </summary>
        public class ListaCategorias : List<PGCategoriaVentana>
        {
            /// <summary>
            /// Owning window; the list works directly on its navigator, its panel list and its
            /// CrearTab method.
            /// </summary>
            PGVentana _Contenedor;

            public ListaCategorias(PGVentana contenedor)
            {
                _Contenedor = contenedor;
            }

            /// <summary>
            /// Obtiene la página actual
            /// </summary>
            /// <returns></returns>
            public KryptonPage PaginaActual()
            {
                // Returns null when the navigator has no selected page.
                return _Contenedor._Tab.SelectedPage;
            }

            /// <summary>
            /// Añade un tab al navegador manteniendo el foco actual
            /// </summary>
            /// <param name="tab"></param>
            public new void Add(PGCategoriaVentana tab)
            {
                // This Add hides List.Add rather than overriding it, so it only runs when called
                // through a ListaCategorias reference. Additions made through the base type or
                // AddRange create no page until ActualizarTabs rebuilds the pages. The category
                // enters the list before its panel is chosen; because its NumPanel is still -1, it
                // does not block any slot.
                base.Add(tab);
                // Remembered so the selection can be put back after the new page has been selected
                // once.
                KryptonPage selected = _Contenedor._Tab.SelectedPage;
                if (tab.NumPanel == -1)
                {
                    // Takes the lowest index that no category uses: with panels 0, 1 and 3 taken,
                    // the new category gets 2. When all twenty are taken it throws, and by then
                    // the category has already been added to the list.
                    for (int i = 0; i < 20; i++)
                    {
                        if (!Exists(item => { return item.NumPanel == i; }))
                        {
                            tab.NumPanel = i;
                            break;
                        }
                    }
                    if (tab.NumPanel == -1)
                    {
                        throw new Exception("No se pueden crear mas de 20 paneles");
                    }
                }
                // The navigator needs a handle before pages are built and added. Each
                // Application.DoEvents call processes pending window messages, so creation and
                // layout run between steps, and any other queued UI events may also run inside
                // Add.
                if (!_Contenedor._Tab.Created)
                {
                    _Contenedor._Tab.CreateControl();
                }
                Application.DoEvents();
                var p = _Contenedor.CrearTab(tab, tab.NumPanel);
                if (!p.Created)
                {
                    p.CreateControl();
                }
                Application.DoEvents();
                // The page is added, panel widths are adjusted (in design mode only), and the new
                // page is selected once. Each selection change goes through
                // _Tab_SelectedPageChanged, so cambioTab can be raised for the new page and again
                // when the earlier page is restored.
                _Contenedor._Tab.Pages.Add(p);
                _Contenedor.AjustarAnchoPanel();
                Application.DoEvents();
                _Contenedor._Tab.SelectedPage = p;
                Application.DoEvents();
                // With no earlier selection, the new page stays selected.
                if (selected != null)
                {
                    _Contenedor._Tab.SelectedPage = selected;
                }
            }
        }
        /// <summary>
        /// Clase auxiliar para editar el atributo tabs
        /// Extraida de <see cref="https://docs.microsoft.com/es-es/dotnet/api/system.componentmodel.design.collectioneditor.destroyinstance?redirectedfrom=MSDN&view=netframework-4.8#System_ComponentModel_Design_CollectionEditor_DestroyInstance_System_Object_"/>
        /// </summary>
        private class MiCollectionEditor : System.ComponentModel.Design.CollectionEditor
        {
            public MiCollectionEditor(Type t) : base(t) { }
            /// <summary>
            /// Called when a category is removed in the designer's collection editor. If the
            /// category had a panel, each control in that panel is removed from the Controls of the
            /// window's Parent, and the panel is then emptied, so the slot comes back free with
            /// nothing in it. Context.Instance has to be the PGVentana being edited.
            /// </summary>
            protected override void DestroyInstance(object instance)
            {
                base.DestroyInstance(instance);
                var datos = (PGCategoriaVentana)instance;
                if (datos.NumPanel != -1)
                {
                    var v = (Context.Instance as PGVentana);
                    foreach (Control c in v._PanelesCategoria[datos.NumPanel].Controls)
                    {
                        v.Parent.Controls.Remove(c);
                    }
                    v._PanelesCategoria[datos.NumPanel].Controls.Clear();
                }
            }
        }
        private class EditorLista : UITypeEditor
        {
            /// <summary>
            /// Edits ListaCategorias through MiCollectionEditor, so removals go through its
            /// DestroyInstance.
            /// </summary>
            CollectionEditor _Editor = new MiCollectionEditor(typeof(ListaCategorias));
            /// <summary>
            /// After the editor closes, OnComponentChanged tells the designer the window changed.
            /// ActualizarTabs then rebuilds every page from whatever the editor left in the list.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                var c = context.Instance as PGVentana;
                var retorno = _Editor.EditValue(context, provider, value);
                context.OnComponentChanged();
                c.ActualizarTabs();
                return retorno;
            }
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return _Editor.GetEditStyle(context);
            }
        }

        #endregion
        #region PaginaActual

        /// <summary>
        /// Wraps the panel at _PanelesCategoria[posicion] in a new page and links both to the
        /// category before returning, so the category's property setters reach them. At run time
        /// the page Name is the title, so two categories with the same title give pages with the
        /// same name; in design mode a fresh GUID keeps names distinct.
        /// </summary>
        KryptonPage CrearTab(PGCategoriaVentana tab, int posicion)
        {
            KryptonPage newPage = new KryptonPage();
            newPage.Text = tab.Titulo;
            if (Site == null)
            {
                newPage.Name = tab.Titulo;
            }
            else
            {
                newPage.Name = Guid.NewGuid().ToString();
            }
            // The panel is sized to the navigator's client area and made transparent. At run time
            // Dock Fill then controls the size; in design mode the explicit size stays and
            // AjustarAnchoPanel narrows it.
            KryptonPanel GPContenedor = _PanelesCategoria[posicion];
            GPContenedor.Location = new Point(0, 0);
            GPContenedor.Size = _Tab.ClientSize;
            GPContenedor.AutoScroll = true;
            GPContenedor.BackColor = Color.Transparent;
            GPContenedor.StateCommon.Color1 = Color.Transparent;
            if (Site == null)
            {
                GPContenedor.Dock = DockStyle.Fill;
            }
            // Handles for the panel and the page are created and layout is performed before the
            // page is returned. Adding the panel to the new page's Controls takes it off any
            // earlier page, which is how ActualizarTabs reuses panels.
            GPContenedor.CreateControl();
            tab.Panel = GPContenedor;
            tab.Pagina = newPage;
            newPage.Controls.Add(GPContenedor);

            newPage.CreateControl();
            newPage.PerformLayout();
            return newPage;
        }
        /// <summary>
        /// Discards every page and builds one per category in list order, which keeps page index i
        /// matched to Categorias[i], the mapping CategoriaSeleccionada and
        /// PonerDescripcionEnVentana rely on. The panels survive the Clear in _PanelesCategoria and
        /// are moved into the new pages. Unlike ListaCategorias.Add, it does not restore the
        /// previous selection.
        /// </summary>
        void ActualizarTabs()
        {
            _Tab.Pages.Clear();
            //Lista de categorias
            //  Comprobar cuales no se usan y mirar la posición más baja del panel capaz de iniciar un navegador
            int indice = 0;
            foreach (var tab in _Categorias)
            {
                if (tab.NumPanel == -1)
                {
                    // Slots are checked against the whole list, including later categories. With
                    // NumPanel values [-1, 0], the first category skips 0, which the second holds,
                    // and gets 1. When all twenty are in use it throws, leaving the pages built so
                    // far in place.
                    for (int i = 0; i < 20; i++)
                    {
                        if (!_Categorias.Exists(item => { return item.NumPanel == i; }))
                        {
                            tab.NumPanel = i;
                            break;
                        }
                    }
                    if (tab.NumPanel == -1)
                    {
                        throw new Exception("No se pueden crear mas de 20 paneles");
                    }
                }

                KryptonPage newPage = CrearTab(tab, tab.NumPanel);
                _Tab.Pages.Add(newPage);
                AjustarAnchoPanel();
                indice++;
            }
        }

        /// <summary>
        /// Página que se encuentra seleccionada
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PGCategoriaVentana CategoriaSeleccionada
        {
            get
            {
                // Null when nothing is selected or when the selected index has no category in the
                // list.
                if (Categorias.Count > _Tab.SelectedIndex && _Tab.SelectedIndex >= 0)
                {
                    return Categorias[_Tab.SelectedIndex];
                }
                return null;
            }
            set
            {
                // Ignores null and categories not in this list. The category must already have a
                // page, and it is only selected when the last Visible value set on that page was
                // true, so hidden categories cannot be selected this way.
                if (value != null && Categorias.Contains(value))
                {
                    if (value.Pagina.LastVisibleSet)
                    {
                        _Tab.SelectedIndex = Categorias.IndexOf(value);
                    }
                }
            }
        }
        #endregion

        #endregion
        #region Atributos Visuales Nativos

        /// <summary>
        /// Tamaño de la ventana.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size Size
        {
            // Hidden from the property grid and from designer serialization, so the window size is
            // not written into the code of derived forms; values pass straight to the base form.
            get { return base.Size; }
            set
            {
                base.Size = value;
            }
        }

        /// <summary>
        /// Tamaño de la ventana.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size ClientSize
        {
            // Not serialized by the designer either, although it stays visible in the property
            // grid.
            get { return base.ClientSize; }
            set
            {
                base.ClientSize = value;
            }
        }

        /// <summary>
        /// Título de la ventana. Anula la propiedad Text
        /// </summary>
        [Category("Atributos Ventana Base"), Description("Título de la ventana"), Localizable(true)]
        public string Titulo
        {
            // Writes both the header label and the form's Text. Setting Text raises TextChanged,
            // whose handler copies Text into _LTitulo again, so the label follows Text even when
            // Text is set directly.
            get { return _LTitulo.Text; }
            set
            {
                _LTitulo.Text = value;
                Text = value;
            }
        }

        /// <summary>
        /// Tiene la misma funcion que _LDescripcionPlus.TextoCompuesto.Apartados[0].Valor
        /// </summary>
        [Category("Atributos Ventana Base"), Description("Texto de descripción que aparece bajo el título."), Localizable(true)]
        public string Descripcion
        {
            get
            {
                // Reads the first apartado of the composite label, or an empty string when there
                // is none.
                return _LDescripcionPlus.TextoCompuesto.Apartados.Count > 0 ? _LDescripcionPlus.TextoCompuesto.Apartados[0].Valor : "";
            }
            set
            {
                // Resets the composite text to an empty title and exactly one apartado built from
                // value, then repaints. PonerDescripcionEnVentana uses this reset before appending
                // the category's own apartado.
                _LDescripcionPlus.TextoCompuesto.Titulo = "";
                _LDescripcionPlus.TextoCompuesto.Apartados.Clear();
                _LDescripcionPlus.TextoCompuesto.Apartados.Add(new PGTextoCompuesto.Apartado(value));
                _LDescripcionPlus.Refresh();
            }
        }

        /// <summary>
        /// Imagen que aparece en la cabecera de la ventana
        /// </summary>
        [Category("Atributos Ventana Base"), Description("Imagen de la ventana")]
        public Image Imagen
        {
            get
            {
                return _Imagen;
            }
            set
            {
                // A reference that is already shown is ignored. Null clears the picture and the
                // window icon.
                if (_Imagen == value)
                {
                    return;
                }
                if (value == null)
                {
                    _Imagen = value;
                    _PBImagen.BackgroundImage = null;
                    Icon = null;
                    return;
                }
                // The header picture is rescaled to the picture box's client area only when the
                // sizes differ, so an image that is already the right size is shown as passed.
                if (value.Size != _PBImagen.ClientRectangle.Size)
                {
                    _PBImagen.BackgroundImage = PGUtilidades.GenerarBitmapDeImagen(value, _PBImagen.ClientRectangle.Size);
                }
                else
                {
                    _PBImagen.BackgroundImage = value;
                }
                // A 16x16 copy becomes the window icon. Icon.FromHandle does not take ownership of
                // the handle, so the icon is cloned to get one that owns its own data, and the
                // handle from GetHicon is then released with DestroyIcon. Without that call, each
                // assignment would keep one icon handle alive.
                IntPtr hIcon = PGUtilidades.GenerarBitmapDeImagen(value, new Size(16, 16)).GetHicon();
                Icon = (Icon)Icon.FromHandle(hIcon).Clone(); //Se clona para evitar el error de recurso externo usado
                PGUtilidades.User32.DestroyIcon(hIcon);
                _Imagen = value;
            }
        }
        /// <summary>
        /// Indica si se habilitan las categorias de la ventana o se quaeda todo en la misma página
        /// </summary>
        [Category("Atributos Ventana Base"), Description("Indica si se usa o no el navegador de categorías.")]
        public bool HabilitarCategorias
        {
            get { return _HabilitarCategorias; }
            set
            {
                // When disabled, the navigator is hidden and shrunk to 0x0 at the origin but keeps
                // its pages and panels. PonerDescripcionEnVentana then does nothing, and
                // ActualizarMensajesError merges control errors into the general heading when one
                // exists.
                _HabilitarCategorias = value;
                _Tab.Visible = value;
                if (value)
                {
                    _Tab.Dock = DockStyle.Fill;
                }
                else
                {
                    _Tab.Dock = DockStyle.None;
                    _Tab.Location = new Point(0, 0);
                    _Tab.Size = new Size(0, 0);
                }
            }
        }

        /// <summary>
        /// Mostrar o no la cabecera de la ventana
        /// </summary>
        [Category("Atributos Ventana Base"), Description("Indica si se muestra o no la cabecera.")]
        public bool MostrarCabecera
        {
            get { return _MostrarCabecera; }
            set
            {
                // Shows or hides only the header group; the TextoEspecial banner is a separate
                // control and keeps its own visibility.
                _MostrarCabecera = value;
                _GPCabecera.Visible = _MostrarCabecera;
            }
        }

        /// <summary>
        /// Modo de sólo lectura que evita las modificaciones pero permite las consultas.
        /// Los controles seguirán activados pero se aplicará el modo de sólo lectura directamente sobre todos los controles que sea posible.
        /// </summary>
        [Category("Atributos Ventana Base"), Description("Indica si la ventana está en modo solo lectura o no.")]
        public bool SoloLectura
        {
            get { return _SoloLectura; }
            set
            {
                // The flag is pushed into each category in the list at this moment, and each one
                // applies it to its panel; categories added later do not receive it.
                if (_SoloLectura == value) { return; }
                _SoloLectura = value;
                foreach (var categ in _Categorias)
                {
                    categ.SoloLectura = _SoloLectura;
                }
            }
        }

        /// <summary>
        /// Top-docked warning banner that stays in this window's Controls only while TextoEspecial
        /// is not empty. It is not part of components, so Dispose releases it separately.
        /// </summary>
        KryptonHeader _CabeceraTextoEspecial = new KryptonHeader();

        /// <summary>
        /// Texto especial que aparece en la parte superior de la cabecera
        /// </summary>
        [Category("Atributos Ventana Base"), Description("Mensaje especial que aparece en la parte superior de la ventana."), Localizable(true)]
        public string TextoEspecial
        {
            get { return _CabeceraTextoEspecial.Values.Heading; }
            set
            {
                // Setting the current text again does nothing, which also skips the Controls
                // changes below.
                if (value == _CabeceraTextoEspecial.Values.Heading)
                {
                    return;
                }
                _CabeceraTextoEspecial.Values.Heading = value;

                // An empty text takes the banner out of Controls; the banner object stays alive
                // for later use.
                if (value == "")
                {
                    if (this.Controls.Contains(_CabeceraTextoEspecial))
                    {
                        this.Controls.Remove(_CabeceraTextoEspecial);
                        _CabeceraTextoEspecial.Visible = false;
                    }
                }
                else
                {

                    // Removing _GPCabecera and adding it back after the banner leaves it last in
                    // Controls. WinForms lays out docked controls according to their order in that
                    // collection, so the two Top-docked controls stack in the same order every
                    // time the banner appears.
                    if (!this.Controls.Contains(_CabeceraTextoEspecial))
                    {
                        this.Controls.Remove(_GPCabecera);
                        _CabeceraTextoEspecial.Visible = true;
                        this.Controls.Add(_CabeceraTextoEspecial);
                        this.Controls.Add(_GPCabecera);
                    }
                }
            }
        }

        #endregion
        #region Errores y validación

        #region PGIGestionErrores

        /// <summary>
        /// 16x16 icon shown beside each control error in the menu. It is built in the Load handler,
        /// so entries created before Load have no image.
        /// </summary>
        Bitmap _ImagenMenuError;
        /// <summary>
        /// Errors reported explicitly through the Mostrar methods, where a null Control marks a
        /// general error. Errors from GestorClase controls are not stored here; they are read again
        /// on every rebuild.
        /// </summary>
        List<ErrorControl> _ListaErrorControl = new List<ErrorControl>();
        private class ErrorControl
        {
            public ErrorControl(Control c, string error)
            {
                Control = c;
                Error = error;
            }
            public Control Control { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Indica si hay actualmente errores en el formulario
        /// </summary>
        public bool HayErrores
        {
            get
            {
                // Counts only the errors stored in _ListaErrorControl. Messages returned by
                // GestorClase controls are counted on the error button by ActualizarMensajesError,
                // but not here.
                return _ListaErrorControl.Count != 0;
            }
        }

        /// <summary>
        /// Mostrar un error asociado a un control
        /// </summary>
        /// <param name="control"></param>
        /// <param name="error"></param>
        public void MostrarErrorEnControl(Control control, string error)
        {
            // ErrorProvider keeps one message per control and replaces the previous one, while the
            // list keeps every call. Reporting the same control twice therefore leaves one icon
            // but two menu entries and a count of two.
            _ErrorProvider.SetError(control, error);
            _ListaErrorControl.Add(new ErrorControl(control, error));
            ActualizarMensajesError();
        }

        /// <summary>
        /// Mostrar error general
        /// </summary>
        /// <param name="error"></param>
        public void MostrarErrorGeneral(string error)
        {
            // General errors get no ErrorProvider icon and appear only in the menu, under the
            // general errors heading.
            _ListaErrorControl.Add(new ErrorControl(null, error));
            ActualizarMensajesError();
        }

        /// <summary>
        /// Mostrar errores generales por lista
        /// </summary>
        /// <param name="errores"></param>
        public void MostrarErrorGeneral(List<string> errores)
        {
            // All messages are stored before a single menu rebuild.
            foreach (var error in errores)
            {
                _ListaErrorControl.Add(new ErrorControl(null, error));
            }
            ActualizarMensajesError();
        }

        /// <summary>
        /// Eliminar todos los errores de la ventana
        /// </summary>
        public void OcultarErrores()
        {
            // GestorClase providers are cleared first, then this window's provider and list. The
            // rebuild then queries the GestorClase controls again, so any error they still report
            // reappears in the menu and the count.
            OcultarErroresGestorClase(this);
            _ErrorProvider.Clear();
            _ListaErrorControl.Clear();
            ActualizarMensajesError();
        }
        #endregion
        private string CategoriaDeControl(Control c)
        {
            // Walks up the parent chain until it reaches a page of _Tab and returns that page's
            // title; a control outside every page yields an empty string. Because matching happens
            // by title, pages with equal titles cannot be told apart.
            if (c.Parent == null) { return ""; }
            if (c.Parent is KryptonPage && _Tab.Pages.Contains(c.Parent as KryptonPage))
            {
                return (c.Parent as KryptonPage).Text;
            }
            return CategoriaDeControl(c.Parent);
        }
        private KryptonPage PestañaDeCategoria(string categoria)
        {
            // Returns the first page whose text equals the given title exactly, or null.
            foreach (KryptonPage page in _Tab.Pages)
            {
                if (page.Text == categoria) { return page; }
            }
            return null;
        }
        private List<Control> Controles(Control controlPadre, Type clase)
        {
            var lista = new List<Control>();
            // IsSubclassOf excludes clase itself, so only derived types match. The search stops
            // descending at a match, so matches nested inside a matching control are not returned.
            if (controlPadre.GetType().IsSubclassOf(clase))
            {
                lista.Add(controlPadre);
                return lista;
            }
            foreach (Control c in controlPadre.Controls)
            {
                foreach (var cInterno in Controles(c, clase))
                {
                    lista.Add(cInterno);
                }
            }
            return lista;
        }
        private List<GestorClase> GestoresClase(Control controlPadre)
        {
            List<GestorClase> retorno = new List<GestorClase>();
            // Unlike Controles, the is test also matches GestorClase itself. Descent stops at the
            // first GestorClase on each branch, so one nested inside another is not queried by
            // this window. Starting from the window covers the header and every panel attached to
            // a page; unused panels are not children and are skipped.
            if (controlPadre is GestorClase)
            {
                retorno.Add(controlPadre as GestorClase);
                return retorno;
            }
            foreach (Control c in controlPadre.Controls)
            {
                foreach (var cInterno in GestoresClase(c))
                {
                    retorno.Add(cInterno);
                }
            }
            return retorno;
        }
        private List<ErrorControl> ErroresDeGestorClase(Control controlPadre)
        {
            var erroresEnControles = new List<ErrorControl>();
            foreach (GestorClase gc in GestoresClase(controlPadre))
            {
                foreach (var err in gc.DarErroresValidacion())
                {
                    // Each message is tied to its GestorClase control, so it is grouped under the
                    // page that contains that control.
                    erroresEnControles.Add(new ErrorControl(gc, err));
                }
            }
            return erroresEnControles;
        }
        private void OcultarErroresGestorClase(Control controlPadre)
        {
            foreach (GestorClase gc in GestoresClase(controlPadre))
            {
                // Clears each GestorClase's own ErrorProvider; what those controls return from
                // DarErroresValidacion is not changed.
                gc.ErrorProvider.Clear();
            }
        }

        internal void ActualizarMensajesError()
        {
            // Rebuilds the menu from scratch each time, so the first call also removes the
            // designer-made entries. GestorClase errors come first, followed by the explicit ones
            // in the order reported. For example, two general errors and one error on a control in
            // page "Datos" give the general heading with two items, a "Datos" category heading
            // with one item, and button text ending in ": 3".
            _MenuErrores.Items.Clear();
            var ErroresEnControles = ErroresDeGestorClase(this);
            foreach (var ce in _ListaErrorControl) { ErroresEnControles.Add(ce); }

            KryptonContextMenuHeading hError = null;
            KryptonContextMenuItems iError = null;
            foreach (var error in ErroresEnControles.Where(ec => ec.Control == null).Select(ec => ec.Error))
            {
                // The same resource text names the heading and is looked up as a page title. A
                // general error entry therefore only gets a page to jump to when some page has
                // exactly that title; otherwise its Tag is null and clicking it does nothing.
                var tituloErrores = Properties.Resources.PGVentana_ErroresGenerales;
                if (hError == null)
                {
                    hError = new KryptonContextMenuHeading(tituloErrores);
                    iError = new KryptonContextMenuItems();
                    _MenuErrores.Items.Add(hError);
                    _MenuErrores.Items.Add(iError);
                }
                iError.Items.Add(new KryptonContextMenuItem(error)
                {
                    Tag = PestañaDeCategoria(tituloErrores)
                }
                );
                (iError.Items.Last() as KryptonContextMenuItem).Click += MenuItemError_Click;
                //Por defecto sin imagen
            }

            // Pages are visited in navigator order, so category headings follow page order. An
            // error whose control is on no page has an empty category: unless some page has an
            // empty title, it is counted on the button but listed nowhere.
            foreach (KryptonPage pagina in _Tab.Pages)
            {
                var categoria = pagina.Text;
                KryptonContextMenuHeading h = null;
                KryptonContextMenuItems i = null;
                // With categories disabled, control errors join the general heading and item
                // group. When there were no general errors, hError is null and each page still
                // gets its own heading.
                if (!HabilitarCategorias)
                {
                    h = hError;
                    i = iError;
                }
                foreach (var error in ErroresEnControles.Where(o => o.Control != null && CategoriaDeControl(o.Control) == categoria))
                {
                    // The heading and item group are created on a page's first error, and a
                    // separator precedes each later one; when the general group is shared, even
                    // the first control error gets a separator.
                    if (h == null)
                    {
                        h = new KryptonContextMenuHeading(Properties.Resources.PGVentana_Categoria + " " + categoria);
                        i = new KryptonContextMenuItems();
                        _MenuErrores.Items.Add(h);
                        _MenuErrores.Items.Add(i);
                    }
                    else
                    {
                        i.Items.Add(new KryptonContextMenuSeparator());
                    }
                    i.Items.Add(new KryptonContextMenuItem(error.Error)
                    {
                        Tag = PestañaDeCategoria(categoria)
                    }
                    );
                    (i.Items.Last() as KryptonContextMenuItem).Click += MenuItemError_Click;
                    (i.Items.Last() as KryptonContextMenuItem).Image = _ImagenMenuError;
                }
            }

            // The count includes every error gathered, whether or not it is listed.
            if (ErroresEnControles.Count > 0)
            {
                _BErrores.Text = Properties.Resources.PGVentana_NDeErrores + ": " + ErroresEnControles.Count;
                _BErrores.Visible = true;
                // Anclado arriba a la derecha; se recoloca porque, incrustada la ventana en una
                // pestaña, el ancla puede haberse calculado con otro ancho de la cabecera.
                _BErrores.Left = _BErrores.Parent.ClientSize.Width - _BErrores.Width - 10;
            }
            else
            {
                // With no errors the button is hidden; the emptied menu stays attached to it.
                _BErrores.Visible = false;
            }
        }

        private void MenuItemError_Click(object sender, EventArgs e)
        {
            // Tag holds the page chosen when the entry was built. Selecting that page runs
            // _Tab_SelectedPageChanged, which updates the header description and raises cambioTab.
            var menu = sender as KryptonContextMenuItem;
            if (menu.Tag != null && menu.Tag is KryptonPage)
            {
                _Tab.SelectedPage = menu.Tag as KryptonPage;
            }
        }
        private void _BErrores_DropDown(object sender, ContextPositionMenuArgs e)
        {

        }
        #endregion
        #region Funcionamiento Ventana
        #region Constructor de la Clase
        public PGVentana()
        {
            // Returning here leaves the whole window unbuilt, as described at
            // InicializarComponentes.
            if (!InicializarComponentes) { return; }
            _Categorias = new ListaCategorias(this);

            InitializeComponent();
            // The panel list is filled right after InitializeComponent. A derived form's
            // constructor body runs only after this one, so category assignments in its designer
            // code find both the list and the panels ready.
            InicializarPaneles();
            // Both header parts dock to the top. The TextoEspecial assignment below sets the
            // banner heading to empty through the property, which keeps the banner out of Controls
            // until a non-empty text is assigned.
            _CabeceraTextoEspecial.Dock = DockStyle.Top;
            _CabeceraTextoEspecial.Values.Description = "";
            _GPCabecera.Dock = DockStyle.Top;
            // Warning icon for the banner, rescaled to 28x28 pixels.
            _CabeceraTextoEspecial.Values.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Warning, new Size(28, 28));
            _CabeceraTextoEspecial.StateCommon.Border.Width = 0; //Para eliminar el borde izquierdo
            _CabeceraTextoEspecial.HeaderStyle = HeaderStyle.Custom1;
            TextoEspecial = "";
        }

        #endregion

        #region Eventos
        /// <summary>
        /// Al cargar la ventana se inicializan las imagenes necesarias
        /// </summary>
        private void PGVentana_Load(object sender, EventArgs e)
        {
            // Images whose size depends on the laid-out controls are built once the window loads:
            // the menu icon, the 32x32 button image, and the header picture rescaled to the
            // picture box's client area.
            _ImagenMenuError = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Error, new Size(16, 16));
            _BErrores.Values.Image = PGUtilidades.GenerarBitmapDeImagen(PelveBex.Properties.Resources.Error, new Size(32, 32));
            _PBImagen.BackgroundImage = PGUtilidades.GenerarBitmapDeImagen(_PBImagen.BackgroundImage, _PBImagen.ClientRectangle.Size);
            // Uses the same icon handling as the Imagen setter, taken from the header picture, so
            // the window icon matches the image the header shows on load.
            IntPtr hIcon = PGUtilidades.GenerarBitmapDeImagen(_PBImagen.BackgroundImage, new Size(16, 16)).GetHicon();
            Icon = (Icon)Icon.FromHandle(hIcon).Clone(); //Se clona para evitar el error de recurso externo usado
            PGUtilidades.User32.DestroyIcon(hIcon);
        }
        private void GPVentana_TextChanged(object sender, EventArgs e)
        {
            // Keeps the header title equal to the form's Text, including when Text comes from
            // resources or from code that bypasses Titulo.
            _LTitulo.Text = Text;
        }
        private void PGVentana_Layout(object sender, LayoutEventArgs e)
        {
        }
        private void PGVentana_Shown(object sender, EventArgs e)
        {
            // Fills the header description for the page selected when the window first appears.
            PonerDescripcionEnVentana();
        }

        private void _Tab_SelectedPageChanged(object sender, EventArgs e)
        {
            // The description is updated first and cambioTab is raised afterwards with the new
            // index, so subscribers see the header already updated.
            PonerDescripcionEnVentana();
            if (cambioTab != null)
                cambioTab(_Tab.SelectedIndex);
        }

        private void PonerDescripcionEnVentana()
        {
            if (_HabilitarCategorias && _Tab.SelectedIndex >= 0 && _Tab.Pages.Count > 0 && _Tab.SelectedIndex < _Tab.Pages.Count)
            {
                // When there are more pages than categories, for example four pages for three
                // categories with the fourth selected, the selection moves back to index 2. That
                // assignment raises SelectedPageChanged, which runs this method again before the
                // current call continues.
                if (_Tab.SelectedIndex >= Categorias.Count)
                {
                    _Tab.SelectedIndex = Categorias.Count - 1;
                }
                PGCategoriaVentana cat = Categorias[_Tab.SelectedIndex];
                // Resets the composite text to the single apartado left by Descripcion, then
                // appends the category's apartado, with its title or with a null title depending
                // on IncluirTituloEnDescripcion.
                Descripcion = "";
                if (cat.IncluirTituloEnDescripcion)
                {
                    _LDescripcionPlus.TextoCompuesto.Apartados.Add(new PGTextoCompuesto.Apartado(cat.Titulo, cat.Descripcion));
                }
                else
                {
                    _LDescripcionPlus.TextoCompuesto.Apartados.Add(new PGTextoCompuesto.Apartado(null, cat.Descripcion));
                }
                _LDescripcionPlus.Refresh();
            }
        }
        #endregion
        #endregion
        #region Diseñador

        #region Gestion Definicion Disenador

        /// <summary>
        /// Override del método dispose rutinaro en los diseñadores del formulario.
        /// Se libera gestiona la liberación de los recursos que se emplean al:
        /// <list type="bullet">
        ///     <item>Cerrar el formulario</item>
        ///     <item>Cambiar a la vista código</item>
        /// </list>
        /// </summary>
        /// <param name="disposing">parámetro estándar para los métodos <c>.Dispose(bool)</c> </param>
        protected override void Dispose(bool disposing)
        {
            // The banner and the error menu are not in components, and the banner may not be in
            // Controls, so both are disposed here.
            if (disposing && (_CabeceraTextoEspecial != null))
            {
                _CabeceraTextoEspecial.Dispose();
            }
            if (disposing && (_MenuErrores != null))
            {
                _MenuErrores.Dispose();
            }

            // Each of the twenty panels is disposed separately: panels that no category uses are
            // not children of any of the window's controls, so they cannot be reached through
            // Controls.
            if (disposing && PanelCategoria1 != null)
            {
                PanelCategoria1.Dispose();
            }

            if (disposing && PanelCategoria2 != null)
            {
                PanelCategoria2.Dispose();
            }

            if (disposing && PanelCategoria3 != null)
            {
                PanelCategoria3.Dispose();
            }

            if (disposing && PanelCategoria4 != null)
            {
                PanelCategoria4.Dispose();
            }

            if (disposing && PanelCategoria5 != null)
            {
                PanelCategoria5.Dispose();
            }

            if (disposing && PanelCategoria6 != null)
            {
                PanelCategoria6.Dispose();
            }

            if (disposing && PanelCategoria7 != null)
            {
                PanelCategoria7.Dispose();
            }

            if (disposing && PanelCategoria8 != null)
            {
                PanelCategoria8.Dispose();
            }

            if (disposing && PanelCategoria9 != null)
            {
                PanelCategoria9.Dispose();
            }

            if (disposing && PanelCategoria10 != null)
            {
                PanelCategoria10.Dispose();
            }

            if (disposing && PanelCategoria11 != null)
            {
                PanelCategoria11.Dispose();
            }

            if (disposing && PanelCategoria12 != null)
            {
                PanelCategoria12.Dispose();
            }

            if (disposing && PanelCategoria13 != null)
            {
                PanelCategoria13.Dispose();
            }

            if (disposing && PanelCategoria14 != null)
            {
                PanelCategoria14.Dispose();
            }

            if (disposing && PanelCategoria15 != null)
            {
                PanelCategoria15.Dispose();
            }

            if (disposing && PanelCategoria16 != null)
            {
                PanelCategoria16.Dispose();
            }

            if (disposing && PanelCategoria17 != null)
            {
                PanelCategoria17.Dispose();
            }

            if (disposing && PanelCategoria18 != null)
            {
                PanelCategoria18.Dispose();
            }

            if (disposing && PanelCategoria19 != null)
            {
                PanelCategoria19.Dispose();
            }

            if (disposing && PanelCategoria20 != null)
            {
                PanelCategoria20.Dispose();
            }

            // components holds the error provider and the tooltip, both created with it in
            // InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Debe de ser usado únicamente por los diseñadores visuales
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PGVentana));
            PGTextoCompuesto.ParametrosPintado parametrosPintado1 = new PGTextoCompuesto.ParametrosPintado();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            this._GPCabecera = new ComponentFactory.Krypton.Toolkit.KryptonGroup();
            this._BErrores = new ComponentFactory.Krypton.Toolkit.KryptonDropButton();
            this._MenuErrores = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuHeading1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuHeading2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItem1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItem2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this._LTitulo = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._PBImagen = new System.Windows.Forms.PictureBox();
            this._PanelFondo = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._Tab = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this._ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ToolTipVentana = new PGToolTip(this.components);
            this._LDescripcionPlus = new PGLabelCompuesto();
            ((System.ComponentModel.ISupportInitialize)(this._GPCabecera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GPCabecera.Panel)).BeginInit();
            this._GPCabecera.Panel.SuspendLayout();
            this._GPCabecera.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PBImagen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).BeginInit();
            this._PanelFondo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Tab)).BeginInit();
            this._Tab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _GPCabecera
            // 
            this._GPCabecera.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this._GPCabecera.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderForm;
            resources.ApplyResources(this._GPCabecera, "_GPCabecera");
            this._GPCabecera.Name = "_GPCabecera";
            // 
            // _GPCabecera.Panel
            // 
            this._GPCabecera.Panel.Controls.Add(this._BErrores);
            this._GPCabecera.Panel.Controls.Add(this._LDescripcionPlus);
            this._GPCabecera.Panel.Controls.Add(this._LTitulo);
            this._GPCabecera.Panel.Controls.Add(this._PBImagen);
            // 
            // _BErrores
            // 
            resources.ApplyResources(this._BErrores, "_BErrores");
            this._BErrores.DropDownPosition = ComponentFactory.Krypton.Toolkit.VisualOrientation.Left;
            this._BErrores.KryptonContextMenu = this._MenuErrores;
            this._BErrores.Name = "_BErrores";
            this._BErrores.OverrideDefault.Back.Color1 = System.Drawing.Color.LightCoral;
            this._BErrores.OverrideDefault.Back.Color2 = System.Drawing.Color.White;
            this._BErrores.OverrideDefault.Content.ShortText.Color1 = System.Drawing.Color.DarkRed;
            this._BErrores.OverrideFocus.Back.Color1 = System.Drawing.Color.LightCoral;
            this._BErrores.OverrideFocus.Back.Color2 = System.Drawing.Color.White;
            this._BErrores.OverrideFocus.Content.ShortText.Color1 = System.Drawing.Color.DarkRed;
            this._BErrores.Splitter = false;
            this._BErrores.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this._BErrores.StateCommon.Back.Color2 = System.Drawing.Color.White;
            this._BErrores.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this._BErrores.StateCommon.Border.Rounding = 5;
            this._BErrores.StateCommon.Content.ShortText.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this._BErrores.StateDisabled.Back.Color1 = System.Drawing.Color.MistyRose;
            this._BErrores.StateDisabled.Back.Color2 = System.Drawing.Color.White;
            this._BErrores.StateNormal.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this._BErrores.StateNormal.Back.Color2 = System.Drawing.Color.White;
            this._BErrores.StateNormal.Content.ShortText.Color1 = System.Drawing.Color.DarkRed;
            this._BErrores.StatePressed.Back.Color1 = System.Drawing.Color.LightCoral;
            this._BErrores.StatePressed.Back.Color2 = System.Drawing.Color.White;
            this._BErrores.StatePressed.Content.ShortText.Color1 = System.Drawing.Color.DarkRed;
            this._BErrores.StateTracking.Back.Color1 = System.Drawing.Color.LightCoral;
            this._BErrores.StateTracking.Back.Color2 = System.Drawing.Color.White;
            this._BErrores.StateTracking.Content.ShortText.Color1 = System.Drawing.Color.DarkRed;
            this._BErrores.Values.Image = global::PelveBex.Properties.Resources.Delete;
            this._BErrores.Values.Text = resources.GetString("_BErrores.Values.Text");
            this._BErrores.DropDown += new System.EventHandler<ComponentFactory.Krypton.Toolkit.ContextPositionMenuArgs>(this._BErrores_DropDown);
            // 
            // _MenuErrores
            // 
            this._MenuErrores.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading1,
            this.kryptonContextMenuHeading2,
            this.kryptonContextMenuItems1});
            // 
            // kryptonContextMenuHeading1
            // 
            resources.ApplyResources(this.kryptonContextMenuHeading1, "kryptonContextMenuHeading1");
            // 
            // kryptonContextMenuHeading2
            // 
            resources.ApplyResources(this.kryptonContextMenuHeading2, "kryptonContextMenuHeading2");
            // 
            // kryptonContextMenuItems1
            // 
            this.kryptonContextMenuItems1.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItem1,
            this.kryptonContextMenuItem2});
            // 
            // kryptonContextMenuItem1
            // 
            resources.ApplyResources(this.kryptonContextMenuItem1, "kryptonContextMenuItem1");
            // 
            // kryptonContextMenuItem2
            // 
            resources.ApplyResources(this.kryptonContextMenuItem2, "kryptonContextMenuItem2");
            // 
            // _LTitulo
            // 
            resources.ApplyResources(this._LTitulo, "_LTitulo");
            this._LTitulo.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.BoldControl;
            this._LTitulo.Name = "_LTitulo";
            this._LTitulo.Values.Text = resources.GetString("_LTitulo.Values.Text");
            // 
            // _PBImagen
            // 
            this._PBImagen.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._PBImagen, "_PBImagen");
            this._PBImagen.Name = "_PBImagen";
            this._PBImagen.TabStop = false;
            // 
            // _PanelFondo
            // 
            this._PanelFondo.Controls.Add(this._Tab);
            resources.ApplyResources(this._PanelFondo, "_PanelFondo");
            this._PanelFondo.Name = "_PanelFondo";
            this._PanelFondo.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            // 
            // _Tab
            // 
            this._Tab.AllowPageReorder = false;
            this._Tab.Bar.BarOrientation = ComponentFactory.Krypton.Toolkit.VisualOrientation.Left;
            this._Tab.Bar.ItemOrientation = ComponentFactory.Krypton.Toolkit.ButtonOrientation.FixedTop;
            // 
            // 
            // 
            this._Tab.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            // 
            // 
            // 
            this._Tab.Button.ContextButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            resources.ApplyResources(this._Tab, "_Tab");
            this._Tab.Name = "_Tab";
            this._Tab.NavigatorMode = ComponentFactory.Krypton.Navigator.NavigatorMode.BarRibbonTabGroup;
            this._Tab.SelectedPageChanged += new System.EventHandler(this._Tab_SelectedPageChanged);
            // 
            // _ErrorProvider
            // 
            this._ErrorProvider.BlinkRate = 5;
            this._ErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this._ErrorProvider.ContainerControl = this;
            // 
            // _LDescripcionPlus
            // 
            resources.ApplyResources(this._LDescripcionPlus, "_LDescripcionPlus");
            this._LDescripcionPlus.BackColor = System.Drawing.Color.Transparent;
            this._LDescripcionPlus.Name = "_LDescripcionPlus";
            parametrosPintado1.BolaApartado = null;
            parametrosPintado1.ColorSombra = System.Drawing.Color.Black;
            parametrosPintado1.ColorTexto = System.Drawing.Color.DarkBlue;
            parametrosPintado1.DibujarSombra = false;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            parametrosPintado1.FormatoTexto = stringFormat1;
            parametrosPintado1.FuenteNormal = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            parametrosPintado1.FuenteTitulo = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            parametrosPintado1.MargenX = 0;
            parametrosPintado1.MargenY = 0;
            this._LDescripcionPlus.ParametrosTexto = parametrosPintado1;
            this._LDescripcionPlus.TextoCompuesto.Descripcion = resources.GetString("resource.Descripcion");
            this._LDescripcionPlus.TextoCompuesto.Tag = null;
            this._LDescripcionPlus.TextoCompuesto.Titulo = resources.GetString("resource.Titulo");
            // 
            // ToolTipVentana
            // 
            this.ToolTipVentana.EliminarSaltosDeLinea = true;
            // 
            // PGVentana
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.Controls.Add(this._PanelFondo);
            this.Controls.Add(this._GPCabecera);
            this.DoubleBuffered = true;
            this.Name = "PGVentana";
            this.Load += new System.EventHandler(this.PGVentana_Load);
            this.Shown += new System.EventHandler(this.PGVentana_Shown);
            this.TextChanged += new System.EventHandler(this.GPVentana_TextChanged);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PGVentana_Layout);
            ((System.ComponentModel.ISupportInitialize)(this._GPCabecera.Panel)).EndInit();
            this._GPCabecera.Panel.ResumeLayout(false);
            this._GPCabecera.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GPCabecera)).EndInit();
            this._GPCabecera.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._PBImagen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).EndInit();
            this._PanelFondo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._Tab)).EndInit();
            this._Tab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonGroup _GPCabecera;
        private System.Windows.Forms.PictureBox _PBImagen;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel _LTitulo;
        /// <summary>
        /// Public, so code outside this class can reach the background panel that holds the
        /// navigator.
        /// </summary>
        public ComponentFactory.Krypton.Toolkit.KryptonPanel _PanelFondo;
        /// <summary>
        /// Navigator whose page order mirrors Categorias; its bar sits on the left and shows no
        /// close or context buttons.
        /// </summary>
        private ComponentFactory.Krypton.Navigator.KryptonNavigator _Tab;
        /// <summary>
        /// Shows an icon beside the controls passed to MostrarErrorEnControl; it never blinks.
        /// </summary>
        private System.Windows.Forms.ErrorProvider _ErrorProvider;
        /// <summary>
        /// Error counter button; its KryptonContextMenu is _MenuErrores, which
        /// ActualizarMensajesError fills.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonDropButton _BErrores;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenu _MenuErrores;
        /// <summary>
        /// Placeholder menu entries set up in InitializeComponent; the first
        /// ActualizarMensajesError clears them from the menu.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading2;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem2;
        /// <summary>
        /// Public tooltip for the window, created inside components and released with it; it
        /// removes line breaks from its text.
        /// </summary>
        public PGToolTip ToolTipVentana;
        /// <summary>
        /// Composite label under the title; Descripcion and PonerDescripcionEnVentana rewrite its
        /// Apartados.
        /// </summary>
        private PGLabelCompuesto _LDescripcionPlus;

        #endregion


        #endregion
    }
}
