using System;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.InputBindings
{
   /// <summary>
   /// Represents an EventArgs instance that describes a changing of a binding for a given keySequence.
   /// </summary>
   public sealed class BindingManagerChangedEventArgs : EventArgs
   {
      private readonly BindingManagerChangedType m_ChangedType;
      private readonly IInputBinding m_Binding;

      /// <summary>
      /// Initializes a new Instance.
      /// </summary>
      /// <param name="changedType">The changed type.</param>
      /// <param name="binding">The binding.</param>
      public BindingManagerChangedEventArgs(BindingManagerChangedType changedType, IInputBinding binding)
      {
         // Binding may be null; nothing here checks it.
         m_ChangedType = changedType;
         m_Binding = binding;
      }

      /// <summary>
      /// Initializes a new Instance, which is a Reset operation change
      /// </summary>
      public BindingManagerChangedEventArgs()
      {
         // A reset concerns all bindings, so no single binding is carried and Binding is null.
         m_ChangedType = BindingManagerChangedType.Reset;
         m_Binding = null;
      }


      /// <summary>
      /// Gets the type of change that happened.
      /// </summary>
      public BindingManagerChangedType ChangedType
      {
         get { return m_ChangedType; }
      }

      /// <summary>
      /// Gets the <see cref="IInputBinding"/> that was changed.
      /// </summary>
      public IInputBinding Binding
      {
         get { return m_Binding; }
      }
   }
}
