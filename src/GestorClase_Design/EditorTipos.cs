/*
 * Provides a property-grid drop-down editor that lists the names of every type in the executing
 * assembly deriving from GestorClase.Campo. EditValue fills a ListBox with those names, shows it
 * through the designer's editor service and returns the picked name as a string. Picking an item
 * closes the drop-down at once through the stored service.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace PelveBex.GestorClase_Design
{
    class EditorTipos : UITypeEditor 
    {
        /// <summary>
        /// Kept in a field so the SelectedIndexChanged handler can close the drop-down that
        /// EditValue opened.
        /// </summary>
        private IWindowsFormsEditorService _wfs;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _wfs = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Outside a designer there is no editor service, so the value comes back unchanged.
            if (_wfs == null)
            {
                return value;
            }
            if (value == null)
            {
                return value;
            }
            ListBox lb = new ListBox();
            lb.Dock = DockStyle.Fill;
            lb.Name = "lb1";
            lb.Height = 100;
            lb.Width = 50;
            lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);

            // Only subclasses pass IsSubclassOf, so Campo itself is not listed, and short names
            // (Name, not FullName) are added.
            foreach (Type tipo in System.Reflection.Assembly.GetExecutingAssembly().GetTypes())
            {
                if (tipo.IsSubclassOf(typeof(GestorClase.Campo)))
                {
                    lb.Items.Add(tipo.Name);
                }
            }


            // Blocks until CloseDropDown runs or the user dismisses the list.
            _wfs.DropDownControl(lb);
            return lb.SelectedItem as string;
        }

        /// <summary>
        /// Any selection change ends the edit, so a single click picks a type.
        /// </summary>
        void lb_SelectedIndexChanged(object sender, EventArgs e)
        {
            _wfs.CloseDropDown();
        }

        /// <summary>
        /// DropDown shows the property grid's button that starts EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
