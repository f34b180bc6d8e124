/*
 * Turns objects into text with BinaryFormatter and Base64, optionally passing that text through
 * DataProtection with the User store, and reads such text or files back. The static EncryptData
 * flag picks the format for both Serialize and Deserialize, so a file must be read with the same
 * setting it was written with. The reading paths return null instead of throwing when the file is
 * absent or its data cannot be decoded.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.IO;
using Vellalia.Common.Data;

namespace Vellalia.Windows.Forms.Wizard.Settings
{
    public class SerializationHelper
    {
        /// <summary>
        /// Shared by all callers in the process; changing it switches both writing and reading.
        /// </summary>
        private static bool m_EncryptData = true;

        /// <summary>
        /// If set to true all serialization is done creating encrypted string.
        /// to write the serialized data. If false of all serialization is done using Base64 Strings.
        /// Default value is: true;
        /// </summary>
        public static bool EncryptData
        {
            get { return m_EncryptData; }
            set { m_EncryptData = value; }
        }

        /// <summary>
        /// Serializes the object to locally encrypted string that uses the encrypted data store.
        /// </summary>
        /// <param name="data">The object to be serialized.</param>
        /// <returns>The encrypted string representing the serialized object.</returns>
        public static string SerializeToEncryptedString(object data)
        {
            // Builds the same Base64 text as SerializeToBase64String and then hands it to
            // DataProtection.Encrypt. DeserializeFromEncryptedString undoes these steps in the
            // reverse order.
            var stream = new MemoryStream();
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(stream, data);
            return DataProtection.Encrypt(Convert.ToBase64String(stream.GetBuffer()), DataProtection.Store.User);
        }

        public static void Serialize(object data, string filePath)
        {
            // Opening with append set to false empties any existing file first. If serialization
            // then throws, the file is left empty, the finally block still closes the writer, and
            // the exception propagates.
            var writer = new StreamWriter(filePath, false);
            try
            {
                var serializedData = EncryptData ? SerializeToEncryptedString(data) : SerializeToBase64String(data);
                writer.Write(serializedData);
            }
            finally
            {
                writer.Flush();
                writer.Close();
            }
        }

        public static string SerializeToBase64String(object data)
        {
            var stream = new MemoryStream();
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(stream, data);
            return Convert.ToBase64String(stream.GetBuffer());
        }

        public static object DeserializeFromEncryptedString(string cipherData)
        {
            // Any failure in decryption, Base64 decoding or deserialization yields null. A caller
            // therefore also sees null for corrupt or foreign data.
            try
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                var stream = new MemoryStream(
                                            Convert.FromBase64String(
                                                            DataProtection.Decrypt(cipherData, DataProtection.Store.User)));
                return formatter.Deserialize(stream);
            }
            catch
            {
                return null;
            }
        }

        public static object Deserialize(string filePath)
        {
            if (System.IO.File.Exists(filePath))
            {
                // The outer catch covers opening the file, for example when access is denied. The
                // inner catch covers reading, and its finally closes the reader on both paths.
                try
                {
                    var reader = new StreamReader(filePath);
                    try
                    {
                        var serializedData = reader.ReadToEnd();
                        return EncryptData ? DeserializeFromEncryptedString(serializedData) : DeserializeFromBase64String(serializedData);
                    }
                    catch
                    {
                        return null;
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
                catch
                {
                    return null;
                }
            }
            // A missing file gives null, the same result as unreadable content.
            return null;
        }

        public static object DeserializeFromBase64String(string base64data)
        {
            try
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                var stream = new MemoryStream(Convert.FromBase64String(base64data));
                return formatter.Deserialize(stream);
            }
            catch
            {
                return null;
            }
        }
    }
}
