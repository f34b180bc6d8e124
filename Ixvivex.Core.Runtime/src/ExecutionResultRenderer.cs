using System;
using System.Collections.Generic;
using System.Text;

using Ixvivex.Core.Runtime.Resources;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Setting for the ExecutionResultRenderer.
    /// The defaults are:
    /// Details: false
    /// TruncateToLength: no truncation, display all messages
    /// </summary>
	public class ExecutionResultRendererSettings
	{
        /// <summary>
        /// With int.MaxValue the length check never trips, so every message is shown.
        /// </summary>
        public ExecutionResultRendererSettings()
        {
            Details = false;
            TruncateToLength = int.MaxValue;
        }

		/// <summary>
		/// Gets or sets a value indicating whether to display the details.
		/// </summary>
		/// <value><c>true</c> if [details]; otherwise, <c>false</c>.</value>
		public bool Details {get;set;}

        /// <summary>
        /// Gets or sets the length to which the message should be truncated.
        /// Default: int.MaxValue threfore no truncation.
        /// </summary>
        /// <value>The length to which the message should be truncated.</value>
        public int TruncateToLength { get; set; }

	}

	/// <summary>
	/// The text is rendered once, in the constructor. Changing the settings object afterwards does
	/// not change Text.
	/// </summary>
	public class ExecutionResultRenderer
	{
        private readonly string     m_Text = string.Empty;
		private readonly IExecutionResult m_Result;
		private readonly ExecutionResultRendererSettings m_Settings;
        private bool m_Truncated;
        private int m_MessagesNotDisplayed;
        private int m_MessagesDisplayed;

        /// <summary>
        /// Initializes a new instance of the <see cref="Ixvivex.Core.Runtime.ExecutionResultRenderer"/> class.
        /// </summary>
        /// <param name="result">The execution result</param>
        /// <remarks>
        /// Finally, all messages are formatted and stored in the message string.
        /// Exception details (stack trace) are not provided.
        /// Details of ExecutionResults are not provided.
        /// </remarks>
		public ExecutionResultRenderer(IExecutionResult result) : this (result, new ExecutionResultRendererSettings())
		{
		}
		
        public ExecutionResultRenderer(IExecutionResult result, ExecutionResultRendererSettings settings)
		{
			m_Result = result;
			m_Settings = settings;
			
            var messages = new List<string>();
            AddMessages( m_Result, messages );
			
			m_Text = FormatMessages (messages);
		}

        public string Text
        {
            get
            {
                return m_Text;
            }
        }

        public bool Truncated
        {
            get
            {
                return m_Truncated;
            }
        }

        public int MessagesDisplayed
        {
            get
            {
                return m_MessagesDisplayed;
            }
        }

        public int MessagesNotDisplayed
        {
            get
            {
                return m_MessagesNotDisplayed;
            }
        }

        /// <summary>
        /// Walks the tree depth first, parent before children. Only failed results add lines;
        /// succeeded ones pass straight through to their children.
        /// </summary>
        private void AddMessages(IExecutionResult value, List<string> messages)
        {
            if(!value.Succeeded)
            {
				//a composite without message and exception is probably not a failure by itself -> no message of its own
				//in case there is an exception we want to show it since the composite is probably the result of merging
				//multiple states
				if(!(String.IsNullOrEmpty(value.Message) && value.IsComposite && null == value.Exception))
				{
					// A failure with neither a message nor an exception still gets a placeholder
					// line, so it is never silent.
					if(String.IsNullOrEmpty(value.Message) && value.Exception == null)
					{
						messages.Add(Messages.NoFurtherMessagesAvailable);
					}
					else
					{
						if( String.IsNullOrEmpty(value.Message) && value.Exception != null )
						{
							// With only an exception, the exception's message stands in for the
							// missing text.
							messages.Add(string.Format(ExceptionMessages.FatalExceptionMessageFmt, value.Exception.Message));
						}
						else
						{
							messages.Add(value.Message);
							if(value.Exception != null)
							{
								messages.Add(String.Format(ExceptionMessages.FatalExceptionMessageFmt ,value.Exception.Message));
							}
							
							// Details appear only for results that have a message of their own, on
							// a separate tab-indented line.
							if(m_Settings.Details)
							{
								messages.Add(String.Format("\t{0}", value.Details));
							}
							
						}
					}
				}
			}
            if(value.Composites != null)
            {
                foreach(var result in value.Composites)
                {
                    AddMessages( result, messages );
                }
            }
       }

        /// <summary>
        /// The limit is checked after a message is appended, so the message that crosses it is
        /// still shown whole and Text can exceed TruncateToLength. Example with a limit of 20 and
        /// Windows newlines: an 8-character message brings the length to 10. A second one adds a
        /// blank line plus 10 characters, giving 22. That sets Truncated, and any later message is
        /// only counted.
        /// </summary>
        private string FormatMessages (IEnumerable<string> messages)
        {
            var builder = new StringBuilder ();
            foreach (var message in messages)
            {
                if (Truncated)
                {
                    m_MessagesNotDisplayed = MessagesNotDisplayed + 1;
                    continue;
                }
                m_MessagesDisplayed = MessagesDisplayed + 1;
                if (builder.Length != 0)
                {
                    // Every message after the first is preceded by a blank line.
                    builder.AppendLine ();
                }
                builder.AppendLine (message);
                if (builder.Length < m_Settings.TruncateToLength) 
                    continue;
                m_Truncated = true;
            }

            return builder.ToString ();
        }

        #region Object overrides

        public override string ToString()
        {
            return Text;
        }

        #endregion
	}
}
