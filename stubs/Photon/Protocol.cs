// Stand-in for ExitGames.Client.Photon's Protocol: the wire form of the values a peer sends, with the custom types of PhotonPeer.RegisterType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ExitGames.Client.Photon
{
    public delegate byte[] SerializeMethod(object customObject);

    public delegate object DeserializeMethod(byte[] serializedCustomObject);

    internal static class Protocol
    {
        /// <summary>
        /// These type codes belong to this stub alone. Photon's own protocol uses other codes, so
        /// bytes written here do not match Photon's wire format.
        /// </summary>
        const byte NullCode = 0, BoolCode = 1, ByteCode = 2, ShortCode = 3, IntCode = 4, LongCode = 5, FloatCode = 6,
            DoubleCode = 7, StringCode = 8, ObjectCode = 9, ArrayCode = 10, DictionaryCode = 11, HashtableCode = 12, CustomCode = 13;

        static readonly Type[] Primitives = { null, typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float),
            typeof(double), typeof(string), typeof(object) };

        sealed class CustomType
        {
            public Type Type;
            public byte Code;
            public SerializeMethod Serialize;
            public DeserializeMethod Deserialize;
        }

        static readonly Dictionary<Type, CustomType> CustomByType = new Dictionary<Type, CustomType>();
        static readonly Dictionary<byte, CustomType> CustomByCode = new Dictionary<byte, CustomType>();

        internal static bool RegisterType(Type type, byte code, SerializeMethod serialize, DeserializeMethod deserialize)
        {
            lock (CustomByType)
            {
                if (CustomByType.ContainsKey(type) || CustomByCode.ContainsKey(code))
                    return false;
                CustomType custom = new CustomType { Type = type, Code = code, Serialize = serialize, Deserialize = deserialize };
                CustomByType.Add(type, custom);
                CustomByCode.Add(code, custom);
                return true;
            }
        }

        internal static Array CustomArray(byte code, byte[][] items)
        {
            CustomType custom;
            lock (CustomByType)
                if (!CustomByCode.TryGetValue(code, out custom))
                    throw new InvalidDataException("No custom type is registered under code " + code);
            Array array = Array.CreateInstance(custom.Type, items.Length);
            for (int i = 0; i < items.Length; i++)
                array.SetValue(custom.Deserialize(items[i]), i);
            return array;
        }

        internal static byte[] Serialize(object value)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
                WriteObject(writer, value);
            return stream.ToArray();
        }

        internal static object Deserialize(byte[] data)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
                return ReadObject(reader);
        }

        // The copy the other side receives: the value written to the wire and read back.
        internal static T Copy<T>(T value)
        {
            return (T)Deserialize(Serialize(value));
        }

        static void WriteObject(BinaryWriter writer, object value)
        {
            if (value == null)
            {
                writer.Write(NullCode);
                return;
            }
            // An enum travels as its underlying number, and arrives as that number (so do arrays of
            // enums).
            if (value is Enum)
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            WriteType(writer, value.GetType());
            WriteBody(writer, value);
        }

        static void WriteType(BinaryWriter writer, Type type)
        {
            if (type.IsEnum)
                type = Enum.GetUnderlyingType(type);
            int primitive = Array.IndexOf(Primitives, type);
            if (primitive > 0)
            {
                writer.Write((byte)primitive);
            }
            else if (type == typeof(Hashtable))
            {
                writer.Write(HashtableCode);
            }
            else if (type.IsArray)
            {
                writer.Write(ArrayCode);
                WriteType(writer, type.GetElementType());
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                writer.Write(DictionaryCode);
                Type[] arguments = type.GetGenericArguments();
                WriteType(writer, arguments[0]);
                WriteType(writer, arguments[1]);
            }
            else
            {
                writer.Write(CustomCode);
                writer.Write(Custom(type).Code);
            }
        }

        static void WriteBody(BinaryWriter writer, object value)
        {
            switch (value)
            {
                case bool b: writer.Write(b); return;
                case byte b: writer.Write(b); return;
                case short s: writer.Write(s); return;
                case int i: writer.Write(i); return;
                case long l: writer.Write(l); return;
                case float f: writer.Write(f); return;
                case double d: writer.Write(d); return;
                case string s: writer.Write(s); return;
                case Array array:
                    writer.Write(array.Length);
                    foreach (object item in array)
                        WriteObject(writer, item);
                    return;
                case IDictionary dictionary:
                    writer.Write(dictionary.Count);
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        WriteObject(writer, entry.Key);
                        WriteObject(writer, entry.Value);
                    }
                    return;
                default:
                    byte[] bytes = Custom(value.GetType()).Serialize(value);
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                    return;
            }
        }

        static object ReadObject(BinaryReader reader)
        {
            Type type = ReadType(reader);
            return type == null ? null : ReadBody(reader, type);
        }

        static Type ReadType(BinaryReader reader)
        {
            byte code = reader.ReadByte();
            switch (code)
            {
                case HashtableCode: return typeof(Hashtable);
                case ArrayCode: return ReadType(reader).MakeArrayType();
                case DictionaryCode:
                    Type key = ReadType(reader);
                    return typeof(Dictionary<,>).MakeGenericType(key, ReadType(reader));
                case CustomCode:
                    byte custom = reader.ReadByte();
                    lock (CustomByType)
                    {
                        if (!CustomByCode.ContainsKey(custom))
                            throw new InvalidDataException("No custom type is registered under code " + custom);
                        return CustomByCode[custom].Type;
                    }
                default:
                    if (code >= Primitives.Length)
                        throw new InvalidDataException("Unknown type code " + code);
                    return Primitives[code];
            }
        }

        static object ReadBody(BinaryReader reader, Type type)
        {
            if (type == typeof(bool)) return reader.ReadBoolean();
            if (type == typeof(byte)) return reader.ReadByte();
            if (type == typeof(short)) return reader.ReadInt16();
            if (type == typeof(int)) return reader.ReadInt32();
            if (type == typeof(long)) return reader.ReadInt64();
            if (type == typeof(float)) return reader.ReadSingle();
            if (type == typeof(double)) return reader.ReadDouble();
            if (type == typeof(string)) return reader.ReadString();
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), reader.ReadInt32());
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(ReadObject(reader), i);
                return array;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    object key = ReadObject(reader);
                    dictionary[key] = ReadObject(reader);
                }
                return dictionary;
            }
            int length = reader.ReadInt32();
            return Custom(type).Deserialize(reader.ReadBytes(length));
        }

        static CustomType Custom(Type type)
        {
            lock (CustomByType)
            {
                CustomType custom;
                if (!CustomByType.TryGetValue(type, out custom))
                    throw new InvalidDataException("Type " + type + " can't be sent: it is not registered with PhotonPeer.RegisterType");
                return custom;
            }
        }
    }
}
