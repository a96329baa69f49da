using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace PelveBex
{
    /// <summary>
    /// Clase base de los objetos que se guardan o se envían como XML: eventos, licencia,
    /// configuraciones y configuraciones de buscador.
    /// Guarda una tabla de tipos conocidos por el nombre de su elemento raíz, que ya conoce las
    /// clases del propio ensamblado del framework, para poder leer un XML sin saber su tipo.
    /// </summary>
    public abstract class PGObjetoSerializableXML : ICloneable
    {
        #region Tabla de tipos

        /// <summary>
        /// Tipos conocidos, por nombre del elemento raíz.
        /// </summary>
        private static readonly SortedDictionary<string, Type> _TablaDeTipos = new SortedDictionary<string, Type>();

        static PGObjetoSerializableXML()
        {
            AñadirTiposEnsamblado(typeof(PGObjetoSerializableXML).Assembly);
        }

        /// <summary>
        /// Añade a la tabla las subclases no abstractas y públicas de un ensamblado.
        /// </summary>
        private static void AñadirTiposEnsamblado(Assembly ensamblado)
        {
            Type[] tipos;
            try
            {
                tipos = ensamblado.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                tipos = ex.Types.Where(t => t != null).ToArray();
            }
            foreach (Type tipo in tipos)
            {
                if (tipo.IsVisible && !tipo.IsAbstract && tipo.IsSubclassOf(typeof(PGObjetoSerializableXML)))
                    Registrar(tipo);
            }
        }

        /// <summary>
        /// Nombre del elemento raíz con el que XmlSerializer escribe un tipo.
        /// </summary>
        private static string NombreRaiz(Type tipo)
        {
            XmlRootAttribute raiz = (XmlRootAttribute)Attribute.GetCustomAttribute(tipo, typeof(XmlRootAttribute), false);
            if (raiz != null && !string.IsNullOrEmpty(raiz.ElementName))
                return raiz.ElementName;
            return tipo.Name;
        }

        /// <summary>
        /// Registra un tipo en la tabla; si el nombre ya existe se conserva el primero.
        /// </summary>
        private static void Registrar(Type tipo)
        {
            lock (_TablaDeTipos)
            {
                string nombre = NombreRaiz(tipo);
                if (!_TablaDeTipos.ContainsKey(nombre))
                    _TablaDeTipos.Add(nombre, tipo);
            }
        }

        /// <summary>
        /// Añade a la tabla de tipos los tipos dados (p. ej. los leídos de un ensamblado con PGEnsamblado).
        /// </summary>
        public static void AñadirTablaDeTipos(IDictionary<string, Type> tipos)
        {
            if (tipos == null)
                return;
            foreach (Type tipo in tipos.Values)
                Registrar(tipo);
        }

        /// <summary>
        /// Devuelve el tipo registrado con ese nombre de elemento raíz, nombre corto o nombre completo; null si no se conoce.
        /// </summary>
        public static Type TipoDeCadena(string nombre)
        {
            if (string.IsNullOrEmpty(nombre))
                return null;
            lock (_TablaDeTipos)
            {
                Type tipo;
                if (_TablaDeTipos.TryGetValue(nombre, out tipo))
                    return tipo;
                return _TablaDeTipos.Values.FirstOrDefault(t => t.FullName == nombre || t.Name == nombre);
            }
        }

        /// <summary>
        /// Indica si la tabla conoce un tipo con ese nombre.
        /// </summary>
        public static bool ContieneTipo(string nombre)
        {
            return TipoDeCadena(nombre) != null;
        }

        /// <summary>
        /// Crea una instancia nueva del tipo registrado con ese nombre.
        /// </summary>
        public static object CrearInstancia(string nombre)
        {
            Type tipo = TipoDeCadena(nombre);
            if (tipo == null)
                throw new ArgumentException("Tipo no registrado: " + nombre);
            return Activator.CreateInstance(tipo);
        }

        /// <summary>
        /// Lista los tipos registrados que derivan de un tipo, ordenados por nombre.
        /// </summary>
        public static List<Type> ListarSubClases(Type tipoPadre)
        {
            lock (_TablaDeTipos)
            {
                return _TablaDeTipos.Values.Where(t => t.IsSubclassOf(tipoPadre)).Distinct().OrderBy(t => t.Name).ToList();
            }
        }

        /// <summary>
        /// Lista los tipos dados más todos sus descendientes registrados.
        /// </summary>
        public static List<Type> ListarTodasLasClasesConHijas(IEnumerable<Type> tipos)
        {
            List<Type> lista = new List<Type>();
            if (tipos == null)
                return lista;
            foreach (Type tipo in tipos)
            {
                if (!lista.Contains(tipo))
                    lista.Add(tipo);
                foreach (Type hija in ListarSubClases(tipo))
                {
                    if (!lista.Contains(hija))
                        lista.Add(hija);
                }
            }
            return lista;
        }

        #endregion

        #region Serialización

        /// <summary>
        /// Escritor que cierra siempre los elementos con etiqueta completa: los lectores TCP
        /// cortan cada documento por la etiqueta de cierre de su raíz.
        /// </summary>
        private class EscritorXmlCompleto : XmlTextWriter
        {
            public EscritorXmlCompleto(TextWriter escritor) : base(escritor) { }

            public override void WriteEndElement()
            {
                WriteFullEndElement();
            }
        }

        /// <summary>
        /// Serializa un objeto a XML (con declaración y con la raíz sin atributos).
        /// </summary>
        public static string Serializar(object objeto)
        {
            if (objeto == null)
                throw new ArgumentNullException("objeto");
            if (objeto is PGObjetoSerializableXML)
                Registrar(objeto.GetType());

            XmlSerializerNamespaces espacios = new XmlSerializerNamespaces();
            espacios.Add("", "");
            using (StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (EscritorXmlCompleto escritor = new EscritorXmlCompleto(sw))
                {
                    new XmlSerializer(objeto.GetType()).Serialize(escritor, objeto, espacios);
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Serializa este objeto a XML.
        /// </summary>
        public string Serializar()
        {
            return Serializar(this);
        }

        /// <summary>
        /// Crea el lector con que XmlSerializer lee una cadena.
        /// </summary>
        private static XmlTextReader CrearLector(string xml)
        {
            XmlTextReader lector = new XmlTextReader(new StringReader(xml));
            lector.WhitespaceHandling = WhitespaceHandling.Significant;
            lector.Normalization = true;
            lector.XmlResolver = null;
            lector.DtdProcessing = DtdProcessing.Prohibit;
            return lector;
        }

        /// <summary>
        /// Lee un objeto de un XML cuyo tipo se busca en la tabla por el nombre del elemento raíz.
        /// </summary>
        public static object Deserializar(string xml)
        {
            using (XmlTextReader lector = CrearLector(xml))
            {
                lector.MoveToContent();
                return Deserializar(lector);
            }
        }

        /// <summary>
        /// Lee el elemento en que está situado el lector; su tipo se busca en la tabla por el nombre del elemento.
        /// </summary>
        public static object Deserializar(XmlReader lector)
        {
            if (lector == null)
                throw new ArgumentNullException("lector");
            lector.MoveToContent();
            Type tipo = TipoDeCadena(lector.LocalName);
            if (tipo == null)
                throw new InvalidOperationException("Tipo no registrado: " + lector.LocalName);
            return new XmlSerializer(tipo).Deserialize(lector);
        }

        /// <summary>
        /// Lee un objeto del tipo dado.
        /// </summary>
        public static object Deserializar(Type tipo, string xml)
        {
            using (XmlTextReader lector = CrearLector(xml))
            {
                return new XmlSerializer(tipo).Deserialize(lector);
            }
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Copia del objeto, del mismo tipo en tiempo de ejecución, por serialización (los miembros [XmlIgnore] no se copian).
        /// </summary>
        public virtual object Clone()
        {
            return Deserializar(GetType(), Serializar());
        }

        #endregion
    }
}
