using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Base entity interface for all color types we work with in e!EPM for editing in SeColor NET dialog
    /// </summary>
    public interface IColor : IComparable, INotifyPropertyChanged, IXmlSerializable
    {
        #region Properties
        string Name { get; set; }
        Color Color { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Compares colour values rather than references, so distinct instances may count as equal.
        /// IComparable ordering is a separate contract.
        /// </summary>
        bool AreValueEqual(IColor anotherColor);
        #endregion
    }
}
