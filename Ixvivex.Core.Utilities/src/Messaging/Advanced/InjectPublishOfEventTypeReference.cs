/*
 * Injects a publisher object into a participant by invoking, through reflection, the single method
 * of its IPublisherOf<T> interface for one fixed event type. The method is looked up once per
 * concrete instance type and cached, so later injections into objects of the same class skip the
 * interface search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    internal class InjectPublishOfEventTypeReference
    {
        private readonly Type m_EventType;

        readonly Dictionary<Type, MethodInfo> m_PropertyInfoByConcreteInstanceType = new Dictionary<Type, MethodInfo>();

        public InjectPublishOfEventTypeReference(Type eventType)
        {
            m_EventType = eventType;
        }

        /// <summary>
        /// Injects the specified publisher into the specified instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="publisher">The publisher.</param>
        public void InjectInto(object instance, object publisher)
        {
            Type instanceType = instance.GetType();

            MethodInfo methodInfo;

            if (!m_PropertyInfoByConcreteInstanceType.TryGetValue(instanceType, out methodInfo))
            {
                // Throws if the instance's class does not implement IPublisherOf<> for this event
                // type.
                Type specificInterface = instanceType.GetInterfaces().Single(i =>
                    i.IsGenericType &&
                        i.GetGenericTypeDefinition() == typeof(IPublisherOf<>) &&
                        i.GetGenericArguments()[0] == m_EventType);

                // Single requires the interface to declare exactly one method; invoking the
                // interface method reaches the class's implementation, including an explicit one.
                methodInfo = instanceType.GetInterfaceMap(specificInterface).InterfaceMethods.Single();
               
                m_PropertyInfoByConcreteInstanceType[instanceType] = methodInfo;
            }

            methodInfo.Invoke(instance, new[] { publisher });
        }
    }
}
