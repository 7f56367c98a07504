/*
 * JSON conversion contract, with generic and runtime-typed deserialization.
 */
using System;

namespace Brivabex
{
    public interface IJsonSerializer
    {
        T FromJson<T>(string json);
        object FromJson(string json, Type type);
        string ToJson(object obj);
    }
}
