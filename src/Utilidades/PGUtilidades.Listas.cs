using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex
{
    /// <summary>
    /// Utilidades que usan los elementos de menú de Krypton y ParCombo.
    /// </summary>
    public static partial class PGUtilidades
    {
        #region Menús y listas

        /// <summary>
        /// Crea un elemento de menú contextual con título, texto de ayuda, imagen, etiqueta y manejador del clic.
        /// </summary>
        public static KryptonContextMenuItem CrearMenuItem(string titulo, string descripcion, Image imagen, object tag, EventHandler click)
        {
            KryptonContextMenuItem item = new KryptonContextMenuItem(titulo, imagen, click);
            item.ExtraText = descripcion ?? "";
            item.Tag = tag;
            return item;
        }

        /// <summary>
        /// Convierte el origen de datos de un combo (lista de objetos, DataTable o DataView) en una
        /// lista de ParCombo (texto = <paramref name="displayMember"/>, valor = <paramref name="valueMember"/>).
        /// Sin miembro se usa el propio elemento.
        /// </summary>
        public static List<ParCombo> DataSourceAListaParCombo(object dataSource, string valueMember, string displayMember)
        {
            List<ParCombo> lista = new List<ParCombo>();
            IEnumerable elementos = dataSource is DataTable ? ((DataTable)dataSource).DefaultView : dataSource as IEnumerable;
            if (elementos == null || dataSource is string)
                return lista;
            foreach (object elemento in elementos)
            {
                object valor = ValorMiembro(elemento, valueMember);
                object texto = ValorMiembro(elemento, displayMember);
                lista.Add(new ParCombo(texto == null ? "" : texto.ToString(), valor));
            }
            return lista;
        }

        /// <summary>
        /// Valor de una propiedad o columna de un elemento; el elemento si no hay miembro.
        /// </summary>
        private static object ValorMiembro(object elemento, string miembro)
        {
            if (elemento == null || string.IsNullOrEmpty(miembro))
                return elemento;
            PropertyDescriptor propiedad = TypeDescriptor.GetProperties(elemento).Find(miembro, true);
            return propiedad == null ? null : propiedad.GetValue(elemento);
        }

        #endregion
    }
}
