/*
 * A string-identified handle with a Defined flag, whose changes DefinedChanged reports, plus a
 * PropertyChanged event of the ComponentModel handler type.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review, documentation and tests.")]
    public interface IHandleObject : IRuntimePart, IIdentifiable<string>
    {
        bool Defined { get; }

        event EventHandler<DefinedChangedEventArgs> DefinedChanged;
        event PropertyChangedEventHandler PropertyChanged;
    }
}
