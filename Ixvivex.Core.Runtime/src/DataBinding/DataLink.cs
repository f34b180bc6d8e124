/*
 * Abstract base for a data link from one source to any number of destinations. Configure sets the
 * source once and lets the subclass create the DataProvider. Link validates a destination and its
 * parameters and stores the destination as a weak reference, with its parameters in a weak-keyed
 * dictionary. It then calls EstablishLink. Unlink reverses this and unregisters the link from the
 * data-binding service once no destination remains. The link does not keep destinations alive, and
 * dead ones are pruned when Destinations is read.
 */
using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.DataBinding
{
    public abstract class DataLink : IDataLink
    {
        protected DataLink(IDataBindingService dataBindingService)
        {
            DataBindingService = dataBindingService;
        }

        /// <summary>
        /// Both collections are created lazily by the properties below; the weak references let
        /// destinations be garbage-collected.
        /// </summary>
        private List<WeakReference> m_InnerDestinations;
        private WeakReferenceKeyDictionary<object, IParameter[]> m_Parameters;
        
        #region Protected Members

        protected IDataBindingService DataBindingService { get; private set; }

        public IDataProvider DataProvider { get; protected set; }

        protected List<WeakReference> InnerDestinations
        {
            get
            {
                return m_InnerDestinations ?? (m_InnerDestinations = new List<WeakReference>());
            }
        }

        protected IDictionary<object, IParameter[]> Parameters
        {
            get
            {
                return m_Parameters ?? (m_Parameters = new WeakReferenceKeyDictionary<object, IParameter[]>());
            }
        }

        protected abstract void EstablishLink(object destination);

        protected abstract void DisestablishLink(object destination);

        protected abstract void SetUpDataProvider();

        protected abstract bool ValidateSource(object source);

        protected abstract bool ValidateDestination(object destination);

        protected abstract bool ValidateParameters(IParameter[] parameters);

        #endregion

        #region IDataLink Members

        public object Source { get; private set; }

        public Ixvivex.Core.Utilities.IReadOnlyCollection<object> Destinations
        {
            get
            {
                var destinations = new List<object>();

                // Iterates over a copy so that dead entries can be removed from the list inside
                // the loop.
                foreach (var reference in InnerDestinations.ToArray())
                {
                    if (reference.IsAlive)
                        destinations.Add(reference.Target);
                    else
                    {
                        InnerDestinations.Remove(reference);
                        // Uses the field directly; the dictionary's dead keys are purged whenever
                        // a dead destination reference is found.
                        m_Parameters.RemoveDeadReferences();
                    }
                }

                // Returns a snapshot, so later Link or Unlink calls do not change it.
                return new ReadOnlyCollection<object>(destinations);
            }
        }

        public IParameter[] GetParametersForDestination(object destination)
        {
            // Throws ArgumentException for a destination that was never linked or has since been
            // unlinked.
            if (!Parameters.ContainsKey(destination))
                throw new ArgumentException("destination");

            return Parameters[destination];
        }

        public void Link(object destination, IParameter[] parameters)
        {
            // Both checks run before anything is stored, so a rejected destination leaves the link
            // unchanged.
            if (!ValidateDestination(destination) || !ValidateParameters(parameters))
                throw new ArgumentException("Invalid Arguments!");

            InnerDestinations.Add(new WeakReference(destination));
            Parameters.Add(destination, parameters);

            // EstablishLink runs after the destination is registered, so the subclass can already
            // read its parameters through GetParametersForDestination.
            EstablishLink(destination);
        }

        public void Unlink(object destination)
        {
            // DisestablishLink runs first, while the destination and its parameters are still
            // registered.
            DisestablishLink(destination);

            var reference = InnerDestinations.Find(candidate => Equals(candidate.Target, destination));

            InnerDestinations.Remove(reference);
            Parameters.Remove(destination);

            // Removing the last destination unregisters the whole link. For example, after linking
            // A and B and then unlinking both, the link is unregistered on the second Unlink call.
            if (InnerDestinations.Count == 0)
                DataBindingService.UnregisterDataLink(this);
        }

        public abstract bool CanProvideDefaultDestination { get; }

        public abstract object ProvideDefaultDestination(IParameter[] parameters);

        public object[] GetDestinationsEqualingParameter(IParameter parameter)
        {
            var destinations = new List<object>();

            foreach(var kvp in Parameters)
            {
                // A destination matches when any of its parameters has the same Id and a non-null
                // value equal to the given value. For example, for Id "x" and value 5, a
                // destination holding x=5 matches and one holding x=null does not.
                var match = Array.Find(kvp.Value, e => e.Id == parameter.Id && e.Value != null && e.Value.Equals(parameter.Value));

                if (match != null)
                    destinations.Add(kvp.Key);
            }
            
            return destinations.ToArray();
        }
        #endregion

        #region IConfigurable implementation

        public virtual void Configure(object cfg)
        {
            // Source can be set only once; configuring again after a successful configuration
            // throws WriteOnceViolatedException.
            if(Source != null)
                throw new WriteOnceViolatedException();

            // An invalid source returns silently and leaves Source null, so Configure can be
            // called again.
            if (!ValidateSource(cfg))
                return;

            Source = cfg;
            // SetUpDataProvider runs after Source is set, so the subclass can build the provider
            // from it. It must assign DataProvider, or PlatformConfigurationException is thrown.
            SetUpDataProvider();
                                    
            if(DataProvider == null)
                throw new PlatformConfigurationException("DataProvider");
        }
        #endregion

        public abstract string Id { get; }
    }
}
