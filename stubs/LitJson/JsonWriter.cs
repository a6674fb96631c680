// Stand-in for LitJson.JsonWriter (LitJson): what a registered exporter writes its value with, handing on to a Newtonsoft.Json writer.
namespace LitJson
{
    public class JsonWriter
    {
        private readonly Newtonsoft.Json.JsonWriter _writer;

        internal JsonWriter(Newtonsoft.Json.JsonWriter writer)
        {
            _writer = writer;
        }

        public void Write(string value)
        {
            _writer.WriteValue(value);
        }

        public void Write(int value)
        {
            _writer.WriteValue(value);
        }
    }
}
