/*
 * Keeps serialized objects as files in a cache directory, keyed by a name that is used unchanged
 * as the relative file name. Reads, writes and deletes all go through one directory lock object
 * built over the configured path, and that object exists only when caching is enabled. Each public
 * method checks Enabled before touching the lock, so a disabled cache answers reads with false and
 * ignores writes and deletes. Objects are stored either as XML or with BinaryFormatter, and binary
 * reads pass through a nested binder that limits which types may be created.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime.IO;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal
{
    internal sealed class CacheService
        : ICacheService
        , IDisposable
    {
        private readonly ILogProvider m_LogProvider;
        private readonly string m_Path;
        private const string CacheDirectoryLog = "CacheDirectory";
        private const string OriginalName = "Cache Service";
        /// <summary>
        /// Stays null when caching is disabled and is set back to null by Dispose(true).
        /// </summary>
        private WeakReaderWriterDirectoryLock m_CacheDirectoryLockOrNull;
        private readonly bool m_DeleteCacheOnWriteFailure;
        private readonly bool m_Enabled;
        private bool m_Disposed;
        /// <summary>
        /// Reader and writer settings are built on first use by ReaderSettings and WriterSettings
        /// and then reused for every later call.
        /// </summary>
        private XmlReaderSettings m_ReaderSettings;
        private XmlWriterSettings m_WriterSettings;
        private ILog m_Log;

        public CacheService(ILogProvider logProvider, IPlatformCachingConfiguration configuration)
        {
            m_LogProvider = logProvider;
            m_Path = configuration.Path;
            m_Enabled = configuration.Enabled;
            m_DeleteCacheOnWriteFailure = configuration.DeleteCacheOnSerializationError;

            // When disabled, no lock is built; the Enabled checks in the public methods keep the
            // null field from being used.
            if (m_Enabled)
            {
                m_CacheDirectoryLockOrNull = new WeakReaderWriterDirectoryLock(CachePath,
                                                                                     ReaderWriterDirectoryAccess.None,
                                                                                     logProvider,
                                                                                     CacheDirectoryLog);
            }
        }

        public string CachePath
        {
            get
            {
                return m_Path;
            }
        }

        private XmlReaderSettings ReaderSettings
        {
            get
            {
                // Built once on first read; later calls return the same settings object.
                if (m_ReaderSettings == null)
                {
                    m_ReaderSettings = XmlUtils.CreateNonValidatingDocumentReaderSettings();
                }

                return m_ReaderSettings;
            }
        }

        private XmlWriterSettings WriterSettings
        {
            get
            {
                if (m_WriterSettings == null)
                {
                    m_WriterSettings = XmlUtils.CreateDocumentWriterSettings();
                }

                return m_WriterSettings;
            }
        }

        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
        }

        /// <summary>
        /// Reads the file's timestamp straight from the full path with File APIs rather than
        /// through the directory lock, and returns false both when caching is disabled and when no
        /// file exists for the key.
        /// </summary>
        public bool TryGetTimeOfSerialization(string key, out DateTime result)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new StringArgumentException("key");
            }

            // The out value must be assigned on every path, so it is set to the default before the
            // early returns.
            result = default(DateTime);

            if (!Enabled)
            {
                return false;
            }

            var fullFilename = GetFullCacheFilename(key);

            if (!File.Exists(fullFilename))
            {
                return false;
            }

            // The last write time in UTC is taken as the time of serialization, because each
            // successful write replaces the file.
            result = File.GetLastWriteTimeUtc(fullFilename);

            return true;
        }

        /// <summary>
        /// Tries to deserialize a previously saved object.
        /// </summary>
        public bool TryXmlDeserializeWithXmlSerializer<T>(string key, out T result)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new StringArgumentException("key");
            }

            if (!Enabled)
            {
                result = default(T);

                return false;
            }

            byte[] xmlBuffer;

            // A false result from TryRead means there is no readable entry; the method then falls
            // through to return false with a default result.
            if (m_CacheDirectoryLockOrNull.TryRead(GetRelativeCacheFilename(key), out xmlBuffer))
            {
                using (var mem = new MemoryStream(xmlBuffer))
                using (var xmlReader = XmlReader.Create(mem, ReaderSettings))
                {
                    // The serializer is built for the static type T, so the cached root element
                    // must match what XmlSerializer expects for T; exceptions from Deserialize are
                    // not caught here and reach the caller.
                    var serializer = new XmlSerializer(typeof(T));
                    result = (T)serializer.Deserialize(xmlReader);

                    return true;
                }
            }

            result = default(T);

            return false;
        }

        /// <summary>
        /// Tries to deserialize a previously saved object.
        /// </summary>
        public bool TryXmlDeserialize<T>(string key, T instance)
            where T : IXmlSerializable
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new StringArgumentException("key");
            }

            // For a reference type this is a null check; for a value type T it also rejects an
            // instance equal to default(T), for example a zeroed struct.
            if (Equals(default(T), instance))
            {
                throw new ArgumentNullException("instance");
            }

            if (!Enabled)
            {
                return false;
            }

            byte[] xmlBuffer;

            // The caller supplies the instance, and ReadXml fills it in place; the method returns
            // only whether that succeeded.
            if (m_CacheDirectoryLockOrNull.TryRead(GetRelativeCacheFilename(key), out xmlBuffer))
            {
                using (var mem = new MemoryStream(xmlBuffer))
                using (var xmlReader = XmlReader.Create(mem, ReaderSettings))
                {
                    try
                    {
                        // MoveToContent skips the XML declaration and whitespace so ReadXml starts
                        // on the root element, which matches how WriteXmlToStream writes either a
                        // wrapping element or the object's own root.
                        xmlReader.MoveToContent();
                        instance.ReadXml(xmlReader);
                    }
                    catch (XmlException exception)
                    {
                        Log.ErrorFormat("Failed to deserialize '{0}' from cache (exception while trying to read XML: {1}). Deleting cached instance.", key, exception);
                        Delete(key);
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries to deserialize a previously saved object.
        /// </summary>
        public bool TryBinaryDeserialize<T>(string key, out T instance)
            where T : class, ISerializable
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new StringArgumentException("key");
            }

            if (!Enabled)
            {
                instance = default(T);

                return false;
            }

            byte[] xmlBuffer;
            // Although the buffer is named as XML, it holds the bytes that BinarySerialize wrote
            // with BinaryFormatter.
            if (m_CacheDirectoryLockOrNull.TryRead(GetRelativeCacheFilename(key), out xmlBuffer))
            {
                using (var mem = new MemoryStream(xmlBuffer))
                {
                    // Simple assembly style matches the style used by BinarySerialize, and
                    // CacheTypeBinder checks every type named in the payload before it is created.
                    var formatter = new BinaryFormatter
                    {
                        AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
                        Binder = new CacheTypeBinder()
                    };
                    try
                    {
                        instance = formatter.Deserialize(mem) as T;
                    }
                    catch (Exception exception)
                    {
                        Log.Error("Failed to deserialize type '" + typeof(T) + "'.", exception);

                        instance = default(T);
                        return false;
                    }
                }

                return true;
            }

            instance = default(T);
            return false;
        }

        /// <summary>
        /// Serializes an instance as Binary.
        /// </summary>
        public void BinarySerialize(string key, ISerializable instance)
        {
            // Argument checks run before the Enabled check, so bad arguments throw even when
            // caching is off.
            if (String.IsNullOrEmpty(key))
            {
                throw new StringArgumentException("key");
            }

            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            if (!Enabled)
            {
                return;
            }

            // The lambda is handed to Serialize and runs only when the lock calls it, so no bytes
            // are produced when the write cannot go ahead.
            Serialize(key,
                      instance,
                      thisInstance =>
                        {
                            using (var intermediateStream = new MemoryStream())
                            {
                                var formatter = new BinaryFormatter
                                {
                                    AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple
                                };
                                // Writes into a memory buffer first, so the lock receives one
                                // complete byte array instead of a stream.
                                formatter.Serialize(intermediateStream, thisInstance);
                                return intermediateStream.ToArray();
                            }
                        });
        }

        /// <summary>
        /// Serializes an instance as Xml.
        /// </summary>
        public void XmlSerialize<T>(string key, T instance)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new StringArgumentException("key");
            }

            // Uses the same default(T) comparison as TryXmlDeserialize, so a default-valued struct
            // counts as missing.
            if (Equals(instance, default(T)))
            {
                throw new ArgumentNullException("instance");
            }

            if (!Enabled)
            {
                return;
            }

            Serialize(key, instance, TrySerializeAsXml);
        }

        /// <summary>
        /// Serializes an instance as Bytes.
        /// </summary>
        private void Serialize<T>(string key, T instance, Func<T, byte[]> serializer)
        {
            var keyFilename = GetRelativeCacheFilename(key);

            // The lambda captures instance so serialization happens inside TryWrite rather than
            // before it.
            if (m_CacheDirectoryLockOrNull.TryWrite(keyFilename,
                () => serializer(instance)))
            {
                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat("Cached {0}.", key);
                }
                return;
            }

            if (Log.IsDebugEnabled)
            {
                // No space comes between "cache" and the key, so key "a" logs "Failed to serialize
                // cachea."
                Log.DebugFormat("Failed to serialize cache{0}. (Unable to acquire directory lock.)", key);
            }
        }

        private string GetFullCacheFilename(string key)
        {
            return Path.Combine(m_Path, GetRelativeCacheFilename(key));
        }

        /// <summary>
        /// Returns the key unchanged as the relative file name, so key "settings.xml" maps to the
        /// file "settings.xml" under CachePath. A key that the helper reports as holding an invalid
        /// path character is logged and rejected with InvalidOperationException before any file
        /// access.
        /// </summary>
        private string GetRelativeCacheFilename(string key)
        {
            string illegalCharacter;
            if (Utils.ContainsInvalidPathCharacter(key, out illegalCharacter))
            {
                var message = String.Format("Cannot use '{0}' as cache key ({1}).", key, illegalCharacter);
                Log.Error(message);
                throw new InvalidOperationException(message);
            }

            return key;
        }

        /// <summary>
        /// Serializes into memory and returns the bytes. It throws NotSupportedException when
        /// WriteXmlToStream returns false.
        /// </summary>
        private byte[] TrySerializeAsXml<T>(T instance)
        {
            using (var memory = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(memory, WriterSettings))
                {
                    // The writer must be disposed before ToArray so that its buffered output is
                    // flushed into the memory stream; reading the array inside this using block
                    // could return truncated XML.
                    if (!WriteXmlToStream(instance, writer))
                    {
                        throw new NotSupportedException("Type '" + instance.GetType().FullName + "' cannot be serialized to XML and so cannot be cached.");
                    }
                }

                memory.Flush();

                return memory.ToArray();
            }
        }

        /// <summary>
        /// Chooses how to write in a fixed order: first an ITypedXmlSerializable element name, then
        /// a named XmlRootAttribute on the runtime type, then the object's own WriteXml with no
        /// wrapper. Objects that are not IXmlSerializable go to XmlSerializer for the static type
        /// T.
        /// </summary>
        private bool WriteXmlToStream<T>(T instance, XmlWriter writer)
        {
            var xmlSerializable = instance as IXmlSerializable;

            if (xmlSerializable != null)
            {
                string name;

                // IsValidTypedXmlSerializable throws when the interface is present but the name is
                // empty, so the next branch is reached only when the type does not implement
                // ITypedXmlSerializable.
                if (IsValidTypedXmlSerializable(xmlSerializable, out name) &&
                    TryWriteXmlWithElementName(xmlSerializable, name, writer))
                {
                    return true;
                }

                if (IsValidRootAttributeDefined(xmlSerializable, out name) &&
                    TryWriteXmlWithElementName(xmlSerializable, name, writer))
                {
                    return true;
                }

                // With neither a typed element name nor a root attribute, WriteXml must write its
                // own root element, or the document has no single root for MoveToContent to find
                // when it is read back.
                xmlSerializable.WriteXml(writer);

                return true;
            }

            if (TryWriteXmlWithXmlSerializer<T>(instance, writer))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes the cached instance of a key.
        /// </summary>
        /// <param name="key">The base name of the file.</param>
        public void Delete(string key)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new StringArgumentException("key");
            }

            if (!Enabled)
            {
                return;
            }

            // The key goes through the same file name check as reads and writes, so an invalid key
            // throws here too.
            m_CacheDirectoryLockOrNull.Delete(GetRelativeCacheFilename(key));
        }

        private bool TryWriteXmlWithXmlSerializer<TSerializable>(object serializable, XmlWriter writer, XmlRootAttribute rootAttribute)
        {
            // A non-null rootAttribute overrides the root element name that XmlSerializer would
            // otherwise take from the type.
            var xmlSerializer = (rootAttribute != null)
                                    ? new XmlSerializer(typeof(TSerializable), rootAttribute)
                                    : new XmlSerializer(typeof(TSerializable));

            xmlSerializer.Serialize(writer, serializable);
            return true;
        }

        /// <summary>
        /// Overload that lets XmlSerializer derive the root element from TSerializable.
        /// </summary>
        private bool TryWriteXmlWithXmlSerializer<TSerializable>(object serializable, XmlWriter writer)
        {
            return TryWriteXmlWithXmlSerializer<TSerializable>(serializable, writer, null);
        }

        /// <summary>
        /// Wraps the object's WriteXml output in an element with the given name. For example, name
        /// "Order" produces &lt;Order&gt;…&lt;/Order&gt; around whatever WriteXml writes.
        /// </summary>
        private bool TryWriteXmlWithElementName(IXmlSerializable serializable, string elementName, XmlWriter writer)
        {
            writer.WriteStartElement(elementName);
            serializable.WriteXml(writer);
            // full end element is necessary, otherwise some clients will not deserialize
            writer.WriteFullEndElement();
            return true;
        }

        /// <summary>
        /// Returns false only when the instance does not implement ITypedXmlSerializable. A null or
        /// empty XmlElementName, or an exception from its getter, becomes a
        /// PlatformConfigurationException, so a broken type is reported instead of silently falling
        /// back.
        /// </summary>
        private static bool IsValidTypedXmlSerializable(object instance, out string elementName)
        {
            elementName = null;
            bool ret = false;

            var xmlTypeName = instance as ITypedXmlSerializable;

            if (xmlTypeName != null)
            {
                try
                {
                    ret = (!String.IsNullOrEmpty(xmlTypeName.XmlElementName));
                }
                catch (Exception exception)
                {
                    throw new PlatformConfigurationException(String.Format(CultureInfo.InvariantCulture,
                                                                               "Error accessing property XmlElementName of ITypedXmlSerializable implementing type '{0}'. An exception was thrown. See InnerException property for details.",
                                                                               xmlTypeName.GetType().FullName),
                                                                 exception);
                }

                if (ret)
                {
                    // The property is read a second time here, after the check above.
                    elementName = xmlTypeName.XmlElementName;
                }
                else
                {
                    throw new PlatformConfigurationException(String.Format(CultureInfo.InvariantCulture,
                                                                               "XmlElementName of ITypedXmlSerializable implementing type '{0}' is null or empty. This was most probably forgotten to set and is an error in the implementation of the class type.",
                                                                               xmlTypeName.GetType().FullName));
                }
            }

            return ret;
        }

        /// <summary>
        /// Follows the same rules as IsValidTypedXmlSerializable for an XmlRootAttribute found on
        /// the runtime type: false when no attribute is found, an exception when its ElementName is
        /// null or empty.
        /// </summary>
        private static bool IsValidRootAttributeDefined(object serializable, out string elementName)
        {
            elementName = null;
            bool ret = false;

            XmlRootAttribute xmlRootAttribute;
            if (Utils.TryGetCustomAttribute(serializable.GetType(), out xmlRootAttribute, true))
            {
                try
                {
                    ret = (!String.IsNullOrEmpty(xmlRootAttribute.ElementName));
                }
                catch (Exception exception)
                {
                    throw new PlatformConfigurationException(String.Format(CultureInfo.InvariantCulture,
                                                                               "Error accessing property ElementName of XmlRootAttribute on type '{0}'. An exception was thrown. See InnerException property for details.",
                                                                               serializable.GetType().FullName),
                                                                 exception);
                }

                if (ret)
                {
                    elementName = xmlRootAttribute.ElementName;
                }
                else
                {
                    throw new PlatformConfigurationException(String.Format(CultureInfo.InvariantCulture,
                                                                               "ElementName of XmlRootAttribute applied to '{0}' is null or empty. This was most probably forgotten to set and is an error in the implementation of the class type.",
                                                                               serializable.GetType().FullName));
                }
            }

            return ret;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false so that the lock object, which may already be finalized, is
        /// not touched from the finalizer thread.
        /// </summary>
        ~CacheService()
        {
            Dispose(false);
        }

        /// <summary>
        /// m_Disposed makes repeated calls harmless. The lock is released only on the explicit
        /// Dispose path, and clearing the field drops the reference.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            if (disposing && m_CacheDirectoryLockOrNull != null)
            {
                m_CacheDirectoryLockOrNull.Dispose();
                m_CacheDirectoryLockOrNull = null;
            }

            m_Disposed = true;
        }

        private ILog Log
        {
            get
            {
                // The logger is fetched on first use for the runtime type and cached in m_Log.
                return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType()));
            }
        }

        public override string ToString()
        {
            // Builds two lines, the interface name and base ToString (the full type name), then
            // the cache path. Example: "ICacheService:
            // Ixvivex.Core.Runtime.Internal.CacheService", a newline, "Cache Path: " plus
            // CachePath, and a trailing newline.
            return String.Concat(
                String.Concat(
                    String.Concat(
                        String.Concat(
                            String.Empty + typeof(ICacheService).Name,
                            ": ",
                            base.ToString()),
                        Environment.NewLine),
                    "Cache Path: ",
                    CachePath),
                Environment.NewLine);
        }

        /// <summary>
        /// Lets a binary cache file name only the program's own types (those of loaded assemblies
        /// that are not in the global assembly cache), primitives, strings, enums and the core
        /// library's generic collections of such types. Any other type fails the read.
        /// </summary>
        private sealed class CacheTypeBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The resolver matches assemblies only by simple name among those already loaded
                // in the current AppDomain, so version and culture in the stored name are ignored.
                // Because throwOnError is false, an unknown type gives null instead of an
                // exception.
                Type type = Type.GetType(typeName + ", " + assemblyName,
                                         name => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name.Name),
                                         null,
                                         false);
                // A null type and a disallowed type are both rejected with SerializationException,
                // which TryBinaryDeserialize catches and treats as a miss.
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException(String.Format(CultureInfo.InvariantCulture, "Type '{0}, {1}' is not read from the cache.", typeName, assemblyName));
                }

                return type;
            }

            /// <summary>
            /// Checks a type recursively through array elements and generic arguments. For example,
            /// int[] is allowed through int, and Dictionary&lt;string, T&gt; is allowed when T
            /// comes from a non-GAC loaded assembly.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }

                // Decimal and DateTime are listed by name because they are neither primitive nor
                // enum, yet they live in the core library, where the next check would reject them
                // as non-generic.
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime))
                {
                    return true;
                }

                if (type.Assembly == typeof(object).Assembly)
                {
                    // Inside the core library, only generic types in System.Collections.Generic
                    // pass. Nullable<int> is generic but sits in the System namespace, so it is
                    // rejected, as is any non-generic core type such as Guid.
                    return type.IsGenericType && type.Namespace == "System.Collections.Generic" && type.GetGenericArguments().All(IsAllowed);
                }

                // Types outside the core library pass only if their assembly is not loaded from
                // the global assembly cache, and each generic argument must pass as well.
                return !type.Assembly.GlobalAssemblyCache && type.GetGenericArguments().All(IsAllowed);
            }
        }
    }
}
