namespace Ixvivex.UI.Workbench.Internal
{
  #region Using directives

  using System;
  using System.Threading;
  using System.Windows.Forms;

  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Runtime.Internal;
  using Ixvivex.UI.SplashScreen;
  using Ixvivex.UI.Workbench.Internal.SplashScreen;

  #endregion

  /// <summary>
  /// Initializes a platform and handles splashcreen.
  /// </summary>
  public sealed class PlatformLauncher : IDisposable
  {
    /// <summary>
    /// Whether this instance has been disposed.
    /// </summary>
    private bool m_Disposed;

    /// <summary>
    /// The platform product provider.
    /// </summary>
    private readonly IProductProvider m_ProductProvider;

    /// <summary>
    /// Determines whether the splash screen should be shown or not while starting the PS.
    /// </summary>
    private readonly bool m_ShowSplash;

    /// <summary>
    /// The thread that hosts the splash screen.
    /// </summary>
    private Thread m_SplashThread;

    /// <summary>
    /// The default splash screen.
    /// </summary>
    private ISplashScreen m_Splash;

    /// <summary>
    /// Guards the splash field and the stop request between the launching and splash threads.
    /// </summary>
    private readonly object m_SplashLock = new object();

    /// <summary>
    /// Whether the splash screen has been asked to stop for the current launch.
    /// </summary>
    private bool m_SplashStopped;

    /// <summary>
    /// The Ixvivex Platform.
    /// </summary>
    private readonly IPlatform m_Platform;

    /// <summary>
    /// The logging service.
    /// </summary>
    private ILog m_Log;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlatformLauncher"/> class.
    /// </summary>
    /// <param name="productProvider">The product provider.</param>
    /// <param name="arguments">The runtime command arguments.</param>
    public PlatformLauncher(IProductProvider productProvider, ICommandLineArguments arguments)
    {
      // The provider is kept so the splash thread can check later whether it also supplies a
      // splash screen configuration.
      m_ProductProvider = productProvider;

      m_Platform = new Platform(productProvider, arguments);

      // The product setting is only the default; the command-line switches below override it.
      m_ShowSplash = m_Platform.Product.ShowSplashScreen;

      if (arguments.IsSplashDefined)
      {
        m_ShowSplash = true;
      }

      // This check runs after the splash switch, so when both switches are given, no splash is
      // shown.
      if (arguments.IsNoSplashDefined)
      {
        m_ShowSplash = false;
      }
    }

    /// <summary>
    /// Gets the log service.
    /// </summary>
    /// <value>The log service.</value>
    public ILog Log
    {
      get
      {
        // The log is created on first use, so the platform must already exist, which the
        // constructor guarantees.
        if (m_Log is null)
        {
          m_Log = m_Platform.Log.GetLog(GetType());
        }

        return m_Log;
      }
    }

    /// <summary>
    /// Launches the specified Ixvivex Platform instance with the specified arguments.
    /// </summary>
    /// <param name="productProvider">The product provider that allows redirecting the platform initialization.</param>
    /// <param name="arguments">The runtime arguments that allow the command-line handling.</param>
    /// <returns>The exit code from the platform.</returns>
    public static int Launch(IProductProvider productProvider, ICommandLineArguments arguments)
    {
      // Disposing the launcher also disposes the platform and closes any splash still showing,
      // even when the launch throws.
      using (var launcher = new PlatformLauncher(productProvider, arguments))
      {
        return launcher.InnerLaunch();
      }
    }

    /// <summary>
    /// Launches the ixvivex platform for this instance.
    /// </summary>
    /// <returns>The exit code from the platform.</returns>
    public int Launch()
    {
      return InnerLaunch();
    }

