/*
 * Holds parameters so that Add keeps at most one entry per Id: adding a parameter whose Id matches
 * an entry removes that entry and appends the new one, so the latest one is kept and moves to the
 * end. The other collection members pass straight to the inner list. The logger used for the
 * overwrite message is looked up lazily from the service registry and may be absent, in which case
 * nothing is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
namespace Ixvivex.UI.UA.Help
{
   /// <summary>
   /// Represents a list with equal parameters based on the parameter <see cref="IParameter.Id"/>
   /// It always maintains the latest parameter 
   /// </summary>
   internal class ParameterList : ICollection<IParameter>
   {
      private ILog m_Log;
      private ILogProvider m_LogProvider;

      private readonly IList<IParameter> m_InternalList;

      #region Constructor
      public ParameterList()
      {
         m_InternalList = new List<IParameter>();
      }
      #endregion

      #region Logger
      private ILog LogOrNull
      {
         get
         {
            // While no provider is found, the lookup is retried on each read; once a logger is
            // obtained it is cached.
            if (m_Log == null && LogProvider != null)
            {
               m_Log = LogProvider.GetLogger(GetType());
            }
            return m_Log;
         }
      }

      private ILogProvider LogProvider
      {
         get
         {
            if (m_LogProvider == null)
            {
               // If there is no registry or no registered provider, the property returns null and
               // callers skip logging.
               IServiceRegistry registry = ServiceRegistry.Instance;
               if (registry != null)
               {
                  registry.TryGetService(out m_LogProvider);
               }
            }
            return m_LogProvider;
         }
         set
         {
            m_LogProvider = value;
         }
      }
      #endregion

      #region ICollection<IParameter> Members
      public IEnumerator<IParameter> GetEnumerator()
      {
         return m_InternalList.GetEnumerator();
      }
      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
      public void Add(IParameter item)
      {
         // SingleOrDefault relies on the one-entry-per-Id rule that Add keeps; Ids are compared
         // with string equality.
         IParameter parameter = m_InternalList.SingleOrDefault(p => p.Id == item.Id);
         //check if old parameter is already inserted, and remove it.
         if (parameter != null)
         {
            if (LogOrNull != null)
            {
               LogOrNull.Debug(string.Format("Parameter with id {0} is already inserted. Overwriting old value!", item.Id));
            }
            // Example: with [a (Id x), b (Id y)], adding c with Id x gives [b, c].
            m_InternalList.Remove(parameter);
            m_InternalList.Add(item);
         }
         else
         {
            m_InternalList.Add(item);
         }
      }

      public void Clear()
      {
         m_InternalList.Clear();
      }

      /// <summary>
      /// Contains and Remove match on the parameter object itself, using the list's equality, not
      /// on Id.
      /// </summary>
      public bool Contains(IParameter item)
      {
         return m_InternalList.Contains(item);
      }

      public void CopyTo(IParameter[] array, int arrayIndex)
      {
         m_InternalList.CopyTo(array, arrayIndex);
      }

      public bool Remove(IParameter item)
      {
         return m_InternalList.Remove(item);
      }
      public int Count
      {
         get { return m_InternalList.Count; }
      }

      public bool IsReadOnly
      {
         get { return m_InternalList.IsReadOnly; }
      }
      #endregion
   }

}
