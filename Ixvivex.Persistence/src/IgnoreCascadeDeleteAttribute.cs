using System;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Domain objects that are annotated with this attribute <b>do not</b> become part of the cascade delete process.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = false, Inherited = false )]
	public sealed class IgnoreCascadeDeleteAttribute : Attribute
	{
	}
}
