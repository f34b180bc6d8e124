/*
 * Groups Windows version-information constants as compile-time values: product-type bytes and
 * suite-mask bits, each typed by its width.
 */
namespace Ixvivex.Core.Runtime.Internal.Windows
{
    using System.Runtime.CompilerServices;

    internal static class Versions
    {
        /// <summary>
        /// Product types 1 to 3 are exclusive values, so match them by equality, not by masking.
        /// </summary>
        public const byte VER_NT_WORKSTATION = 1;
        public const byte VER_NT_DOMAIN_CONTROLLER = 2;
        public const byte VER_NT_SERVER = 3;
        public const uint VER_SUITE_COMPUTE_SERVER = 0x4000;
        public const uint VER_SUITE_WH_SERVER = 0x8000;
        /// <summary>
        /// 0x80000000 exceeds the int range, so these high bits need uint.
        /// </summary>
        public const uint VER_SERVER_NT = 0x80000000;
        public const uint VER_WORKSTATION_NT = 0x40000000;
        /// <summary>
        /// Each short flag is one bit, from 0x1 through 0x800; OR-ing two shorts yields int in C#.
        /// </summary>
        public const short VER_SUITE_SMALLBUSINESS = 1;
        public const short VER_SUITE_ENTERPRISE = 2;
        public const short VER_SUITE_BACKOFFICE = 4;
        public const short VER_SUITE_COMMUNICATIONS = 8;
        public const short VER_SUITE_TERMINAL = 0x10;
        public const short VER_SUITE_SMALLBUSINESS_RESTRICTED = 0x20;
        public const short VER_SUITE_EMBEDDEDNT = 0x40;
        public const short VER_SUITE_DATACENTER = 0x80;
        public const short VER_SUITE_SINGLEUSERTS = 0x100;
        public const short VER_SUITE_PERSONAL = 0x200;
        public const short VER_SUITE_BLADE = 0x400;
        public const short VER_SUITE_EMBEDDED_RESTRICTED = 0x800;
    }
}
