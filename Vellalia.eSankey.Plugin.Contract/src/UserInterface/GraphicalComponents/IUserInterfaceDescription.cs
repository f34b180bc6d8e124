/*
 * Shared base of the description interfaces: a kind string and a parameter resolver id.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public interface IUserInterfaceDescription
    {
        string ItemType { get; }

        Guid ParameterResolverId { get; }
    }
}
