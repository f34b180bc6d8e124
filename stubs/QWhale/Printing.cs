// Stands in for QWhale's printing of an editor (SyntaxEdit.Printing): the print dialog, and the text
// printed line by line in the editor's font within the page margins.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace QWhale.Editor
{
    /// <summary>
    /// Prints the editor's text in black; BeginPrint snapshots the text and its line starts, then
    /// each PrintPage call draws lines from m_NextLine until the bottom margin, asking for another
    /// page while lines remain.
    /// </summary>
    public class Printing
    {
        private readonly SyntaxEdit m_Owner;
        private readonly PrintDocument m_PrintDocument = new PrintDocument();
        private string m_Text;
        private List<int> m_LineStarts;
        private int m_NextLine;

        internal Printing(SyntaxEdit owner)
        {
            m_Owner = owner;
            m_PrintDocument.BeginPrint += BeginPrint;
            m_PrintDocument.PrintPage += PrintPage;
        }

        public DialogResult ExecutePrintDialog()
        {
            using (var dialog = new PrintDialog { Document = m_PrintDocument, UseEXDialog = true })
            {
                return dialog.ShowDialog();
            }
        }

        public void Print()
        {
            m_PrintDocument.Print();
        }

        private void BeginPrint(object sender, PrintEventArgs e)
        {
            m_Text = m_Owner.Text;
            m_LineStarts = SyntaxEdit.LineStarts(m_Text);
            m_NextLine = 0;
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            float lineHeight = m_Owner.Font.GetHeight(e.Graphics);
            float y = e.MarginBounds.Top;
            int count = m_LineStarts.Count;
            while (m_NextLine < count && y + lineHeight <= e.MarginBounds.Bottom)
            {
                int start = m_LineStarts[m_NextLine];
                string line = m_Text.Substring(start, SyntaxEdit.LineEnd(m_Text, m_LineStarts, m_NextLine) - start);
                e.Graphics.DrawString(line, m_Owner.Font, Brushes.Black, e.MarginBounds.Left, y, StringFormat.GenericTypographic);
                m_NextLine++;
                y += lineHeight;
            }
            e.HasMorePages = m_NextLine < count;
        }
    }
}
