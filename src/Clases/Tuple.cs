using System;

using System.Windows.Forms;

namespace PelveBex.Clases
{
	/// <summary>
	/// Clase auxiliar para un par de datos genéricos.
	/// </summary>
	/// <typeparam name="T1"></typeparam>
	/// <typeparam name="T2"></typeparam>
	public class Tuple<T1, T2>
	{
		/// <summary>
		/// Primer elemento.
		/// </summary>
		public T1 First { get; private set; }
		/// <summary>
		/// Segundo elemento.
		/// </summary>
		public T2 Second { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		internal Tuple (T1 first, T2 second)
		{
			First = first;
			Second = second;
		}
	}
	/// <summary>
	/// Clase auxiliar para crear pares de datos genéricos.
	/// </summary>
	public static class Tuple
	{
		// It is possible to leave out the type parameters when invoking
		// a static generic method.
		public static Tuple<T1, T2> New<T1, T2> (T1 first, T2 second)
		{
			// The pair constructor is internal, so this method is the way to build pairs from
			// other assemblies.
			return new Tuple<T1, T2>( first, second );
		}
	}
}
