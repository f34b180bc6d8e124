namespace Ixvivex.GraphMediator.Resources
{
	/// <summary>
	/// A strongly-typed resource class for looking up localized strings.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCode]
	internal class Messages
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Messages()
		{
		}

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager("Ixvivex.GraphMediator.Resources.Messages", typeof(Messages).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Overrides the current thread's CurrentUICulture property for all
		/// resource lookups using this strongly typed resource class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		/// <summary>
		/// Looks up the localized format string for a missing rule parameter.
		/// </summary>
		internal static string GraphMediatorRuleMissingParameterFMT
		{
			get { return ResourceManager.GetString("GraphMediatorRuleMissingParameterFMT", resourceCulture); }
		}

		/// <summary>
		/// Looks up the localized string for a missing rule context.
		/// </summary>
		internal static string GraphMediatorRuleValidateContextIsNull
		{
			get { return ResourceManager.GetString("GraphMediatorRuleValidateContextIsNull", resourceCulture); }
		}
	}
}
