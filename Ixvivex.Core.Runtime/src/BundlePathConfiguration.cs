namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// Immutable pair of a search path and a flag telling whether subfolders are included; the path
	/// is stored unchecked and may be null.
	/// </summary>
	public sealed class BundlePathConfiguration
	{
		readonly bool m_Recurse;
		readonly string m_Path;

		/// <summary>
		/// Initializes a new instance of the <see cref="BundlePathConfiguration"/> class.
		/// </summary>
		/// <param name="path">The path.</param>
		public BundlePathConfiguration(string path)
			: this(path, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BundlePathConfiguration"/> class.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="recurse">if set to <c>true</c> [recurse].</param>
		public BundlePathConfiguration(string path, bool recurse)
		{
			m_Recurse = recurse;
			m_Path = path;
		}

		public bool Recurse
		{
			get { return m_Recurse; }
		}

		public string Path
		{
			get { return m_Path; }
		}

		public override string ToString()
		{
			// For example "plugins (recurse)" when Recurse is set, otherwise just "plugins".
			return m_Path + (Recurse ? " (recurse)" : string.Empty);
		}
	}
}
