/*
 * Creates and tracks operation progress objects that share one lazily built display gateway, and
 * keeps that display on the most recently created operation that is still open. Each new
 * OperationProgress gets the gateway's GetDisplayForOperationProgress delegate, is appended to a
 * list and becomes the last operation. When one raises OnClosed it leaves the list, and if it was
 * the last one the gateway is refilled from the new tail. Creating operations throws after
 * disposal. Disposing, directly or through Close, disposes the gateway if it implements
 * IDisposable, and Configure only copies the extension id.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.UI.Progress;
using Ixvivex.UI.WinForms.Internal.Properties;


namespace Ixvivex.UI.WinForms.Internal.Progress
{
  [Extension("ixvivex.ui.winforms.internalwinForms.applicationProgress", "ixvivex.ui.winforms.internal", "ixvivex.core.runtime.applicationProgress", typeof(ApplicationProgress))]
  public class ApplicationProgress :
    IApplicationProgress,
    IDisposable,
    IConfigurable<IExtension>
  {
    /// <summary>
    /// Handed to the display gateway when it is first created and not used otherwise.
    /// </summary>
    private readonly ILogProvider m_LogProvider;
    /// <summary>
    /// Open operations in creation order; the tail is the one shown after the current last
    /// operation closes.
    /// </summary>
    private readonly List<OperationProgress> m_OperationProgresses = new List<OperationProgress>();
    private bool m_Disposed;
    /// <summary>
    /// Stays null until first use through ProgressDisplayGateway, so read the property rather than
    /// this field.
    /// </summary>
    private IApplicationProgressDisplayGateway m_ProgressDisplayGateway;
    private IOperationProgress m_LastOperationProgress;

    /// <summary>
    /// Creates the gateway lazily through the virtual factory, so a subclass override runs on first
    /// access and not in the constructor.
    /// </summary>
    private IApplicationProgressDisplayGateway ProgressDisplayGateway
    {
      get
      {
        return m_ProgressDisplayGateway ??
               (m_ProgressDisplayGateway =
                 CreateApplicationProgressDisplayGateway(m_LogProvider));
      }
    }

    public ApplicationProgress(ILogProvider logProvider)
    {
      m_LogProvider = logProvider;
      // Starts empty so that ObjectDisposedException has a name before Configure supplies the
      // extension id.
      Id = string.Empty;
    }

    /// <summary>
    /// Override point for supplying a different gateway; the property caches any non-null result,
    /// so this normally runs once per instance.
    /// </summary>
    protected virtual IApplicationProgressDisplayGateway CreateApplicationProgressDisplayGateway(ILogProvider logProvider)
    {
      return new ApplicationProgressDisplayGateway(logProvider);
    }

    /// <summary>
    /// Delegates with default settings; the overload repeats the disposed check.
    /// </summary>
    public IOperationProgress CreateOperationProgress(string operationId)
    {
      if (m_Disposed)
        throw new ObjectDisposedException(Id, Resources.CreateOperationProgressNoAccess);

      return CreateOperationProgress(operationId, new OperationProgressSettings());
    }

    public IOperationProgress CreateOperationProgress(string operationId, IOperationProgressSettings settings)
    {
      if (m_Disposed)
        throw new ObjectDisposedException(Id, Resources.CreateOperationProgressNoAccess);

      // Binding the delegate reads ProgressDisplayGateway, so the gateway is created now if it did
      // not exist yet.
      var operationProgressCreate = new OperationProgress(operationId, settings, ProgressDisplayGateway.GetDisplayForOperationProgress);
           
      
      m_OperationProgresses.Add(operationProgressCreate);
      // The newest operation is treated as current, whatever earlier ones are still open.
      m_LastOperationProgress = operationProgressCreate;

      // Lets the list drop the operation when it closes.
      operationProgressCreate.OnClosed += HandleOperationProgressOnClosed;
      // Each new operation starts with no style; the caller sets one later through the returned
      // object.
      operationProgressCreate.Style = ProgressStyle.None;
      return operationProgressCreate;
    }

    #region IIdentifiable Members
    public string Id { get; set; }
    #endregion

    /// <summary>
    /// The sender must be an OperationProgress; any other type throws InvalidCastException at the
    /// cast.
    /// </summary>
    private void HandleOperationProgressOnClosed(object sender, EventArgs e)
    {
      var objectToRemove = (OperationProgress) sender;
      m_OperationProgresses.Remove(objectToRemove);

      // Only closing the current operation refreshes the display, and only when another remains.
      // For example, with A, B and C open, closing C makes B current and copies B's style, title,
      // text, range and value to the gateway, while closing A changes nothing shown. Closing the
      // only open operation leaves the display as it was.
      if (objectToRemove.Equals(m_LastOperationProgress) && m_OperationProgresses.Count > 0)
      {
        m_LastOperationProgress = m_OperationProgresses[m_OperationProgresses.Count - 1];
        ProgressDisplayGateway.Style = OperationProgress.ConvertToProgressBarStyle(m_LastOperationProgress.Style);
        ProgressDisplayGateway.Title = m_LastOperationProgress.Title;
        ProgressDisplayGateway.Message = m_LastOperationProgress.Text;
        ProgressDisplayGateway.Minimum = m_LastOperationProgress.Minimum;
        ProgressDisplayGateway.Maximum = m_LastOperationProgress.Maximum;
        ProgressDisplayGateway.Value = m_LastOperationProgress.Value;
      }
    }

    /// <summary>
    /// Same as Dispose.
    /// </summary>
    public void Close()
    {
      Dispose();
    }

    /// <summary>
    /// Creates the gateway first if it does not exist yet.
    /// </summary>
    public IApplicationProgressSuppressor CreateSuppressor()
    {
      return ProgressDisplayGateway.CreateSuppressor();
    }

    #region IConfigurable<IExtension> Members
    void IConfigurable<IExtension>.Configure(IExtension cfg)
    {
      Id = cfg.Id;
    }
    #endregion

    #region Cleanup

    /// <summary>
    /// A finalizer to clean up unmanaged resources if the instance is not disposed.
    /// </summary>
    ~ApplicationProgress()
    {
      // The finalizer path skips the gateway, since other managed objects may already have been
      // finalized.
      DisposeObject(false);
    }


    #region IDisposable Members
    public void Dispose()
    {
      DisposeObject(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// Called by dispose when the instance is being disposed to clean up object references.
    /// </summary>
    private void DisposeObject(Boolean disposing)
    {
      // Makes repeated Dispose calls harmless.
      if (m_Disposed)
        return;

      // Only an explicit Dispose touches the gateway; reading it through the property creates one
      // if none existed, which is then disposed.
      if (disposing)
      {
        (ProgressDisplayGateway as IDisposable)?.Dispose();
      }

      m_Disposed = true;
    }
    #endregion
  }
}