    /// <summary>
    /// Inner launching.
    /// </summary>
    /// <returns>The exit code from the platform.</returns>
    private int InnerLaunch()
    {
      // The wait cursor stays on until startup reports its first status or the launched component
      // finishes initializing.
      Application.UseWaitCursor = true;

      // The launcher's own splash handlers are attached before the re-raising handlers, so they
      // run first for the same event.
      m_Platform.Initializing += PlatformOnInitializing;
      m_Platform.Launching += PlatformOnLaunching;
      m_Platform.RuntimeChanged += PlatformOnRuntimeChanged;

      m_Platform.Initialized += OnInitialized;
      m_Platform.Initializing += OnInitializing;
      m_Platform.Launched += OnLaunched;
      m_Platform.Launching += OnLaunching;
      m_Platform.RuntimeChanged += OnRuntimeChanged;

      try
      {
        return m_Platform.Launch();
      }
      finally
      {
        // Every handler is detached in the finally block, so a second launch on this instance does
        // not attach them twice.
        m_Platform.Initializing -= PlatformOnInitializing;
        m_Platform.Launching -= PlatformOnLaunching;
        m_Platform.RuntimeChanged -= PlatformOnRuntimeChanged;

        m_Platform.Initialized -= OnInitialized;
        m_Platform.Initializing -= OnInitializing;
        m_Platform.Launched -= OnLaunched;
        m_Platform.Launching -= OnLaunching;
        m_Platform.RuntimeChanged -= OnRuntimeChanged;
      }
    }

    /// <summary>
    /// Platforms the on launching.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="PlatformLaunchingEventArgs"/> instance containing the event data.</param>
    private void PlatformOnLaunching(object sender, PlatformLaunchingEventArgs e)
    {
      // The splash closes only when the launched component reports it is initialized, not when
      // launching starts.
      e.Launchable.Initialized += delegate
      {
        StopSplash();
      };
    }

    /// <summary>
    /// Platforms the on initializing.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void PlatformOnInitializing(object sender, EventArgs e)
    {
      StartSplash();
    }

    /// <summary>
    /// Stars the splash screen.
    /// </summary>
    private void StartSplash()
    {
      if (m_ShowSplash)
      {
        if (Log.IsDebugEnabled)
        {
          Log.Debug("Starting Splash Screen...");
        }

        // The splash runs on its own STA background thread because it needs a message loop, and
        // the main thread is busy starting the platform. Being a background thread, it cannot keep
        // the process alive. Mono's WinForms posts the quit message of a loop without a main form
        // (the workbench's) to the thread that used WinForms first, so this thread uses it first.
        Application.DoEvents();
        lock (m_SplashLock)
        {
          m_SplashStopped = false;
        }

        m_SplashThread = new Thread(SplashThreadStartDelegate)
        {
          IsBackground = true,
        };

        m_SplashThread.SetApartmentState(ApartmentState.STA);
        m_SplashThread.Start();
      }
    }

    /// <summary>
    /// Stops the splash screen.
    /// </summary>
    private void StopSplash()
    {
      Application.UseWaitCursor = false;

      // A splash that was never created, or was already closed, is skipped, so calling this method
      // twice is harmless. A splash not yet created is not shown afterwards.
      lock (m_SplashLock)
      {
        m_SplashStopped = true;

        if (m_ShowSplash && m_Splash != null)
        {
          if (Log.IsDebugEnabled)
          {
            Log.Debug("Splash Screen disappears.");
          }

          // The splash is owned by another thread, so it must be closed through its cross-thread
          // method rather than disposed here.
          m_Splash.CloseSplashScreenByExternalThread();
          m_Splash = null;
          m_SplashThread = null;
        }
      }
    }

    /// <summary>
    /// Splashes the thread start delegate.
    /// </summary>
    private void SplashThreadStartDelegate()
    {
      // Without a splash configuration from the product provider, the plain splash screen is used.
      ISplashScreen splash;
      var splashConfigurationProvider = m_ProductProvider as ISplashScreenConfigurationProvider;
      if (splashConfigurationProvider != null)
      {
        // A configured widget takes precedence over transparent image mode.
        if (splashConfigurationProvider.SplashScreenConfiguration.Widget != null)
        {
          splash = new ControlHostSplashScreen(Log, m_Platform.Product);
        }
        else if (splashConfigurationProvider.SplashScreenConfiguration.Image.TransparentMode)
        {
          splash = new ImageSplashScreen(Log, m_Platform.Product);
        }
        else
        {
          splash = new SplashScreen.SplashScreen(Log, m_Platform.Product);
        }

        splash.Configure(splashConfigurationProvider.SplashScreenConfiguration);
      }
      else
      {
        splash = new SplashScreen.SplashScreen(Log, m_Platform.Product);
      }

      lock (m_SplashLock)
      {
        if (m_SplashStopped)
        {
          return;
        }

        m_Splash = splash;
      }

      // This call runs on the splash thread, and the splash field is set before it, so status
      // updates may arrive only after the splash object exists.
      splash.ShowSplashScreen();
    }

