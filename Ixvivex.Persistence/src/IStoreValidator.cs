using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence {
	public interface IStoreValidator {
		#region Methods
		/// <summary>
		/// Returns false when the store fails validation, with the reason in message.
		/// </summary>
		bool Validate(INHibernateStore store, out string message);
		#endregion
		#region Properties
		/// <summary>
		/// The order of validation. Default values are 1 to 1000, where 1 is the lowest
		/// priority and 1000 the highest.
		/// Use values higher 1000 if you are using re-factored Loaders and want them to be validated
		/// as soon as possible.
		/// </summary>
		int OrderIndex { get; }
		#endregion
	}
}
