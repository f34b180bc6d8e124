using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks.Xls.Internal
{
    /// <summary>
    /// A change of a spreadsheet source seen in the running application. IsFormula tells whether
    /// the cell holds a formula, whose value can change without the cell being edited.
    /// </summary>
    internal class XlsExternalChange : ExternalChange
    {
        public XlsExternalChange(XlsSource source)
            : base(source)
        {
        }

        public new XlsSource ChangedSource
        {
            get { return (XlsSource)base.ChangedSource; }
            set { base.ChangedSource = value; }
        }

        public override bool ResourceIsLive { get; internal set; }

        public override bool ValueIsLive { get; internal set; }

        public bool IsFormula { get; set; }
    }
}
