/*
 * Holds an immutable pairing of a live-link source type with an implementation string, both set
 * once in the constructor.
 */
namespace Vellalia.LiveLinks.Advanced
{
	public class LiveLinkExtensionConfiguration
	{
		public LiveLinkExtensionConfiguration(LiveLinkSourceType sourceType, string implementation)
		{
			SourceType = sourceType;
			Implementation = implementation;
		}

		public LiveLinkSourceType SourceType { get; private set; }

		public string Implementation { get; private set; }
	}
}
