using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ixvivex.Core.Utilities
{
   /// <summary>
   /// Read-only collection for collection element.
   /// </summary>
   /// <typeparam name="T">Element that collection consist of.</typeparam>
   public class ReadOnlyCollection<T> : System.Collections.ObjectModel.ReadOnlyCollection<T>,
      IReadOnlyCollection<T>
   {
      /// <summary>	
      /// Initializes a new instance of the ReadOnlyCollection(T) class that wraps the specified list.	
      /// </summary>	
      /// <param name="list">The list to wrap.</param>	
      public ReadOnlyCollection(IList<T> list)
         : base(list)
      {
      }

      #region IReadOnlyCollection<T> Members

      /// <summary>
      /// The explicit members forward to the base wrapper, which reads the wrapped list. Later
      /// changes to that list are therefore visible here.
      /// </summary>
      T IReadOnlyCollection<T>.this[int index]
      {
         get
         {
            return base[index];
         }
      }

      bool IReadOnlyCollection<T>.Contains(T element)
      {
         return base.Contains(element);
      }

      #endregion
   }
}
