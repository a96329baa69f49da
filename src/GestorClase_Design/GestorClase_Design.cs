/*
 * Design-time support for the GestorClase control. A ControlDesigner adds verbs that export or
 * import the configuration as XML, pick a data source with SelectorClaseOrigen, and rebuild or
 * regenerate the field structure. The rebuild and regenerate paths set SuspenderRepintado around
 * the rebuild, and most verbs then report a change on Configuracion through
 * IComponentChangeService. The type editors EditorLista and EditorClase plug into the property
 * grid. EditorLista fills the static SelectorListaCampos list from the current source before
 * opening a collection editor that only offers GestorClase.Campo subclasses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Drawing.Design;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Xml;
using System.Collections;

namespace PelveBex.GestorClase_Design
{
    /// <summary>
    /// A minimal editor context that wraps one control, which is set through Instance, and acts as
    /// its own IWindowsFormsEditorService.
    /// </summary>
    internal class MiTypeDescriptorContext : IServiceProvider, IWindowsFormsEditorService, ITypeDescriptorContext
    {
        /// <summary>
        /// Stays null until Instance is set; GetService and Container dereference it, so Instance
        /// has to be assigned before either is used.
        /// </summary>
        private Control _Control;
        
        /// <summary>
        /// Requests for IWindowsFormsEditorService return this object whether or not the control is
        /// sited. Other requests go to the control's site, or return null when the control has no
        /// site.
        /// </summary>
        public object GetService(System.Type serviceType)
        {
            if (_Control.Site != null)
            {                
                if (serviceType != null && serviceType == typeof(IWindowsFormsEditorService))
                {
                    return this;
                }
                return _Control.Site.GetService(serviceType);
            }
            else 
            {                
                if (serviceType != null && serviceType == typeof(IWindowsFormsEditorService))
                {
                    return this;
                }
                return null;
            }
        }

        /// <summary>
        /// CloseDropDown and DropDownControl do nothing, so only editors that show a modal dialog
        /// through ShowDialog display anything through this context.
        /// </summary>
        public void CloseDropDown()
        {            
        }

        public void DropDownControl(Control control)
        {            
        }

        /// <summary>
        /// Shows the dialog modally with no owner window passed.
        /// </summary>
        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        #region ITypeDescriptorContext Members

        public IContainer Container
        {
            get { return _Control.Container; }
        }

        /// <summary>
        /// The setter casts to Control, so assigning any other object throws InvalidCastException.
        /// </summary>
        public object Instance
        {
            get
            {
                return _Control;
            }
            set
            {
                _Control = (Control)value;
            }
        }

        /// <summary>
        /// OnComponentChanging always allows the change, and OnComponentChanged does nothing, so
        /// edits made through this context send no change notification.
        /// </summary>
        public void OnComponentChanged()
        {            
        }

        public bool OnComponentChanging()
        {
            return true; 
        }

        /// <summary>
        /// Returns null, so editors using this context cannot tell which property they are editing.
        /// </summary>
        public PropertyDescriptor PropertyDescriptor
        {
            get { return null; }
        }

        #endregion
    }
    
    /// <summary>
    /// The designer's demand for a FullTrust permission set.
    /// </summary>
    [PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")] 
    internal class Designer : System.Windows.Forms.Design.ControlDesigner
    {
        /// <summary>
        /// Each verb handler below casts Control to GestorClase, so these verbs assume the designed
        /// component is a GestorClase.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);            

            // Add a "Editar campos" verb.
            Verbs.Add(new DesignerVerb("Editar campos", new EventHandler(CambiarCampos)));
            Verbs.Add(new DesignerVerb("Actualizar campos", new EventHandler(Actualizar)));
            Verbs.Add(new DesignerVerb("Generar estructura por defecto", new EventHandler(GenerarNueva)));
            Verbs.Add(new DesignerVerb("Cambiar origen de datos", new EventHandler(CambiarClase)));
            Verbs.Add(new DesignerVerb("Exportar Configuracion...", new EventHandler(Exportar)));
            Verbs.Add(new DesignerVerb("Importar Configuracion...", new EventHandler(Importar)));            
        }

        /// <summary>
        /// Writes the configuration as indented UTF-8 XML to the chosen file; cancelling the dialog
        /// writes nothing.
        /// </summary>
        private void Exportar(Object sender, EventArgs a)
        {
            GestorClase Gestor = Control as GestorClase;
            SaveFileDialog d = new SaveFileDialog();
            if (d.ShowDialog() == DialogResult.OK)
            {
                XmlTextWriter w = new XmlTextWriter(d.FileName, Encoding.UTF8);
                w.Formatting = Formatting.Indented;
                Gestor.ExportarConfiguracion(w);
                w.Close(); 
            }
        }

        private void Importar(Object sender, EventArgs a)
        {
            GestorClase Gestor = Control as GestorClase;
            OpenFileDialog d = new OpenFileDialog();
            d.CheckFileExists = true;
            if (d.ShowDialog() == DialogResult.OK)
            {
                XmlTextReader w = new XmlTextReader(d.FileName);
                // With no resolver, the reader does not fetch external resources such as DTDs
                // referenced by the file.
                w.XmlResolver = null;
                Gestor.ImportarConfiguracion(w);
                w.Close();
            }
        }
        /// <summary>
        /// The selector is sited like the control and starts from the current source. Nothing
        /// changes unless the dialog returns OK.
        /// </summary>
        private void CambiarClase(Object sender, EventArgs a)
        {
            GestorClase Gestor = Control as GestorClase;
            SelectorClaseOrigen Selector = new SelectorClaseOrigen();
            Selector.Site = Gestor.Site;
            Selector.OrigenDatos = Gestor.OrigenDatos;
            Selector.ShowDialog();
            if (Selector.DialogResult == DialogResult.OK)
            {
                if (System.Windows.Forms.MessageBox.Show("¿Desea actualizar la estructura de campos para el nuevo origen?", "Aviso", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {                    
                    // Repainting stays suspended while ActualizarEstructura rebuilds the fields
                    // and is resumed only after the rebuild returns.
                    Gestor.SuspenderRepintado = true;
                    // The new source is assigned here before rebuilding; answering No assigns it
                    // without rebuilding, and the change notification below fires either way.
                    Gestor.OrigenDatos = Selector.OrigenDatos;                                        
                    Gestor.ActualizarEstructura();
                    Gestor.SuspenderRepintado = false;
                }
                else
                {
                    Gestor.OrigenDatos = Selector.OrigenDatos;
                }
                // Reporting the change on Configuracion lets the designer host see the edit; this
                // runs whichever answer was given to the rebuild prompt.
                IComponentChangeService srv = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                srv.OnComponentChanged(Gestor.Configuracion, null, null, null);
            }
        }
        /// <summary>
        /// The change is reported only when MostrarEditorCampos returns true.
        /// </summary>
        private void CambiarCampos(Object sender, EventArgs a)
        {
            GestorClase Gestor = Control as GestorClase;
            if (Gestor.MostrarEditorCampos())
            {                
                IComponentChangeService srv = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                srv.OnComponentChanged(Gestor.Configuracion, null, null, null);
            }
        }

        /// <summary>
        /// Rebuilds the field structure for the current source and reports the change before
        /// repainting resumes.
        /// </summary>
        private void Actualizar(Object sender, EventArgs a)
        {
            GestorClase Gestor = Control as GestorClase;
            Gestor.SuspenderRepintado = true;
            Gestor.ActualizarEstructura();
            IComponentChangeService srv = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            srv.OnComponentChanged(Gestor.Configuracion, null, null, null);
            Gestor.SuspenderRepintado = false;
        }

        /// <summary>
        /// Asks for confirmation first; answering No returns before the control is touched.
        /// </summary>
        private void GenerarNueva(Object sender, EventArgs a)
        {
            if (System.Windows.Forms.MessageBox.Show("¿Desea regenerar la estructura para el tipo asociado?. Toda la configuración actual de campos se borrará", "Aviso", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            
            GestorClase Gestor = Control as GestorClase;
            Gestor.SuspenderRepintado = true;
            Gestor.RegenerarConfiguracionDefecto();
            IComponentChangeService srv = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            srv.OnComponentChanged(Gestor.Configuracion, null, null, null);
            Gestor.SuspenderRepintado = false;
            
        }

       

        /// <summary>
        /// Allows a designer to change or remove items from the set of properties that it exposes through a <see cref="T:System.ComponentModel.TypeDescriptor"></see>.
        /// </summary>
        /// <param name="properties">An <see cref="T:System.Collections.IDictionary"></see> containing the properties for the class of the component. The keys are the property names and the values are the actual <see cref="T:System.ComponentModel.PropertyDescriptor"></see> objects.</param>
        protected override void PreFilterProperties(IDictionary properties)
        {
            // Passes the property set through unchanged.
            base.PreFilterProperties(properties);
        }
    }

    /// <summary>
    /// A read-only-in-effect descriptor named TipoCampo: GetValue shows the component's type name,
    /// while SetValue and ResetValue do nothing. Its Attributes attach EditorTipos as the editor.
    /// </summary>
    internal class TipoCampoProperty : PropertyDescriptor
    {
        public TipoCampoProperty()
            : base("TipoCampo", null)
        {
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(System.Type); }
        }

        public override object GetValue(object component)
        {
            // Returns the short type name without the namespace; for a component of type
            // A.B.CampoTexto this gives "CampoTexto".
            return component.GetType().Name;
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return typeof(System.Type); }
        }

        public override void ResetValue(object component)
        {            
        }

        public override void SetValue(object component, object value)
        {            
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// A new collection is built on every access. It holds the EditorTipos editor, the "Tipo"
        /// description and the Design category.
        /// </summary>
        public override AttributeCollection Attributes
        {
            get
            {
                EditorAttribute a = new EditorAttribute(typeof(EditorTipos), typeof(UITypeEditor));
                DescriptionAttribute d = new DescriptionAttribute("Tipo");
                CategoryAttribute c = CategoryAttribute.Design;
                return new AttributeCollection(new Attribute[] { a, d, c });
            }
        }
    }

    /// <summary>
    /// A string converter that offers the names collected by Inicializar as suggestions.
    /// GetStandardValuesExclusive returns false, so typed values outside the list are still
    /// accepted.
    /// </summary>
    internal class SelectorListaCampos : StringConverter
    {        
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {            
            // Returns null until Inicializar has run at least once.
            return standardValues;      
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
     
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Static, so every instance and context shares one list, and each call to Inicializar
        /// replaces the previous contents.
        /// </summary>
        private static List<String> styles = new List<String>();
        private static TypeConverter.StandardValuesCollection standardValues = null;
        
        /// <summary>
        /// For an object source, lists the public property names of ClaseOrigen; for a DataTable
        /// source, lists the column names. A null source or any other source type leaves the list
        /// empty.
        /// </summary>
        public static void Inicializar(GestorClase.TOrigenDatos tipo)
        {
            styles.Clear();
            if (tipo != null)
            {
                if (tipo is PelveBex.GestorClase.OrigenDatos_Objeto)
                {
                    foreach (PropertyInfo p in (tipo as PelveBex.GestorClase.OrigenDatos_Objeto).ClaseOrigen.GetProperties())
                    {
                        styles.Add(p.Name);
                    }
                }
                else if (tipo is PelveBex.GestorClase.OrigenDatos_DataTable)
                {
                    foreach (DataColumn c in (tipo as PelveBex.GestorClase.OrigenDatos_DataTable).TablaOrigen.Columns)
                    {
                        styles.Add(c.ColumnName);
                    }
                }
            }
            standardValues = new TypeConverter.StandardValuesCollection(styles);
        }        
    }
    /// Hacemos que el editor de campos, solo pueda trabajar con campos que hereden de GestorClase.Campo
    internal class EditorCampos : System.ComponentModel.Design.CollectionEditor
    {

        /// <summary>
        /// Restricts the collection editor to field types deriving from GestorClase.Campo.
        /// </summary>
        public EditorCampos(System.Type t)
            : base(t)
        {
        }

        /// <summary>
        /// Captured in EditValue so that CreateCollectionForm can site the inner property grid.
        /// </summary>
        private ISite Site;

        /// <summary>
        /// Scans only the executing assembly and includes direct and indirect subclasses of Campo.
        /// </summary>
        protected override System.Type[] CreateNewItemTypes()
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            foreach (System.Type t in System.Reflection.Assembly.GetExecutingAssembly().GetTypes())
            {
                if (t.IsSubclassOf(typeof(GestorClase.Campo)))
                {
                    list.Add(t);
                }
            }
            return (System.Type[])list.ToArray(typeof(System.Type));
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {            
            // Site is stored before calling the base method, because the base creates the
            // collection form that reads it. context.Instance must be an IComponent here.
            this.Site = (context.Instance as System.ComponentModel.IComponent).Site;            
            return base.EditValue(context, provider, value);
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm f = base.CreateCollectionForm();
            // Reaches the form's private property grid by reflection. If the field is not found,
            // the form is returned unchanged.
            FieldInfo propertyBrowser = f.GetType().GetField("propertyBrowser", BindingFlags.NonPublic | BindingFlags.Instance);
            if (propertyBrowser != null)
            {
                PropertyGrid pg = (PropertyGrid)propertyBrowser.GetValue(f);
                if (pg != null)
                {
                    pg.ToolbarVisible = true;
                    pg.HelpVisible = true;
                    // Giving the grid the component's site and adding a static EventsTab makes the
                    // items' events editable alongside their properties.
                    pg.Site = Site;                                        
                    pg.PropertyTabs.AddTabType(typeof(System.Windows.Forms.Design.EventsTab), PropertyTabScope.Static);
                    pg.RefreshTabs(PropertyTabScope.Component);
                }
            }
            return f;
        }
    }
    
    /// <summary>
    /// Wraps one EditorCampos instance for TListaConfiguracion and reuses it for every edit.
    /// </summary>
    internal class EditorLista : UITypeEditor
    {
        private EditorCampos _Editor = new EditorCampos(typeof(GestorClase.TListaConfiguracion));

        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            GestorClase gestor = context.Instance as GestorClase;
            // The suggestion list is refreshed only for object sources; with a DataTable source,
            // SelectorListaCampos keeps whatever it held from the previous call.
            if (gestor.OrigenDatos is GestorClase.OrigenDatos_Objeto)
            {
                SelectorListaCampos.Inicializar(gestor.OrigenDatos);                                    
            }
            object o = _Editor.EditValue(context, provider, value);
            // After the collection editor closes, reports the change and then repositions the
            // fields, whether or not anything was edited.
            context.OnComponentChanged();
            gestor.ActualizarPosicionCampos();
            return o;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return _Editor.GetEditStyle(context);
        }
    }

    /// <summary>
    /// A modal editor for the data source property that reuses SelectorClaseOrigen.
    /// </summary>
    internal class EditorClase : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            GestorClase Control = context.Instance as GestorClase;
            SelectorClaseOrigen Selector = new SelectorClaseOrigen();
            Selector.Site = Control.Site;
            // The incoming value is cast, so any non-null value that is not a TOrigenDatos throws.
            Selector.OrigenDatos = (GestorClase.TOrigenDatos)value; 
            Selector.ShowDialog();
            if (Selector.DialogResult == DialogResult.OK)
            {
                // The new source is returned even when the user declines the rebuild, so the
                // property grid still assigns it. The Yes branch assigns it directly so that
                // ActualizarEstructura sees it.
                value = Selector.OrigenDatos;
                if (System.Windows.Forms.MessageBox.Show("¿Desea actualizar la estructura de campos para el nuevo origen?", "Aviso", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    Control.SuspenderRepintado = true;
                    Control.OrigenDatos = Selector.OrigenDatos; 
                    Control.ActualizarEstructura();
                    Control.SuspenderRepintado = false;
                }
                // A change is reported only when the selector returned OK.
                context.OnComponentChanged();    
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
