/*
 * Builds and drives a reflection-based field editor. Fields (Campo subclasses) are created from
 * the properties of a class or the columns of a DataTable. The editor kind is chosen from marker
 * attributes first and from the value type second. Labels and help texts come from a
 * RecursosGestorClase resource class found by reflection, with DisplayName and Description
 * attributes as the fallback. Edited values go back through SetPropiedadObjeto, which writes to
 * the bound object or DataRow, converts types where needed and raises the shared _DatosModificados
 * flag only when the stored value really changes; with test set, it only reports whether the write
 * would succeed. The field list can be saved to and restored from XML, and a restore calls Asociar
 * with this control while repainting is suspended.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Linq.Mapping;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using PelveBex.Controles;

namespace PelveBex
{
    public partial class GestorClase : UserControl, ISupportInitialize
    {
        #region Funciones

        /// <summary>
        /// Writes valor into the member named nombrePropiedad of the current data source, or with
        /// test true only reports whether that write would work, without touching the data. It
        /// returns true when there is no source, no object or row, or no member of that name, so
        /// unknown names are accepted silently. A failed conversion ends as false through the outer
        /// catch.
        /// </summary>
        internal bool SetPropiedadObjeto(string nombrePropiedad, Object valor, bool test)
        {
            try
            {
                // With no data source bound there is nothing to write, so any value is reported as
                // acceptable.
                if (_OrigenDatos == null)
                    return true;

                // Object source: the member is looked up among the public properties of
                // ClaseOrigen by exact, case-sensitive name.
                if (_OrigenDatos is OrigenDatos_Objeto)
                {
                    OrigenDatos_Objeto origen = _OrigenDatos as OrigenDatos_Objeto;
                    if (origen.Objeto == null)
                        return true;
                    if (origen.ClaseOrigen != null && origen.Objeto!=null)
                    {
                        PropertyInfo[] propiedades = origen.ClaseOrigen.GetProperties();
                        foreach (PropertyInfo prop in propiedades)
                        {
                            if (prop.Name == nombrePropiedad)
                            {
                                // A null value is written only to a writable property for which
                                // EsNullable holds. The change flag is raised only if the previous
                                // value was not already null.
                                if (valor == null)
                                {
                                    // In test mode a read-only property accepts null at once,
                                    // because no write would be attempted.
                                    if (test && !prop.CanWrite)
                                        return true;
                                    if (EsNullable(prop) && prop.CanWrite)
                                    {
                                        if (!test)
                                        {
                                            Object valorPrev = prop.GetValue(origen.Objeto, null);
                                            prop.SetValue(origen.Objeto, null, null);
                                            if (valorPrev != null)
                                                _DatosModificados = true;
                                        }
                                        return true;
                                    } else
                                        return false;
                                }

                                // Types that don't match directly are tried in this order: the
                                // property type's TypeConverter, then assignment of
                                // valor.ToString(), then copying the contents of a List<>.
                                // Anything else fails.
                                if (!prop.PropertyType.IsAssignableFrom(valor.GetType()))
                                {
                                    // Example: the string "12" for an int property. Int32Converter
                                    // can convert from string, ConvertFrom gives 12, and the flag
                                    // is set only if the old value wasn't 12.
                                    TypeConverter conversor = TypeDescriptor.GetConverter(prop.PropertyType);
                                    if (conversor != null && conversor.CanConvertFrom(valor.GetType()))
                                    {
                                        // The conversion runs in test mode too. Text that can't be
                                        // parsed throws here, and the outer catch turns that into
                                        // false, which is how validation rejects bad input.
                                        Object valorConvertido = conversor.ConvertFrom(valor);
                                        if (!test)
                                        {
                                            Object valorPrev = prop.GetValue(origen.Objeto, null);
                                            // A read-only property is skipped silently in write
                                            // mode, and the method still returns true.
                                            if (prop.CanWrite)
                                                try
                                                {
                                                    prop.SetValue(origen.Objeto, valorConvertido, null);
                                                    // The change check handles null on either side
                                                    // explicitly and otherwise uses Equals. For example,
                                                    // an old boxed 5 against a new boxed 5 leaves the
                                                    // flag untouched.
                                                    if (valorConvertido == null)
                                                    {
                                                        if (valorPrev != null)
                                                            _DatosModificados = true;
                                                    } else if (valorPrev == null)
                                                    {
                                                        if (valorConvertido != null)
                                                            _DatosModificados = true;
                                                    } else if (!(valorPrev.Equals(valorConvertido)))
                                                        _DatosModificados = true;
                                                } catch (Exception)
                                                {
                                                    return false;
                                                }
                                        }
                                        else
                                            if (valorConvertido == null && prop.PropertyType.IsValueType && !(EsNullable(prop)))
                                            return false;
                                        // In test mode a null conversion result is rejected only
                                        // for a value-type property that is not nullable.
                                        return true;
                                    }

                                    // Used when no converter fits. For example, an int 7 sent to a
                                    // string property is stored as "7", because the string
                                    // converter only converts from string.
                                    if (prop.PropertyType.IsAssignableFrom(typeof(string)) && prop.CanWrite)
                                    {
                                        if (!test)
                                        {
                                            Object valorPrev = prop.GetValue(origen.Objeto, null);
                                            prop.SetValue(origen.Objeto, valor.ToString(), null);
                                            if (valorPrev == null)
                                                _DatosModificados = true;
                                            else if (!(valorPrev.Equals(valor.ToString())))
                                                _DatosModificados = true;
                                        }
                                        return true;
                                    }

                                    // Both sides must be built on the List<> definition. Only the
                                    // generic definitions are compared here, not the element
                                    // types.
                                    if (prop.PropertyType.IsGenericType && valor.GetType().IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == valor.GetType().GetGenericTypeDefinition()
                                        && prop.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                                    {
                                        System.Collections.IList listaActual = prop.GetValue(origen.Objeto, null) as System.Collections.IList;
                                        System.Collections.IList listaNueva = valor as System.Collections.IList;
                                        // In test mode, acceptance depends only on the property
                                        // currently holding a list instance.
                                        if (test)
                                            return listaActual != null;
                                        // The flag is raised when the counts differ or at the
                                        // first element where Equals fails. For example, [1,2]
                                        // against [1,3] is flagged at index 1.
                                        if (listaActual.Count == listaNueva.Count)
                                        {
                                            for (int i = 0; i < listaActual.Count; i++)
                                            {
                                                if (!listaActual[i].Equals(listaNueva[i]))
                                                {
                                                    _DatosModificados = true;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                            _DatosModificados = true;

                                        // The current list instance is kept and refilled rather
                                        // than replaced, so anything already holding a reference
                                        // to it sees the new contents.
                                        listaActual.Clear();
                                        for (int i = 0; i < listaNueva.Count;i++ )
                                            listaActual.Add(listaNueva[i]);
                                    }
                                    else
                                    {
                                        if (test)
                                            return false;
                                        // This exception is caught by the outer handler, which
                                        // logs it and returns false.
                                        throw new Exception(String.Format("No se pueden convertir los tipos. {0} a {1} en el campo {2}", valor.GetType().ToString(), prop.PropertyType.ToString(), prop.Name));
                                    }
                                }
                                else
                                {
                                    // Exact or assignable type: read-only properties are skipped
                                    // but still report success. The new value is compared with the
                                    // old one using Equals, so an old null always counts as a
                                    // change.
                                    if (!test && prop.CanWrite) 
                                    {
                                        Object valorPrev = prop.GetValue(origen.Objeto, null);
                                        prop.SetValue(origen.Objeto, valor, null);
                                        if (!valor.Equals(valorPrev))
                                            _DatosModificados = true;
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                    return true;
                }
                // DataTable source: the column is matched by exact ColumnName, and values are read
                // from and written to the current row, Fila.
                if (_OrigenDatos is OrigenDatos_DataTable)
                {
                    OrigenDatos_DataTable origen = _OrigenDatos as OrigenDatos_DataTable;
                    if (origen.TablaOrigen != null && origen.Fila != null)
                    {
                        foreach (DataColumn col in origen.TablaOrigen.Columns)
                        {
                            if (col.ColumnName == nombrePropiedad)
                            {
                                if (valor == null)
                                {
                                    // Null is stored as DBNull.Value, and only in columns that
                                    // allow it. Both null and DBNull count as an empty previous
                                    // value when deciding whether anything changed.
                                    if (col.AllowDBNull)
                                    {
                                        if (!test)
                                        {
                                            Object valorPrev = origen.Fila[col];
                                            origen.Fila[col] = DBNull.Value;
                                            if (valorPrev != null && valorPrev != DBNull.Value)
                                                _DatosModificados = true;
                                        }
                                        return true;
                                    }
                                    return false;
                                }

                                // The conversion path for columns mirrors the object path, except
                                // that an empty string clears the cell instead of being converted.
                                if (!col.DataType.IsAssignableFrom(valor.GetType()))
                                {
                                    TypeConverter conversor = TypeDescriptor.GetConverter(col.DataType);
                                    if (conversor != null && conversor.CanConvertFrom(valor.GetType()))
                                    {
                                        if (!test)
                                        {
                                            try
                                            {
                                                Object valorPrev = origen.Fila[col];
                                                // An empty string is stored as DBNull rather than
                                                // passed to the converter.
                                                if (valor == null || (valor as string).Length == 0)
                                                    origen.Fila[col] = DBNull.Value;
                                                else
                                                {
                                                    Object valorConvertido = conversor.ConvertFrom(valor);
                                                    if (valorConvertido == null)
                                                        return false;
                                                    origen.Fila[col] = valorConvertido;
                                                }
                                                // The comparison reads the value back from the row,
                                                // so it compares what the DataRow actually stored
                                                // with the previous content.
                                                if (!origen.Fila[col].Equals(valorPrev))
                                                    _DatosModificados = true;
                                            }
                                            catch (Exception)
                                            {
                                                return false;
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // Test mode: an empty string passes only if the
                                                // column allows DBNull. Otherwise the conversion is
                                                // attempted, and an exception or a null result means
                                                // rejection, as with "abc" for an Int32 column.
                                                if (valor is string)
                                                    if ((valor as string).Length == 0)
                                                        if (col.AllowDBNull)
                                                            return true;
                                                        else
                                                            return false;
                                                if (conversor.ConvertFrom(valor) == null)
                                                    return false;
                                            }
                                            catch (Exception)
                                            {
                                                return false;
                                            }
                                        }
                                        return true;
                                    }

                                    // A column that can hold a string receives valor.ToString()
                                    // when no converter applies.
                                    if (col.DataType.IsAssignableFrom(typeof(string)))
                                    {
                                        if (!test)
                                        {
                                            Object valorPrev = origen.Fila[col];
                                            origen.Fila[col] = valor.ToString();
                                            if (!origen.Fila[col].Equals(valorPrev))
                                                _DatosModificados = true;
                                        }
                                        return true;
                                    }
                                    if (test)
                                        return false;
                                    // This exception is caught by the outer handler, which logs it
                                    // and returns false.
                                    throw new Exception(String.Format("No se pueden convertir los tipos. {0} a {1} en el campo {2}", valor.GetType().ToString(), col.DataType.ToString(), col.ColumnName));
                                }
                                else
                                {
                                    // The value is assigned directly. Reading the cell back before
                                    // comparing keeps the change check consistent with what the
                                    // row holds.
                                    if (!test)
                                    {
                                        Object valorPrev = origen.Fila[col];
                                        origen.Fila[col] = valor;
                                        if (!origen.Fila[col].Equals(valorPrev))
                                            _DatosModificados = true;
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                }
                // Also reached for any other source kind, a missing table or row, or an unmatched
                // column name, and all of these count as success.
                return true;
            }
            catch (Exception e)
            {
                // Every exception that escapes the branches above, including the type errors
                // thrown there, is logged under this category and reported as false.
                PGLog.LogError("PelveBex.GestorClase", e);
                return false;
            }
        }

        /// <summary>
        /// Returns the field at posicion, or null outside the range 0 to Count-1. For example, with
        /// three fields, posicion 3 returns null.
        /// </summary>
        public Campo CampoPosicion(int posicion)
        {
            if (posicion < 0 || posicion >= Configuracion.Count)
                return null;
            return Configuracion[posicion];
        }

        /// <summary>
        /// Serializes the whole current field list as a TListaConfiguracion into destino. The
        /// writer is left open for the caller.
        /// </summary>
        public void ExportarConfiguracion(XmlWriter destino)
        {
            XmlSerializer serializador = new XmlSerializer(typeof(TListaConfiguracion));
            serializador.Serialize(destino, _Configuracion);
        }

        /// <summary>
        /// Replaces the field list with the deserialized one. Asociar is called with this control
        /// before repainting is switched back on, so the next repaint sees the list after that
        /// call.
        /// </summary>
        public void ImportarConfiguracion(XmlReader origen)
        {
            XmlSerializer serializador = new XmlSerializer(typeof(TListaConfiguracion));
            SuspenderRepintado = true;
            _Configuracion = (TListaConfiguracion)serializador.Deserialize(origen);
            _Configuracion.Asociar(this);
            SuspenderRepintado = false;
        }

        /// <summary>
        /// Returns the raw Category text of the property, or the shared "various" resource text
        /// when the property has no category.
        /// </summary>
        private string DarAtributoCategoriaOriginal(PropertyInfo propiedad)
        {
            CategoryAttribute categoria = PGUtilidades.DarAtributo(propiedad, "Category") as CategoryAttribute;
            if (categoria == null)
                return PelveBex.Properties.Resources.GestorClase_CategoriaVarios;

            return categoria.Category;
        }

        /// <summary>
        /// Localized category: spaces in the category become underscores, and the static property
        /// Categoria_&lt;name&gt; is looked up. For example, "Datos generales" becomes
        /// Categoria_Datos_generales. Without a match, the raw text is used.
        /// </summary>
        private string DarAtributoCategoria(PropertyInfo propiedad)
        {
            CategoryAttribute categoria = PGUtilidades.DarAtributo(propiedad, "Category") as CategoryAttribute;
            if (categoria == null)
                return PelveBex.Properties.Resources.GestorClase_CategoriaVarios;

            string catSinEspacios = categoria.Category.Replace(' ', '_');
            // The resource class is found by its simple name in the assembly that declares the
            // property, so each assembly can provide its own texts. All types are scanned on every
            // call.
            Type tRecursos = propiedad.DeclaringType.Assembly.GetTypes().FirstOrDefault(x => (x.Name == "RecursosGestorClase"));
            if (tRecursos != null)
            {
                PropertyInfo pInfo = tRecursos.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => (x.Name == "Categoria_" + catSinEspacios));
                if (pInfo != null)
                    return (string) pInfo.GetValue(null, null);
            }

            return categoria.Category;
        }

        /// <summary>
        /// Category help text: the static property Categoria_&lt;name&gt;_D is tried first, and the
        /// localized category name is the fallback. A property with no category gets the default
        /// category text.
        /// </summary>
        private string DarAtributoDescripcionCategoria(PropertyInfo propiedad)
        {
            CategoryAttribute categoria = PGUtilidades.DarAtributo(propiedad, "Category") as CategoryAttribute;
            if (categoria == null)
                return DarAtributoCategoria(propiedad);

            string catSinEspacios = categoria.Category.Replace(' ', '_');
            Type tRecursos = propiedad.DeclaringType.Assembly.GetTypes().FirstOrDefault(x => (x.Name == "RecursosGestorClase"));
            if (tRecursos != null)
            {
                PropertyInfo pInfo = tRecursos.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => (x.Name == "Categoria_" + catSinEspacios + "_D"));
                if (pInfo != null)
                    return (string) pInfo.GetValue(null, null);
            }

            return DarAtributoCategoria(propiedad);
        }

        /// <summary>
        /// Label lookup chain: first &lt;DeclaringType&gt;_&lt;Property&gt; (e.g. Cliente_Nombre),
        /// then the bare property name, then DisplayName. Null means no label was found, and the
        /// caller keeps the member name.
        /// </summary>
        private string DarAtributoNombre(PropertyInfo propiedad)
        {

            Type tRecursos = propiedad.DeclaringType.Assembly.GetTypes().FirstOrDefault(x => (x.Name == "RecursosGestorClase"));
            if (tRecursos != null)
            {
                PropertyInfo pInfo = tRecursos.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => (x.Name == propiedad.DeclaringType.Name + "_" + propiedad.Name));
                if (pInfo != null)
                    return (string) pInfo.GetValue(null, null);
                pInfo = tRecursos.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => (x.Name == propiedad.Name));
                if (pInfo != null)
                    return (string) pInfo.GetValue(null, null);
            }

            DisplayNameAttribute display = PGUtilidades.DarAtributo(propiedad, "DisplayName") as DisplayNameAttribute;
            if (display != null)
                return display.DisplayName;
            return null;
        }

        /// <summary>
        /// Help text uses the same chain as the label with a _D suffix, such as Cliente_Nombre_D
        /// and then Nombre_D, and falls back to the Description attribute.
        /// </summary>
        private string DarAtributoDescripcion(PropertyInfo propiedad)
        {
            Type tRecursos = propiedad.DeclaringType.Assembly.GetTypes().FirstOrDefault(x => (x.Name == "RecursosGestorClase"));
            if (tRecursos != null)
            {
                PropertyInfo pInfo = tRecursos.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => (x.Name == propiedad.DeclaringType.Name + "_" + propiedad.Name + "_D"));
                if (pInfo != null)
                    return (string) pInfo.GetValue(null, null);
                pInfo = tRecursos.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => (x.Name == propiedad.Name + "_D"));
                if (pInfo != null)
                    return (string) pInfo.GetValue(null, null);
            }

            DescriptionAttribute description = PGUtilidades.DarAtributo(propiedad, "Description") as DescriptionAttribute;
            if (description != null)
                return description.Description;
            return null;
        }

        /// <summary>
        /// Builds the editor for one member, adds it to Configuracion and returns it. It returns
        /// null, and adds nothing, when no editor kind fits or the property isn't visible. Marker
        /// attributes are checked before the type, so a Combo attribute on an int property gives a
        /// combo rather than a number box. propiedadOrigen is null for DataTable columns.
        /// </summary>
        private Campo CrearCampo(Type tipo, string nombre, PropertyInfo propiedadOrigen)
        {
            Campo campo;
            // Set to false only for list fields, which are then marked as not belonging to the
            // data source.
            bool enOrigenDatos=true;

            if (PGUtilidades.DarAtributo(propiedadOrigen, "Combo") != null)
            {
                ComboAttribute atributo = PGUtilidades.DarAtributo(propiedadOrigen, "Combo") as ComboAttribute;
                CampoCombo campoCombo = new CampoCombo();
                campoCombo.DisplayMember=atributo.DisplayMember;
                campoCombo.ValueMember=atributo.ValueMember;
                campoCombo.DataSource=null;
                // The list of combo values is read from another property of the bound object named
                // by the attribute; with no object (a class-only source) or no such property the
                // combo stays without data.
                PropertyInfo propiedadLista = (Objeto?.GetType().GetProperty(atributo.PropiedadListaValores));
                if (propiedadLista != null)
                    campoCombo.DataSource=propiedadLista.GetValue(Objeto,null);
                campo = campoCombo;
            }
            else
                if (PGUtilidades.DarAtributo(propiedadOrigen, "ComboCheck") != null)
                {
                    ComboCheckAttribute atributo = PGUtilidades.DarAtributo(propiedadOrigen, "ComboCheck") as ComboCheckAttribute;
                    CampoComboCheck campoComboCheck = new CampoComboCheck();
                    campoComboCheck.DisplayMember = atributo.DisplayMember;
                    campoComboCheck.ValueMember = atributo.ValueMember;
                    campoComboCheck.DataSource = null;
                    // Same scheme as the combo branch above: the values list comes from the bound
                    // object's property named by the ComboCheck attribute.
                    PropertyInfo propiedadLista = (Objeto?.GetType().GetProperty(atributo.PropiedadListaValores));
                    if (propiedadLista != null)
                        campoComboCheck.DataSource = propiedadLista.GetValue(Objeto, null);
                    campo = campoComboCheck;
                }
                else
                    if (PGUtilidades.DarAtributo(propiedadOrigen, "Color") != null)
                    {
                        campo = new CampoColor();
                    }
                    else
                        if (PGUtilidades.DarAtributo(propiedadOrigen, "Boton") != null)
                        {
                            campo = new CampoBoton();
                        }
                        else
                            if (tipo == typeof(System.DateTime) || tipo == typeof(System.DateTime?))
                            {

                                // DateTime and DateTime? get a date editor, with an optional
                                // format from FormatoFecha. A nullable property shows a check box
                                // so the value can be left empty.
                                CampoFecha campoFecha = new CampoFecha();
                                object atributo = PGUtilidades.DarAtributo(propiedadOrigen, "FormatoFecha");
                                if (atributo != null)
                                {
                                    FormatoFechaAttribute formatoFecha = atributo as FormatoFechaAttribute;
                                    campoFecha.FormatoDateTime = formatoFecha.Formato;

                                }
                                if (EsNullable(propiedadOrigen))
                                    campoFecha.MostrarCheck = true;
                                campo = campoFecha;
                            }
                            else
                                if (tipo.IsAssignableFrom(typeof(PGRangoFecha)))
                                {

                                    // IsAssignableFrom(typeof(PGRangoFecha)) holds for
                                    // PGRangoFecha and for every type it derives from or
                                    // implements, object included. Because of this, the order of
                                    // these tests decides which editor such properties get.
                                    CampoRangoFecha campoFecha = new CampoRangoFecha();
                                    object atributo = PGUtilidades.DarAtributo(propiedadOrigen, "FormatoFecha");
                                    if (atributo != null)
                                    {
                                        FormatoFechaAttribute formatoFecha = atributo as FormatoFechaAttribute;
                                        campoFecha.FormatoDateTime = formatoFecha.Formato;

                                    }
                                    if (EsNullable(propiedadOrigen))
                                        campoFecha.MostrarCheck = true;
                                    campo = campoFecha;
                                }
                                else
                                    if (tipo.IsAssignableFrom(typeof(bool)))
                                    {
                                        // Type.IsAssignableFrom also holds for Nullable<T> against
                                        // T, so bool? lands here along with bool, and the numeric
                                        // tests below likewise accept int?, uint?, double? and so
                                        // on.
                                        campo = new CampoCheck();
                                    }
                                    else
                                        if (tipo.IsAssignableFrom(typeof(int)))
                                        {
                                            campo = new CampoNumero();
                                        }
                                        else
                                            if (tipo.IsAssignableFrom(typeof(uint)))
                                            {
                                                // Unsigned integers get a number box that refuses
                                                // negative input.
                                                campo = new CampoNumero();
                                                (campo as CampoNumero).PermitirNegativos = false;
                                            }
                                            else if (tipo.IsAssignableFrom(typeof(double)) || tipo.IsAssignableFrom(typeof(float)) || tipo.IsAssignableFrom(typeof(decimal)))
                                            {
                                                // Floating-point and decimal types get a number box
                                                // that accepts decimals.
                                                campo = new CampoNumero();
                                                (campo as CampoNumero).PermitirDecimales = true;
                                            }
                                            else
                                                if (tipo.IsAssignableFrom(typeof(byte)))
                                                {
                                                    // byte is unsigned, so negatives are refused here
                                                    // too.
                                                    campo = new CampoNumero();
                                                    (campo as CampoNumero).PermitirNegativos = false;
                                                }
                                                else
                                                    if (tipo.IsAssignableFrom(typeof(string)))
                                                    {
                                                        // Strings get a text box. For a LINQ ColumnAttribute
                                                        // whose DbType is "NVarChar(50) NOT NULL", the text
                                                        // between the parentheses after VarChar, 50, becomes
                                                        // the maximum length. "NVarChar(MAX)" fails to parse
                                                        // and leaves the size unset.
                                                        campo = new CampoTexto();
                                                        if (propiedadOrigen != null) {
                                                            // The attribute type is matched exactly, so classes
                                                            // derived from ColumnAttribute are not picked up.
                                                            ColumnAttribute atributoColumna = propiedadOrigen.GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(ColumnAttribute)) as ColumnAttribute;
                                                            if (atributoColumna != null && atributoColumna.DbType.Contains("VarChar")) {
                                                                int inicio = atributoColumna.DbType.IndexOf('(', atributoColumna.DbType.IndexOf("VarChar"));
                                                                int fin = atributoColumna.DbType.IndexOf(')', atributoColumna.DbType.IndexOf("VarChar"));
                                                                int longitud;
                                                                if (inicio != -1 && fin != -1 && Int32.TryParse(atributoColumna.DbType.Substring(inicio+1, fin - inicio - 1), out longitud))
                                                                    (campo as CampoTexto).Tamano = longitud;
                                                            }
                                                            // The Password marker is also matched by exact type
                                                            // and turns on masked input.
                                                            if (propiedadOrigen.GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(Password)) != null)
                                                                (campo as CampoTexto).Password = true;
                                                        }
                                                    }
                                                    else
                                                        if (tipo.IsAssignableFrom(typeof(Image)))
                                                        {
                                                            // Image properties get an image editor.
                                                            campo = new CampoImagen();
                                                        } 
                                                        else if (tipo.IsEnum ||
                                                            (tipo.IsGenericType &&
                                                            tipo.GetGenericTypeDefinition() == typeof(Nullable<>) &&
                                                            tipo.GetGenericArguments()[0].IsEnum))
                                                        {
                                                            // Nullable enums are unwrapped to the enum type, and
                                                            // that unwrapped type later becomes TipoBase.
                                                            // Enum.GetNames and Enum.GetValues use the same
                                                            // order, so index i pairs each name with its value.
                                                            if (tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(Nullable<>))
                                                                tipo = tipo.GetGenericArguments()[0];
                                                            List<ParCombo> elementos = new List<ParCombo>();
                                                            string[] nombres = Enum.GetNames(tipo);
                                                            Array valores = Enum.GetValues(tipo);

                                                            // For enums, the resource class is searched in the
                                                            // assembly of the enum type, not in the assembly of
                                                            // the property.
                                                            Type tRecursos = tipo.Assembly.GetTypes().FirstOrDefault(x => (x.Name == "RecursosGestorClase"));
                                                            for (int i = 0; i < nombres.Length; i++)
                                                            {
                                                                string texto = nombres[i];
                                                                if (tRecursos != null)
                                                                {
                                                                    // Each member's text comes from <EnumName>_<Member>,
                                                                    // for example Estado_Activo, and the bare member
                                                                    // name is used when there is no resource.
                                                                    PropertyInfo pInfo = tRecursos.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => (x.Name == tipo.Name + "_" + nombres[i]));
                                                                    if (pInfo != null)
                                                                        texto = (string) pInfo.GetValue(null, null);
                                                                }
                                                                elementos.Add(new ParCombo(texto, valores.GetValue(i)));
                                                            }
                                                            // The combo is bound to the ParCombo list through
                                                            // its Texto and Valor members.
                                                            campo = new CampoCombo{
                                                                DataSource=elementos,
                                                                DisplayMember="Texto",
                                                                ValueMember="Valor"
                                                            };

                                                        } else if (tipo.IsGenericType && 
                                                            (tipo.GetGenericTypeDefinition() == typeof(List<>) ||
                                                            (tipo.GetGenericTypeDefinition() == typeof(IEnumerable<>))))
                                                        {
                                                            // List<> and IEnumerable<> properties get a list
                                                            // field with no label. The field keeps the
                                                            // PropertyInfo and is flagged as not part of the
                                                            // data source.
                                                            CampoLista campoLista = new CampoLista();
                                                            enOrigenDatos = false;
                                                            campoLista.MostrarEtiqueta = false;
                                                            campoLista.PropiedadOrigen = propiedadOrigen;
                                                            campo = campoLista;
                                                        } else if (PGUtilidades.DarAtributo(tipo, "TypeConverter") != null && 
                                                            (PGUtilidades.DarAtributo(tipo, "TypeConverter") as TypeConverterAttribute).ConverterTypeName.Contains("ExpandableObjectConverter"))
                                                        {
                                                            // Types whose TypeConverterAttribute names
                                                            // ExpandableObjectConverter get a nested editor.
                                                            // When the bound object already holds a value, the
                                                            // field uses that value's runtime type and is
                                                            // dropped when none of its properties is visible.
                                                            // Without an object or a value, the declared type is
                                                            // kept.
                                                            CampoGestorClase campoGC = new CampoGestorClase();
                                                            if (Objeto != null && propiedadOrigen != null) {
                                                                Object valorActual = propiedadOrigen.GetValue(Objeto, null);
                                                                if (valorActual != null)
                                                                {
                                                                    tipo = valorActual.GetType();
                                                                    campoGC.Valor = valorActual;
                                                                    bool blnVisible=false;
                                                                    foreach (PropertyInfo prop in tipo.GetProperties()) {
                                                                        if (PGUtilidades.DarAtributoVisible(prop)) {
                                                                            blnVisible = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (!blnVisible)
                                                                        return null;
                                                                }
                                                            }
                                                            campo = campoGC;
                                                        } else
                                                            return null;

            // Settings shared by every kind of field: the label and the name both start as the
            // member name, and TipoBase takes the possibly unwrapped or runtime type from above.
            campo.Etiqueta=nombre;
            campo.Nombre=nombre;
            campo.EnOrigenDatos=enOrigenDatos;
            campo.TipoBase=tipo;
            campo.SeparacionVertical = _SeparacionVertical;
            if (propiedadOrigen != null)
            {
                // A hidden property drops the field before it is added to Configuracion, so the
                // following assignment always sets Visible to true.
                if (!PGUtilidades.DarAtributoVisible(propiedadOrigen))
                    return null;
                campo.Visible = PGUtilidades.DarAtributoVisible(propiedadOrigen);

                string atributo;
                atributo=DarAtributoNombre(propiedadOrigen);
                if (atributo != null)
                    campo.Etiqueta=atributo;
                atributo=DarAtributoDescripcion(propiedadOrigen);
                if (atributo != null)
                    campo.TextoAyuda=atributo;
                if (PGUtilidades.DarAtributo(propiedadOrigen, "MostrarEtiqueta") as MostrarEtiquetaAttribute != null)
                    campo.MostrarEtiqueta=(PGUtilidades.DarAtributo(propiedadOrigen, "MostrarEtiqueta") as MostrarEtiquetaAttribute).MostrarEtiqueta;
                // Having no setter makes the field read-only. An explicit ReadOnly attribute then
                // overrides this either way; for example, [ReadOnly(false)] on a getter-only
                // property leaves the field editable.
                if (!propiedadOrigen.CanWrite) 
                    campo.SoloLectura=true;
                Object atributoSoloLectura = PGUtilidades.DarAtributo(propiedadOrigen, "ReadOnly");
                if (atributoSoloLectura != null)
                    campo.SoloLectura = (atributoSoloLectura as ReadOnlyAttribute).IsReadOnly;
                // Any property for which EsNullable doesn't hold is required by default, and an
                // Obligatorio attribute can override that in either direction.
                if (!EsNullable(propiedadOrigen)) {
                    campo.Obligatorio=true;
                }
                if ((PGUtilidades.DarAtributo(propiedadOrigen, "Obligatorio") as ObligatorioAttribute) != null)
                    campo.Obligatorio = (PGUtilidades.DarAtributo(propiedadOrigen, "Obligatorio") as ObligatorioAttribute).EsObligatorio;
            }

            // Number boxes take their bounds from Max and Min, plus a special out-of-range value
            // from ValorFueraDeRango.
            if (campo is CampoNumero)
            {
                if (PGUtilidades.DarAtributo(propiedadOrigen, "Max") as MaxAttribute != null)
                    (campo as CampoNumero).Maximo = (PGUtilidades.DarAtributo(propiedadOrigen, "Max") as MaxAttribute).Maximo;
                if (PGUtilidades.DarAtributo(propiedadOrigen, "Min") as MinAttribute != null)
                    (campo as CampoNumero).Minimo = (PGUtilidades.DarAtributo(propiedadOrigen, "Min") as MinAttribute).Minimo;
                if (PGUtilidades.DarAtributo(propiedadOrigen, "ValorFueraDeRango") as ValorFueraDeRangoAttribute != null)
                    (campo as CampoNumero).ValorFueraRango = (PGUtilidades.DarAtributo(propiedadOrigen, "ValorFueraDeRango") as ValorFueraDeRangoAttribute).ValorEspeciaFueraRango;
            }
            // Text boxes can be switched into IP or MAC address mode. StringLength runs after the
            // ColumnAttribute parsing, so it wins over a VarChar length.
            if (campo is CampoTexto)
            {
                if (PGUtilidades.DarAtributo(propiedadOrigen, "DireccionIP") as DireccionIPAttribute != null)
                {
                    (campo as CampoTexto).DireccionIP = true;
                    (campo as CampoTexto).DireccionIP_PermitirPuerto = (PGUtilidades.DarAtributo(propiedadOrigen, "DireccionIP") as DireccionIPAttribute).PermitirPuerto;
                    (campo as CampoTexto).DireccionIP_PermitirNombreMaquina = (PGUtilidades.DarAtributo(propiedadOrigen, "DireccionIP") as DireccionIPAttribute).PermitirNombreMaquina;
                }
                if (PGUtilidades.DarAtributo(propiedadOrigen, "DireccionMAC") as DireccionMACAttribute != null)
                {
                    (campo as CampoTexto).DireccionMAC = true;
                }

                if (PGUtilidades.DarAtributo(propiedadOrigen, "StringLength") as StringLengthAttribute != null)
                    (campo as CampoTexto).Tamano = (PGUtilidades.DarAtributo(propiedadOrigen, "StringLength") as StringLengthAttribute).StringLength;
            }

            // The field is added only after every rejection check has passed.
            Configuracion.Add(campo);

            return campo;
        }

        /// <summary>
        /// Opens the list editor as a modal dialog for the list held in campo.Valor, then merges
        /// its change flag and refreshes the button text. The element type is taken from the first
        /// generic argument of the list's runtime type. A source property declared as
        /// IEnumerable&lt;&gt; makes the list non-insertable.
        /// </summary>
        private void ListaValores_Click(Object sender, CampoBoton campo, EventArgs e)
        {
            EditorListas editor = new EditorListas();
            editor.ObjetoPadre=Objeto;
            editor.Lista=campo.Valor as System.Collections.IList;
            editor.TipoDato=(campo.Valor.GetType().GetGenericArguments()[0]);
            editor.Titulo=campo.Etiqueta;
            if (campo.Extra != null)
            {
                if (campo.Extra is PropertyInfo)
                {
                    PropertyInfo origen = (campo.Extra as PropertyInfo);
                    Object atributo = PGUtilidades.DarAtributo(origen, "FormatoFecha");
                    if (atributo != null)
                    {
                        FormatoFechaAttribute formato = (atributo as FormatoFechaAttribute);
                        editor.FormatoFecha = formato.Formato;
                    }
                    if (origen.PropertyType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                        editor.Insertable = false;
                }
            }
            editor.ShowDialog();
            // The OR keeps a change flag that was already raised, even if nothing was edited in
            // this dialog.
            DatosModificados |= editor.DatosModificados;
            campo.TextoBoton = campo.GenerarTextoBotonLista();
        }

        /// <summary>
        /// Property overload: the returned field is not needed here, because CrearCampo has already
        /// added it to Configuracion.
        /// </summary>
        private void CrearCampo(PropertyInfo propiedad)
        {
            CrearCampo(propiedad.PropertyType, propiedad.Name, propiedad);
        }

        /// <summary>
        /// Column overload: no PropertyInfo is passed, so the property-driven block (visibility,
        /// labels, read-only and required flags) is skipped. The column's AllowDBNull and MaxLength
        /// supply the required flag and the size instead.
        /// </summary>
        private void CrearCampo(DataColumn columna)
        {
            Campo campo = CrearCampo(columna.DataType, columna.ColumnName, null);
            if (campo == null)
                return;
            if (!columna.AllowDBNull)
                campo.Obligatorio = true;
            // DataColumn uses -1 for "no limit". Any other value, such as 20, becomes the size of
            // a text field, and other kinds of field ignore it.
            if (columna.MaxLength != -1)
            {
                if (campo is CampoTexto)
                    (campo as CampoTexto).Tamano = columna.MaxLength;
            }
        }

        #endregion
    }
}
