// Stand-in for PowerUI's script engine (Nitro): only the types that PowerUI's callers name. No
// script is compiled; a DynamicMethod wraps a .NET delegate.
using System;

namespace Nitro
{
	/// <summary>A method to call later with any arguments; Run returns its result as T.</summary>
	public class DynamicMethod<T>
	{
		readonly Delegate method;

		public DynamicMethod(Delegate method) { this.method = method; }

		public T Run(params object[] arguments)
		{
			object result = method.DynamicInvoke(arguments);
			return result is T ? (T)result : default(T);
		}
	}

	/// <summary>The "returns nothing" type of a DynamicMethod.</summary>
	public class Void { }

	/// <summary>What scripts of a domain may reach; no script runs here, so it holds nothing.</summary>
	public class NitroDomainManager { }

	/// <summary>The IL writer that compiled scripts; nothing is compiled here.</summary>
	public class NitroIL { }
}
