namespace Ixvivex.UI.WinForms.DataBinding.Resources
{
  #region Using Directives

  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Resources;

  #endregion

  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
  internal class Messages
  {

    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;
    
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Messages() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          ResourceManager temp = new ResourceManager("Ixvivex.UI.WinForms.DataBinding.Resources.Messages", typeof(Messages).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture {
      get {
        return resourceCulture;
      }
      set {
        resourceCulture = value;
      }
    }
    
    internal static string BuildSimplifiedMemberInfoIdentifierNotAPropertyFMT {
      get {
        return ResourceManager.GetString("BuildSimplifiedMemberInfoIdentifierNotAPropertyFMT", resourceCulture);
      }
    }    
    
    internal static string EnforcerBaseUpdateControlsOwnerNull {
      get {
        return ResourceManager.GetString("EnforcerBaseUpdateControlsOwnerNull", resourceCulture);
      }
    }
    
    internal static string ExtractMemberInfoNoBindingPath {
      get {
        return ResourceManager.GetString("ExtractMemberInfoNoBindingPath", resourceCulture);
      }
    }
    
    internal static string ExtractMemberInfoTooManyMemberInfosFMT{
      get {
        return ResourceManager.GetString("ExtractMemberInfoTooManyMemberInfosFMT", resourceCulture);
      }
    }
  }
}
