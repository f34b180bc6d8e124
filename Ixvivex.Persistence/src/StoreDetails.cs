/*
 * Plain value holder for a store's name, description, location and database kind.
 */
namespace Ixvivex.Persistence {
	public struct StoreDetails {
		public string Name;
		public string Description;
		public string Location;
		public string DatabaseKind;
	}
}
