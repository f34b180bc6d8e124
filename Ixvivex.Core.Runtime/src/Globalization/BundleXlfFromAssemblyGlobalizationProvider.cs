/*
 * Globalization provider base that reads an XLIFF document embedded as a manifest resource in the
 * assembly of the concrete subclass. If that resource is missing, it throws
 * InvalidOperationException naming the resource.
 */
using System.IO;

namespace Ixvivex.Core.Runtime.Globalization
{
  public abstract class BundleXlfFromAssemblyGlobalizationProvider : IGlobalizationProvider
  {
    public abstract string Id
    {
      get;
    }

    public virtual string ProvideXliffDocument()
    {
      string resourceStreamName = ResourceStreamName;
      Stream resourceStream = GetType().Assembly.GetManifestResourceStream(resourceStreamName);
      if (resourceStream == null)
      {
        throw new System.InvalidOperationException(string.Format("Could not load xliff from assembly resources: {0}", resourceStreamName));
      }
      return new StreamReader(resourceStream).ReadToEnd();
    }

    protected virtual string ResourceStreamName
    {
      // For a subclass in assembly Foo.Bar the name is Foo.Bar.Bundle.xlf; override this to load a
      // different resource.
      get { return string.Format("{0}.Bundle.xlf", GetType().Assembly.GetName().Name); }
    }
  }
}
