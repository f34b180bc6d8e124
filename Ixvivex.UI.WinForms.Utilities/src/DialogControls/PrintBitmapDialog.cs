/*
 * Hosts a bitmap print dialog: the user picks a printer, paper, orientation, margins, header and
 * footer text and alignment, sees a live preview and prints with OK. Paper choices go into
 * m_PrintDocument's DefaultPageSettings, while margins and header and footer text go into fields.
 * PrintPageEvent reads those, plus the alignment combo text, to lay out each page for both the
 * preview and the printer. Most handlers end in UpdateForm, which writes state back into the
 * controls and rebuilds the preview. To keep those writes from firing handlers again, every
 * listener is removed before an update and added back after it. Configure must run once with the
 * owning dialog so the OK and Cancel buttons reach ButtonClicked.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.WinForms.Utilities.Properties;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.WinForms.Utilities.DialogControls
{
	//===============================================================================
	public partial class PrintBitmapDialog : UserControl, IDialogAware
	{
		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		#region Members
		private readonly Bitmap                                   m_Bitmap;

		/// <summary>
		/// Zoom choices in display order. Index 9, "Fit", is the entry every reset writes back into
		/// the zoom combo box, and the zoom handler turns it into auto zoom through its default
		/// branch.
		/// </summary>
		private readonly string[]                                 m_Zoom              = {@"10%", @"25%", @"50%", @"75%", @"100%", @"150%", @"200%", @"300%", @"400%", @"Fit" };
		/// <summary>
		/// Page number shown in the current-page spinner; it is set to 1 on load and written to the
		/// spinner by each UpdateForm.
		/// </summary>
		private int																 m_Page;
		/// <summary>
		/// Factor for an explicit percentage, such as 0.5 for "50%". UpdateForm applies it only
		/// when it is positive and m_PreviewZoomChanged is set.
		/// </summary>
		private double														 m_PreviewZoom;
		/// <summary>
		/// Set only by an explicit percentage choice. It tells the next UpdateForm to rezoom the
		/// existing preview instead of rebuilding it, and it is cleared at the end of every
		/// UpdateForm, so outside that call it is false.
		/// </summary>
		private bool															 m_PreviewZoomChanged;
		/// <summary>
		/// Margins are held in hundredths of an inch, the unit of Margins and PaperSize, and the
		/// spinners show them in millimetres using the factor 0.254, so 100 shows as 25.4.
		/// </summary>
		private int																 m_MarginLeft;
		private int																 m_MarginTop;
		private int																 m_MarginRight;
		private int																 m_MarginBottom;
		/// <summary>
		/// Header and footer text drawn on every page. They start as a single space and change only
		/// when the update button copies the text boxes.
		/// </summary>
		private string														 m_Header;
		private string														 m_Footer;
		/// <summary>
		/// Set once by Configure, which subscribes ButtonClicked only after assigning it, so the
		/// Cancel branch always finds an owner.
		/// </summary>
		private IDialog														 m_OwningDialog;
		#endregion

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		public PrintBitmapDialog(Bitmap bitmap)
		{
			// Stored first because PrintPageEvent reads it whenever the document renders a page.
			// InitializeComponent must in turn precede LoadPrintBitmapDialog, which fills the
			// controls it creates.
			m_Bitmap = bitmap;
			InitializeComponent();
			LoadPrintBitmapDialog();
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void LoadPrintBitmapDialog()
		{
			// Lists the name of each installed printer. Choosing one runs
			// ComboBoxPrinter_SelectedIndexChanged, which points m_PrintDocument at that printer.
			m_ComboBoxPrinter.Items.Clear();
			m_ComboBoxPrinter.DisplayMember											= "PrinterName";
			foreach (String printer in PrinterSettings.InstalledPrinters)
			{
				m_ComboBoxPrinter.Items.Add(printer);
			}
			m_Page																							= 1;
			// The items are enum values, so the combo text is the enum name that PrintPageEvent
			// switches on: "Center", "Stretch" and "Fit" have their own branches, and "Default"
			// falls to the default one.
			m_ComboBoxPreviewAlignment.Items.Clear();
			m_ComboBoxPreviewAlignment.Items.Add(PrintPreviewAlignment.Default);
			m_ComboBoxPreviewAlignment.Items.Add(PrintPreviewAlignment.Center);
			m_ComboBoxPreviewAlignment.Items.Add(PrintPreviewAlignment.Stretch);
			m_ComboBoxPreviewAlignment.Items.Add(PrintPreviewAlignment.Fit);
			m_ComboBoxPreviewAlignment.SelectedItem											= PrintPreviewAlignment.Default;
			m_ComboBoxPreviewZoom.Items.Clear();
			for (int i = 0; i < m_Zoom.Length; i++)
			{
				m_ComboBoxPreviewZoom.Items.Add(m_Zoom[i]);
			}
			// No zoom handler is attached yet at this point, so showing "Fit" here triggers
			// nothing and the preview keeps its designer start zoom.
			m_ComboBoxPreviewZoom.Text														= m_Zoom[9];
			m_PreviewZoom																	= 0.30795551753635586;
			m_PreviewZoomChanged															= false;
			m_Header																		= " ";
			m_Footer																		= " ";
			// UpdatePrinter loads paper lists and margins for the current printer and ends in
			// UpdateForm, which attaches the listeners for the first time.
			UpdatePrinter();
		}
		
		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void UpdatePrinter()
		{
			// Detaches every handler, including those the designer attached, so the selections and
			// spinner values set below do not call back into UpdatePrinter or UpdateForm.
			// UpdateForm(false) reattaches them at the end, leaving each subscribed once.
			RemoveEventListener();
			// Selects the document's current printer by name while listeners are off, so this does
			// not re-enter ComboBoxPrinter_SelectedIndexChanged.
			m_ComboBoxPrinter.Text															= m_PrintDocument.PrinterSettings.PrinterName;

			m_ComboBoxPaperSize.Items.Clear();
			m_ComboBoxPaperSize.DisplayMember												= "PaperName";
			// Items are added in collection order, so a combo index equals the index into
			// PaperSizes. ButtonClicked and the paper handlers rely on this when they copy
			// selections back by index, and the same holds for sources and resolutions below.
			for (int i = 0; i < m_PrintDocument.PrinterSettings.PaperSizes.Count; i++)
			{
				PaperSize paperSize															= m_PrintDocument.PrinterSettings.PaperSizes[i];
				m_ComboBoxPaperSize.Items.Add(paperSize);
			}
			// Preselects the printer's default paper by matching its name against the displayed
			// PaperName.
			m_ComboBoxPaperSize.Text														= m_PrintDocument.PrinterSettings.DefaultPageSettings.PaperSize.PaperName;

			m_ComboBoxPaperSource.Items.Clear();
			m_ComboBoxPaperSource.DisplayMember												= "SourceName";
			for (int i = 0; i < m_PrintDocument.PrinterSettings.PaperSources.Count; i++)
			{
				PaperSource paperSource														= m_PrintDocument.PrinterSettings.PaperSources[i];
				m_ComboBoxPaperSource.Items.Add(paperSource);
			}
			m_ComboBoxPaperSource.Text														= m_PrintDocument.PrinterSettings.DefaultPageSettings.PaperSource.SourceName;

			m_ComboBoxPaperResolution.Items.Clear();
			m_ComboBoxPaperResolution.DisplayMember											= "Kind";
			for (int i = 0; i < m_PrintDocument.PrinterSettings.PrinterResolutions.Count; i++)
			{
				PrinterResolution paperResolution											= m_PrintDocument.PrinterSettings.PrinterResolutions[i];
				m_ComboBoxPaperResolution.Items.Add(paperResolution);
			}
			// Resolutions are shown by their Kind, and the default is preselected by the name of
			// its Kind.
			m_ComboBoxPaperResolution.Text													= m_PrintDocument.PrinterSettings.DefaultPageSettings.PrinterResolution.Kind.ToString();

			// Margins are reloaded from the printer defaults on every printer change, so margins
			// typed for the previous printer are replaced.
			m_MarginLeft																	= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Left;
			m_MarginTop																		= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Top;
			m_MarginRight																	= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Right;
			m_MarginBottom																	= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Bottom;
			// Converts hundredths of an inch to millimetres: a default of 100 becomes 25.4.
			m_NumericUpDownMarginsLeft.Value												= Convert.ToDecimal(m_MarginLeft*0.254);
			m_NumericUpDownMarginsRight.Value												= Convert.ToDecimal(m_MarginRight*0.254);
			m_NumericUpDownMarginsTop.Value													= Convert.ToDecimal(m_MarginTop*0.254);
			m_NumericUpDownMarginsBottom.Value												= Convert.ToDecimal(m_MarginBottom*0.254);

			// The listeners are already off, so UpdateForm is told not to remove them again; it
			// still adds them back at its end.
			UpdateForm(false);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void UpdateForm(bool eventListener)
		{
			// Callers pass false only when they have already detached the listeners, as
			// UpdatePrinter does, and the listeners are added back at the end either way.
			if (eventListener)																// prevent unnecessairy recursive function calls caused by event listeners
			{
				RemoveEventListener();
			}
			// The radio buttons follow the document's Landscape flag. With listeners off, setting
			// Checked does not fire the orientation handlers and loop back here.
			if (m_PrintDocument.DefaultPageSettings.Landscape)
			{
				m_RadioButtonOrientationVertical.Checked										= false;
				m_RadioButtonOrientationHorizontal.Checked										= true;
			}
			else
			{
				m_RadioButtonOrientationHorizontal.Checked										= false;
				m_RadioButtonOrientationVertical.Checked										= true;
			}
			m_NumericUpDownPreviewCurrentPage.Value											= m_Page;
			// Any change other than zoom swaps in a new preview control bound to the same
			// document, so the pages are rendered again with the current settings. The previous
			// control is hidden, removed and disposed.
			if (!m_PreviewZoomChanged)
			{
				m_PrintPreviewControl.Visible												= false;
				groupBoxPreview.Controls.Remove(m_PrintPreviewControl);
				m_PrintPreviewControl.Dispose();
				// The replacement is built with a fixed position, size and start zoom and with
				// AutoZoom off. Columns and Rows chosen with the page buttons are not copied, so
				// it starts with the control's default layout.
				var printPreviewControl														= new PrintPreviewControl
																								{
																									Name		= @"m_PrintPreviewControl", 
																									TabIndex	= 13, 
																									Location	= new Point(11, 50), 
																									Size		= new Size(365, 365), 
																									Zoom		= 0.30795551753635586, 
																									Document	= m_PrintDocument,
																									AutoZoom 	= false
																								};
				groupBoxPreview.Controls.Add(printPreviewControl);
				// The field is repointed so that later handlers, such as the page buttons and zoom
				// changes, act on the new control.
				m_PrintPreviewControl														= printPreviewControl;
				m_PrintPreviewControl.Visible												= true;
			}
			else if (m_PreviewZoom > 0.0f)
			{
				// An explicit zoom only resizes the existing preview; the pages are not rendered
				// again.
				m_PrintPreviewControl.Zoom													= m_PreviewZoom;
			}
			// Cleared every time, so the next change that is not a zoom change rebuilds the
			// preview.
			m_PreviewZoomChanged															= false;
			AddEventListener();
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void RemoveEventListener()
		{
			// Removing a handler that is not attached does nothing, so this can run any number of
			// times. It must list the same handlers as AddEventListener, or a handler would gain
			// one more subscription on every update.
			m_ComboBoxPrinter.SelectedIndexChanged											-= ComboBoxPrinter_SelectedIndexChanged;
			m_ComboBoxPreviewZoom.SelectedIndexChanged										-= ComboBoxPreviewZoom_SelectedIndexChanged;
			m_ComboBoxPaperResolution.SelectedIndexChanged									-= ComboBoxPaperResolution_SelectedIndexChanged;
			m_ComboBoxPaperSize.SelectedIndexChanged										-= ComboBoxPaperSize_SelectedIndexChanged;
			m_ComboBoxPaperSource.SelectedIndexChanged										-= ComboBoxPaperSource_SelectedIndexChanged;
			m_ComboBoxPreviewAlignment.SelectedIndexChanged									-= ComboBoxPreviewAlignment_SelectedIndexChanged;
			m_RadioButtonOrientationHorizontal.CheckedChanged								-= RadioButtonOrientationHorizontal_CheckedChanged;
			m_RadioButtonOrientationVertical.CheckedChanged									-= RadioButtonOrientationVertical_CheckedChanged;
			m_NumericUpDownPreviewCurrentPage.ValueChanged									-= NumericUpDownPreviewCurrentPage_ValueChanged;
			m_NumericUpDownMarginsLeft.ValueChanged											-= NumericUpDownMarginsLeft_ValueChanged;
			m_NumericUpDownMarginsTop.ValueChanged											-= NumericUpDownMarginsTop_ValueChanged;
			m_NumericUpDownMarginsRight.ValueChanged										-= NumericUpDownMarginsRight_ValueChanged;
			m_NumericUpDownMarginsBottom.ValueChanged										-= NumericUpDownMarginsBottom_ValueChanged;
			m_RichTextBoxAddHeader.TextChanged												-= RichTextBoxAddHeader_TextChanged;
			m_RichTextBoxAddFooter.TextChanged												-= RichTextBoxAddFooter_TextChanged;
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void AddEventListener()
		{
			// Runs only after RemoveEventListener in the same update, which keeps each handler
			// attached once; calling it on its own would make each event run its handler twice.
			m_ComboBoxPrinter.SelectedIndexChanged											+= ComboBoxPrinter_SelectedIndexChanged;
			m_ComboBoxPreviewZoom.SelectedIndexChanged										+= ComboBoxPreviewZoom_SelectedIndexChanged;
			m_ComboBoxPaperResolution.SelectedIndexChanged									+= ComboBoxPaperResolution_SelectedIndexChanged;
			m_ComboBoxPaperSize.SelectedIndexChanged										+= ComboBoxPaperSize_SelectedIndexChanged;
			m_ComboBoxPaperSource.SelectedIndexChanged										+= ComboBoxPaperSource_SelectedIndexChanged;
			m_ComboBoxPreviewAlignment.SelectedIndexChanged									+= ComboBoxPreviewAlignment_SelectedIndexChanged;
			m_RadioButtonOrientationHorizontal.CheckedChanged								+= RadioButtonOrientationHorizontal_CheckedChanged;
			m_RadioButtonOrientationVertical.CheckedChanged									+= RadioButtonOrientationVertical_CheckedChanged;
			m_NumericUpDownPreviewCurrentPage.ValueChanged									+= NumericUpDownPreviewCurrentPage_ValueChanged;
			m_NumericUpDownMarginsLeft.ValueChanged											+= NumericUpDownMarginsLeft_ValueChanged;
			m_NumericUpDownMarginsTop.ValueChanged											+= NumericUpDownMarginsTop_ValueChanged;
			m_NumericUpDownMarginsRight.ValueChanged										+= NumericUpDownMarginsRight_ValueChanged;
			m_NumericUpDownMarginsBottom.ValueChanged										+= NumericUpDownMarginsBottom_ValueChanged;
			m_RichTextBoxAddHeader.TextChanged												+= RichTextBoxAddHeader_TextChanged;
			m_RichTextBoxAddFooter.TextChanged												+= RichTextBoxAddFooter_TextChanged;
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void BeginPrintEvent(object sender, PrintEventArgs e)
		{
			// Runs at the start of each print run of m_PrintDocument and sets the job's document
			// name.
			m_PrintDocument.DocumentName													= "RESEFI: Graphical Net Print";
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void PrintPageEvent(object sender, PrintPageEventArgs e)
		{
			// The paper size comes from the combo box, falling back to DefaultPageSettings when
			// none is selected. PaperSize dimensions are in hundredths of an inch.
			var paperSize																	= (PaperSize) m_ComboBoxPaperSize.SelectedItem ?? m_PrintDocument.DefaultPageSettings.PaperSize;
			// paperWidth ends up holding the page's vertical extent and paperHeigth its horizontal
			// one, both in hundredths of an inch. For A4 portrait, sized 827 by 1169, paperWidth
			// is 1169 and paperHeigth is 827, and landscape swaps them.
			int paperWidth;
			int paperHeigth;
			if (m_PrintDocument.DefaultPageSettings.Landscape)
			{
				paperWidth																	= paperSize.Width;
				paperHeigth																	= paperSize.Height;
			}
			else
			{
				paperWidth																	= paperSize.Height;
				paperHeigth																	= paperSize.Width;
			}

			int marginLeft																	= m_MarginLeft;
			int marginTop																	= m_MarginTop;
			int marginBottom																= m_MarginBottom;
			// Printable height is the vertical extent minus the top and bottom margins: 1169 - 100
			// - 100 = 969. When the margins leave no room, the printer's default margins are used
			// for this height instead.
			int bitmapHeight																= paperWidth - m_MarginTop - m_MarginBottom > 0 ? paperWidth - m_MarginTop - m_MarginBottom : paperWidth - m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Top - m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Bottom;
			// Margins that leave no height are reported, and all four are reset to the printer
			// defaults. The listeners are off meanwhile, so the spinner writes do not start
			// UpdateForm while a page is being drawn.
			if (paperWidth - m_MarginTop - m_MarginBottom <= 0)
			{
				MessageBox.Show(Resources.PrintBitmapDialogMarginsExceedPaperSize);
				m_MarginLeft																= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Left;
				marginLeft																	= m_MarginLeft;
				m_MarginTop																	= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Top;
				marginTop																	= m_MarginTop;
				m_MarginRight																= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Right;
				m_MarginBottom																= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Bottom;
				RemoveEventListener();
				m_NumericUpDownMarginsLeft.Value 											= Convert.ToDecimal(m_MarginLeft*0.254);
				m_NumericUpDownMarginsRight.Value 											= Convert.ToDecimal(m_MarginRight*0.254);
				m_NumericUpDownMarginsTop.Value 											= Convert.ToDecimal(m_MarginTop*0.254);
				m_NumericUpDownMarginsBottom.Value 											= Convert.ToDecimal(m_MarginBottom*0.254);
				AddEventListener();
			}
			// Printable width is worked out the same way from the left and right margins, giving
			// 827 - 100 - 100 = 627 for A4 portrait. The height check above may already have reset
			// these margins.
			int bitmapWidth																	= paperHeigth - m_MarginLeft - m_MarginRight > 0 ? paperHeigth - m_MarginLeft - m_MarginRight : paperHeigth - m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Left - m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Right;
			// The same reset applies when the left and right margins leave no width.
			if (paperHeigth - m_MarginLeft - m_MarginRight <= 0)
			{
				MessageBox.Show(Resources.PrintBitmapDialogMarginsExceedPaperSize);
				m_MarginLeft																= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Left;
				marginLeft																	= m_MarginLeft;
				m_MarginTop																	= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Top;
				marginTop																	= m_MarginTop;
				m_MarginRight																= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Right;
				m_MarginBottom																= m_PrintDocument.PrinterSettings.DefaultPageSettings.Margins.Bottom;
				RemoveEventListener();
				m_NumericUpDownMarginsLeft.Value 											= Convert.ToDecimal(m_MarginLeft*0.254);
				m_NumericUpDownMarginsRight.Value 											= Convert.ToDecimal(m_MarginRight*0.254);
				m_NumericUpDownMarginsTop.Value 											= Convert.ToDecimal(m_MarginTop*0.254);
				m_NumericUpDownMarginsBottom.Value 											= Convert.ToDecimal(m_MarginBottom*0.254);
				AddEventListener();
			}
			int pictureHeight																= m_Bitmap.Size.Height;
			int pictureWidth																= m_Bitmap.Size.Width;
			var fontTitle																	= new Font("Verdana", 24, FontStyle.Bold);
			var fontText																	= new Font("Verdana", 14);
			var brushText																	= new SolidBrush(Color.Black);
			var brushBackground																= new SolidBrush(Color.White);
			// Header and footer are measured in their own fonts so they can be placed around the
			// printable area: the header's bottom edge sits on the top margin and the footer's top
			// edge on the bottom margin.
			SizeF headerSize																= e.Graphics.MeasureString(m_Header,fontTitle);
			SizeF footerSize																= e.Graphics.MeasureString(m_Footer,fontText);
			int headerHeight																= marginTop - Convert.ToInt32(headerSize.Height);
			int footerHeight																= paperWidth - marginBottom;
			int headerX;
			int footerX;
			// Centres the header across the page when the page is more than 100 wider than the
			// header, and otherwise starts it at 100. A header 300 wide on a page 827 wide starts
			// at (827 - 300) / 2 = 263.
			if (paperHeigth > Convert.ToInt32(headerSize.Width) + 100)
			{
				headerX																		= (paperHeigth - Convert.ToInt32(headerSize.Width))/2;
			}
			else
			{
				headerX																		= 100;
			}
			// The footer is placed horizontally by the same rule.
			if (paperHeigth > Convert.ToInt32(footerSize.Width) + 100)
			{
				footerX																		= (paperHeigth - Convert.ToInt32(footerSize.Width))/2;
			}
			else
			{
				footerX																		= 100;
			}
			// Every branch fills these rectangles white after drawing the bitmap, so any part of
			// the image under the header or footer is covered before the text is written.
			var rectangleHeader																= new Rectangle(headerX, headerHeight, Convert.ToInt32(headerSize.Width), Convert.ToInt32(headerSize.Height));
			var rectangleFooter																= new Rectangle(footerX, footerHeight, Convert.ToInt32(footerSize.Width), Convert.ToInt32(footerSize.Height));
			// The alignment comes from the combo text, an enum name, not from a stored field.
			var alignment																	= m_ComboBoxPreviewAlignment.Text;
			switch (alignment)
			{
			case "Center":
				var graphicsCenter															= e.Graphics;
				// Centres the bitmap at its own size on the whole page, ignoring margins. An 800
				// by 600 bitmap on A4 portrait gets x = 13.5 and y = 284.5, which Convert.ToInt32
				// rounds to even as 14 and 284.
				double x																	= (Convert.ToDouble(paperHeigth - pictureWidth)/2);
				double y																	= (Convert.ToDouble(paperWidth - pictureHeight)/2);
				var rectangleDestPage1														= new Rectangle(Convert.ToInt32(x), Convert.ToInt32(y), pictureWidth, pictureHeight);
				graphicsCenter.DrawImageUnscaled(m_Bitmap, rectangleDestPage1);
				graphicsCenter.FillRectangle(brushBackground, rectangleHeader);
				graphicsCenter.FillRectangle(brushBackground, rectangleFooter);
				graphicsCenter.DrawString(m_Header, fontTitle, brushText, headerX, headerHeight);
				graphicsCenter.DrawString(m_Footer, fontText, brushText, footerX, footerHeight);
				break;
			case "Stretch":
				var graphicsStretch															= e.Graphics;
				// Resizes a copy of the bitmap to the full printable area at the margin corner, so
				// its aspect ratio follows the area's and not the image's.
				var rectangleDestPage2														= new Rectangle(marginLeft, marginTop, bitmapWidth, bitmapHeight);
				var bitmapStretched															= new Bitmap(m_Bitmap, rectangleDestPage2.Size);
				graphicsStretch.DrawImageUnscaled(bitmapStretched, rectangleDestPage2);
				graphicsStretch.FillRectangle(brushBackground, rectangleHeader);
				graphicsStretch.FillRectangle(brushBackground, rectangleFooter);
				graphicsStretch.DrawString(m_Header, fontTitle, brushText, headerX, headerHeight);
				graphicsStretch.DrawString(m_Footer, fontText, brushText, footerX, footerHeight);
				break;
			case "Fit":
				// Compares aspect ratios: when the printable area is relatively taller than the
				// image, the width limits the scale, and otherwise the height does.
				double ratio1																= Convert.ToDouble(bitmapHeight)/Convert.ToDouble(bitmapWidth);
				double ratio2																= Convert.ToDouble(pictureHeight)/Convert.ToDouble(pictureWidth);
				var graphicsFit																= e.Graphics;
				if (ratio1 > ratio2)
				{
					// For a 627 by 969 area and an 800 by 600 bitmap, 1.55 > 0.75, so the scale is
					// 627 / 800 = 0.78375 and the height becomes 470.25. The image is then centred
					// vertically on the whole page at y = (1169 - 470.25) / 2, about 349.
					double fitRatio															= bitmapWidth/Convert.ToDouble(pictureWidth);
					double newHeight														= Convert.ToDouble(pictureHeight)*fitRatio;
					double fitY																= (Convert.ToDouble(paperWidth) - newHeight)/2;
					var recangleDestPage3													= new Rectangle(marginLeft, Convert.ToInt32(fitY), bitmapWidth, Convert.ToInt32(newHeight));
					var bitmapFit															= new Bitmap(m_Bitmap, recangleDestPage3.Size);
					graphicsFit.DrawImageUnscaled(bitmapFit, recangleDestPage3);
				}
				else
				{
					// In the height-bound case the image fills the printable height from the top
					// margin and is centred horizontally on the whole page width.
					double fitRatio															= bitmapHeight/Convert.ToDouble(pictureHeight);
					double newWidth															= Convert.ToDouble(pictureWidth)*fitRatio;
					double fitX																= (Convert.ToDouble(paperHeigth) - newWidth)/2;
					var rectangleDestPage3													= new Rectangle(Convert.ToInt32(fitX), marginTop, Convert.ToInt32(newWidth), bitmapHeight);
					var bitmapFit															= new Bitmap(m_Bitmap, rectangleDestPage3.Size);
					graphicsFit.DrawImageUnscaled(bitmapFit, rectangleDestPage3);
				}
				graphicsFit.FillRectangle(brushBackground, rectangleHeader);
				graphicsFit.FillRectangle(brushBackground, rectangleFooter);
				graphicsFit.DrawString(m_Header, fontTitle, brushText, headerX, headerHeight);
				graphicsFit.DrawString(m_Footer, fontText, brushText, footerX, footerHeight);
				break;
			default:
				// Places the bitmap at the top-left margin corner. DrawImageUnscaled does not
				// resize it to the rectangle, so only the rectangle's position matters.
				var graphicsDefault															= e.Graphics;
				var rectangleDestPage4														= new Rectangle(marginLeft, marginTop, bitmapWidth, bitmapHeight);
				graphicsDefault.DrawImageUnscaled(m_Bitmap, rectangleDestPage4);
				graphicsDefault.FillRectangle(brushBackground, rectangleHeader);
				graphicsDefault.FillRectangle(brushBackground, rectangleFooter);
				graphicsDefault.DrawString(m_Header, fontTitle, brushText, headerX, headerHeight);
				graphicsDefault.DrawString(m_Footer, fontText, brushText, footerX, footerHeight);
				break;
			}
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ComboBoxPrinter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Points the document at the chosen printer. Only a valid printer triggers
			// UpdatePrinter, which reloads sizes, sources, resolutions and margins for it.
			m_PrintDocument.PrinterSettings.PrinterName											= m_ComboBoxPrinter.Text;
			if (m_PrintDocument.PrinterSettings.IsValid)
			{
				UpdatePrinter();
			}
			else
			{
				MessageBox.Show(Resources.PrintBitmapDialogPrinterInvalid);
			}
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ButtonClicked(object sender, DialogButtonClickedEventArgs e)
		{
			// OK copies the three combo selections into DefaultPageSettings by index and then
			// prints the document. Cancel closes the owning dialog.
			switch (e.ButtonClicked)
			{
				case ButtonType.OK:
					if (m_ComboBoxPaperResolution.SelectedIndex >= 0)
					{
						m_PrintDocument.DefaultPageSettings.PrinterResolution					= m_PrintDocument.PrinterSettings.PrinterResolutions[m_ComboBoxPaperResolution.SelectedIndex];
					}
					if (m_ComboBoxPaperSource.SelectedIndex >= 0)
					{
						m_PrintDocument.DefaultPageSettings.PaperSource							= m_PrintDocument.PrinterSettings.PaperSources[m_ComboBoxPaperSource.SelectedIndex];
					}
					if (m_ComboBoxPaperSize.SelectedIndex >= 0)
					{
						m_PrintDocument.DefaultPageSettings.PaperSize							= m_PrintDocument.PrinterSettings.PaperSizes[m_ComboBoxPaperSize.SelectedIndex];
					}
					m_PrintDocument.Print();
					break;
				case ButtonType.Cancel:
					OwningDialog.Close();
					break;
			}
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ComboBoxPaperSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Each paper handler copies all three selections, so DefaultPageSettings matches every
			// combo whichever one changed. An index of -1, meaning no selection, is skipped.
			if (m_ComboBoxPaperSize.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PaperSize									= m_PrintDocument.PrinterSettings.PaperSizes[m_ComboBoxPaperSize.SelectedIndex];
			}
			if (m_ComboBoxPaperSource.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PaperSource									= m_PrintDocument.PrinterSettings.PaperSources[m_ComboBoxPaperSource.SelectedIndex];
			}
			if (m_ComboBoxPaperResolution.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PrinterResolution							= m_PrintDocument.PrinterSettings.PrinterResolutions[m_ComboBoxPaperResolution.SelectedIndex];
			}
			// A paper size change blanks the zoom selection, and the preview is rebuilt at the fit
			// zoom.
			m_PrintPreviewControl.AutoZoom														= true;
			m_ComboBoxPreviewZoom.Text														= @" ";
			// m_PreviewZoomChanged is false here, so UpdateForm rebuilds the preview, which
			// renders the pages again at the new paper size.
			UpdateForm(true);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ComboBoxPaperSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Same as the paper size handler, except that the zoom selection is kept.
			if (m_ComboBoxPaperSize.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PaperSize									= m_PrintDocument.PrinterSettings.PaperSizes[m_ComboBoxPaperSize.SelectedIndex];
			}
			if (m_ComboBoxPaperSource.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PaperSource									= m_PrintDocument.PrinterSettings.PaperSources[m_ComboBoxPaperSource.SelectedIndex];
			}
			if (m_ComboBoxPaperResolution.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PrinterResolution							= m_PrintDocument.PrinterSettings.PrinterResolutions[m_ComboBoxPaperResolution.SelectedIndex];
			}
			UpdateForm(true);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ComboBoxPaperResolution_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_ComboBoxPaperSize.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PaperSize									= m_PrintDocument.PrinterSettings.PaperSizes[m_ComboBoxPaperSize.SelectedIndex];
			}
			if (m_ComboBoxPaperSource.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PaperSource									= m_PrintDocument.PrinterSettings.PaperSources[m_ComboBoxPaperSource.SelectedIndex];
			}
			if (m_ComboBoxPaperResolution.SelectedIndex >= 0)
			{
				m_PrintDocument.DefaultPageSettings.PrinterResolution							= m_PrintDocument.PrinterSettings.PrinterResolutions[m_ComboBoxPaperResolution.SelectedIndex];
			}
			UpdateForm(true);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void RadioButtonOrientationVertical_CheckedChanged(object sender, EventArgs e)
		{
			// Each radio button derives the same Landscape value from its own state, so whichever
			// of the pair fires, the document ends with the orientation shown. After the rebuild
			// the listeners are back on, so the "Fit" reset reaches the zoom handler if it changes
			// the selection.
			m_PrintDocument.DefaultPageSettings.Landscape										= !m_RadioButtonOrientationVertical.Checked;
			UpdateForm(true);
			m_ComboBoxPreviewZoom.Text															= m_Zoom[9];
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void RadioButtonOrientationHorizontal_CheckedChanged(object sender, EventArgs e)
		{
			m_PrintDocument.DefaultPageSettings.Landscape										= m_RadioButtonOrientationHorizontal.Checked;
			UpdateForm(true);
			m_ComboBoxPreviewZoom.Text															= m_Zoom[9];
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void NumericUpDownMarginsLeft_ValueChanged(object sender, EventArgs e)
		{
			// Converts millimetres back to hundredths of an inch, rounded to the nearest whole
			// number: 25 mm gives 25 / 0.254 = 98.4, which is stored as 98.
			m_MarginLeft																		= Convert.ToInt32(Convert.ToDouble(m_NumericUpDownMarginsLeft.Value)/0.254);
			UpdateForm(true);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void NumericUpDownMarginsTop_ValueChanged(object sender, EventArgs e)
		{
			// Same conversion as the left margin. PrintPageEvent checks the top and bottom margins
			// together against the page's vertical extent.
			m_MarginTop																			= Convert.ToInt32(Convert.ToDouble(m_NumericUpDownMarginsTop.Value)/0.254);
			UpdateForm(true);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void NumericUpDownMarginsRight_ValueChanged(object sender, EventArgs e)
		{
			// Same conversion; PrintPageEvent checks the left and right margins together against
			// the page's horizontal extent.
			m_MarginRight																		= Convert.ToInt32(Convert.ToDouble(m_NumericUpDownMarginsRight.Value)/0.254);
			UpdateForm(true);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void NumericUpDownMarginsBottom_ValueChanged(object sender, EventArgs e)
		{
			// Same conversion for the bottom margin, which also fixes where the footer starts.
			m_MarginBottom																		= Convert.ToInt32(Convert.ToDouble(m_NumericUpDownMarginsBottom.Value)/0.254);
			UpdateForm(true);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void RichTextBoxAddHeader_TextChanged(object sender, EventArgs e)
		{

		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void RichTextBoxAddFooter_TextChanged(object sender, EventArgs e)
		{

		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ButtonHeaderFooterUpdate_Click(object sender, EventArgs e)
		{
			// Header and footer text reach the page only through this button. Edits in the text
			// boxes change nothing until it is clicked, and then the preview is rebuilt.
			m_Header = m_RichTextBoxAddHeader.Text;
			m_Footer = m_RichTextBoxAddFooter.Text;
			UpdateForm(true);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ComboBoxPreviewZoom_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Matches on the displayed text. A listed percentage stores its factor and sets
			// m_PreviewZoomChanged, so UpdateForm only rezooms the current preview. "Fit", the
			// blank text set on paper changes and any other text go to the default branch, which
			// turns AutoZoom on and does not call UpdateForm.
			switch (m_ComboBoxPreviewZoom.Text)
			{
			case "10%":
				m_PreviewZoom																	= 0.1;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "25%":
				m_PreviewZoom																	= 0.25;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "50%":
				m_PreviewZoom																	= 0.5;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "75%":
				m_PreviewZoom																	= 0.75;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "100%":
				m_PreviewZoom																	= 1.0;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "150%":
				m_PreviewZoom																	= 1.5;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "200%":
				m_PreviewZoom																	= 2.0;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "300%":
				m_PreviewZoom																	= 3.0;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "400%":
				m_PreviewZoom																	= 4.0;
				m_PreviewZoomChanged															= true;
				UpdateForm(true);
				break;
			case "Fit%":
				m_PreviewZoom																	= 0.30795551753635586;
				m_PrintPreviewControl.AutoZoom													= true;
				m_PreviewZoomChanged															= false;
				break;
			default:
				m_PreviewZoom																	= 0.30795551753635586;
				m_PrintPreviewControl.AutoZoom													= true;
				m_PreviewZoomChanged															= false;
				break;
			}
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ButtonPreviewPagesOne_Click(object sender, EventArgs e)
		{
			// The page buttons set the preview grid and return to auto zoom with "Fit" shown; this
			// one shows one page. A later rebuild in UpdateForm replaces the control and drops the
			// grid.
			m_PrintPreviewControl.Columns														= 1;
			m_PrintPreviewControl.Rows															= 1;
			m_PrintPreviewControl.AutoZoom														= true;
			m_ComboBoxPreviewZoom.Text															= m_Zoom[9];
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ButtonPreviewPagesTwo_Click(object sender, EventArgs e)
		{
			// Two pages side by side: 2 columns and 1 row.
			m_PrintPreviewControl.Columns														= 2;
			m_PrintPreviewControl.Rows															= 1;
			m_PrintPreviewControl.AutoZoom														= true;
			m_ComboBoxPreviewZoom.Text															= m_Zoom[9];
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ButtonPreviewPagesFour_Click(object sender, EventArgs e)
		{
			// Four pages as a 2 by 2 grid.
			m_PrintPreviewControl.Columns														= 2;
			m_PrintPreviewControl.Rows															= 2;
			m_PrintPreviewControl.AutoZoom														= true;
			m_ComboBoxPreviewZoom.Text															= m_Zoom[9];
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ButtonPreviewPagesEight_Click(object sender, EventArgs e)
		{
			// Eight pages as 4 columns by 2 rows.
			m_PrintPreviewControl.Columns														= 4;
			m_PrintPreviewControl.Rows															= 2;
			m_PrintPreviewControl.AutoZoom														= true;
			m_ComboBoxPreviewZoom.Text															= m_Zoom[9];
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void NumericUpDownPreviewCurrentPage_ValueChanged(object sender, EventArgs e)
		{
			
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void ComboBoxPreviewAlignment_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A new alignment changes how PrintPageEvent lays out the page, so the preview is
			// rebuilt to render it again before the zoom goes back to "Fit".
			UpdateForm(true);
			m_ComboBoxPreviewZoom.Text															= m_Zoom[9];
		}

		//==================================================================================
		#region IDialogAware members

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		public IDialog OwningDialog
		{
			get
			{
				return m_OwningDialog;
			}
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		public void Configure(IDialog owningDialog)
		{
			// Null is refused, and a second call throws WriteOnceViolatedException, so the owner
			// and the ButtonClicked subscription are each set only once.
			if (owningDialog == null)
			{
				throw new ArgumentNullException("owningDialog");
			}
			if (OwningDialog != null)
			{
				throw new WriteOnceViolatedException("OwningDialog");
			}
			// The owner must also implement IConfigurableDialog; otherwise the cast below throws
			// InvalidCastException after m_OwningDialog has already been set.
			m_OwningDialog																					= owningDialog;
			((IConfigurableDialog) m_OwningDialog).ButtonClicked											+= ButtonClicked;
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		public Object Control
		{
			get { return this; }
		}

		#endregion
	}
}
