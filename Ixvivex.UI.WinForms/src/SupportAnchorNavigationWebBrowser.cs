/*
 * A web browser that keeps its own back and forward stacks of visited URLs, with the current page
 * on top of the back stack. OnNavigated records each completed navigation. GoBack and GoForward
 * move URLs between the stacks and store the target in m_LastHistoryActionUrl. That way the
 * Navigated event that follows is recognised as a history move and leaves the forward stack alone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixvivex.UI.WinForms
{
    public class SupportAnchorNavigationWebBrowser : WebBrowser
    {
        private readonly Stack<string> m_BackHistory = new Stack<string>();
        private readonly Stack<string> m_ForwardHistory = new Stack<string>();

        private string m_LastHistoryActionUrl = string.Empty;

        public SupportAnchorNavigationWebBrowser()
        {
            Navigated += OnNavigated;
            Disposed += OnDisposed;
        }

        /// <summary>
        /// Example: after visiting A, B and C, the back stack is A,B,C. GoBack moves C to the
        /// forward stack and navigates to B; B's event matches the stored URL, so the forward stack
        /// keeps C. Navigating to D instead clears the forward stack.
        /// </summary>
        private void OnNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (!e.Url.ToString().Equals(m_LastHistoryActionUrl))
            {
                m_ForwardHistory.Clear();
            }
            else
            {
                m_LastHistoryActionUrl = string.Empty;
            }
            UpdateHistory(e.Url.ToString(), m_BackHistory);
        }
        
        private void OnDisposed(object sender, EventArgs e)
        {
            Navigated -= OnNavigated;
        }

        public void GoBack()
        {
            // More than one entry is required because the top entry is the page currently shown.
            if (m_BackHistory.Count > 1)
            {
                UpdateHistory(m_BackHistory.Pop(), m_ForwardHistory);
                m_LastHistoryActionUrl = m_BackHistory.Peek();
                Navigate(m_LastHistoryActionUrl);
            }
        }

        public void GoForward()
        {
            if (m_ForwardHistory.Count > 0)
            {
                var url = m_ForwardHistory.Pop();
                UpdateHistory(url, m_BackHistory);
                m_LastHistoryActionUrl = url;
                Navigate(url);
            }
        }

        /// <summary>
        /// A URL equal to the top entry is not pushed again, so repeated Navigated events for one
        /// page produce one entry.
        /// </summary>
        private void UpdateHistory(string url, Stack<string> history)
        {
            if (history.Count == 0)
            {
                history.Push(url);
                return;
            }
            if (!history.Peek().Equals(url))
            {
                history.Push(url);
            }
        }

        public bool CanGoBack
        {
            get
            {
                return m_BackHistory.Count > 1;
            }
        }

        public bool CanGoForward
        {
            get
            {
                return m_ForwardHistory.Count > 0;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SupportAnchorNavigationWebBrowser
            // 
            this.ResumeLayout(false);

        }
    }
}
