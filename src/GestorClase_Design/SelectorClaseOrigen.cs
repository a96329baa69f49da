/*
 * Dialog for choosing a data origin: either none, or a GestorClase.OrigenDatos_Objeto bound to a
 * chosen class. On Load it asks the designer's ITypeDiscoveryService for types, keeps the public
 * ones outside System, mscorlib, Krypton and Microsoft assemblies, and lists their assemblies.
 * Choosing an assembly fills the class combo with that assembly's types. Accepting writes the
 * result to OrigenDatos, which a caller sets before showing the form and reads afterwards.
 * GetService needs the form to be sited so designer services can be reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms.Design;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex.GestorClase_Design
{
    class SelectorClaseOrigen : KryptonForm
    {
        /// <summary>
        /// Both the starting value shown on Load and the result left by Aceptar.
        /// </summary>
        private GestorClase.TOrigenDatos _OrigenDatos;
        private IContainer components;
        private KryptonButton _BAceptar;
        private KryptonButton _BCancelar;
        private KryptonRadioButton _RBNinguno;
        private KryptonRadioButton _RBObjeto;
        private KryptonComboBox _CBAssemblies;
        private KryptonComboBox _CBClases;
        private KryptonLabel label1;
        private KryptonLabel label2;
        private KryptonPanel kryptonPanel1;
        /// <summary>
        /// _Tipos is keyed by full type name. _Assemblies is keyed by simple assembly name and
        /// holds the assembly-qualified name of the first type seen from it.
        /// </summary>
        Dictionary<string, Type> _Tipos = new Dictionary<string, Type>();
        Dictionary<string, string> _Assemblies = new Dictionary<string, string>();
        public SelectorClaseOrigen()
        {
            InitializeComponent();
        }

        void SelectorClaseOrigen_Load(object sender, EventArgs e)
        {
            RellenaListaClases();

            // A null origin means "none". Any other TOrigenDatos kind than OrigenDatos_Objeto
            // leaves the radio buttons as they are.
            if (OrigenDatos == null)
            {
                _RBNinguno.Checked = true;
                _CBClases.Enabled = false;
            }
            else if (OrigenDatos is GestorClase.OrigenDatos_Objeto)
            {
                _RBObjeto.Checked = true;
                _CBClases.Enabled = true;
                // Set as text because _CBClases stays empty until an assembly is picked and is not
                // a DropDownList.
                _CBClases.Text = (_OrigenDatos as GestorClase.OrigenDatos_Objeto).ClaseOrigen.FullName;
            }
        }

        void RellenaListaClases()
        {
            ITypeDiscoveryService _serviceProvider = (ITypeDiscoveryService)this.GetService(typeof(ITypeDiscoveryService));
            // Passing false includes global-cache types, so the filter below does the narrowing.
            ICollection tipos = _serviceProvider.GetTypes(typeof(object), false);
            foreach (Type tipo in tipos)
            {
                // For example, "System.Data" fails StartsWith("System"), and any name containing
                // "Microsoft." is dropped.
                if (tipo.IsPublic && !tipo.Assembly.FullName.StartsWith("System") && !tipo.Assembly.FullName.Contains("Krypton") && !tipo.Assembly.FullName.Contains("Microsoft.") && !tipo.Assembly.FullName.StartsWith("mscorlib"))
                {
                    // A repeated full name keeps the first type found.
                    if (!_Tipos.ContainsKey(tipo.FullName))
                    {
                        _Tipos.Add(tipo.FullName, tipo);
                    }
                    if (!_Assemblies.ContainsKey(tipo.Assembly.GetName().Name))
                    {
                        _Assemblies.Add(tipo.Assembly.GetName().Name, tipo.AssemblyQualifiedName);
                        _CBAssemblies.Items.Add(tipo.Assembly.GetName().Name);
                    }
                }
            }
        }

        void _RBObjeto_CheckedChanged(object sender, EventArgs e)
        {
            _CBClases.Enabled = true;
        }

        void _RBNinguno_CheckedChanged(object sender, EventArgs e)
        {
            _CBClases.Enabled = false;
        }

        void _BAceptar_Click(object sender, EventArgs e)
        {
            if (_RBNinguno.Checked)
            {
                _OrigenDatos = null;
            }
            else if (_RBObjeto.Checked)
            {
                // A typed name not in the list is resolved by the designer; throwOnError true
                // sends unknown names to the catch.
                if (!_Tipos.ContainsKey(_CBClases.Text))
                {
                    IDesignerHost host = (IDesignerHost)this.Site.GetService(typeof(IDesignerHost));
                    ITypeResolutionService rs = (ITypeResolutionService)this.GetService(typeof(ITypeResolutionService));
                    try
                    {
                        Type t = rs.GetType(_CBClases.Text, true);
                        OrigenDatos = new GestorClase.OrigenDatos_Objeto() { ClaseOrigen = t };
                    }
                    catch (Exception)
                    {
                        System.Windows.Forms.MessageBox.Show("El tipo especificado no es válido");
                        // Undoes the OK that the button's DialogResult set, so the form stays open
                        // for correction.
                        this.DialogResult = System.Windows.Forms.DialogResult.None;
                    }

                }
                else
                {
                    OrigenDatos = new GestorClase.OrigenDatos_Objeto() { ClaseOrigen = _Tipos[_CBClases.Text] };
                }
            }
        }

        /// <summary>
        /// Rebuilt on each change, matching the simple assembly name.
        /// </summary>
        void _CBAssemblies_SelectedIndexChanged(object sender, EventArgs e)
        {
            _CBClases.Items.Clear();
            foreach (var item in _Tipos)
            {
                if (item.Value.Assembly.GetName().Name == _CBAssemblies.Text)
                {
                    _CBClases.Items.Add(item.Key);
                }
            }
        }

        public GestorClase.TOrigenDatos OrigenDatos
        {
            get { return _OrigenDatos; }
            set { _OrigenDatos = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectorClaseOrigen));
            this._BAceptar = new KryptonButton();
            this._BCancelar = new KryptonButton();
            this._RBNinguno = new KryptonRadioButton();
            this._RBObjeto = new KryptonRadioButton();
            this._CBAssemblies = new KryptonComboBox();
            this._CBClases = new KryptonComboBox();
            this.label1 = new KryptonLabel();
            this.label2 = new KryptonLabel();
            this.kryptonPanel1 = new KryptonPanel();
            ((ISupportInitialize)(this._CBAssemblies)).BeginInit();
            ((ISupportInitialize)(this._CBClases)).BeginInit();
            ((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _BAceptar
            // 
            resources.ApplyResources(this._BAceptar, "_BAceptar");
            this._BAceptar.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._BAceptar.Name = "_BAceptar";
            this._BAceptar.Values.Text = resources.GetString("_BAceptar.Values.Text");
            this._BAceptar.Click += new EventHandler(this._BAceptar_Click);
            // 
            // _BCancelar
            // 
            resources.ApplyResources(this._BCancelar, "_BCancelar");
            this._BCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._BCancelar.Name = "_BCancelar";
            this._BCancelar.Values.Text = resources.GetString("_BCancelar.Values.Text");
            // 
            // _RBNinguno
            // 
            resources.ApplyResources(this._RBNinguno, "_RBNinguno");
            this._RBNinguno.Name = "_RBNinguno";
            this._RBNinguno.Values.Text = resources.GetString("_RBNinguno.Values.Text");
            this._RBNinguno.CheckedChanged += new EventHandler(this._RBNinguno_CheckedChanged);
            // 
            // _RBObjeto
            // 
            resources.ApplyResources(this._RBObjeto, "_RBObjeto");
            this._RBObjeto.Name = "_RBObjeto";
            this._RBObjeto.Values.Text = resources.GetString("_RBObjeto.Values.Text");
            this._RBObjeto.CheckedChanged += new EventHandler(this._RBObjeto_CheckedChanged);
            // 
            // _CBAssemblies
            // 
            resources.ApplyResources(this._CBAssemblies, "_CBAssemblies");
            this._CBAssemblies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._CBAssemblies.DropDownWidth = 494;
            this._CBAssemblies.FormattingEnabled = true;
            this._CBAssemblies.Name = "_CBAssemblies";
            this._CBAssemblies.Sorted = true;
            this._CBAssemblies.SelectedIndexChanged += new EventHandler(this._CBAssemblies_SelectedIndexChanged);
            // 
            // _CBClases
            // 
            resources.ApplyResources(this._CBClases, "_CBClases");
            this._CBClases.DropDownWidth = 494;
            this._CBClases.FormattingEnabled = true;
            this._CBClases.Name = "_CBClases";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Values.Text = resources.GetString("label1.Values.Text");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Values.Text = resources.GetString("label2.Values.Text");
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._RBNinguno);
            this.kryptonPanel1.Controls.Add(this._BCancelar);
            this.kryptonPanel1.Controls.Add(this._BAceptar);
            this.kryptonPanel1.Controls.Add(this.label2);
            this.kryptonPanel1.Controls.Add(this._RBObjeto);
            this.kryptonPanel1.Controls.Add(this.label1);
            this.kryptonPanel1.Controls.Add(this._CBAssemblies);
            this.kryptonPanel1.Controls.Add(this._CBClases);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            // 
            // SelectorClaseOrigen
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectorClaseOrigen";
            this.Load += new EventHandler(this.SelectorClaseOrigen_Load);
            ((ISupportInitialize)(this._CBAssemblies)).EndInit();
            ((ISupportInitialize)(this._CBClases)).EndInit();
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
