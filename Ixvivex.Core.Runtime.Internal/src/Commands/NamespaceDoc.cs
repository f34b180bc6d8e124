namespace Ixvivex.Core.Runtime.Commands.Entities
{
    // Imported by Command; holds no types yet.
}

namespace Ixvivex.Core.Runtime.ComponentModel
{
    // Imported by Command and CommandConfiguration; holds no types yet.
}

namespace Ixvivex.Core.Commands
{
    // Imported by CommandConfiguration; holds no types yet.
}
