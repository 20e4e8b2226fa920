// Binary wire format of the API (shared by client and test server, so it must round-trip exactly).
// An object = values of its public [PropertyIndex] properties (base classes included), ordered by
// Index ascending, then base-class before derived for equal indexes. No names, no lengths, little-endian:
//   bool/byte 1, short 2, int/float 4, long 8, enum = its underlying integral type.
// Every reference value (string, list, nested class) is preceded by a marker byte: 0 = null
// (nothing follows), 1 = value follows.
//   string = int32 UTF-8 byte count + bytes; list = int32 count + each element by its type's rule;
//   nested class = its own fields inline.
// Reading a top-level object stops quietly when the body ends early (later properties keep their
// defaults); trailing bytes after the last known property are ignored.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Shared.Connect.SerializeByte
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyIndexAttribute : Attribute
    {
        public int Index { get; set; }
    }

    public static class ByteSerializer
    {
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> PropertyCache = new ConcurrentDictionary<Type, PropertyInfo[]>();

        public static byte[] Serialize(object obj)
        {
            if (obj == null) return Array.Empty<byte>();
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                WriteFields(writer, obj.GetType(), obj);
                writer.Flush();
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(byte[] data)
        {
            if (data == null || data.Length == 0) return default;
            using (var reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
                return (T)ReadFields(reader, typeof(T), true);
        }

        private static PropertyInfo[] GetProperties(Type type)
        {
            return PropertyCache.GetOrAdd(type, t =>
            {
                var chain = new List<Type>();
                for (var c = t; c != null && c != typeof(object); c = c.BaseType) chain.Insert(0, c);
                return chain
                    .SelectMany((c, depth) => c.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Select(p => new { p, depth, attr = p.GetCustomAttribute<PropertyIndexAttribute>() }))
                    .Where(x => x.attr != null)
                    .OrderBy(x => x.attr.Index).ThenBy(x => x.depth)
                    .Select(x => x.p)
                    .ToArray();
            });
        }

        private static void WriteFields(BinaryWriter w, Type type, object obj)
        {
            foreach (var prop in GetProperties(type))
                WriteValue(w, prop.PropertyType, prop.GetValue(obj));
        }

        private static object ReadFields(BinaryReader r, Type type, bool tolerateEnd = false)
        {
            var obj = Activator.CreateInstance(type);
            foreach (var prop in GetProperties(type))
            {
                if (tolerateEnd && r.BaseStream.Position >= r.BaseStream.Length) break;
                prop.SetValue(obj, ReadValue(r, prop.PropertyType));
            }
            return obj;
        }

        private static void WriteValue(BinaryWriter w, Type type, object value)
        {
            if (!type.IsValueType)
            {
                w.Write((byte)(value == null ? 0 : 1));
                if (value == null) return;
            }
            if (type.IsEnum)
            {
                var underlying = Enum.GetUnderlyingType(type);
                WriteValue(w, underlying, Convert.ChangeType(value, underlying));
                return;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: w.Write((bool)value); return;
                case TypeCode.Byte: w.Write((byte)value); return;
                case TypeCode.Int16: w.Write((short)value); return;
                case TypeCode.Int32: w.Write((int)value); return;
                case TypeCode.Int64: w.Write((long)value); return;
                case TypeCode.Single: w.Write((float)value); return;
                case TypeCode.String:
                    var bytes = Encoding.UTF8.GetBytes((string)value);
                    w.Write(bytes.Length);
                    w.Write(bytes);
                    return;
            }
            var elementType = ElementType(type);
            if (elementType != null)
            {
                var items = (IList)value;
                w.Write(items.Count);
                foreach (var item in items) WriteValue(w, elementType, item);
                return;
            }
            WriteFields(w, type, value);
        }

        private static object ReadValue(BinaryReader r, Type type)
        {
            if (!type.IsValueType && r.ReadByte() == 0) return null;
            if (type.IsEnum) return Enum.ToObject(type, ReadValue(r, Enum.GetUnderlyingType(type)));
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return r.ReadBoolean();
                case TypeCode.Byte: return r.ReadByte();
                case TypeCode.Int16: return r.ReadInt16();
                case TypeCode.Int32: return r.ReadInt32();
                case TypeCode.Int64: return r.ReadInt64();
                case TypeCode.Single: return r.ReadSingle();
                case TypeCode.String:
                    var length = r.ReadInt32();
                    var bytes = r.ReadBytes(length);
                    if (bytes.Length != length) throw new EndOfStreamException();
                    return Encoding.UTF8.GetString(bytes);
            }
            var elementType = ElementType(type);
            if (elementType != null)
            {
                var count = r.ReadInt32();
                var list = (IList)Activator.CreateInstance(type);
                for (var i = 0; i < count; i++) list.Add(ReadValue(r, elementType));
                return list;
            }
            return ReadFields(r, type);
        }

        // The element type of a List<T> (null when the type is not a list).
        private static Type ElementType(Type type) =>
            type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
    }
}
