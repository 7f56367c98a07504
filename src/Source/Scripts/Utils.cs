/*
 * Shared helpers: JSON serializer and settings created on first access, conversion of a parsed
 * JSON object to a runtime type, deep copy by binary serialization, and the index of the largest
 * float. The lazy properties store their instances in private static fields declared at the end of
 * the class. DeserializeGeneralObject goes through the lazily created serializer rather than the
 * settings object.
 */
namespace Idle
{
    using Brivabex;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Serialization;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    public static class Utils
    {
        /// <summary>
        /// Built on first access and reused afterwards.
        /// </summary>
        public static JsonSerializerSettings DefaultJsonSerializerSettings
        {
            get
            {
                if (Utils.defaultJsonSerializerSettings == null)
                {
                    Utils.defaultJsonSerializerSettings = CreateDefaultJsonSettings();
                }

                return Utils.defaultJsonSerializerSettings;
            }
        }

        /// <summary>
        /// obj must be a JObject, or the cast throws InvalidCastException. The object is written
        /// back to JSON text and read again as the given type.
        /// </summary>
        public static object DeserializeGeneralObject(object obj, Type type)
        {
            var jsonObject = (Newtonsoft.Json.Linq.JObject)obj;
            var json = jsonObject.ToString();
            return DefaultJsonSerializer.FromJson(json, type);
        }

        public static Brivabex.IJsonSerializer DefaultJsonSerializer
        {
            get
            {
                if (Utils.defaultJsonSerializer == null)
                {
                    Utils.defaultJsonSerializer = CreateDefaultJsonSerializer();
                }

                return Utils.defaultJsonSerializer;
            }
        }

        private static IJsonSerializer CreateDefaultJsonSerializer()
        {
            return new JsonDotNetSerializer();
        }

        private static JsonSerializerSettings CreateDefaultJsonSettings()
        {
            var settings = new JsonSerializerSettings()
            {
                Error = (sender, args) =>
                {
                }
            };

            // StringEnumConverter makes enums read and write as their names instead of numbers.
            settings.Converters = new List<JsonConverter>()
                {
                    new StringEnumConverter(),
                };
            return settings;
        }

        /// <summary>
        /// Every object in the graph must be marked serializable, or BinaryFormatter throws. The
        /// stream is rewound so deserialization reads from the start.
        /// </summary>
        public static T GetDeepCopy<T>(object objectToCopy) where T : class
        {
            using (var tempStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(tempStream, objectToCopy);
                tempStream.Seek(0, SeekOrigin.Begin);
                return (T)binaryFormatter.Deserialize(tempStream);
            }
        }

        /// <summary>
        /// Returns -1 for an empty list, and also when no element is greater than float.MinValue,
        /// such as for all NaN values. Ties keep the first index: [2, 5, 5] gives 1.
        /// </summary>
        public static int FindMaxIndex(List<float> list)
        {
            var maxIdx = -1;
            var max = float.MinValue;

            for (var i = 0; i < list.Count; i++)
            {
                var current = list[i];

                if (current > max)
                {
                    max = current;
                    maxIdx = i;
                }
            }

            return maxIdx;
        }

        /// <summary>
        /// Backing fields for the lazy properties; they stay null until first access.
        /// </summary>
        private static JsonSerializerSettings defaultJsonSerializerSettings;

        private static IJsonSerializer defaultJsonSerializer;
    }
}
