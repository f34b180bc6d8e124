/*
 * Decides whether a set of domain objects may be deleted and, when it may, deletes them along with
 * whatever the registered delete rules cascade to. Every CanDelete, TryDeleteInstance and
 * DeleteInstance overload ends in the private TryDeleteInstance. Under Store.Lock, that method
 * builds a DeleteObjectSubGraphComposer, grows its graph by applying rules one type at a time, and
 * then queries the database for outside entities that still reference the graph. Referrers without
 * a nullable-reference rule, or vetoed by an ICanDeleteRule, become broken instances and block the
 * delete. Otherwise PerformDelete first nulls nullable references and then deletes the root
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.Engine;
using NHibernate.Metadata;
using NHibernate.Persister.Entity;
using NHibernate.Type;

using Iesi.Collections;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;

using CollectionType = NHibernate.Type.CollectionType;
using EntityMode = NHibernate.EntityMode;
using IClassMetadata = NHibernate.Metadata.IClassMetadata;
using ICriteria = NHibernate.ICriteria;
using Persister = NHibernate.Persister;
using Restrictions = NHibernate.Criterion.Restrictions;

namespace Ixvivex.Persistence.Internal.Database
{
    internal class NHibernateDeleteManager
    {
        /// <summary>
        /// Registered delete rules, keyed by the exact type they were added for. Each value is
        /// created as a List&lt;IDeleteRule&gt;, which InsertRule and GetDeleteRules rely on when
        /// they cast it.
        /// </summary>
        private readonly Dictionary<Type, IList> m_Rules = new Dictionary<Type, IList>();

        // Cache for per-type merged rule sets
        private readonly Dictionary<Type, IList<IDeleteRule>> m_PreparedRulesCache = new Dictionary<Type, IList<IDeleteRule>>();

        /// <summary>
        /// For each domain type, the (referencing class, property) pairs that can point at an
        /// instance of it. GetPotentialReferences fills an entry once and every later delete check
        /// reuses it.
        /// </summary>
        private readonly Dictionary<Type, IList<DomainObjectReference>> m_PotentialReferencesCache = new Dictionary<Type, IList<DomainObjectReference>>();

        /// <summary>
        /// Types that are never looked up as referenced targets: GetPotentialReferences returns an
        /// empty list for them. The same set is handed to each composer that TryDeleteInstance
        /// creates.
        /// </summary>
        private readonly HashSet<Type> m_IgnoreCascadeDeletingTypes = new HashSet<Type>();

        public NHibernateDeleteManager(NHibernateStore store)
        {
            Store = store;
        }

        private NHibernateStore Store { get; set; }

        /// <summary>
        /// The check-only overloads wrap a single object in a set where needed. They all end in the
        /// private TryDeleteInstance with performDeleteOperation false, so the graph is evaluated
        /// but nothing is deleted or nulled.
        /// </summary>
        public bool CanDelete(IConversation conversation, object o)
        {
            ISet brokenInstances;

            return CanDelete(conversation, o, out brokenInstances);
        }


        public bool CanDelete(IConversation conversation, object o, out ISet brokenInstances)
        {
            var set = new HashedSet { o };

            return CanDelete(conversation, set, out brokenInstances);
        }

        /// <summary>
        /// The status returned here is the composer built during the check. Passing it to
        /// DeleteInstance(conversation, status) later deletes that same graph.
        /// </summary>
        public bool CanDelete(IConversation conversation, object o, out IDeleteInstanceStatus deleteInstanceStatus)
        {
            var setOfObjects = new HashedSet { o };

            return CanDelete(conversation, setOfObjects, out deleteInstanceStatus);
        }


        public bool CanDelete(IConversation conversation, ISet setOfObjects, out ISet brokenInstances)
        {
            IDeleteInstanceStatus deleteInstanceStatus;
            return CanDelete(conversation, setOfObjects, out brokenInstances, out deleteInstanceStatus);
        }

        public bool CanDelete(IConversation conversation, ISet setOfObjects)
        {
            ISet brokenInstances;
            return this.CanDelete(conversation, setOfObjects, out brokenInstances);
        }

        public bool CanDelete(IConversation conversation, ISet setOfObjects, out IDeleteInstanceStatus deleteInstanceStatus)
        {
            ISet brokenInstances;
            return CanDelete(conversation, setOfObjects, out brokenInstances, out deleteInstanceStatus);
        }


        private bool CanDelete(IConversation conversation, ISet setOfObjects, out ISet brokenInstances, out IDeleteInstanceStatus deleteInstanceStatus)
        {
            return TryDeleteInstance(conversation, setOfObjects, out brokenInstances, false, out deleteInstanceStatus);
        }

        /// <summary>
        /// Validates the arguments, rejects plain strings, and deletes the object as a one-element
        /// set. Broken instances cause a throw rather than a false result.
        /// </summary>
        internal void DeleteInstance(IConversation conversation, object o)
        {
            if (conversation == null) throw new ArgumentNullException("conversation");
            if (o == null) throw new ArgumentNullException("o");
            if (o is string)
            {
                throw new ArgumentException("The given object is a string. It is very unlikely you have plain string objects in your database. Perhaps you want to use DeleteQuery() instead?");
            }
            var set = new SortedSet { o };

            DeleteInstance(conversation, set);
        }


        /// <summary>
        /// Deletes the set, or throws DomainModelInconsistentException. The message lists the
        /// broken instances and the requested objects, each as its value followed by its instance
        /// type. When an ICanDeleteRule veto stops the delete, the broken list in the message is
        /// empty, because TryDeleteInstance returns before it gathers referrers.
        /// </summary>
        internal void DeleteInstance(IConversation conversation, ISet setOfObjects)
        {
            if (setOfObjects == null) throw new ArgumentNullException("setOfObjects");
            ISet brokenInstances;
            if (!TryDeleteInstance(conversation, setOfObjects, out brokenInstances))
            {
                var sb = new StringBuilder();

                foreach (object o in brokenInstances)
                {
                    sb.Append(o + " (" + o.GetInstanceType() + ") ");
                }

                var so = new StringBuilder();
                foreach (object o in setOfObjects)
                {
                    so.Append(o + " (" + o.GetInstanceType() + ") ");
                }

                throw new DomainModelInconsistentException(string.Format(Resources.Messages.DeleteInstanceBrokenInstance, sb, so));
            }
        }

        /// <summary>
        /// Deletes a graph prepared by an earlier CanDelete call that handed out its status. It
        /// does not rebuild the graph, check broken instances again or take Store.Lock.
        /// PerformDelete casts the status to DeleteObjectSubGraphComposer, so the status has to be
        /// one that this class produced.
        /// </summary>
        public void DeleteInstance(IConversation conversation, IDeleteInstanceStatus deleteInstanceStatus)
        {
            if (deleteInstanceStatus == null)
            {
                throw new ArgumentNullException("deleteInstanceStatus");
            }

            if (!(deleteInstanceStatus is IDeleteObjectSubGraphComposer))
            {
                throw new ArgumentException("Invalid deleteInstanceStatus. It must implement IDeleteObjectSubGraphComposer.", "deleteInstanceStatus");
            }

            PerformDelete(deleteInstanceStatus);
        }


        /// <summary>
        /// Runs the same argument checks as DeleteInstance(object), but reports failure through the
        /// return value and brokenInstances instead of throwing.
        /// </summary>
        public bool TryDeleteInstance(IConversation conversation, object o, out ISet brokenInstances)
        {
            if (conversation == null) throw new ArgumentNullException("conversation");
            if (o == null) throw new ArgumentNullException("o");
            if (o is string)
            {
                throw new ArgumentException("The given object is a string. It is very unlikely you have plain string objects in your database. Perhaps you want to use DeleteQuery() instead?");
            }

            var set = new SortedSet { o };

            return TryDeleteInstance(conversation, set, out brokenInstances);
        }


        public bool TryDeleteInstance(IConversation conversation, ISet setOfObjects, out ISet brokenInstances)
        {
            IDeleteInstanceStatus deleteInstanceStatus;
            return TryDeleteInstance(conversation, setOfObjects, out brokenInstances, true, out deleteInstanceStatus);
        }

        /// <summary>
        /// Core of every check and delete path. Any exception raised inside the try block is passed
        /// to Store.HandleExceptionOnConversationAccess and rethrown wrapped in
        /// DomainModelInconsistentException. That includes an InvalidCastException when
        /// conversation is not an NHibernateConversation.
        /// </summary>
        private bool TryDeleteInstance(IConversation conversation, ISet setOfObjects, out ISet brokenInstances, bool performDeleteOperation, out IDeleteInstanceStatus deleteInstanceStatus)
        {
            if (conversation == null)
            {
                throw new ArgumentNullException("conversation");
            }

            if (setOfObjects == null)
            {
                throw new ArgumentNullException("setOfObjects");
            }

            bool returnResult = true;

            // Assigned before the lock so that brokenInstances is set on every return path,
            // including the early veto return.
            brokenInstances = new HashedSet();

            try
            {
                // Building the graph, checking it and deleting all happen inside Store.Lock, which
                // also covers the caches this class reads and fills during the call.
                lock (Store.Lock)
                {
                    Store.DebugInfo(string.Format(Resources.Messages.TryDeleteInstance, conversation.Description));

                    deleteInstanceStatus = new DeleteObjectSubGraphComposer(Store.ClassMetaData)
                                               {
                                                   IgnoreCascadeDeletingTypes = m_IgnoreCascadeDeletingTypes
                                               };

                    // An ICanDeleteRule veto on any requested object ends the call with false
                    // before the graph is built, leaving brokenInstances empty.
                    if (CanDeleteRuleVeto(setOfObjects))
                    {
                        return false;
                    }

                    var composer = (DeleteObjectSubGraphComposer)deleteInstanceStatus;

                    // A root object is recorded only when exactly one object was requested; with
                    // several objects, RootObject is left unset.
                    if (setOfObjects.Count == 1)
                    {
                        var enumerator = setOfObjects.GetEnumerator();

                        enumerator.MoveNext();

                        composer.RootObject = enumerator.Current;
                    }

                    // Each rule receives this conversation before it is evaluated.
                    CascadeApplyRulesToDeleteObjectGraph(setOfObjects, composer, (NHibernateConversation)conversation);

                    var brokenInstanceList = GetSetOfBrokenInstances(composer);

                   
                    if (brokenInstanceList.Count > 0)
                    {
                        returnResult = false;

                        foreach (object o in brokenInstanceList)
                        {
                            brokenInstances.Add(o);
                        }
                    }
                    else
                    {
                        // Deletion happens only when there are no broken instances and the caller
                        // asked for it. The CanDelete paths stop here and keep the composer as
                        // their status.
                        if (performDeleteOperation)
                        {
                            PerformDelete(deleteInstanceStatus);
                        }
                    }
                  
                }
            }
            catch (Exception ex)
            {
                Store.HandleExceptionOnConversationAccess(conversation, ex);

                throw new DomainModelInconsistentException(Resources.Messages.TryDeleteInstanceFailed, ex);
            }

            return returnResult;       
        }

        /// <summary>
        /// Returns true as soon as one object in the set is vetoed.
        /// </summary>
        private bool CanDeleteRuleVeto(ISet setOfObjects)
        {
            return setOfObjects.Cast<object>().Any(CanDeleteRuleVeto);
        }

        private bool CanDeleteRuleVeto(object entity)
        {
            // Vetoes come only from rules that implement ICanDeleteRule among those merged for the
            // object's type; other IDeleteRule instances play no part here.
            return GetRulesForType(entity.GetInstanceType()).OfType<ICanDeleteRule>().Any(canDeleteRule => !canDeleteRule.CanDelete(entity));
        }

        /// <summary>
        /// Nullable references are cleared first and the graph is deleted after that, so surviving
        /// referrers already stop pointing at deleted objects when the deletes are issued.
        /// </summary>
        private void PerformDelete(IDeleteInstanceStatus deleteInstanceStatus)
        {
            var composer = (DeleteObjectSubGraphComposer)deleteInstanceStatus;
            ClearNullableReferences(composer);
            DeleteObjectGraph(composer);
        }

        /// <summary>
        /// A referrer outside the graph is broken when no rule registered it for nulling, or when
        /// an ICanDeleteRule vetoes deleting it. Example: deleting Customer C, which Order O
        /// references; if no rule put O into NullableReferenceHandler, O is broken and the delete
        /// fails.
        /// </summary>
        private ISet GetSetOfBrokenInstances(DeleteObjectSubGraphComposer composer)
        {
            // The composer's set is cleared first, so a repeated evaluation does not keep stale
            // entries.
            composer.BrokenInstances.Clear();

            ICollection<object> nullableRefKeys = composer.NullableReferenceHandler.Keys;

            ISet users = GetUsersOfInstances(composer.DeleteSubGraph);
            foreach (object user in users)
            {
                if (!nullableRefKeys.Contains(user))
                {
                    AddBrokenInstance(user, composer);
                }
            }

            // Runs for every referrer, including those whose reference could be nulled, so a veto
            // blocks the delete even then.
            foreach (object user in users)
            {
                if (CanDeleteRuleVeto(user))
                {
                    AddBrokenInstance(user, composer);
                }
            }

            return composer.BrokenInstances;
        }


        /// <summary>
        /// Referrers that are IRecoverable and already marked Deleted do not block the delete.
        /// </summary>
        private void AddBrokenInstance(object o, IDeleteObjectSubGraphComposer composer)
        {
            var recoverable = o as IRecoverable;

            if (recoverable != null && recoverable.Deleted)
                return;

            composer.BrokenInstances.Add(o);
        }

        /// <summary>
        /// For each object that holds a nullable reference into the graph, every rule that
        /// registered that object clears its reference.
        /// </summary>
        private static void ClearNullableReferences(IDeleteObjectSubGraphComposer composer)
        {
            foreach (object objWithNullable in composer.GetObjectsWithReferencesToDeletedObjects())
            {
                foreach (IDeleteRule rule in composer.GetHandlersForObjectWithNullableReferences(objWithNullable))
                {
                    rule.SetReferenceToNull(objWithNullable);
                }
            }
        }

        /// <summary>
        /// Works on a clone of RootObjects, so popping leaves the composer's stack intact. Objects
        /// are handled in last-in, first-out order.
        /// </summary>
        private void DeleteObjectGraph(IDeleteObjectSubGraphComposer composer)
        {
            Stack rootObjectStack = (Stack)composer.RootObjects.Clone();

            while (rootObjectStack.Count > 0)
            {
                object currentRootObject = rootObjectStack.Pop();

                var recoverable = currentRootObject as IRecoverable;

                // Recoverable objects are not passed to the NHibernate session. Instead, Delete is
                // called with a fresh number from UniqueNumberGenerator.
                if (recoverable != null)
                {
                    UnbindChildFromParentCollectionIfNecessary(rootObjectStack, recoverable);

                    int markedAsDeletedNumber = UniqueNumberGenerator.GetUniqueNumber();

                    //object is IRecoverable
                    recoverable.Delete(markedAsDeletedNumber);
                }
                else if (Store.IsDomainObjectPersistent(currentRootObject))
                {
                    // Other objects are deleted through the session only when the store reports
                    // them persistent. A transient object is skipped here but is still announced
                    // below.
                    UnbindChildFromParentCollectionIfNecessary(rootObjectStack, currentRootObject);

                    //object is a normal nhibernate one
                    Store.InternalSession.Delete(currentRootObject);
                }

                // The item-deleted message is raised for every popped object, together with the
                // whole delete subgraph, whether or not the object was actually deleted.
                if (Store.MessageBus != null)
                {
                    Store.MessageBus.RaiseItemDeleted(currentRootObject, composer.DeleteSubGraph);
                }
            }
        }

        /// <summary>
        /// Detaches the object from its parent before deletion. Nothing happens for the object
        /// popped last, because the stack is already empty then. Nothing happens either when the
        /// parent is a list that no longer contains the object. The object must implement
        /// IPersistable, otherwise the cast throws.
        /// </summary>
        private static void UnbindChildFromParentCollectionIfNecessary(Stack rootObjectStack, object currentRootObject)
        {
            IParent parentObject;

            if (rootObjectStack.Count > 0 && ((IPersistable)currentRootObject).TryGetParentObject(out parentObject))
            {
                if (parentObject is IList && !((IList)parentObject).Contains(currentRootObject))
                {
                    return;
                }

                parentObject.UnbindChild((IPersistable)currentRootObject);
            }
        }

        /// <summary>
        /// Grows the delete graph in batches of one instance type. Example: the worklist is
        /// {OrderA, OrderB, LineX} and OrderA enumerates first, so batch {OrderA, OrderB} is taken
        /// out. An Order rule that cascades to LineY adds it, leaving {LineX, LineY} for the next
        /// pass. Only objects that AddSetToGraph returns are queued, so the loop ends once it stops
        /// returning any.
        /// </summary>
        private void CascadeApplyRulesToDeleteObjectGraph(ISet rootObjects, DeleteObjectSubGraphComposer composer, INHibernateConversation conversation)
        {
            ISet objectsToValidate = composer.AddSetToGraph(rootObjects);

            while (!objectsToValidate.IsEmpty)
            {
                var enumerator = objectsToValidate.GetEnumerator();

                enumerator.MoveNext();

                if (enumerator.Current == null)
                {
                    throw new InvalidOperationException(
                        "objectsToValidate is not empty, but enumerator returns null.");
                }

                // Only the first element is read, to choose the batch type; the enumerator is
                // reset before the set is queried again.
                Type instanceType = enumerator.Current.GetInstanceType();

                enumerator.Reset();

                ISet objectsToValidateForOneType = new HashedSet();
                objectsToValidate.Cast<object>().Where(o => o.GetInstanceType() == instanceType).ToList().ForEach(o => objectsToValidateForOneType.Add(o));

                // The batch leaves the worklist before its rules run, so the same objects come
                // back only if AddSetToGraph returns them again.
                objectsToValidate.RemoveAll(objectsToValidateForOneType);

                foreach (IDeleteRule rule in this.GetRulesForType(instanceType))
                {
                    // Rules are shared per type, so the current conversation is assigned to each
                    // rule before it is used.
                    rule.Conversation = conversation;

                    // Nullable references are collected before the cascade step, and both steps
                    // run only when the rule accepts the whole batch.
                    if (rule.CanEvaluate(objectsToValidateForOneType))
                    {
                        this.GatherObjectsWithNullableReferenceFromRule(composer, objectsToValidateForOneType, rule);

                        ISet relatedInstances = rule.EvaluateCascadeDelete(objectsToValidateForOneType);

                        foreach (object related in composer.AddSetToGraph(relatedInstances))
                        {
                            objectsToValidate.Add(related);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each object that the rule reports to the set of rules able to null its reference. A
        /// null result from the rule adds nothing. Failures are logged and rethrown.
        /// </summary>
        private void GatherObjectsWithNullableReferenceFromRule(DeleteObjectSubGraphComposer composer, ISet entities, IDeleteRule rule)
        {
            ISet filteredSet = rule.EvaluateNullableReferences(entities);

            if (filteredSet != null)
            {
                foreach (object o in filteredSet)
                {
                    try
                    {
                        Iesi.Collections.Generic.ISet<IDeleteRule> ruleSet;

                        if (!composer.NullableReferenceHandler.TryGetValue(o, out ruleSet))
                        {
                            ruleSet = new Iesi.Collections.Generic.HashedSet<IDeleteRule>();

                            composer.NullableReferenceHandler[o] = ruleSet;
                        }

                        ruleSet.Add(rule);
                    }
                    catch (Exception ex)
                    {
                        Store.Log.Error(ex);
                        throw;
                    }
                }
            }
        }

        // Returns a merged rule list for the given type (cached per type)
        private IEnumerable<IDeleteRule> GetRulesForType(Type type)
        {
            IList<IDeleteRule> prepared;
            if (m_PreparedRulesCache.TryGetValue(type, out prepared))
            {
                return prepared;
            }

            // The list is cached before it is filled. It holds the rules registered for each
            // interface the type implements, in GetInterfaces order, followed by those registered
            // for the type itself. Rules registered for base classes are not included.
            var merged = new List<IDeleteRule>();
            m_PreparedRulesCache[type] = merged;

            // Include interface rules plus the concrete type rule set
            var types = new List<Type>(type.GetInterfaces()) { type };
            foreach (var t in types)
            {
                IList list;
                if (m_Rules.TryGetValue(t, out list))
                {
                    merged.AddRange(list.Cast<IDeleteRule>());
                }
            }

            return merged;
        }


        /// <summary>
        /// instances is the delete subgraph, keyed by instance type. Referencing properties are
        /// grouped by referencing class so that each class is queried once. Example: deleting
        /// Customers C1 and C2, with Order.Customer and Invoice.Customer mapped, runs one query on
        /// Order and one on Invoice, each filtered to C1 and C2. Results that are themselves in the
        /// graph are dropped.
        /// </summary>
        private ISet GetUsersOfInstances(IDictionary<Type, ISet> instances)
        {
            if (instances == null) throw new ArgumentNullException("instances");

            var properties = new Dictionary<Type, List<PropertyWithInstances>>();

            foreach (Type type in instances.Keys)
            {
                IEnumerable<DomainObjectReference> references = GetPotentialReferences(type);

                foreach (var reference in references)
                {
                    List<PropertyWithInstances> list;

                    if (!properties.TryGetValue(reference.DomainObjectType, out list))
                    {
                        list = new List<PropertyWithInstances>();

                        properties[reference.DomainObjectType] = list;
                    }

                    list.Add(new PropertyWithInstances(reference.PropertyName, instances[type]));
                }
            }

            var users = new HashedSet();

            foreach (var type in properties.Keys)
            {
                foreach (object referencingEntity in GetReferencingInstancesForDomainType(type, properties[type]))
                {
                    if (!EntityIsInSetOfRequestedInstances(instances, referencingEntity))
                    {
                        users.Add(referencingEntity);
                    }
                }
            }

            return users;
        }

        /// <summary>
        /// Membership is looked up under the entity's exact instance type, the same key the
        /// subgraph uses.
        /// </summary>
        private static bool EntityIsInSetOfRequestedInstances(IDictionary<Type, ISet> instances, object referencingEntity)
        {
            bool inSet = false;

            ISet instancesOfType;

            if (instances.TryGetValue(referencingEntity.GetInstanceType(), out instancesOfType))
            {
                inSet = instancesOfType.Contains(referencingEntity);
            }

            return inSet;
        }

        /// <summary>
        /// Lists the mapped properties, on any class, whose returned type is exactly
        /// domainInstanceType. Classes that domainInstanceType owns through an all-delete-orphan
        /// cascade are skipped, because NHibernate deletes those instances together with their
        /// parent. Throws when the type has no class metadata.
        /// </summary>
        private IEnumerable<DomainObjectReference> GetPotentialReferences(Type domainInstanceType)
        {
            IList<DomainObjectReference> result;

            if (m_PotentialReferencesCache.TryGetValue(domainInstanceType, out result))
            {
                return result;
            }

            result = new List<DomainObjectReference>();

            // The entry is cached before it is filled, so an ignored type keeps its empty list.
            m_PotentialReferencesCache[domainInstanceType] = result;

            if (m_IgnoreCascadeDeletingTypes.Contains(domainInstanceType))
            {
                return result;
            }

            IClassMetadata parent = Store.ClassMetaData[domainInstanceType.FullName];

            if (parent == null)
            {
                throw new InvalidOperationException(string.Format(Resources.Messages.GetPotentialReferencesNoMetaDataClass, parent));
            }

            foreach (IClassMetadata meta in Store.ClassMetaData.Values)
            {
                if (meta == null) continue;

                if (IsCascadeReference(parent, meta))
                {
                    continue;
                }

                foreach (var prop in meta.PropertyNames)
                {
                    if (meta.GetPropertyType(prop).ReturnedClass == domainInstanceType)
                    {
                        result.Add(new DomainObjectReference(meta.MappedClass, prop));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when the parent persister maps a property, or a collection whose element type,
        /// equal to the child's mapped class with cascade style all-delete-orphan. Metadata that is
        /// not an AbstractEntityPersister, or a persister without cascades, gives false.
        /// </summary>
        private bool IsCascadeReference(IClassMetadata parentMetadata, IClassMetadata childMetadata)
        {
            bool isCascadeReference = false;

            var persister = parentMetadata as AbstractEntityPersister;

            if (persister != null && persister.HasCascades)
            {
                isCascadeReference = persister.PropertyNames.Select(propertyName => new { propertyName, hibernateType = persister.GetPropertyType(propertyName) }).Select(a => new
                    {
                        a,
                        type = a.hibernateType.IsCollectionType
                                   ? Store.SessionFactory.GetCollectionMetadata(((CollectionType)a.hibernateType).Role).ElementType.ReturnedClass
                                   : a.hibernateType.ReturnedClass
                    }).Where(a => a.type == childMetadata.MappedClass &&
                                  persister.GetCascadeStyle(persister.GetPropertyIndex(a.a.propertyName)) == CascadeStyle.AllDeleteOrphan).Select(a => a.a.propertyName).Any();
            }

            return isCascadeReference;
        }

        /// <summary>
        /// Loads instances of type whose listed properties point at the given targets. Below
        /// CollectionPartitionHelper.DefaultPartitionSize targets in total, a single criteria ORs
        /// one In restriction per property. Otherwise each property's targets are split into
        /// partitions and queried separately, and the same row can then appear more than once in
        /// the result. Throws when list is empty.
        /// </summary>
        private IEnumerable GetReferencingInstancesForDomainType(Type type, ICollection<PropertyWithInstances> list)
        {
            if (list.Count < 1)
            {
                throw new ArgumentOutOfRangeException("list");
            }

            IList<object> result = new List<object>();

            if (list.Sum(propertyWithInstances => propertyWithInstances.Instances.Count) < CollectionPartitionHelper.DefaultPartitionSize)
            {
                // The criteria is created against the store's active conversation; no conversation
                // is passed into this method.
                ICriteria crit = this.Store.CreateCriteria(this.Store.ActiveConversation, type);

                var disj = Restrictions.Disjunction();
                foreach (PropertyWithInstances p in list)
                {
                    disj.Add(Restrictions.In(p.PropertyName, PersistentInstancesOnly(p.Instances)));
                }

                crit.Add(disj);

                ExecuteQuery(ref result, crit);
            }
            else
            {
                foreach (PropertyWithInstances propWithInstances in list)
                {
                    var partitions = CollectionPartitionHelper.Partition(propWithInstances.Instances);

                    foreach (ICollection partition in partitions)
                    {
                        ICriteria crit = Store.CreateCriteria(Store.ActiveConversation, type);

                        crit.Add(Restrictions.In(propWithInstances.PropertyName, PersistentInstancesOnly(partition)));

                        ExecuteQuery(ref result, crit);
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Appends the criteria results to result. A TransientObjectException is swallowed, so that
        /// query adds nothing.
        /// </summary>
        private static void ExecuteQuery(ref IList<object> result, ICriteria criteria)
        {
            try
            {
                criteria.List((IList)result);
            }
            catch (NHibernate.TransientObjectException)
            {
            }
        }

        /// <summary>
        /// Drops objects the store does not report as persistent; using transient entities as query
        /// parameters makes NHibernate raise TransientObjectException.
        /// </summary>
        private ICollection PersistentInstancesOnly(ICollection instances)
        {
            return instances.Cast<object>().Where(o => Store.IsDomainObjectPersistent(o)).ToArray();
        }


        /// <summary>
        /// Registers the rule under TDomainObject, not under rule.TargetType.
        /// </summary>
        public void AddDeleteRule<TDomainObject>(DeleteRule<TDomainObject> rule)
        {
            if (rule == null) throw new ArgumentNullException("rule");
            InsertRule(typeof(TDomainObject), rule);
        }

        internal void AddDeleteRule(IDeleteRule rule)
        {
            if (rule == null) throw new ArgumentNullException("rule");
            InsertRule(rule.TargetType, rule);
        }

        /// <summary>
        /// Creates the list for a type on first use. A rule that the list already contains, by
        /// Contains, is not added twice.
        /// </summary>
        private void InsertRule(Type type, IDeleteRule rule)
        {
            if (type == null) throw new ArgumentNullException("type");
            if (rule == null) throw new ArgumentException("rule");

            IList list;
            if (!m_Rules.TryGetValue(type, out list))
            {
                list = new List<IDeleteRule>();
                m_Rules[type] = list;
            }

            var ruleList = (IList<IDeleteRule>)list;

            if (!ruleList.Contains(rule))
                ruleList.Add(rule);
        }

        /// <summary>
        /// Returns a copy of the rules registered for exactly TDomainObject, without interface
        /// rules, or an empty list when none are registered. Callers can change the copy without
        /// affecting the registration.
        /// </summary>
        internal IList<IDeleteRule> GetDeleteRules<TDomainObject>()
        {
            IList<IDeleteRule> rules;

            IList list;

            if (m_Rules.TryGetValue(typeof(TDomainObject), out list))
            {
                rules = list as IList<IDeleteRule>;

                if (rules == null)
                {
                    throw new InvalidOperationException(Resources.Messages.GetDeleteRulesResultIsNull);
                }

                rules = new List<IDeleteRule>(rules);
            }
            else
            {
                rules = new List<IDeleteRule>();
            }

            return rules;
        }
    }
}
