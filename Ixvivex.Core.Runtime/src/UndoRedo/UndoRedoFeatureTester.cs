/*
 * Passes the product and the key "undoRedoEnabled" to the base feature tester.
 */
namespace Ixvivex.Core.Runtime.UndoRedo
{
	public class UndoRedoFeatureTester : ProductFeatureTester
	{
		public UndoRedoFeatureTester(IProduct product)
			: base(product, "undoRedoEnabled") { }
	}
}