    /// <summary>
    /// Platforms the on runtime changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="RuntimeChangedEventArgs"/> instance containing the event data.</param>
    private void PlatformOnRuntimeChanged(object sender, RuntimeChangedEventArgs e)
    {               
      // Status messages go to the splash only while it exists; events that arrive before it is
      // created or after it is closed are dropped.
      if (e.EventType == EventType.Started)
      {
        Application.UseWaitCursor = false;

        if (m_Splash != null)
        {
          m_Splash.SetStatusByExternalThread(e.Message);
        }
      }

      if (e.EventType == EventType.Info)
      {
        Application.UseWaitCursor = false;

        if (m_Splash != null)
        {
          // Command execution status is shown with the important style, to set it apart from plain
          // executable status.
          m_Splash.SetStatusByExternalThread(e.Message, StatusStyle.Highlight);
        }
      }
    }

    #region IDisposable Members

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose(bool disposing) executes in two distinct scenarios.
    /// If disposing equals true, the method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
    /// If disposing equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects.
    /// Only unmanaged resources can be disposed.
    /// </summary>
    /// <param name="disposing">The disposing.</param>
    private void Dispose(bool disposing)
    {
      // A repeated Dispose call does nothing, because the platform and the splash are released
      // only once.
      if (!m_Disposed)
      {
        if (disposing)
        {
          if (m_Platform != null && !m_Platform.IsDisposed)
          {
            m_Platform.Dispose();
          }

          // The platform is disposed before the splash is closed. This covers launches that end
          // before the launched component raised its initialized event.
          StopSplash();
        }
      }

      m_Disposed = true;
    }

    #endregion

    #region Platform event handling

    /// <summary>
    /// Occurs when the platform is about to launch.
    /// </summary>
    public event EventHandler<PlatformLaunchingEventArgs> Launching;

    /// <summary>
    /// Triggers the Launching event.
    /// </summary>
    private void OnLaunching(object sender, PlatformLaunchingEventArgs e)
    {
      // The delegate is copied to a local first, so a handler that unsubscribes between the null
      // check and the call cannot cause a null invocation.
      EventHandler<PlatformLaunchingEventArgs> handler = Launching;
      if (handler != null)
      {
        handler(sender, e);
      }
    }

    /// <summary>
    /// Occurs when the platform launched event occurs.
    /// </summary>
    public event EventHandler<PlatformLaunchedEventArgs> Launched;

    /// <summary>
    /// Triggers the Launched event.
    /// </summary>
    private void OnLaunched(object sender, PlatformLaunchedEventArgs e)
    {
      EventHandler<PlatformLaunchedEventArgs> handler = Launched;
      if (handler != null)
      {
        handler(sender, e);
      }
    }

    /// <summary>
    /// Occurs when the platform starts initializing.
    /// </summary>
    public event EventHandler Initializing;

    /// <summary>
    /// Triggers the Initializing event.
    /// </summary>
    private void OnInitializing(object sender, EventArgs e)
    {
      EventHandler handler = Initializing;
      if (handler != null)
      {
        handler(sender, e);
      }
    }

    /// <summary>
    /// Initialized.
    /// </summary>
    public event EventHandler<PlatformInitializedEventArgs> Initialized;

    /// <summary>
    /// Triggers the Initialized event.
    /// </summary>
    private void OnInitialized(object sender, PlatformInitializedEventArgs e)
    {
      EventHandler<PlatformInitializedEventArgs> handler = Initialized;
      if (handler != null)
      {
        handler(sender, e);
      }
    }

    /// <summary>
    /// Fires when the platform runtime state has changed.
    /// </summary>
    public event EventHandler<RuntimeChangedEventArgs> RuntimeChanged;

    /// <summary>
    /// Triggers the RuntimeChanged event.
    /// </summary>
    private void OnRuntimeChanged(object sender, RuntimeChangedEventArgs e)
    {
      EventHandler<RuntimeChangedEventArgs> handler = RuntimeChanged;
      if (handler != null)
      {
        handler(sender, e);
      }
    }

    #endregion
  }
}
