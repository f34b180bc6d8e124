using System;
using JetBrains.Annotations;

namespace Ixvivex.Core.Runtime.Preference {

	/// <summary>
	/// Attribute to associate preferences with a custom implementation of <see cref="IPreferenceDescription"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class PreferenceDescriptionProviderAttribute : Attribute {
		[NotNull]
		private readonly Type m_DescriptionType;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="descriptionType">This type shall implement <see cref="IPreferenceDescription"/> and the instance
		/// returned by its parameterless ctor shall include the mapping descriptions for all properties declared in
		/// the interface.</param>
		public PreferenceDescriptionProviderAttribute([NotNull] Type descriptionType) {
			// The type is stored unchecked; nothing here verifies that it implements
			// IPreferenceDescription or has a parameterless ctor.
			m_DescriptionType = descriptionType;
		}

		/// <summary>
		/// The <see cref="IPreferenceDescription"/> implementation's type.
		/// </summary>
		public Type DescriptionType {
			get { return m_DescriptionType; }
		}
	}
}
