using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Extension methods shared by all parts: enum member attributes, XML (data contract and
    /// XmlSerializer) round trips, compressed binary streams, deep copies and bit tests.
    /// </summary>
    public static class ExtensionMethods
    {
        public static IEnumerable<T> GetAttributes<T>(this MemberInfo p_member) where T : Attribute
        {
            return p_member.GetCustomAttributes(typeof(T), false).Cast<T>();
        }

        /// <summary>
        /// Attributes of the enum member p_value names; none for a value that names no single member.
        /// </summary>
        private static IEnumerable<T> getMemberAttributes<T>(object p_value) where T : Attribute
        {
            var field = p_value?.GetType().GetField(p_value.ToString(), BindingFlags.Public | BindingFlags.Static);
            return field == null ? Enumerable.Empty<T>() : field.GetAttributes<T>();
        }

        /// <summary>
        /// The member's Description, or its name when it has none.
        /// </summary>
        public static string GetDescription<T>(this T p_value)
        {
            return getMemberAttributes<DescriptionAttribute>(p_value).FirstOrDefault()?.Description ?? p_value?.ToString();
        }

        /// <summary>
        /// Finds the member of enum T whose Description is p_description.
        /// </summary>
        public static bool TryDescriptionParse<T>(this string p_description, out T p_value) where T : struct
        {
            foreach (T item in Enum.GetValues(typeof(T)))
            {
                if (item.GetDescription() == p_description)
                {
                    p_value = item;
                    return true;
                }
            }
            p_value = default(T);
            return false;
        }

        public static string GetResourceKey(this Enum p_value)
        {
            return getMemberAttributes<ResourceKeyAttribute>(p_value).FirstOrDefault()?.Name ?? p_value.ToString();
        }

        /// <summary>
        /// The name of the licence feature the member is marked with, or null.
        /// </summary>
        public static string GetFeature<T>(this T p_value)
        {
            return getMemberAttributes<LicenseFeatureAttribute>(p_value).FirstOrDefault()?.Feature.ToString();
        }

        public static Version GetMinimumVersion(this Enum p_value)
        {
            return Version.Parse(getMemberAttributes<MinimumVersionAttribute>(p_value).First().Version);
        }

        public static Version GetMaximumVersion(this Enum p_value)
        {
            return Version.Parse(getMemberAttributes<MaximumVersionAttribute>(p_value).First().Version);
        }

        public static int GetMinValue(this Enum p_value)
        {
            return int.Parse(getMemberAttributes<MinValueAttribute>(p_value).First().Value);
        }

        public static int GetMaxValue(this Enum p_value)
        {
            return int.Parse(getMemberAttributes<MaxValueAttribute>(p_value).First().Value);
        }

        /// <summary>
        /// True when bit p_bit (0 = lowest) of the value is set.
        /// </summary>
        public static bool GetBit<T>(this T p_value, int p_bit) where T : struct, IConvertible
        {
            return ((Convert.ToInt64(p_value) >> p_bit) & 1) == 1;
        }

        /// <summary>
        /// Data contract XML of the object, read back by FromXml.
        /// </summary>
        public static string ToXml<T>(this T p_obj)
        {
            using (var writer = new StringWriter())
            {
                using (var xmlWriter = System.Xml.XmlWriter.Create(writer))
                {
                    new DataContractSerializer(typeof(T)).WriteObject(xmlWriter, p_obj);
                }
                return writer.ToString();
            }
        }

        public static T FromXml<T>(this string p_xml)
        {
            // No text reads as no object: the licence checks test the result for null.
            if (string.IsNullOrEmpty(p_xml)) return default(T);
            using (var reader = System.Xml.XmlReader.Create(new StringReader(p_xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }

        /// <summary>
        /// XmlSerializer form of the object, read back by FromXmlSerializer.
        /// </summary>
        public static string ToXmlSerializer<T>(this T p_obj)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, p_obj);
                return writer.ToString();
            }
        }

        public static T FromXmlSerializer<T>(this string p_xml)
        {
            using (var reader = new StringReader(p_xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The object in binary form, gzip-compressed, positioned at its start.
        /// </summary>
        public static MemoryStream ToCompressedStream<T>(this T p_obj)
        {
            var result = new MemoryStream();
            using (var zip = new GZipStream(result, CompressionMode.Compress, true))
            {
                new BinaryFormatter().Serialize(zip, p_obj);
            }
            result.Position = 0;
            return result;
        }

        /// <summary>
        /// Unzips a stream made by ToCompressedStream; T = MemoryStream gives the unzipped bytes.
        /// </summary>
        public static T ToDecompressedStream<T>(this Stream p_stream)
        {
            var result = new MemoryStream();
            using (var zip = new GZipStream(p_stream, CompressionMode.Decompress, true))
            {
                zip.CopyTo(result);
            }
            result.Position = 0;
            if (typeof(T) == typeof(MemoryStream))
            {
                return (T)(object)result;
            }
            return (T)new BinaryFormatter { Binder = new Serialization.PayloadBinder() }.Deserialize(result);
        }

        public static T DeepClone<T>(this T p_obj)
        {
            if (p_obj == null)
            {
                return p_obj;
            }
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, p_obj);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// The first element of each key, in order.
        /// </summary>
        public static IEnumerable<TSource> CoreDistinctBy<TSource, TKey>(this IEnumerable<TSource> p_source, Func<TSource, TKey> p_keySelector)
        {
            var keys = new HashSet<TKey>();
            foreach (var item in p_source)
            {
                if (keys.Add(p_keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// True for no endpoint or an IP endpoint on IPAddress.None (such as a playback target).
        /// </summary>
        public static bool IsIPAddressNone(this EndPoint p_endPoint)
        {
            return p_endPoint == null || (p_endPoint as IPEndPoint)?.Address.Equals(IPAddress.None) == true;
        }
    }
}
