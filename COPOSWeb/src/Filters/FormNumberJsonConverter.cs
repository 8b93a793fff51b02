using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace COPOSWeb.Filters
{
    /// <summary>
    /// Reads a nullable number as the pages post it in JSON: the text of an input, which is "" when
    /// the input is empty (null) and may carry the thousands separators it is shown with.
    /// </summary>
    public class FormNumberJsonConverter<T> : JsonConverter<T?> where T : struct
    {
        public override T? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.String) return JsonSerializer.Deserialize<T>(ref reader, options);
            var text = reader.GetString()!.Replace(",", "").Trim();
            return text == "" ? null : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        public override void Write(Utf8JsonWriter writer, T? value, JsonSerializerOptions options)
        {
            if (value == null) writer.WriteNullValue();
            else JsonSerializer.Serialize(writer, value.Value, options);
        }
    }
}
