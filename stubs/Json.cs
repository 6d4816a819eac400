// Platform stand-in (part 3 of shared/design.md): JSON over Newtonsoft.Json. Entities go by their
// public properties, enums as their Name (read from Name or Value), reference loops are ignored.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VALRELIO.Runtime.DataObject.Enums;

namespace VALRELIO.Runtime.Serialization.Json
{
    public static class JSONHelper
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = { new EnumConverter() }
        };

        public static JsonSerializer Serializer { get { return JsonSerializer.Create(Settings); } }

        public static string SerializeToJsonString(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        public static T DeserializeToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        public static T DeserializeToObject<T>(JToken token)
        {
            return token == null ? default(T) : token.ToObject<T>(Serializer);
        }

        public static object DeserializeToObject(JToken token, Type type)
        {
            return token == null ? null : token.ToObject(type, Serializer);
        }

        private class EnumConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(VALRELIOEnum).IsAssignableFrom(objectType); }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((VALRELIOEnum)value).Name);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                string text = Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                var items = EnumFactory.Items(objectType);
                var item = items.FirstOrDefault(e => e.Name == text) ?? items.FirstOrDefault(e => e.Value == text);
                if (item == null) throw new JsonSerializationException("No item '" + text + "' in " + objectType.FullName);
                return item;
            }
        }
    }
}
