namespace Ixvivex.Core.Contracts
{
    // Imported by DatabaseIntrospection and ISqlPersistable; holds no types yet.
}

namespace Ixvivex.Core.Caching.Xml
{
    // Imported by INHibernateStore; holds no types yet.
}

namespace Ixvivex.Core.Performance
{
    // Imported by INHibernateStore; holds no types yet.
}

namespace Ixvivex.Core.Runtime.Caching
{
    // Imported by PersistMethod; holds no types yet.
}
