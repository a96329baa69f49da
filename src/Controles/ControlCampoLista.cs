/*
 * Shows the items of a reflected list property in a list box and lets the user add, edit, delete
 * and reorder them through the buttons of an embedded management panel. Assigning Lista rebuilds
 * the entries: ActualizarLista takes the element type from the list's first generic argument and
 * picks an editing mode, and every later handler branches on that mode. PropiedadOrigen must be
 * set before a non-null Lista, because the rebuild reads its property type. Each change is applied
 * to Lista and to the list box entries at the same index, so both must stay in step, and each
 * change sets DatosModificados. Labels come from a RecursosGestorClase type in the element's
 * assembly, then from attributes, then from type names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Properties;

namespace PelveBex.Controles
{
    /// <summary>
    /// Clase de control campo lista
    /// </summary>
    public partial class ControlCampoLista : UserControl
    {
        /// <summary>
        /// Delegado de nuevo elemento
        /// </summary>
        /// <param name="sender">Quien invoca el evento</param>
        /// <param name="nuevoElemento">Nuevo elemento</param>
        public delegate void Delegate_NuevoElemento(object sender, object nuevoElemento);
        /// <summary>
        /// Evento nuevo elemento, por si se necesita hacer algo (hasta poner un valor por defecto) de un nuevo elemento
        /// </summary>
        public event Delegate_NuevoElemento NuevoElemento;

        /// <summary>
        /// Sobrecarga de GetPreferredSize
        /// </summary>
        /// <param name="proposedSize">Valores propuestos</param>
        /// <returns>valores de tamaño del control</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // Only the height is corrected. While the control is under 150 pixels tall, the
            // preferred size keeps the proposed width and asks for a height of 150, so a 100-high
            // control proposed 300x80 gets 300x150. Otherwise the proposed size is returned
            // unchanged.
            if (this.Size.Height < 150)
            {
                return new Size(proposedSize.Width, 150);
            }
            return proposedSize;
        }

        /// <summary>
        /// Backing store of Lista. The move, delete and edit handlers index it in step with
        /// _LBElementos.Items.
        /// </summary>
        private System.Collections.IList _Lista;
        /// <summary>
        /// Lista propiedades
        /// </summary>
        public System.Collections.IList Lista
        {
            get { return _Lista; }
            // Setting the list rebuilds the entries at once, so PropiedadOrigen has to be assigned
            // first when value is not null.
            set { _Lista = value; ActualizarLista(); }
        }

        /// <summary>
        /// Título del grupo
        /// </summary>
        public string Titulo
        {
            get { return _PanelGestion.Titulo; }
            // Forwards to the management panel, so the title is kept there and not in this
            // control.
            set { _PanelGestion.Titulo = value; }
        }

        /// <summary>
        /// Editing mode chosen from TipoDato. GESTORCLASE covers any type that matches none of the
        /// other checks, and such elements are edited as whole objects.
        /// </summary>
        private enum Modo { GESTORCLASE, FECHA, TEXTO, INT, FLOAT, ENUM, UINT}

        /// <summary>
        /// Set on each ActualizarLista call with a non-null list, and read by the insert and edit
        /// methods to pick a dialog.
        /// </summary>
        private Modo _ModoCampo = Modo.GESTORCLASE;

        /// <summary>
        /// Tipo de dato
        /// </summary>
        public Type TipoDato { get; set; }
        /// <summary>
        /// The property the list belongs to. Its attributes, declaring type and name supply the
        /// element labels and the date format for the dialogs.
        /// </summary>
        private System.Reflection.PropertyInfo _PropiedadOrigen;
        /// <summary>
        /// Propiedad de origen de la lista
        /// </summary>
        public System.Reflection.PropertyInfo PropiedadOrigen
        {
            get { return _PropiedadOrigen; }
            set { _PropiedadOrigen = value; }
        }


        /// <summary>
        /// Para saber que los datos se han modificado, bien porque han sido eliminado, actualizados o creados nuevos
        /// </summary>
        public bool DatosModificados { get; set; }

        /// <summary>
        /// Formato de la fecha
        /// </summary>
        public PGFormatoFecha FormatoFecha = PGFormatoFecha.Fecha;

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ControlCampoLista()
        {
            InitializeComponent();
            // The inner WinForms ListBox gets the same double-click handler that the designer
            // attaches to the Krypton wrapper.
            _LBElementos.ListBox.DoubleClick += _LBElementos_DoubleClick;
        }
        /// <summary>
        /// Finds an attribute by its class's simple name, which is the given text plus the suffix
        /// Attribute, so the namespace is not checked and inherited attributes are skipped. Returns
        /// null when the property is null or has no such attribute.
        /// </summary>
        private object DarAtributo(System.Reflection.PropertyInfo propiedad, string atributo)
        {
            if (propiedad == null) return null;

            return propiedad.GetCustomAttributes(false).FirstOrDefault(x => x.GetType().Name == atributo + "Attribute");
        }

        /// <summary>
        /// Same name-based lookup on a type, with no null check on the type.
        /// </summary>
        private object DarAtributo(Type tipo, string atributo)
        {
            return tipo.GetCustomAttributes(false).FirstOrDefault(x => x.GetType().Name == atributo + "Attribute");
        }

        /// <summary>
        /// Tries three sources in order and stops at the first hit: a resource named
        /// DeclaringType_Property_Elemento, then one named Property_Elemento, then the Nombre of a
        /// DescripcionElemento attribute. For a property Telefonos declared in Cliente, the keys
        /// tried are Cliente_Telefonos_Elemento and then Telefonos_Elemento. Returns null when none
        /// applies.
        /// </summary>
        private string DarNombreElemento(System.Reflection.PropertyInfo propiedad)
        {
            string resultado = DarRecurso(propiedad.DeclaringType, propiedad.DeclaringType.Name + "_" + propiedad.Name + "_Elemento");

            if (resultado == null)
            {
                resultado = DarRecurso(propiedad.DeclaringType, propiedad.Name + "_Elemento");

                if (resultado == null)
                {
                    object atributoDescripcion = DarAtributo(propiedad, "DescripcionElemento");
                    if ((atributoDescripcion != null))
                    {
                        return (atributoDescripcion as DescripcionElementoAttribute).Nombre;
                    }
                }
            }

            return resultado;
        }

        /// <summary>
        /// Same three-step lookup as DarNombreElemento, using keys that end in _Elemento_D and the
        /// attribute's Descripcion.
        /// </summary>
        private string DarDescripcionElemento(System.Reflection.PropertyInfo propiedad)
        {
            string resultado = DarRecurso(propiedad.DeclaringType, propiedad.DeclaringType.Name + "_" + propiedad.Name + "_Elemento_D");

            if (resultado == null)
            {
                resultado = DarRecurso(propiedad.DeclaringType, propiedad.Name + "_Elemento_D");

                if (resultado == null)
                {
                    object atributoDescripcion = DarAtributo(propiedad, "DescripcionElemento");
                    if ((atributoDescripcion != null))
                    {
                        return (atributoDescripcion as DescripcionElementoAttribute).Descripcion;
                    }
                }
            }

            return resultado;
        }

        /// <summary>
        /// Permite actualizar la lista, será muy utilizado después de guardar nuevos datos
        /// </summary>
        public void ActualizarLista()
        {
            // Entries are cleared first, so a null list leaves an empty box.
            _LBElementos.Items.Clear();
            if (Lista == null) return;
            // The list's runtime type must be generic. Its first type argument becomes the element
            // type, so List<string> gives string.
            TipoDato = Lista.GetType().GetGenericArguments()[0];
            // A source property typed as IEnumerable<T> hides the new, delete and both move
            // buttons, which leaves only editing. This method never makes those buttons visible
            // again.
            if (PropiedadOrigen.PropertyType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                _PanelGestion.BotonBajarVisible = false;
                _PanelGestion.BotonSubirVisible = false;
                _PanelGestion.BotonNuevoVisible = false;
                _PanelGestion.BotonEliminarVisible = false;
            }
            // The checks run in order and the first match wins, with a nullable DateTime also
            // counting as a date. IsAssignableFrom is asked of the element type, so List<int>
            // gives INT and List<string> falls through the number checks to TEXTO. Enums are
            // tested only after the primitive checks.
            if (TipoDato == typeof(DateTime) || TipoDato == typeof(DateTime?))
            {
                _ModoCampo = Modo.FECHA;
            }
            else if (TipoDato.IsAssignableFrom(typeof(int)))
            {
                _ModoCampo = Modo.INT;
            }
            else if (TipoDato.IsAssignableFrom(typeof(uint)))
            {
                _ModoCampo = Modo.UINT;
            }
            else if (TipoDato.IsAssignableFrom(typeof(float)))
            {
                _ModoCampo = Modo.FLOAT;
            }
            else if (TipoDato.IsAssignableFrom(typeof(string)))
            {
                _ModoCampo = Modo.TEXTO;
            }
            else if (TipoDato.IsEnum)
            {
                _ModoCampo = Modo.ENUM;
            }
            else
            {
                _ModoCampo = Modo.GESTORCLASE;
            }
            // Dates are added as text formatted with the FormatoFecha field. Every other mode adds
            // the item itself, so the box shows its ToString.
            foreach (object item in Lista)
            {
                if (_ModoCampo == Modo.FECHA)
                {
                    _LBElementos.Items.Add(((DateTime)item).ToString(PGUtilidades.FormatoDePGFormatoFecha(FormatoFecha)));
                }
                else
                {
                    _LBElementos.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Botón bajar elemento de la lista
        /// </summary>
        /// <param name="sender"></param>
        private void _PanelGestion_BotonBajarPulsado(object sender)
        {
            // Nothing happens without a selection or when the last item is selected.
            if (_LBElementos.SelectedItem == null) return;
            if ((_LBElementos.SelectedIndex == _LBElementos.Items.Count - 1) || (_LBElementos.Items.Count <= 1)) return;
            // Swaps the selected item with the next one, first in Lista and then in the entries,
            // and moves the selection last because every index here is read from SelectedIndex.
            // With five items and index 2 selected, items 2 and 3 change places and the selection
            // ends on 3.
            object itemActual = Lista[_LBElementos.SelectedIndex];
            object itemNuevo = Lista[_LBElementos.SelectedIndex + 1];
            Lista[_LBElementos.SelectedIndex] = itemNuevo;
            Lista[_LBElementos.SelectedIndex + 1] = itemActual;
            _LBElementos.Items[_LBElementos.SelectedIndex] = itemNuevo;
            _LBElementos.Items[_LBElementos.SelectedIndex + 1] = itemActual;
            _LBElementos.SelectedIndex++;
            DatosModificados = true;
        }

        /// <summary>
        /// A selection is required because EditarElemento reads SelectedIndex. DatosModificados can
        /// still be true from an earlier change, so the rebuild may also follow an edit that
        /// changed nothing.
        /// </summary>
        private void _PanelGestion_BotonEditarPulsado(object sender)
        {
            if (_LBElementos.SelectedItem == null) return;
            EditarElemento();
            // As with double click, the entries are rebuilt so the edited one shows its new text.
            if (DatosModificados)
                ActualizarLista();
        }

        /// <summary>
        /// Removes the same index from the entries and from Lista, which relies on the two being
        /// aligned.
        /// </summary>
        private void _PanelGestion_BotonEliminarPulsado(object sender)
        {
            if (_LBElementos.SelectedItem == null) return;
            int indice = _LBElementos.SelectedIndex;
            _LBElementos.Items.RemoveAt(indice);
            Lista.RemoveAt(indice);
            DatosModificados = true;
        }

        /// <summary>
        /// Looks for a type named RecursosGestorClase in the assembly that declares tipo and reads
        /// its public static property named like tipo. If either the type or the property is
        /// missing, the bare type name is returned instead.
        /// </summary>
        private string DarNombre(Type tipo)
        {
            Type tipoRecursos = tipo.Assembly.GetTypes().FirstOrDefault(x => x.Name == "RecursosGestorClase");
            if (tipoRecursos != null)
            {
                PropertyInfo propiedad = tipoRecursos.GetProperties(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(x => x.Name == tipo.Name);
                if (propiedad != null) return (string)propiedad.GetValue(null, null);
            }
            return tipo.Name;
        }

        /// <summary>
        /// Reads the property named after the type plus _D. If it is not found, the method falls
        /// back to DarNombre, so the title and description shown in a dialog can be the same text.
        /// </summary>
        private string DarDescripcion(Type tipo)
        {
            Type tipoRecursos = tipo.Assembly.GetTypes().FirstOrDefault(x => x.Name == "RecursosGestorClase");
            if (tipoRecursos != null)
            {
                PropertyInfo propiedad = tipoRecursos.GetProperties(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(x => x.Name == tipo.Name + "_D");
                if (propiedad != null) return (string)propiedad.GetValue(null, null);
            }
            return DarNombre(tipo);
        }

        /// <summary>
        /// General form of the same resource lookup with a caller-given key. It returns null rather
        /// than a fallback, so DarNombreElemento and DarDescripcionElemento can move on to their
        /// next source.
        /// </summary>
        private string DarRecurso(Type tipo, string nombre)
        {
            Type tipoRecursos = tipo.Assembly.GetTypes().FirstOrDefault(x => x.Name == "RecursosGestorClase");
            if (tipoRecursos != null)
            {
                PropertyInfo propiedad = tipoRecursos.GetProperties(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(x => x.Name == nombre);
                if (propiedad != null) return (string)propiedad.GetValue(null, null);
            }
            return null;
        }

        /// <summary>
        /// Returns true when tipo or any ancestor has an InsertarHijasEnListas attribute, since
        /// inherited attributes are requested. In that case the New button offers subclasses to
        /// choose from.
        /// </summary>
        private bool InsertarHijas(Type tipo)
        {
            //Comprobar atributos de la clase
            foreach (object item in tipo.GetCustomAttributes(true))
            {
                if (item is InsertarHijasEnListas) return true;
            }
            return false;
        }

        /// <summary>
        /// Prompts for one new element of tipo. The element is appended to Lista and to the entries
        /// only when the dialog confirms and the resulting value is not null.
        /// </summary>
        private void InsertarElemento(Type tipo)
        {
            object elemento = null;
            bool datosActualizados = false;
            string titulo = "";
            string descripcion = "";
            string textoAdicional = Resources.ControlCampoLista_Valor;

            // Simple values use the property-level labels when a name is found, and that name also
            // labels the input field. Class elements always use the type's own name and
            // description.
            if (DarNombreElemento(PropiedadOrigen) != null && (_ModoCampo != Modo.GESTORCLASE))
            {
                titulo = DarNombreElemento(PropiedadOrigen);
                textoAdicional = titulo;
                descripcion = DarDescripcionElemento(PropiedadOrigen);
            }
            else
            {
                titulo = DarNombre(tipo);
                descripcion = DarDescripcion(tipo);
                textoAdicional = DarNombre(tipo);
            }


            switch (_ModoCampo)
            {
                case Modo.INT:
                    // A null from the dialog means cancel. Any other answer, including the preset
                    // 0, is accepted.
                    int? resultadoInt = 0;
                    resultadoInt = PGDialogoModal.PedirEntero(titulo, descripcion, textoAdicional, resultadoInt);
                    if (resultadoInt != null)
                    {
                        datosActualizados = true;
                    }
                    elemento = resultadoInt;
                    break;
                case Modo.UINT:
                    // The dialog asks for an int, and the answer is cast to uint before it is
                    // stored.
                    int? resultadoUInt = 0;
                    resultadoUInt = PGDialogoModal.PedirEntero(titulo, descripcion, textoAdicional, resultadoUInt);
                    if (resultadoUInt != null)
                    {
                        datosActualizados = true;
                    }
                    elemento = (resultadoUInt != null) ? (object)(uint)resultadoUInt.Value : null;
                    break;
                case Modo.FLOAT:
                    // The value is asked for as a double and narrowed to float, the element type
                    // in FLOAT mode.
                    double? resultadoFloat = 0;
                    resultadoFloat = PGDialogoModal.PedirDecimal(titulo, descripcion, textoAdicional, resultadoFloat);
                    if (resultadoFloat != null)
                    {
                        datosActualizados = true;
                    }
                    elemento = (resultadoFloat != null) ? (object)(float)resultadoFloat.Value : null;
                    break;
                case Modo.FECHA:
                    // The dialog starts at the current time and uses the property's FormatoFecha
                    // attribute when it has one, otherwise Fecha. The control's FormatoFecha field
                    // only affects how entries are displayed.
                    DateTime? nuevaFecha = DateTime.Now;
                    object atributoFormatoFecha = DarAtributo(PropiedadOrigen, "FormatoFecha");
                    PGFormatoFecha formatoFechaElemento = PGFormatoFecha.Fecha;
                    if (atributoFormatoFecha != null)
                    {
                        formatoFechaElemento = (atributoFormatoFecha as FormatoFechaAttribute).Formato;
                    }
                    nuevaFecha = PGDialogoModal.PedirFecha(titulo, descripcion, textoAdicional, nuevaFecha, formatoFechaElemento);
                    if (nuevaFecha != null)
                    {
                        datosActualizados = true;
                    }
                    elemento = nuevaFecha;
                    break;
                case Modo.TEXTO:
                    string texto = "";
                    texto = PGDialogoModal.PedirCadena(titulo, descripcion, textoAdicional, texto);
                    if (texto != null)
                    {
                        datosActualizados = true;
                    }
                    elemento = texto;
                    break;
                case Modo.ENUM:
                    // Each enum value is paired with its ToStringTrans text and offered in a combo
                    // box with nothing selected at first. A null answer means cancel.
                    object enumSel = null;
                    List<ParCombo> listaPares = new List<ParCombo>();
                    foreach (object item in Enum.GetValues(tipo))
                    {
                        ParCombo par = new ParCombo(((Enum)item).ToStringTrans(), item);
                        listaPares.Add(par);
                    }
                    enumSel = PGDialogoModal.PedirObjetoComboBox(titulo,
                                                                         descripcion,
                                                                         textoAdicional,
                                                                         enumSel,
                                                                         listaPares,
                                                                         "Valor",
                                                                         "Texto");
                    if (enumSel != null)
                    {
                        datosActualizados = true;
                    }
                    elemento = enumSel;
                    break;
                default:
                    // Requires a public parameterless constructor. NuevoElemento is raised before
                    // the dialog so subscribers can fill defaults into the new object, and a true
                    // return from GestionarObjeto confirms it.
                    elemento = Activator.CreateInstance(tipo);
                    if (NuevoElemento != null)
                    {
                        NuevoElemento(this, elemento);
                    }
                    if (PGDialogoModal.GestionarObjeto(titulo, descripcion, elemento))
                    {
                        datosActualizados = true;
                    }
                    break;
            }
            // A confirmed element is appended to the end of both Lista and the entries.
            if (datosActualizados && elemento != null)
            {
                Lista.Add(elemento);
                _LBElementos.Items.Add(elemento);
                DatosModificados = true;
            }
        }

        /// <summary>
        /// Opens the dialog for the selected Lista item with its current value preset.
        /// elementoOriginal keeps the old value, so a confirmed answer that is equal by Equals is
        /// not counted as a change.
        /// </summary>
        private void EditarElemento()
        {
            object elemento = Lista[_LBElementos.SelectedIndex];
            object elementoOriginal = elemento;
            bool datosActualizados = false;
            string titulo = "";
            string descripcion = "";
            string textoAdicional = Resources.ControlCampoLista_Valor;
            if (DarNombreElemento(PropiedadOrigen) != null && (_ModoCampo != Modo.GESTORCLASE))
            {
                titulo = DarNombreElemento(PropiedadOrigen);
                textoAdicional = titulo;
                descripcion = DarDescripcionElemento(PropiedadOrigen);
            }
            else
            {
                titulo = DarNombre(elemento.GetType());
                descripcion = DarDescripcion(elemento.GetType());
                textoAdicional = DarNombre(elemento.GetType());
            }


            switch (_ModoCampo)
            {
                // Values are unboxed as the exact type this mode expects, so the stored elements
                // must match the type ActualizarLista derived.
                case Modo.INT:
                    int? resultadoInt = (int?)elemento;
                    resultadoInt = PGDialogoModal.PedirEntero(titulo, descripcion, textoAdicional, resultadoInt);
                    elemento = resultadoInt;
                    if ((resultadoInt != null) && (!elemento.Equals(elementoOriginal)))
                    {
                        datosActualizados = true;
                    }
                    break;
                case Modo.UINT:
                    // The stored uint reaches the int dialog through explicit conversions and
                    // comes back as a uint, so Equals compares two boxed uint values.
                    int? resultadoUInt = (int)(uint)elemento;
                    resultadoUInt = PGDialogoModal.PedirEntero(titulo, descripcion, textoAdicional, resultadoUInt);
                    elemento = (resultadoUInt != null) ? (object)(uint)resultadoUInt.Value : null;
                    if ((resultadoUInt != null) && (!elemento.Equals(elementoOriginal)))
                    {
                        datosActualizados = true;
                    }
                    break;
                case Modo.FLOAT:
                    // The value is widened to double for the dialog and the answer narrowed back
                    // to float, so a value the dialog returns unchanged still compares equal.
                    double? resultadoFloat = (float)elemento;
                    resultadoFloat = PGDialogoModal.PedirDecimal(titulo, descripcion, textoAdicional, resultadoFloat);
                    elemento = (resultadoFloat != null) ? (object)(float)resultadoFloat.Value : null;
                    if ((resultadoFloat != null) && (!elemento.Equals(elementoOriginal)))
                    {
                        datosActualizados = true;
                    }
                    break;
                case Modo.FECHA:
                    DateTime? nuevaFecha = (DateTime)elemento;
                    object atributoFormatoFecha = DarAtributo(PropiedadOrigen, "FormatoFecha");
                    PGFormatoFecha formatoFechaElemento = PGFormatoFecha.Fecha;
                    if (atributoFormatoFecha != null)
                    {
                        formatoFechaElemento = (atributoFormatoFecha as FormatoFechaAttribute).Formato;
                    }
                    nuevaFecha = PGDialogoModal.PedirFecha(titulo, descripcion, textoAdicional, nuevaFecha, formatoFechaElemento);
                    elemento = nuevaFecha;
                    if ((nuevaFecha != null) && (!elemento.Equals(elementoOriginal)))
                    {
                        datosActualizados = true;
                    }
                    break;
                case Modo.TEXTO:
                    string texto = (string)elemento;
                    texto = PGDialogoModal.PedirCadena(titulo, descripcion, textoAdicional, texto);
                    elemento = texto;
                    if ((texto != null) && (!elemento.Equals(elementoOriginal)))
                    {
                        datosActualizados = true;
                    }
                    break;
                case Modo.ENUM:
                    object enumSel = elemento;
                    List<ParCombo> listaPares = new List<ParCombo>();
                    // The choices here come from TipoDato, not from the element's runtime type.
                    foreach (object item in Enum.GetValues(TipoDato))
                    {
                        ParCombo par = new ParCombo(((Enum)item).ToStringTrans(), item);
                        listaPares.Add(par);
                    }
                    enumSel = PGDialogoModal.PedirObjetoComboBox(titulo,
                                                                         descripcion,
                                                                         textoAdicional,
                                                                         enumSel,
                                                                         listaPares,
                                                                         "Valor",
                                                                         "Texto");
                    if ((enumSel != null) && (!enumSel.Equals(elementoOriginal)))
                    {
                        datosActualizados = true;
                    }
                    elemento = enumSel;
                    break;
                // Class elements are edited in place by GestionarObjeto, so elemento stays the
                // same reference and no Equals test applies. NuevoElemento is raised here as well,
                // before the dialog opens.
                default:
                    if (NuevoElemento != null)
                    {
                        NuevoElemento(this, elemento);
                    }
                    if (PGDialogoModal.GestionarObjeto(titulo, descripcion, elemento))
                    {
                        datosActualizados = true;
                    }
                    break;
            }
            // Only Lista is written here. The entry text is refreshed by the caller's
            // ActualizarLista.
            if (datosActualizados && elemento != null)
            {
                Lista[_LBElementos.SelectedIndex] = elemento;
                DatosModificados = true;
            }
        }

        private void _PanelGestion_BotonNuevoPulsado(object sender)
        {
            // For an abstract element type, or one marked for child insertion, the user first
            // picks a concrete type: any direct or indirect subclass declared in the element
            // type's own assembly, listed by DarNombre. Cancelling this choice inserts nothing.
            // Otherwise the element type itself is inserted.
            if (TipoDato.IsAbstract || InsertarHijas(TipoDato))
            {
                IEnumerable<Type> tiposHijos = TipoDato.Assembly.GetTypes().Where(x => x.IsSubclassOf(TipoDato));
                List<ParCombo> listaTipos = new List<ParCombo>();
                foreach (Type item in tiposHijos)
                {
                    ParCombo par = new ParCombo(DarNombre(item), item);
                    listaTipos.Add(par);
                }
                string titulo = DarNombreElemento(PropiedadOrigen);
                string descripcion = DarDescripcionElemento(PropiedadOrigen);
                object seleccionado = PGDialogoModal.PedirObjetoComboBox(titulo, descripcion, titulo, null, listaTipos, "Valor", "Texto");
                if (seleccionado != null)
                {
                    InsertarElemento(seleccionado as Type);
                }
            }
            else
            {
                InsertarElemento(TipoDato);
            }
        }

        private void _PanelGestion_BotonSubirPulsado(object sender)
        {
            if (_LBElementos.SelectedItem == null) return;
            // Mirror of the move-down handler. There is no move at index 0; otherwise the item
            // swaps with the one above and the selection follows it, so index 3 becomes 2.
            if ((_LBElementos.SelectedIndex == 0) || (_LBElementos.Items.Count <= 1)) return;
            object itemActual = Lista[_LBElementos.SelectedIndex];
            object itemNuevo = Lista[_LBElementos.SelectedIndex - 1];
            Lista[_LBElementos.SelectedIndex] = itemNuevo;
            Lista[_LBElementos.SelectedIndex - 1] = itemActual;
            _LBElementos.Items[_LBElementos.SelectedIndex] = itemNuevo;
            _LBElementos.Items[_LBElementos.SelectedIndex - 1] = itemActual;
            _LBElementos.SelectedIndex--;
            DatosModificados = true;
        }

        private void _PanelGestion_Load(object sender, EventArgs e)
        {
            // The change flag is cleared each time the panel loads, so DatosModificados reports
            // only changes made after that point.
            DatosModificados = false;
        }

        private void _LBElementos_DoubleClick(object sender, EventArgs e)
        {
            // Double-click edits in the same way as the edit button and rebuilds the entries when
            // the flag is set.
            if (_LBElementos.SelectedItem == null) return;
            EditarElemento();
            if (DatosModificados)
            {
                ActualizarLista();
            }
        }

        /// <summary>
        /// Attached by the designer but empty. Double-click editing is done in
        /// _LBElementos_DoubleClick.
        /// </summary>
        private void _LBElementos_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }
    }
}
