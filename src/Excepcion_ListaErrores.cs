/*
 * Exception that carries a whole list of error messages and uses the first one, or null when the
 * list is empty, as its Message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelveBex
{
    public class Excepcion_ListaErrores : Exception
    {
        public List<String> Lista { get; set; }
        public Excepcion_ListaErrores(List<String> lista) : base(lista.FirstOrDefault())
        {
            Lista = lista;
        }
    }
}
