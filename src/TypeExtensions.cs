using System;
using System.Linq;

public static class TypeExtensions
{

	/// <summary>
	/// Builds a readable name from a type. For example, Dictionary&lt;string,List&lt;int&gt;&gt;
	/// becomes "Dictionary&lt;String,List&lt;Int32&gt;&gt;".
	/// </summary>
	public static string ToGenericTypeString( this Type t )
	{
		if( !t.IsGenericType )
			return t.Name;
		
		var genericTypeName = t.GetGenericTypeDefinition().Name;
		// Cuts the arity suffix after the backtick, so "List`1" becomes "List"; a type nested in a
		// generic one, such as List<int>.Enumerator, has none.
		genericTypeName = genericTypeName.Split( '`' )[0];

		// Recurses so that nested generic arguments are expanded as well.
		string genericArgs = string.Join( ",", t.GetGenericArguments().Select( ta => ToGenericTypeString( ta ) ).ToArray() );
		return genericTypeName + "<" + genericArgs + ">";
	}
	
}
