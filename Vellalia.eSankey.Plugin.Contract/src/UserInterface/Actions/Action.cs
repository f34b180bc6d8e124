/*
 * Action pairs an ActionId with the user interface descriptions that show where it appears, plus a
 * description text that can be changed later. It has no behaviour of its own: CanExecute always
 * answers false and Execute always returns a failed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public sealed class Action : IAction
    {
        /// <summary>
        /// Forwards to the sequence constructor, so both constructors run the same null checks.
        /// Calling with no descriptions gives an empty array, not null.
        /// </summary>
        public Action(ActionId id, params IUserInterfaceDescription[] userInterfaceDescriptions) : this (id, userInterfaceDescriptions.AsEnumerable())
        {
        }

        /// <summary>
        /// Starts empty rather than null, and the setter rejects null, so Description never returns
        /// null.
        /// </summary>
        private string m_Description = String.Empty;

        public Action(ActionId id, IEnumerable<IUserInterfaceDescription> userInterfaceDescriptions)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));

            if (userInterfaceDescriptions == null)
                throw new ArgumentNullException(nameof(userInterfaceDescriptions));

            Id = id;
            // ToArray copies the sequence once here, so later changes to the caller's list do not
            // reach this action, and a lazy sequence is enumerated only once.
            UserInterfaceDescriptions = userInterfaceDescriptions.ToArray();
        }

        public ActionId Id { get; }

        public IUserInterfaceDescription[] UserInterfaceDescriptions { get; }

        public string Description
        {
            get => m_Description;
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(Description));

                m_Description = value;
            }
        }

        /// <summary>
        /// This action only describes where it appears; it carries nothing to run, so it never
        /// applies and Execute reports failure without undo information.
        /// </summary>
        public ActionResult Execute(ActionParameterContainer parameters)
        {
            return new ActionResult(false, null);
        }

        public bool CanExecute(ActionParameterContainer parameters)
        {
            // Always false for any parameters, matching Execute.
            return false;
        }
    }
}
