/*
 * Creates operation progress trackers by delegating to one application progress provider, taken
 * from the ixvivex.core.runtime.applicationProgress extension point. The provider is built on
 * first use and kept until the service is disposed, which also disposes it.
 * WithSimpleMarqueeProgress wraps a callback in a titled marquee tracker that is closed whatever
 * the callback does.
 */
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.Core.Utilities;

using System;
using System.Linq;

using IOperationProgressSettings = Ixvivex.Core.Runtime.Progress.IOperationProgressSettings;

namespace Ixvivex.Core.Runtime.Internal.Progress
{
  [LabelDecorator("progressService.labeler", IconId = "defaulticons.service.png")]
  [UsedImplicitly]
  [Service(typeof(IProgressService), typeof(ProgressService),
           "ixvivex.ui.workbench.internal.progressService", "ixvivex.core.runtime.internal", Name = OriginalName)]
  internal sealed class ProgressService : Service, IProgressService
  {
    public ProgressService(IExtensionRegistry registry)
    {
      m_Registry = registry;
    }

    private IApplicationProgress DefaultApplicationProgress
    {
      get
      {
        if (m_LazyDefaultApplicationProgress == null)
        {
          var extensions = m_Registry.GetExtensions("ixvivex.core.runtime.applicationProgress");

          // With no extension a null tracker is used. One extension is built and configured. Two
          // or more are a configuration error.
          switch (extensions.Length)
          {
            case 0:
              // create null tracker
              m_LazyDefaultApplicationProgress = new NullApplicationProgress();
              break;
            case 1:
              var extension = extensions[0];
              m_LazyDefaultApplicationProgress = extension.BuildTransient<IApplicationProgress>();
              (m_LazyDefaultApplicationProgress as IConfigurable<IExtension>)?.Configure(extension);
              break;
            default:
              // Nothing is cached on this path, so every later call repeats the lookup and throws
              // again. The message lists the extension ids, for example "a, b".
              throw new PlatformConfigurationException(string.Format("More than one extension supporting point {0} is currently not supported (found: {1}).",
                "ixvivex.core.runtime.applicationProgress",
                string.Join(", ", extensions.Select(ext => ext.Id).ToArray())));
          }
        }

        return m_LazyDefaultApplicationProgress;
      }
    }

    public IOperationProgress CreateOperationProgress(string operationId)
    {
      // Uses a new OperationProgressSettings with its default values.
      return CreateOperationProgress(operationId, new OperationProgressSettings());
    }

    public IOperationProgress CreateOperationProgress(string operationId, IOperationProgressSettings settings)
    {
      return DefaultApplicationProgress.CreateOperationProgress(operationId, settings);
    }

    public void WithSimpleMarqueeProgress(string operationId, string title, string text, Action<IOperationProgress> action)
    {
      IOperationProgress progress = CreateOperationProgress(operationId);

      progress.Title = title;
      progress.Text = text;
      progress.Maximum = 5;
      progress.Style = ProgressStyle.Marquee;
      // The finally block closes the tracker even when the action throws, and the exception still
      // reaches the caller.
      try
      {
        action(progress);
      }
      finally
      {
        progress.Close();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only a provider that was actually created is disposed.
        m_LazyDefaultApplicationProgress?.Dispose();
      }

      base.Dispose(disposing);
    }

    private IApplicationProgress m_LazyDefaultApplicationProgress;

    private const string OriginalName = "Progress Service";
    private readonly IExtensionRegistry m_Registry;
  }
}
