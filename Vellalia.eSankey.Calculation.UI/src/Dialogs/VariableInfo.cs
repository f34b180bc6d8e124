namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// A variable the functions editor offers for insertion, with the index of its image.
    /// </summary>
    public class VariableInfo
    {
        public VariableInfo(string name, int imageIndex)
        {
            Name = name;
            ImageIndex = imageIndex;
        }

        public string Name { get; }

        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
