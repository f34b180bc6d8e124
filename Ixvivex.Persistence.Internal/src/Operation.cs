/*
 * Tracks one operation on a root object. Status, Description and FinalState can be changed and
 * send change notifications, while RootObject and EventProcessingDelayed are fixed when the
 * operation is created. Each setter compares the new value with the current one. If they differ,
 * it raises PropertyChanging, stores the value, and then raises PropertyChanged, so handlers see
 * the old value in the first event and the new value in the second. Assigning the current value
 * again raises neither event.
 */
using Ixvivex.DomainModel.MessageBus;
using System.ComponentModel;

namespace Ixvivex.Persistence.Internal
{
	internal class Operation : IOperation, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private const string StatusPropertyName = "Status";
		private OperationStatus m_Status;

        private string m_Desciption;
        private const string DescriptionPropertyName = "Description";

		private const string FinalStatePropertyName = "FinalState";
		private FinalOperationState m_FinalState;

		private readonly object m_RootObject;
		private readonly bool m_EventProcessingDelayed;

		public Operation( object rootObject, bool eventProcessingDelayed )
		{
			m_RootObject = rootObject;
			m_EventProcessingDelayed = eventProcessingDelayed;
		}

		#region IOperation Members

		public OperationStatus Status
		{
			get { return m_Status; }
			set
			{
				if ( value != m_Status )
				{
					RaisePropertyChanging( StatusPropertyName );
					m_Status = value;
					RaisePropertyChanged( StatusPropertyName );
				}
			}
		}

        public string Description
        {
            get { return m_Desciption; }
            set
            {
                // Strings are compared by value, so an equal string raises nothing, but a change
                // from null to an empty string does notify.
                if ( value != m_Desciption )
                {
                    RaisePropertyChanging( DescriptionPropertyName );
                    m_Desciption = value;
                    RaisePropertyChanged( DescriptionPropertyName );
                }
            }
        }

		public FinalOperationState FinalState
		{
			get { return m_FinalState; }
			set
			{
				if ( m_FinalState != value )
				{
					RaisePropertyChanging( FinalStatePropertyName );
					m_FinalState = value;
					RaisePropertyChanged( FinalStatePropertyName );
				}
			}
		}

		public object RootObject
		{
			get { return m_RootObject; }
		}

		public bool EventProcessingDelayed
		{
			get { return m_EventProcessingDelayed; }
		}
        #endregion

        #region INotifyPropertyChanging Members

		public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// The method is protected virtual, so a subclass can change how notifications are raised.
        /// </summary>
        protected virtual void RaisePropertyChanging( string propertyName )
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call can't cause a call on null.
            PropertyChangingEventHandler handler = PropertyChanging;
            if ( handler != null )
            {
                handler( this, new PropertyChangingEventArgs( propertyName ) );
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged( string propertyName )
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null )
            {
                handler( this, new PropertyChangedEventArgs( propertyName ) );
            }
        }
        #endregion
    }
}
