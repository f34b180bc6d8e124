/*
 * A parameterless void delegate that shadows System.Action inside this namespace.
 */
using System;

namespace Vellalia.Common.Core
{
    public delegate void Action ();
}
