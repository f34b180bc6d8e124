using System;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.DataBinding
{
    /// <summary>
    /// Container that holds the ids of the changed settings and the parameters.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataChangedEventArgs"/> class. 
        /// </summary>
        /// <param name="trigger">
        /// The object that triggered this event.
        /// </param>
        /// <param name="parameters">
        /// The parameters changed.
        /// </param>
        /// <param name="dataChangedType">
        /// Specifies in which way the data has changed.
        /// </param>
        public DataChangedEventArgs(Object trigger, IParameter[] parameters, DataChangedType dataChangedType)
			: this(parameters, dataChangedType)
		{
            Trigger = trigger;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DataChangedEventArgs"/> class. 
        /// </summary>
        /// <param name="parameters">
        /// The parameters changed.
        /// </param>
        /// <param name="dataChangedType">
        /// Specifies in which way the data has changed.
        /// </param>
        public DataChangedEventArgs(IParameter[] parameters, DataChangedType dataChangedType)
        {
            // Copies the array so later changes to the caller's array do not show; a null array
            // throws ArgumentNullException here.
            m_InnerParameters = new System.Collections.Generic.List<IParameter>(parameters);
            DataChangedType = dataChangedType;
        }

        /// <summary>The object that triggered this event.</summary>
        public Object Trigger { get; private set; }

        /// <summary>
        /// For more performance while internal handling.
        /// </summary>
        private List<IParameter> InnerParameters
        {
            get { return m_InnerParameters; }
        }

        /// <summary>The parameters changed.</summary> 
        public IParameter[] Parameters
        {
            // Returns a new array on each access.
            get { return m_InnerParameters.ToArray(); }
        }


        /// <summary>
        /// Will try to retrieve the parameter, given the id.
        /// </summary>
        /// <typeparam name="TParameterValue">
        /// The expected type of the parameter's value.
        /// </typeparam>
        /// <param name="id">The id associated with the parameter.</param>
        /// <param name="parameterValue">The parameter value found.</param>
        /// <returns>True if the parameter was found, false otherwise.</returns>
        public Boolean TryGetParameterValue<TParameterValue>([Localizable(false)] String id, out TParameterValue parameterValue)
        {
            if (InnerParameters != null)
            {
                // The first parameter with a matching id wins; the result is kept in a field, so
                // concurrent calls on one instance interfere.
                m_Parameter = InnerParameters.Find(p => p.Id == id);
                if (m_Parameter != null)
                {
                    var value = m_Parameter.Value;
                    // A null value or a value of another type counts as not found, even when the
                    // id exists.
                    if (value is TParameterValue)
                    {
                        parameterValue = (TParameterValue)value;
                        return true;
                    }
                }
            }
            parameterValue = default(TParameterValue);
            return false;
        }

        /// <summary>
        /// Indicates in what way the data has been changed during the actual operation.
        /// </summary>
        public DataChangedType DataChangedType { get; private set; }


        private readonly List<IParameter> m_InnerParameters;

        private IParameter m_Parameter;
    }
}
