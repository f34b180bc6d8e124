/*
 * A class-level attribute whose Description is not stored but is read on every access from the
 * named property of the given resource type, through the localizable attribute base.
 */
using System;
using System.ComponentModel;

using Ixvivex.Core.Runtime.Globalization;

namespace Ixvivex.Core.Runtime
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
    public class ExecutableDescriptionAttribute : Globalization.LocalizableAttribute
    {
        public ExecutableDescriptionAttribute(Type resourceType, [System.ComponentModel.Localizable(false)] string resourcePropertyName) : base( resourceType, resourcePropertyName )
        {}

        public string Description
        {
            get
            {
                return GetResourcePropertyValue<string>();
            }
        }
    }
}
