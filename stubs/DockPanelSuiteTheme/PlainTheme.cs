// Stand-in for a DockPanelSuite theme (the theme packages of DockPanelSuite 3.x are not served): a
// plain theme with an empty skin. It draws the tab strips of document and tool-window panes, the
// tool-window caption and the auto-hide strip as plain boxes with the tab text, with a close button
// on the caption and the document tab strip; it lays out the window an auto-hidden content slides out
// in and sizes the splitters of the dock windows. The panes, dock and float windows, drag indicators
// and outline are the parts that DockPanelSuite 3.1.1 itself holds as its built-in default theme.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            Skin = new DockPanelSkin();
            Type defaultThemeType = typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme", true);
            DockPanelExtender defaults = ((ThemeBase)Activator.CreateInstance(defaultThemeType, true)).Extender;
            Extender.AutoHideStripFactory = new Factory();
            Extender.AutoHideWindowFactory = new Factory();
            Extender.DockIndicatorFactory = defaults.DockIndicatorFactory;
            Extender.DockOutlineFactory = defaults.DockOutlineFactory;
            Extender.DockPaneCaptionFactory = new Factory();
            Extender.DockPaneFactory = defaults.DockPaneFactory;
            Extender.DockPaneSplitterControlFactory = defaults.DockPaneSplitterControlFactory;
            Extender.DockPaneStripFactory = new Factory();
            Extender.DockWindowFactory = defaults.DockWindowFactory;
            Extender.FloatWindowFactory = defaults.FloatWindowFactory;
            Extender.PaneIndicatorFactory = defaults.PaneIndicatorFactory;
            Extender.PanelIndicatorFactory = defaults.PanelIndicatorFactory;
            Extender.WindowSplitterControlFactory = new Factory();
        }

        private sealed class Factory : DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockPaneCaptionFactory,
                                       DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IWindowSplitterControlFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new AutoHideStrip(panel);
            }

            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel)
            {
                return new AutoHideWindow(panel);
            }

            public SplitterBase CreateSplitterControl(ISplitterHost host)
            {
                return new WindowSplitter(host);
            }

            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new Caption(pane);
            }

            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new PaneStrip(pane);
            }
        }

        /// <summary>The height of a caption and of a tab strip: a line of the control's font.</summary>
        private static int BarHeight(Control control)
        {
            return control.Font.Height + 6;
        }

        /// <summary>The length of a tab that shows the text in one line.</summary>
        private static int TabLength(Control control, string text)
        {
            return TextRenderer.MeasureText(text, control.Font).Width + 12;
        }

        private static void DrawTab(Graphics graphics, Control control, Rectangle bounds, string text, bool active, bool vertical)
        {
            graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.ControlLight, bounds);
            graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(bounds.X, bounds.Y);
            if (vertical)
            {
                // Left and right strips read top down.
                graphics.TranslateTransform(bounds.Width, 0);
                graphics.RotateTransform(90);
                bounds.Size = new Size(bounds.Height, bounds.Width);
            }
            using (var format = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
            {
                graphics.DrawString(text, control.Font, SystemBrushes.ControlText, new RectangleF(0, 0, bounds.Width, bounds.Height), format);
            }
            graphics.Restore(state);
        }

        /// <summary>A button at the right of the bar that closes the pane's active content.</summary>
        private static CloseButton AddCloseButton(Control bar, DockPane pane)
        {
            var button = new CloseButton { Dock = DockStyle.Right, Width = BarHeight(bar) };
            button.Click += (sender, e) => pane.CloseActiveContent();
            bar.Controls.Add(button);
            return button;
        }

        /// <summary>A cross; drawn, since Mono's buttons leave out a text that doesn't fit so small a button.</summary>
        private sealed class CloseButton : Control
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                Pen pen = Enabled ? SystemPens.ControlText : SystemPens.GrayText;
                int margin = Width / 3;
                e.Graphics.DrawLine(pen, margin, margin, Width - margin - 1, Width - margin - 1);
                e.Graphics.DrawLine(pen, Width - margin - 1, margin, margin, Width - margin - 1);
            }
        }

        /// <summary>Shows the close button for the pane's active content as that content allows.</summary>
        private static void RefreshCloseButton(CloseButton button, DockPane pane, bool shown)
        {
            IDockContent content = pane.ActiveContent;
            button.Visible = shown && content != null && content.DockHandler.CloseButtonVisible;
            button.Enabled = content != null && content.DockHandler.CloseButton;
        }

        /// <summary>The caption of a tool-window pane: the active content's text and its close button.</summary>
        private sealed class Caption : DockPaneCaptionBase
        {
            private readonly CloseButton m_Close;

            public Caption(DockPane pane) : base(pane)
            {
                m_Close = AddCloseButton(this, pane);
            }

            protected override int MeasureHeight()
            {
                return BarHeight(this);
            }

            protected override void OnRefreshChanges()
            {
                RefreshCloseButton(m_Close, DockPane, true);
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.FillRectangle(DockPane.IsActivated ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, ClientRectangle);
                Rectangle text = new Rectangle(4, 0, Width - 8 - (m_Close.Visible ? m_Close.Width : 0), Height);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text,
                                      DockPane.IsActivated ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText,
                                      TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
        }

        /// <summary>
        /// The tab strip of a pane (above the documents, below the tool windows): one tab a content,
        /// narrowed alike when they don't fit; document strips close their active content with a button.
        /// </summary>
        private sealed class PaneStrip : DockPaneStripBase
        {
            private readonly CloseButton m_Close;

            public PaneStrip(DockPane pane) : base(pane)
            {
                m_Close = AddCloseButton(this, pane);
            }

            private Rectangle[] TabBounds()
            {
                int[] lengths = Tabs.Select(tab => TabLength(this, tab.Content.DockHandler.TabText)).ToArray();
                int room = Width - (m_Close.Visible ? m_Close.Width : 0);
                if (lengths.Sum() > room)
                {
                    lengths = lengths.Select(length => room / lengths.Length).ToArray();
                }
                var bounds = new Rectangle[lengths.Length];
                for (int i = 0, x = 0; i < lengths.Length; x += lengths[i], i++)
                {
                    bounds[i] = new Rectangle(x, 0, lengths[i], Height);
                }
                return bounds;
            }

            protected override int MeasureHeight()
            {
                return BarHeight(this);
            }

            protected override void EnsureTabVisible(IDockContent content)
            {
                // Every tab is in view.
            }

            protected override int HitTest(Point point)
            {
                return Array.FindIndex(TabBounds(), bounds => bounds.Contains(point));
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return TabBounds()[Tabs.IndexOf(tab)];
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(TabBounds()[index]));
                return path;
            }

            protected override void OnRefreshChanges()
            {
                RefreshCloseButton(m_Close, DockPane, Appearance == DockPane.AppearanceStyle.Document);
                Invalidate();
            }

            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
                Rectangle[] bounds = TabBounds();
                for (int i = 0; i < bounds.Length; i++)
                {
                    IDockContent content = Tabs[i].Content;
                    DrawTab(e.Graphics, this, bounds[i], content.DockHandler.TabText, content == DockPane.ActiveContent, false);
                }
            }
        }

        /// <summary>
        /// The strips along the dock panel's edges with a tab for each auto-hidden content. The
        /// strip covers the whole panel and shows only its edges through its region; Mono doesn't
        /// clip to a region, so the strip keeps behind the panel's windows.
        /// </summary>
        private sealed class AutoHideStrip : AutoHideStripBase
        {
            private static readonly DockState[] States = { DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide };

            public AutoHideStrip(DockPanel panel) : base(panel)
            {
            }

            /// <summary>The left and right strips, whose tabs stand on end.</summary>
            private static bool IsVertical(DockState state)
            {
                return state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
            }

            private IEnumerable<KeyValuePair<Tab, Rectangle>> TabBounds()
            {
                foreach (DockState state in States)
                {
                    Rectangle strip = GetTabStripRectangle(state);
                    bool vertical = IsVertical(state);
                    int offset = 0;
                    foreach (Pane pane in GetPanes(state))
                    {
                        foreach (Tab tab in pane.AutoHideTabs)
                        {
                            int length = TabLength(this, tab.Content.DockHandler.TabText);
                            yield return new KeyValuePair<Tab, Rectangle>(tab, vertical ? new Rectangle(strip.X, strip.Y + offset, strip.Width, length)
                                                                                           : new Rectangle(strip.X + offset, strip.Y, length, strip.Height));
                            offset += length;
                        }
                        offset += 6;
                    }
                }
            }

            protected override int MeasureHeight()
            {
                return BarHeight(this);
            }

            protected override IDockContent HitTest(Point point)
            {
                return TabBounds().Where(tab => tab.Value.Contains(point)).Select(tab => tab.Key.Content).FirstOrDefault();
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return TabBounds().First(bounds => bounds.Key == tab).Value;
            }

            protected override void OnRefreshChanges()
            {
                if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1)
                {
                    SendToBack();
                }
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
                foreach (KeyValuePair<Tab, Rectangle> tab in TabBounds())
                {
                    DrawTab(e.Graphics, this, tab.Value, tab.Key.Content.DockHandler.TabText, tab.Key.Content == DockPanel.ActiveAutoHideContent,
                            IsVertical(tab.Key.Content.DockHandler.DockState));
                }
            }
        }

        /// <summary>The splitter between a dock window (or the auto-hide window) and the document; dragging it resizes the window.</summary>
        private sealed class WindowSplitter : SplitterBase
        {
            private readonly ISplitterHost m_Host;

            public WindowSplitter(ISplitterHost host)
            {
                m_Host = host;
            }

            protected override int SplitterSize
            {
                get { return m_Host.IsDockWindow ? m_Host.DockPanel.Theme.Measures.SplitterSize : m_Host.DockPanel.Theme.Measures.AutoHideSplitterSize; }
            }

            protected override void StartDrag()
            {
                m_Host.DockPanel.BeginDrag(m_Host, Parent.RectangleToScreen(Bounds));
            }
        }

        /// <summary>The window an auto-hidden content slides out in: its pane, with the splitter on the side toward the document.</summary>
        private sealed class AutoHideWindow : DockPanel.AutoHideWindowControl
        {
            public AutoHideWindow(DockPanel panel) : base(panel)
            {
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                switch (DockState)
                {
                    case DockState.DockLeftAutoHide:
                        m_splitter.Dock = DockStyle.Right;
                        break;
                    case DockState.DockRightAutoHide:
                        m_splitter.Dock = DockStyle.Left;
                        break;
                    case DockState.DockTopAutoHide:
                        m_splitter.Dock = DockStyle.Bottom;
                        break;
                    case DockState.DockBottomAutoHide:
                        m_splitter.Dock = DockStyle.Top;
                        break;
                }
                Rectangle shown = DisplayingRectangle;
                foreach (DockPane pane in Controls.OfType<DockPane>())
                {
                    pane.Bounds = pane == ActivePane ? shown : new Rectangle(-shown.Width, shown.Y, shown.Width, shown.Height);
                }
                base.OnLayout(levent);
            }
        }
    }
}
