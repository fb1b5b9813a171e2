using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using System.Linq;

namespace Einvoice.Util
{
    /// <summary>Support class for serialization, en-decription of messages, mail, ...</summary>
    public static class Util
    {
        /// <summary>Reads all data on stream into memory and return byte array.</summary>
        /// <param name="stream">Stream to read.</param>
        /// <returns>byte array</returns>
        public static byte[] ReadStreamToEnd(Stream stream)
        {
            // Reads in 8 KB chunks until Read returns 0; the stream is not rewound and not
            // disposed.
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (var memoryStream = new MemoryStream())
            {
                int bytesRead;
                var buffer = new byte[8192];
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    memoryStream.Write(buffer, 0, bytesRead);
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>Gets value of DescriptionAttribute for defined enum.</summary>
        /// <param name="value">Field of enum.</param>
        /// <returns>value</returns>
        public static string GetEnumDescription(Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Throws NullReferenceException for a value with no named field, such as a combined
            // flags value.
            FieldInfo fi = value.GetType().GetField(value.ToString());

            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>Serialize any object into xml string. The object has to be serializable.</summary>
        /// <param name="value">Any serializable object.</param>
        /// <returns>xml string</returns>
        public static string SerializeToXmlString(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            XmlSerializer serializer = new XmlSerializer(value.GetType());

            StringBuilder sb = new StringBuilder();

            // The line end is fixed to CR LF, so the declaration line is 41 characters on every
            // platform (Mono's default line end is LF alone).
            using (StringWriter writer = new StringWriter(sb, CultureInfo.InvariantCulture) { NewLine = "\r\n" })
            {
                serializer.Serialize(writer, value);

                var xmlString = sb.ToString();
                // Skips the first 41 characters: the XML declaration the serializer writes to a
                // StringWriter (UTF-16) and its line end.
                return xmlString.Substring(41);
            }
        }

        /// <summary>Deserialize xml string to specified type. The type has to be serializable.</summary>
        /// <typeparam name="T">Specified type.</typeparam>
        /// <param name="objData">Serialized xml string.</param>
        /// <returns>object</returns>
        public static T DeserializeFromXmlString<T>(string objData)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader sr = new StringReader(objData))
            {
                return (T)serializer.Deserialize(sr);
            }
        }

        /// <summary>Serialize any object into xml string. The object has to be serializable.</summary>
        /// <param name="value">Any serializable object.</param>
        /// <param name="filePath">Path of file to serialize.</param>
        public static void SerializeToXmlFile(object value, string filePath)
        {
            string directoryPath = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            File.WriteAllText(filePath, SerializeToXmlString(value), Encoding.UTF8);
        }

        /// <summary>Deserialize xml file to specified type. The type has to be serializable.</summary>
        /// <typeparam name="T">Specified type.</typeparam>
        /// <param name="filePath">Path of file to deserialize.</param>
        /// <returns>object</returns>
        public static T DeserializeFromXmlFile<T>(string filePath)
        {
            var content = File.ReadAllText(filePath);
            return DeserializeFromXmlString<T>(content);
        }

        /// <summary>Gets product name of assembly</summary>
        /// <param name="assembly">Any assembly.</param>
        /// <returns>value</returns>
        public static string GetAssemblyProductName(Assembly assembly)
        {
            return GetAssemblyAttribute<AssemblyProductAttribute>(assembly).Product;
        }

        /// <summary>Gets any attribute of assembly</summary>
        /// <typeparam name="TAttribute">Type of attribute</typeparam>
        /// <param name="assembly">Any assembly.</param>
        /// <returns>value</returns>
        public static TAttribute GetAssemblyAttribute<TAttribute>(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            // Inherited attributes are included; only the first match is returned.
            var attributes = assembly.GetCustomAttributes(typeof(TAttribute), true);
            if (attributes.Length > 0)
            {
                return (TAttribute)attributes[0];
            }
            else
            {
                throw new ArgumentException("Assembly has not defined: " + typeof(TAttribute).Name + " attribute.");
            }
        }

        /// <summary>Make complex text from inner hierarchy of exception</summary>
        /// <param name="exception">Exception type.</param>
        /// <returns>text string</returns>
        public static string BuildExceptionText(Exception exception)
        {
            if (exception == null)
            {
                return "Exception information are not available.";
            }

            var current = exception;
            var sb = new StringBuilder();

            while (current != null)
            {
                // Each exception becomes one line "[Type] Message", outermost first, starting with
                // a newline.
                sb.Append(Environment.NewLine);
                sb.Append("[");
                sb.Append(current.GetType().Name);
                sb.Append("] ");
                sb.Append(current.Message);

                current = current.InnerException;
            }

            return sb.ToString();
        }

        /// <summary>Get valid value in a range.</summary>
        /// <param name="value">Value to process.</param>
        /// <param name="min">Minimum possible value.</param>
        /// <param name="max">Maximum possible value.</param>
        /// <returns>value</returns>
        public static int GetValueInRange(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }

            if (value > max)
            {
                return max;
            }

            return value;
        }

        /// <summary>Get valid value in a range.</summary>
        /// <param name="value">Value to process.</param>
        /// <param name="min">Minimum possible value.</param>
        /// <param name="max">Maximum possible value.</param>
        /// <returns>value</returns>
        public static double GetValueInRange(double value, double min, double max)
        {
            // NaN maps to 0 even when 0 lies outside min..max.
            if (Double.IsNaN(value))
            {
                return 0;
            }

            if (value < min)
            {
                return min;
            }

            if (value > max)
            {
                return max;
            }

            return value;
        }

        /// <summary>Try delete file from disk and ignore exceptions.</summary>
        /// <param name="fileToDelete">Path of file to delete.</param>
        /// <returns>value</returns>
        public static bool TryDeleteFile(string fileToDelete)
        {
            try
            {
                // File.Delete does not throw for a missing file, so a missing path returns true.
                File.Delete(fileToDelete);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
