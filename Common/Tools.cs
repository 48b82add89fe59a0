using System.Collections.Generic;
using LitJson;

namespace Common.Tools
{
    public static class ParameterTool
    {
        /// <summary>
        /// The value stored under code; with isObject the JSON string stored there, turned into T.
        /// </summary>
        public static T GetParameter<T>(this Dictionary<byte, object> parameters, ParameterCode code, bool isObject)
        {
            object o;
            if (!parameters.TryGetValue((byte)code, out o))
                return default(T);
            if (isObject)
                return JsonMapper.ToObject<T>(o.ToString());
            return (T)o;
        }
    }
}
