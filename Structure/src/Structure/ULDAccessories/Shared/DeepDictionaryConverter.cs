/*
 * Json.NET converter that stores dictionary entries as an array of Key/Value objects, so keys that
 * are not strings survive a round trip.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Structure.ULDAccessories.Shared
{
    /// <summary>
    /// Writes a dictionary whose keys are objects (e.g. lists of ids) as a JSON array of
    /// {"Key": ..., "Value": ...} pairs, and reads it back.
    /// </summary>
    public class DeepDictionaryConverter<TKey, TValue> : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IDictionary<TKey, TValue>).IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (var pair in (IDictionary<TKey, TValue>)value)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("Key");
                // Keys go through the serializer rather than becoming property names, so a list
                // key is written as a JSON array.
                serializer.Serialize(writer, pair.Key);
                writer.WritePropertyName("Value");
                serializer.Serialize(writer, pair.Value);
                writer.WriteEndObject();
            }

            writer.WriteEndArray();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // An existing dictionary passed in is cleared and refilled, not merged; otherwise a
            // new Dictionary is created.
            var dictionary = existingValue as IDictionary<TKey, TValue> ?? new Dictionary<TKey, TValue>();
            dictionary.Clear();
            foreach (var item in JArray.Load(reader))
                dictionary.Add(item["Key"].ToObject<TKey>(serializer), item["Value"].ToObject<TValue>(serializer));
            return dictionary;
        }
    }
}
