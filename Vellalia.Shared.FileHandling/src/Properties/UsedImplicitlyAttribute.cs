/*
 * Flag enums describing how a symbol is used implicitly, and which targets that use covers.
 */
using System;

namespace Vellalia.Shared.FileHandling.Properties {

    [Flags]
    public enum ImplicitUseKindFlags {
        // ReSharper disable MemberHidesStaticFromOuterClass
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>
        /// The Default member above is Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// which is 1 | 2 | 4 = 7.
        /// </summary>
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }

    [Flags]
    public enum ImplicitUseTargetFlags {
        Default = Itself,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// Combines both targets: 1 | 2 = 3.
        /// </summary>
        WithMembers = Itself | Members
    }
}
