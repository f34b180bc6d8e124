using System;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// The in/out panel for the inputs of a specification.
    /// </summary>
    public class DefaultInputPanel : DefaultInOutPanel, ISpecificationPanel
    {
        public static Guid guid = Guid.Parse("6B0B8E56-43B1-4A52-9D0C-6E0B1B7A4C11");

        private string title = "Input";

        public Guid GUID { get { return guid; } }

        /// <summary>
        /// An empty title falls back to Name.
        /// </summary>
        public string Title { get { if (title.Length < 1) return Name; return title; } set { title = value.Trim(); } }
    }

    /// <summary>
    /// The in/out panel for the outputs of a specification.
    /// </summary>
    public class DefaultOutputPanel : DefaultInOutPanel, ISpecificationPanel
    {
        public static Guid guid = Guid.Parse("0E5C2F4B-7A86-4D1F-B8F2-0B3C9E61A2D7");

        private string title = "Output";

        public Guid GUID { get { return guid; } }

        public string Title { get { if (title.Length < 1) return Name; return title; } set { title = value.Trim(); } }

        protected override SpecificationSides side { get { return SpecificationSides.Outputs; } }
    }
}
