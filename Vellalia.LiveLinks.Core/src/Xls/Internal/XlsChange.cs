using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks.Xls.Internal
{
    /// <summary>
    /// A change found while updating a spreadsheet link; the sources are spreadsheet sources.
    /// </summary>
    internal class XlsChange : Change
    {
        public XlsChange(XlsSource source)
            : base(source)
        {
        }

        public new XlsSource ChangedSource
        {
            get { return (XlsSource)base.ChangedSource; }
            set { base.ChangedSource = value; }
        }
    }
}
