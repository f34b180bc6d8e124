using System;

namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// An implementation of version information, similar to <see cref="Version"/>.
	/// </summary>
	public sealed class ProductVersion
	{
		private readonly int m_Major;
		private readonly int m_Minor;
		private readonly int m_ThirdPart;
		private readonly int m_FourthPart;

        /// <summary>
        /// Version.Build and Revision are -1 when unset, so new Version(1, 2) becomes 1.2.-1.-1
        /// here; a null version throws.
        /// </summary>
        public ProductVersion(Version version) : this(version.Major, version.Minor, version.Build, version.Revision)
        {
        }

        public ProductVersion(int major, int minor, int thirdPart, int fourthPart)
		{
			m_Major = major;
			m_FourthPart = fourthPart;
			m_ThirdPart = thirdPart;
			m_Minor = minor;
		}

		#region Public Properties

		public int Major { get { return m_Major; } }
		public int Minor { get { return m_Minor; } }
		public int ThirdPart { get { return m_ThirdPart; } }
		public int FourthPart { get { return m_FourthPart; } }

		public string VersionString
		{
			get { return string.Format("{0}.{1}.{2}.{3}", Major, Minor, ThirdPart, FourthPart); }
		}
		#endregion

		#region Public Methods

		public override string ToString()
		{
			return VersionString;
		}
		#endregion
	}
}
