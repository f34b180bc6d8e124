using System;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Expressions.XmlLanguage
{
	/// <summary>Represents an Xml expression extension.</summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface, 
                    AllowMultiple = true, 
                    Inherited = false)]
	public sealed class XmlExpressionAttribute : ExtensionAttribute
    {
        private const string TagnameTag = "tagName";

		/// <summary>Constructor.</summary>
		/// <param name="tagName">The name of the tag to parse.</param>
		/// <param name="implementation">The implementing type.</param>
		/// <param name="bundleId">The id of the owning bundle.</param>
		public XmlExpressionAttribute(string tagName,
                                      Type implementation,
                                      string bundleId)
            : base(Utils.GenerateId(implementation), bundleId, "ixvivex.core.runtime.expressions", implementation)
		{
			// Checked after the base constructor has already received implementation, so a null
			// may fail inside Utils.GenerateId before this check runs.
			if (implementation == null)
			{
				throw new ArgumentNullException("implementation");
			}

			if (string.IsNullOrEmpty(tagName))
			{
				throw new StringArgumentException(TagnameTag);
			}

		    // The tag name is stored as the extension's configuration.
		    Configuration = tagName;
		}
	}
}
