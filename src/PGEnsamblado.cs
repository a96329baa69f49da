using System;
using System.Collections.Generic;
using System.Reflection;

namespace PelveBex
{
    public static class PGEnsamblado
    {
        /// <summary>
        /// Lee las clases deribadas de una clase padre dentro de un fichero .exe o .dll.
        /// </summary>
        /// <param name="fichero">Nombre del fichero para cargar el ensamblado.</param>
        /// <param name="clasePadre">Clase padre de las que queremos leer.</param>
        /// <returns>Diccionario con las clases derivadas no abstractas que encuentre en el ensamblado de ese fichero, la clave es el nombre de la clase y el valor el Type.</returns>
        public static SortedDictionary<string, Type> LeerSubClasesFichero(string fichero, Type clasePadre)
        {
            try
            {
                // LoadFrom locks the file and keeps the assembly loaded for the life of the
                // process. Any load or reflection error is logged and yields an empty dictionary.
                Assembly a = Assembly.LoadFrom(fichero);
                return LeerSubClasesEnsamblado(a, clasePadre);
            }
            catch (Exception ex)
            {
                PGLog.LogError("Error leyendo subclases del fichero " + fichero, ex);
                return new SortedDictionary<string, Type>();
            }
        }


        /// <summary>
        /// Lee las clases deribadas de una clase padre dentro de un ensamblado.
        /// </summary>
        /// <param name="ensamblado">Ensamblado donde se buscarán las clases.</param>
        /// <param name="clasePadre">Clase padre de las que queremos leer.</param>
        /// <returns>Diccionario con las clases derivadas no abstractas que encuentre en el ensamblado, la clave es el nombre de la clase y el valor el Type.</returns>
        public static SortedDictionary<string, Type> LeerSubClasesEnsamblado(Assembly ensamblado, Type clasePadre)
        {
            SortedDictionary<string, Type> clases = new SortedDictionary<string, Type>();
            // Only public types are considered, and only concrete ones that derive from
            // clasePadre; the parent itself is excluded.
            foreach (var tipo in ensamblado.GetExportedTypes())
            {
                if (tipo.IsSubclassOf(clasePadre))
                {
                    if (!tipo.IsAbstract)
                    {
                        // The key is the short name, so when two namespaces export the same name
                        // only the first found is kept. The result is sorted by name.
                        if (!clases.ContainsKey(tipo.Name))
                        {
                            clases.Add(tipo.Name, tipo);
                        }
                    }
                }
            }
            return clases;
        }

    }
}
