using System;
using System.Diagnostics.CodeAnalysis;

namespace Ixvivex.Core.Runtime {

	/// <summary>
	/// Marks a property as shallow copied when a class is being copied
	/// </summary>
	[SuppressMessage( "Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification = "Inheritance allowed and used." )]
	[AttributeUsage( AttributeTargets.Property, AllowMultiple = false, Inherited = true )]
	public class ShallowCopyAttribute : Attribute {
		
        /// <summary>
        /// The id is stored as given, null included. Several properties may share one id, so it
        /// works as a filter key rather than a unique name.
        /// </summary>
        public ShallowCopyAttribute( string id) {
            m_Id = id;
        }

        /// <summary>
        /// Gets the id of an element. 
        /// </summary>
        /// <remarks>This can be used to filter specific entries since the value can be duplicate.</remarks>
	    public string Id {
	        get { return m_Id; }
        }

        private readonly string m_Id;
    }
}
