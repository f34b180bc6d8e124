/*
 * Base type converter for selector properties. It reports that standard values exist. It converts
 * to types compatible with the subclass's standard value type, and from types compatible with the
 * display type, which is string by default. The selection and page services are fetched lazily
 * from the service registry and then cached.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.ComponentModel;
  using System.Reflection;
  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Runtime.CodeAnalysis;

  [Experimental]
  public abstract class SelectorConverter : TypeConverter {
    private ISelectionService m_SelectionService;
    private IPageService m_PageService;

    protected ISelectionService SelectionService {
      get {
        // The service is looked up on first access and then cached. A null result leaves the field
        // null, so the lookup repeats on the next access.
        if (m_SelectionService == null) {
          m_SelectionService = ServiceRegistry.Instance.GetService<ISelectionService>();
        }
        return m_SelectionService;
      }
    }

    protected IPageService PageService {
      get {
        if (m_PageService == null) {
          m_PageService = ServiceRegistry.Instance.GetService<IPageService>();
        }
        return m_PageService;
      }
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
      return true;
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) {
      // The parameter is the destination type. The test passes when the destination is the
      // standard value type or derives from it: with a standard type of Control, Button passes and
      // object fails.
      return this.GetStandardValueType().IsAssignableFrom(sourceType);
    }

    protected virtual Type GetDisplayValueType() {
      // With this default, only string or its subtypes pass CanConvertFrom unless a subclass
      // overrides it.
      return typeof(string);
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
      return this.GetDisplayValueType().IsAssignableFrom(sourceType);
    }

    protected abstract Type GetStandardValueType();
  }
}
