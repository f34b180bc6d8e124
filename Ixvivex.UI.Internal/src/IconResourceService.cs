/*
 * Resolves icon ids to bitmaps. A cache seeded with a built-in error icon is checked first;
 * otherwise the id is looked up in contributions fetched lazily from the "ixvivex.ui.icons"
 * extension point, the named assembly is taken if already loaded or loaded on demand, and the
 * manifest resource is read into a bitmap. Each bitmap and its stream are kept per id until
 * StopCore disposes them. GetIcon and GetImage are built on GetBitmap, and the TryGet methods turn
 * expected failures into false.
 */
namespace Ixvivex.UI.Internal
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using JetBrains.Annotations;
  using Core.Runtime;
  using Core.Runtime.CodeAnalysis;
  using Core.Runtime.Xml.Serialization;

  using Resources;

  /// <summary>
  /// Service for providing icons and images.
  /// </summary>
  [PublicAPI, Service(typeof(IIconResourceService),typeof(IconResourceService),"ixvivex.ui.iconResourceService","ixvivex.ui.internal",
                  Name = OriginalName)]
  [LabelDecorator("iconResourceService.labeler", IconId = "defaulticons.service.png")]
  [Experimental("Needs review and has still open bugs.")]
	sealed class IconResourceService : Core.Runtime.Service, IIconResourceService
	{
    #region Fields

    public const string OriginalName = "Icon Resource Service";

    private readonly IExtensionRegistry m_ExtensionRegistry;
    private readonly IAssemblyLoaderService m_AssemblyLoaderService;
    /// <summary>
    /// Null until first access through IconContributions; StopCore clears it but leaves it
    /// non-null, so it is not fetched again.
    /// </summary>
    private IDictionary<string, IconConfiguration> m_IconContributions;

    private Dictionary<string, Bitmap> m_LoadedBitmapsById;
    /// <summary>
    /// Each stream stays open as long as its bitmap, since a GDI+ Bitmap built from a stream needs
    /// that stream for its lifetime.
    /// </summary>
    private readonly Dictionary<string, Stream> m_OpenStreams = new Dictionary<string, Stream>();

    #endregion

    #region Constructors

    public IconResourceService(IExtensionRegistry extensionRegistry, IAssemblyLoaderService assemblyLoaderService)
		{
      m_ExtensionRegistry = extensionRegistry;
      m_AssemblyLoaderService = assemblyLoaderService;
    }

		#endregion

    #region Lazy initialization stuff

    private IDictionary<string, IconConfiguration> IconContributions
    {
      get
      {
        if (m_IconContributions == null)
        {
          // Fetched once; later changes to the registry are not picked up.
          m_IconContributions = new ConfigurationSupplier<IconConfiguration>(m_ExtensionRegistry).Fetch("ixvivex.ui.icons");
        }
        return m_IconContributions;
      }
    }

    private Dictionary<string, Bitmap> LoadedBitmapsById
    {
      get
      {
        if (m_LoadedBitmapsById == null)
        {
          m_LoadedBitmapsById = new Dictionary<string, Bitmap>();
          // The only entry that comes from no configuration; StopCore removes it before disposing
          // the rest.
          m_LoadedBitmapsById.Add("defaulticons.error.png", Bitmap.FromHicon(Icons.defaulticon16.Handle));
        }
        return m_LoadedBitmapsById;
      }
    }

    #endregion

    #region Create-Methods

    private Bitmap CreateBitmapFromAssemblyResource(IconConfiguration cfg, Assembly assembly)
    {
      try
      {
        // A missing resource name gives a null stream, and the Bitmap constructor then throws;
        // every failure here is wrapped below.
        Stream stream = assembly.GetManifestResourceStream(cfg.Resource);
        var bitmap = new Bitmap(stream);
        // Both entries are keyed by the contribution id; GetBitmap only reaches this after a cache
        // miss for that id.
        m_OpenStreams.Add(cfg.Id, stream);
        LoadedBitmapsById.Add(cfg.Id, bitmap);
        return bitmap;
      }
      catch (Exception exc)
      {
        // Wrapped as PlatformConfigurationException, which the TryGet methods treat as an expected
        // failure.
        throw new PlatformConfigurationException(
          String.Format(CultureInfo.InvariantCulture,
                        Messages.CreateBitmapFromAssemblyResourceFailed,
                        cfg.Id),
          exc);
      }
    }

    #endregion

    #region Logging

    private void LogUnexpectedExceptionInTryGetMethod(Exception exc)
    {
        Log.Error("Unexpected exception, but not throwing, because in TryGet method.", exc);
    }

    #endregion

    #region Some static stuff (readability)

    /// <summary>
    /// Sets the out value to null and returns false, so each catch block reads as one line.
    /// </summary>
    private static bool AssignNullAndReturnFalseOnExpectedException<T>(out T obj) where T: class
    {
        obj = null;
        return false;
    }

    /// <summary>
    /// Releases the native icon handle that Bitmap.GetHicon creates.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool DestroyIcon(IntPtr hIcon);

    #endregion

    #region IIconResourceService implementation

    public Icon GetIcon(string id)
		{
			if (id == null || id.Length == 0)
		  {
		    throw new StringArgumentException("id");
		  }
			// A new icon is made from the cached bitmap on every call; the temporary handle is released here.
			IntPtr hIcon = GetBitmap(id).GetHicon();
			// FromHandle does not own the handle; the clone gives the caller an icon independent
			// of the handle destroyed in the finally block.
			try
			{
				using (Icon temp = Icon.FromHandle(hIcon))
				{
					return (Icon)temp.Clone();
				}
			}
			finally
			{
				// Mono has no user32; its icon handle is not a native one.
				if (Type.GetType("Mono.Runtime") == null)
					DestroyIcon(hIcon);
			}
		}

		public Bitmap GetBitmap(string id)
		{
			if (id == null || id.Length == 0)
		  {
		    throw new StringArgumentException("id");
		  }
			if (LoadedBitmapsById.ContainsKey(id)) //needs to be checked first, because it contains a static icon, which is not a configuration!
			{
                return LoadedBitmapsById[id];
			}
			// Only contributed ids reach the assembly loading below.
			if (IconContributions.ContainsKey(id))
			{
				IconConfiguration cfg = IconContributions[id];
					
				Assembly assembly;
			    // An empty assembly name is logged and thrown before any loading is tried.
			    if (String.IsNullOrEmpty(cfg.Assembly))
			    {
                    String msg = String.Format("Invalid Icon contribution with Id '{0}': Assembly name is empty",cfg.Id);
                    Log.Error(msg);
                    throw new PlatformConfigurationException(msg);
			    }
				// Already loaded assemblies are preferred; loading is tried only when that fails.
				if (m_AssemblyLoaderService.TryGetLoadedAssembly(cfg.Assembly, out assembly))
				{
					//CreateBitmapFromAssemblyResource will save the stuff in the dictionaries
				    return CreateBitmapFromAssemblyResource(cfg, assembly);
				}
				if (m_AssemblyLoaderService.TryLoadAssembly(cfg.Assembly, out assembly))
				{
                    return CreateBitmapFromAssemblyResource(cfg, assembly);
				}
                // Neither path yielded an assembly, so the contribution cannot be served.
                String errMsg =
                    string.Format(CultureInfo.InvariantCulture,
                                "Could not load Icon contribution '{0}' from Assembly '{1}' - Resource '{2}'",
                                cfg.Id,
                                cfg.Assembly,
                                cfg.Resource);
                Log.Error(errMsg);
                throw new PlatformConfigurationException(errMsg);
			}
            // The id is neither cached nor contributed.
            Log.Error("An icon which was not contributed is requested, or the requested ID is bad: " + id);
            throw new ComponentLookupException(id);
		}

    public Image GetImage(string id)
    {
      if(id == null || id.Length == 0)
      {
        throw new StringArgumentException("id");
      }
      // Returns the cached bitmap itself, so every caller shares one instance.
      return GetBitmap(id);
    }

    public bool Contains(string iconId)
    {
      // True only means the id is known; GetBitmap can still throw if the assembly or resource
      // cannot be loaded.
      return LoadedBitmapsById.ContainsKey(iconId) || IconContributions.ContainsKey(iconId);
    }
    #endregion

    #region Start-Stop
    protected override void StopCore()
    {
      base.StopCore();

      if (m_IconContributions != null)
      {
        m_IconContributions.Clear();
      }

      if(Log.IsDebugEnabled)
      {
        Log.Debug("Disposing all loaded images...");
      }

      //it is a static image, not disposable
      if (m_LoadedBitmapsById != null)
      {
        // Removed first so the built-in icon is left out of the disposal loop below.
        m_LoadedBitmapsById.Remove("defaulticons.error.png");
        foreach (Bitmap bitmap in m_LoadedBitmapsById.Values)
        {
          bitmap.Dispose();
        }
        m_LoadedBitmapsById.Clear();
      }

      if (Log.IsDebugEnabled)
      {
        Log.Debug("Disposing all open streams...");
      }
      // Streams are disposed after the bitmaps that were built from them.
      foreach (Stream stream in m_OpenStreams.Values)
      {
        stream.Dispose();
      }
      m_OpenStreams.Clear();
    }
    #endregion

    #region ILabelDecorated implementation

    [HierarchyDecoratorCategory("Loaded Bitmaps (Id's)", "loadedBitmaps")]
    IEnumerable<String> LoadedBitmaps
    {
      // Ids of bitmaps loaded so far, including the built-in error icon.
      get { return LoadedBitmapsById.Keys; }
    }

    [HierarchyDecoratorCategory("All Available Icons", "allIcons")]
    IEnumerable<IconConfiguration> AvailableIcons
    {
      get { return IconContributions.Values; }
    }
    #endregion

    #region Overridden object stuff

    public override String ToString()
    {
      // For example "Icon Resource Service (Ixvivex.UI.Internal.IconResourceService)".
      return String.Format(CultureInfo.InvariantCulture,"{0} ({1})", OriginalName, GetType());
    }

    #endregion

    #region public TryGet-Methods

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public bool TryGetIcon(string iconId, out Icon icon)
    {
      // Invalid id, configuration and lookup failures return false without logging; any other
      // exception is logged and also returns false.
      try
      {
        icon = GetIcon(iconId);
      }
      catch (StringArgumentException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out icon);
      }
      catch (PlatformConfigurationException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out icon);
      }
      catch (ComponentLookupException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out icon);
      }
      catch (Exception exc)
      {
        icon = null;
        // Logged because it is not one of the three expected failure types.
        LogUnexpectedExceptionInTryGetMethod(exc);
        return false;
      }
      return true;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public bool TryGetImage(string imageId, out Image image)
    {
      try
      {
        image = GetImage(imageId);
      }
      catch (StringArgumentException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out image);
      }
      catch (PlatformConfigurationException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out image);
      }
      catch (ComponentLookupException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out image);
      }
      catch (Exception exc)
      {
        image = null;
        LogUnexpectedExceptionInTryGetMethod(exc);
        return false;
      }
      return true;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public bool TryGetBitmap(string bitmapId, out Bitmap bitmap)
    {
      try
      {
        bitmap = GetBitmap(bitmapId);
      }
      catch (StringArgumentException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out bitmap);
      }
      catch (PlatformConfigurationException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out bitmap);
      }
      catch (ComponentLookupException)
      {
        return AssignNullAndReturnFalseOnExpectedException(out bitmap);
      }
      catch (Exception exc)
      {
        bitmap = null;
        LogUnexpectedExceptionInTryGetMethod(exc);
        return false;
      }
      return true;
    }

    #endregion
  }
}
