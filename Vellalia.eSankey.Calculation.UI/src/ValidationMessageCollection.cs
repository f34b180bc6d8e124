/*
 * Accumulates validation messages in a public list, building each through ValidationMessage.New,
 * either with an explicit error level or without one.
 */
using Vellalia.eSankey.Calculation.Engine;
using System.Collections.Generic;

namespace Vellalia.eSankey.Calculation.UI
{
    public class ValidationMessageCollection
    {
        /// <summary>
        /// Created empty in the constructor, so it is never null.
        /// </summary>
        public List<ValidationMessage> Messages { get; }

        public ValidationMessageCollection()
        {
            Messages = new List<ValidationMessage>();
        }

        public void Add(string id, string message)
        {
            Messages.Add(ValidationMessage.New(id, message));
        }

        public void Add(string id, Engine.Engine.ErrorLevel level, string message)
        {
            Messages.Add(ValidationMessage.New(id, level, message));
        }
    }
}
