/*
 * Resolves each serialized type name in the executing assembly alone, ignoring the recorded
 * assembly name.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace XMLSerialize
{
	public class UBinder : SerializationBinder
	{
		public override Type BindToType( string assemblyName, string typeName)
		{
			Assembly ass = Assembly.GetExecutingAssembly();
			return ass.GetType(typeName);
		}
	}
}
