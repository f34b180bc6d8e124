/*
 * Gives a Select text and builds a T from an IDataReader row. T is covariant.
 */
namespace Ixvivex.Persistence.Internal.Sqlite
{
    using System.Data;

    public interface ISqliteTypeDescriptor<out T>
    {
        #region Public Properties

        string Select { get; }

        #endregion

        #region Public Methods and Operators

        T CreateInstance(IDataReader reader);

        #endregion
    }
}
