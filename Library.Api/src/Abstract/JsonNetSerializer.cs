/*
 * Plugs Json.NET into RestSharp as both the serializer and the deserializer, and accepts only JSON
 * content types.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serializers;
using System.Linq;

namespace Library.Api.Abstract
{
    public class JsonNetSerializer : IRestSerializer, ISerializer, IDeserializer
    {
        public ISerializer Serializer => this;
        public IDeserializer Deserializer => this;
        public string[] AcceptedContentTypes => ContentType.JsonAccept;

        public SupportsContentType SupportsContentType => contentType => AcceptedContentTypes.Contains(contentType.Value);

        public ContentType ContentType { get; set; } = ContentType.Json;

        public DataFormat DataFormat => DataFormat.Json;

        public string Serialize(Parameter parameter)
        {
            // Only the parameter's value is serialized; its name and type are not used.
            return Serialize(parameter.Value);
        }

        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public T Deserialize<T>(RestResponse response)
        {
            // A null body yields default(T) without calling Json.NET; any other content is parsed
            // as JSON.
            return response.Content?.Equals(default(string)) == false ? JsonConvert.DeserializeObject<T>(response.Content) : default;
        }
    }
}
