/*
 * Encode returns an empty string for any object, and Decode returns null for any input, leaving
 * success as passed in.
 */
using RennoVex.Utils;

namespace RennoVex.Internal.Persistence
{
    public class JsonFxSerializer
    {
        private const string TypeHintName = "__type";

        public JsonFxSerializer()
        {
        }

        public string Encode(object obj)
        {
            return string.Empty;
        }

        public T Decode<T>(string json, ref bool success) where T : class
        {
            T retObj = default(T);
            return retObj;
        }
    }
}
