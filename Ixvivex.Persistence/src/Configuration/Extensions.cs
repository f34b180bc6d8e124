/*
 * Registers a store validator class through the fluent plugin builder by extending the
 * store-validation point with IStoreValidator as contract and TClass as implementation, returning
 * the builder for chaining.
 */
using Ixvivex.Core.Runtime.Plugin.Fluent;

namespace Ixvivex.Persistence.Configuration {
    public static class Extensions {
	    public static FluentPluginBuilder UseStoreValidator<TClass>(this FluentPluginBuilder builder)
		    where TClass: IStoreValidator
	    {
		    var classType = typeof (TClass);
		    var interfaceType = typeof (IStoreValidator);

		    builder.AddExtension(ep =>
													ep.Extend(Constants.Points.StoreValidationPoint, interfaceType, classType));

		    return builder;
	    }
    }
}
