// Stand-in for JsonOrg's JsonException: bad JSON text, or a missing or mistyped value.
using System;

namespace JsonOrg
{
    public class JsonException : Exception
    {
        public JsonException(string message) : base(message)
        {
        }

        public JsonException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
