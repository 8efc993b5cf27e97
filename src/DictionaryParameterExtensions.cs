/*
 * Extension methods that store and read values in a byte-keyed parameter dictionary, using enum
 * members as keys. Each enum member is turned into its byte value through Convert.ToByte.
 */
using System.Collections.Generic;

internal static class DictionaryParameterExtensions
{
    /// <summary>
    /// Add throws on a duplicate key, and an enum whose underlying value falls outside 0–255 makes
    /// Convert.ToByte throw OverflowException.
    /// </summary>
    public static void AddParameter<T>(this Dictionary<byte, object> parameters, System.Enum key, T value)
    {
        parameters.Add(System.Convert.ToByte(key), value);
    }

    /// <summary>
    /// Throws KeyNotFoundException when the key is absent and InvalidCastException when the stored
    /// value is not a T.
    /// </summary>
    public static T GetParameter<T>(this Dictionary<byte, object> parameters, System.Enum key)
    {
        return (T) parameters[System.Convert.ToByte(key)];
    }

    /// <summary>
    /// Same result as GetParameter.
    /// </summary>
    public static T zex<T>(this Dictionary<byte, object> parameters, System.Enum key)
    {
        return GetParameter<T>(parameters, key);
    }

    public static T GetValue<T>(this Dictionary<byte, object> parameters, System.Enum key)
    {
        return GetParameter<T>(parameters, key);
    }

    /// <summary>
    /// Answers default(T) where the key is missing.
    /// </summary>
    public static T GetOrDefault<T>(this Dictionary<byte, object> parameters, System.Enum key)
    {
        object value;
        // A value that is present but of the wrong type still throws on the cast.
        return parameters.TryGetValue(System.Convert.ToByte(key), out value) ? (T) value : default(T);
    }
}
