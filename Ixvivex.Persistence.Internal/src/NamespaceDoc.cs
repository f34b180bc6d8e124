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

namespace Ixvivex.UI.WinForms.Utilities
{
    // Imported by SqliteStore, which uses nothing of it; declared here so that this part needs no
    // reference to Ixvivex.UI.WinForms.Utilities.
}
