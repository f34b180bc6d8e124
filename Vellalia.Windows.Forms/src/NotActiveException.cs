using System;
using System.Runtime.Serialization;
namespace Vellalia.Windows.Forms
{
	/// <summary>
    /// Example-Application Exceptions.
	/// NotActive Exception. If Annotation.Enabled = false 
	/// and you want to call a function. A NotActiveException
	/// will be thrown.
	/// </summary>
	[Serializable()]	
    [CLSCompliant(true)]
    public class NotActiveException : ApplicationException
	{
    	#region Constructors and Destructors

        /// <summary>
		/// Create a NotActiveException instance
		/// </summary>
		/// <remarks>The message is set to the default text</remarks>
		public NotActiveException()
		{
			// The base message stays at its default, and Message returns this text instead.
			this.m_Message = "The 'Enabled' property is set to false";
		}
		
		/// <summary>
		/// Create a NotActiveException with a custom message
		/// </summary>
		/// <param name="message">The exception message</param>
		public NotActiveException(string message) : base(message)
		{
			m_Message = message;
		}
		/// <summary>
		/// Allows custom error handling
		/// </summary>
		/// <param name="message">The exception message</param>
		/// <param name="inner">A pointer to an parent exception</param>
		public NotActiveException(string message,Exception inner) : base(message,inner)
		{
			m_Message = message;
		}
		/// <summary>
		/// Deserializer
		/// </summary>
		/// <param name="info">Information about serialization context</param>
		/// <param name="context">The source and a destination of a given serialized stream</param>
		protected NotActiveException(SerializationInfo info, StreamingContext context) : base (info,context)
		{
		}
		#endregion

		#region Event Overrides

        /// <summary>
		/// Overriden to return custom error message
		/// </summary>
        public override string Message
		{
			get
			{
				// An empty custom message falls back to the base message. A deserialized instance
				// takes this path because the field is only filled by the public constructors.
				if (m_Message.Length == 0)
					return base.Message;
				else
					return m_Message;
			}
		}
		#endregion


        #region Member variables

        private string m_Message = "";

        #endregion
    }
}
