/*
 * Maps keys to concrete classes found by reflection: Initialize scans one assembly and records
 * each class's key, then CrearObjetoFactory builds a new instance of the class registered under a
 * key.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;

namespace PelveBex.Clases.Patrones
{
	public class CreadorFactory
	{
		public void Initialize()
		{
			// Scans the assembly whose code called Initialize, which need not be this one.
			Assembly asm = Assembly.GetCallingAssembly();
			foreach (Type objType in asm.GetTypes())
			{
				if (objType.IsClass && !objType.IsAbstract)
				{
					if (objType.GetInterface("ICreadorFactory") != null)
					{
						Object obj = asm.CreateInstance(objType.FullName, true, BindingFlags.CreateInstance, null, null, null, null);
						if (obj != null)
						{
							object myKey = ((ICreadorFactory)obj).GetFactoryKey;
							obj = null;
							// ListDictionary.Add throws on a repeated key, so two classes with
							// equal keys, or a second Initialize call, end the scan with an
							// exception.
							this._ListaClases.Add(myKey, objType);
						}
					}
				}
			}
			this._Asm = asm;
		}

		public object CrearObjetoFactory(object key)
		{
			if (key == null)
				throw new NullReferenceException("El parámetro key no puede ser null");

			// The indexer gives null for an unregistered key, so such keys return null instead of
			// throwing.
			Type objType = (Type)this._ListaClases[key];

			if(objType != null)
			{
				if (this._Asm != null)
				{
					Object obj = this._Asm.CreateInstance(objType.FullName, true, BindingFlags.CreateInstance, null, null, null, null);
					if (obj == null)
						throw new NullReferenceException("No se ha podido crear la instancia de la clase");
					else
						return obj;
				}
				else
					throw new NullReferenceException("El ensamblador no se ha instanciado. Debe llamar a la función Inicializar");
			}
			else
				return null;
		}

		private ListDictionary _ListaClases = new ListDictionary();
		private Assembly _Asm = null;
	}
}
