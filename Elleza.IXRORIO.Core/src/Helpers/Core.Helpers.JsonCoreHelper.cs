using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Elleza.IXRORIO.Core.Helpers
{
    public static class JsonCoreHelper
    {

        /// <summary>
        /// Convert Json string to a specific Type of object.
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="jsonString">json string</param>
        /// <returns>Type of object</returns>
        public static T FromJson<T>(this string jsonString) where T : class
        {
            // Input is read as UTF-8; a null string throws before any deserialisation.
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            // A JSON object that deserialises to a different type yields null here instead of an
            // exception.
            T obj = new DataContractJsonSerializer(typeof(T)).ReadObject(stream) as T;
            // The stream is not closed if ReadObject throws.
            stream.Close();

            return obj;
        }


        /// <summary>
        /// Converts a object to Json.
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="data">Object to convert to Json.</param>
        /// <returns>Json string</returns>
        public static string ToJson<T>(T data)
        {
            IDataContractSurrogate dataContractSurrogate = new JsonDateTimeSurrogate();
            // Allows up to int.MaxValue objects and uses the date surrogate so DateTime.MinValue
            // members inside collections are written as UTC.
            DataContractJsonSerializer _ser = new DataContractJsonSerializer(typeof(T), null, int.MaxValue, false, dataContractSurrogate, false);

            using (MemoryStream _mStream = new MemoryStream())
            {
                _ser.WriteObject(_mStream, data);
                return Encoding.UTF8.GetString(_mStream.ToArray());
            }
        }
    }
}
