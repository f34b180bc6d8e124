/*
 * Builds an NHibernate Configuration from an Authentication, as used for schema export.
 */
namespace Ixvivex.Persistence.Internal.Database
{
    using NHibernate.Cfg;

    public interface INHibernateConfigurationFactory
    {
        #region Public Methods and Operators

        Configuration CreateConfiguration(Authentication authentication);

        #endregion
    }
}
