using NHibernate;
using NHibernate.Metadata;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Contracts;

namespace Ixvivex.Persistence {
}
