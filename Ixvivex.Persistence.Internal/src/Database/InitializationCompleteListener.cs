using Ixvivex.Core.Runtime;
using NHibernate.Event;

namespace Ixvivex.Persistence.Internal.Database
{
  /// <summary>
  /// Supports persisters in setting the initialization state of persisted instances.
  /// </summary>
  internal class InitializationCompleteListener : IPostInsertEventListener, IPostLoadEventListener
  {
    private readonly ILogProvider m_LogProvider;
    private ILog m_Log;

    public InitializationCompleteListener(ILogProvider logProvider)
    {
      m_LogProvider = logProvider;
    }

    /// <summary>
    /// After an instance is created in the database via an insert it will
    /// be loaded. The persist object will mark the instance as initialized.
    /// </summary>
    public void OnPostLoad(NHibernate.Event.PostLoadEvent @event)
    {
      // Objects that do not implement IPersistable are ignored here and in the post-insert
      // handler.
      SetLoadInitializationCompleted(@event.Entity);
    }

    /// <summary>
    /// Marks an instance clean which is inserted into the database once
    /// the database operation is complete.
    /// </summary>
    public void OnPostInsert(PostInsertEvent @event)
    {
      // A freshly inserted instance matches the database row, so it is no longer dirty.
      MarkInstanceClean(@event.Entity);
    }

    /// <summary>
    /// NHibernate's asynchronous flush calls this instead of OnPostInsert.
    /// </summary>
    public System.Threading.Tasks.Task OnPostInsertAsync(PostInsertEvent @event, System.Threading.CancellationToken cancellationToken)
    {
      OnPostInsert(@event);
      return System.Threading.Tasks.Task.CompletedTask;
    }
    
    protected void SetLoadInitializationCompleted(object entity)
    {
      if (entity is IPersistable)
      {
        ((IPersistable)entity).LoadInitializationCompleted();
      }
    }

    protected void MarkInstanceClean(object entity)
    {
      if (entity is IPersistable)
      {
        ((IPersistable)entity).IsDirty = false;
      }
    }


    protected ILog Log
    {
      get
      {
        // The logger is created on first use and cached, keyed by the runtime type so derived
        // listeners log under their own name.
        if(m_Log == null)
        {
          m_Log = m_LogProvider.GetLogger(GetType());
        }

        return m_Log;
      }
    }
  }
}
