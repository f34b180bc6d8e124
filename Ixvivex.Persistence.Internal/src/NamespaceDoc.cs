namespace Ixvivex.Persistence.Internal.Diagnostics
{
    // Imported by NHibernateStore; holds no types yet.
}

namespace Ixvivex.Persistence.Runtime
{
    // Imported by SessionInterceptor; holds no types yet.
}

namespace Ixvivex.Core.Exceptions
{
    // Imported by SessionInterceptor; holds no types yet.
}
