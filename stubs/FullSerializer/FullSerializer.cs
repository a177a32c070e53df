// Stand-in for the FullSerializer plug-in (FullSerializer), handing JSON to System.Text.Json:
// objects go to and from JSON through their public fields and properties.
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace FullSerializer
{
    // Parsed JSON; null stands for the JSON null.
    public class fsData
    {
        internal readonly JsonNode node;
        internal fsData(JsonNode node) { this.node = node; }
    }

    public struct fsResult
    {
        readonly string error;
        fsResult(string error) { this.error = error; }
        internal static fsResult Success { get { return new fsResult(null); } }
        internal static fsResult Fail(string error) { return new fsResult(error); }

        // There are no warnings here, so only a failure throws.
        public void AssertSuccessWithoutWarnings()
        {
            if (error != null) throw new Exception(error);
        }
    }

    public class fsSerializer
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        public fsResult TrySerialize(Type type, object instance, out fsData data)
        {
            try
            {
                data = new fsData(JsonSerializer.SerializeToNode(instance, type, options));
                return fsResult.Success;
            }
            catch (Exception e)
            {
                data = null;
                return fsResult.Fail(e.Message);
            }
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try
            {
                object value = data.node == null ? null : data.node.Deserialize(storageType, options);
                if (value == null) return fsResult.Fail("JSON null is no " + storageType.Name);
                result = value;
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail(e.Message);
            }
        }
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            return data.node == null ? "null" : data.node.ToJsonString();
        }
    }

    public static class fsJsonParser
    {
        // Malformed JSON throws, as the caller's catch expects of a bad save.
        public static fsData Parse(string input)
        {
            return new fsData(JsonNode.Parse(input));
        }
    }
}
