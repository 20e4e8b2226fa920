// Binary wire format of the API (shared by client and test server, so it must round-trip exactly).
// An object = values of its public [PropertyIndex] properties (base classes included), ordered by
// Index ascending, then base-class before derived for equal indexes. No names, no lengths, little-endian:
//   byte/sbyte/bool 1, short/ushort/char 2, int/uint/float 4, long/ulong/double 8, decimal 16,
//   DateTime = long Ticks, DateTimeOffset = long UtcTicks (read back as UTC), Guid = 16 bytes,
//   enum = its underlying integral type.
// Every reference value (string, list, array, nested class) and every Nullable<T> is preceded by a
// marker byte: 0 = null (nothing follows), 1 = value follows.
//   string = int32 UTF-8 byte count + bytes; byte[] = int32 count + raw bytes;
//   other lists/arrays = int32 count + each element by its element type's rule;
//   element/property of type object = marker, one-byte type tag (see ObjectTags), payload;
//   nested class/struct = its own fields inline (classes after the null marker).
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

        // Type tags for values inside object-typed properties/lists.
        private static readonly Type[] ObjectTags =
        {
            null, typeof(string), typeof(int), typeof(long), typeof(float), typeof(double), typeof(bool), typeof(byte), typeof(short)
        };

        public static byte[] Serialize(object obj)
        {
            if (obj == null) return Array.Empty<byte>();
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                Write(writer, obj);
                writer.Flush();
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(byte[] data)
        {
            return data == null || data.Length == 0 ? default : (T)Deserialize(typeof(T), data);
        }

        public static object Deserialize(Type type, byte[] data)
        {
            if (data == null || data.Length == 0) return null;
            using (var reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
                return Read(reader, type);
        }

        /// <summary>Writes the fields of one object (no leading null marker).</summary>
        public static void Write(BinaryWriter writer, object obj)
        {
            if (obj != null) WriteFields(writer, obj.GetType(), obj);
        }

        /// <summary>Reads the fields of one object; a body that ends early leaves later fields at their defaults.</summary>
        public static object Read(BinaryReader reader, Type type) => ReadFields(reader, type, true);

        private static PropertyInfo[] GetProperties(Type type)
        {
            return PropertyCache.GetOrAdd(type, t =>
            {
                var chain = new List<Type>();
                for (var c = t; c != null && c != typeof(object); c = c.BaseType) chain.Insert(0, c);
                return chain
                    .SelectMany((c, depth) => c.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(p => p.GetIndexParameters().Length == 0 && !IsOverride(p))
                        .Select(p => new { p, depth, attr = p.GetCustomAttribute<PropertyIndexAttribute>(true) }))
                    .Where(x => x.attr != null)
                    .OrderBy(x => x.attr.Index).ThenBy(x => x.depth)
                    .Select(x => x.p)
                    .ToArray();
            });
        }

        // An overriding property is already covered by its base declaration (which dispatches virtually).
        private static bool IsOverride(PropertyInfo p)
        {
            var m = p.GetGetMethod(true) ?? p.GetSetMethod(true);
            return m != null && m.GetBaseDefinition().DeclaringType != m.DeclaringType;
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
                object value;
                if (tolerateEnd && r.BaseStream.CanSeek && r.BaseStream.Position >= r.BaseStream.Length) break;
                try { value = ReadValue(r, prop.PropertyType); }
                catch (EndOfStreamException) when (tolerateEnd) { break; }
                prop.GetSetMethod(true)?.Invoke(obj, new[] { value });
            }
            return obj;
        }

        private static bool HasMarker(Type type) => !type.IsValueType || Nullable.GetUnderlyingType(type) != null;

        private static void WriteValue(BinaryWriter w, Type type, object value)
        {
            if (HasMarker(type))
            {
                w.Write((byte)(value == null ? 0 : 1));
                if (value == null) return;
                type = Nullable.GetUnderlyingType(type) ?? type;
            }
            if (type == typeof(object))
            {
                var tag = Array.IndexOf(ObjectTags, value.GetType());
                if (tag < 1) throw new NotSupportedException($"ByteSerializer: unsupported object value type {value.GetType()}");
                w.Write((byte)tag);
                type = ObjectTags[tag];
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
                case TypeCode.SByte: w.Write((sbyte)value); return;
                case TypeCode.Int16: w.Write((short)value); return;
                case TypeCode.UInt16: w.Write((ushort)value); return;
                case TypeCode.Int32: w.Write((int)value); return;
                case TypeCode.UInt32: w.Write((uint)value); return;
                case TypeCode.Int64: w.Write((long)value); return;
                case TypeCode.UInt64: w.Write((ulong)value); return;
                case TypeCode.Single: w.Write((float)value); return;
                case TypeCode.Double: w.Write((double)value); return;
                case TypeCode.Decimal: w.Write((decimal)value); return;
                case TypeCode.Char: w.Write((short)(char)value); return;
                case TypeCode.DateTime: w.Write(((DateTime)value).Ticks); return;
                case TypeCode.String:
                    var bytes = Encoding.UTF8.GetBytes((string)value);
                    w.Write(bytes.Length);
                    w.Write(bytes);
                    return;
            }
            if (type == typeof(DateTimeOffset)) { w.Write(((DateTimeOffset)value).UtcTicks); return; }
            if (type == typeof(Guid)) { w.Write(((Guid)value).ToByteArray()); return; }
            if (type == typeof(byte[])) { w.Write(((byte[])value).Length); w.Write((byte[])value); return; }
            var elementType = GetElementType(type);
            if (elementType != null)
            {
                var items = ((IEnumerable)value).Cast<object>().ToList();
                w.Write(items.Count);
                foreach (var item in items) WriteValue(w, elementType, item);
                return;
            }
            WriteFields(w, type, value);
        }

        private static object ReadValue(BinaryReader r, Type type)
        {
            if (HasMarker(type))
            {
                if (r.ReadByte() == 0) return null;
                type = Nullable.GetUnderlyingType(type) ?? type;
            }
            if (type == typeof(object))
            {
                var tag = r.ReadByte();
                if (tag < 1 || tag >= ObjectTags.Length) throw new NotSupportedException($"ByteSerializer: unknown object type tag {tag}");
                type = ObjectTags[tag];
            }
            if (type.IsEnum) return Enum.ToObject(type, ReadValue(r, Enum.GetUnderlyingType(type)));
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return r.ReadBoolean();
                case TypeCode.Byte: return r.ReadByte();
                case TypeCode.SByte: return r.ReadSByte();
                case TypeCode.Int16: return r.ReadInt16();
                case TypeCode.UInt16: return r.ReadUInt16();
                case TypeCode.Int32: return r.ReadInt32();
                case TypeCode.UInt32: return r.ReadUInt32();
                case TypeCode.Int64: return r.ReadInt64();
                case TypeCode.UInt64: return r.ReadUInt64();
                case TypeCode.Single: return r.ReadSingle();
                case TypeCode.Double: return r.ReadDouble();
                case TypeCode.Decimal: return r.ReadDecimal();
                case TypeCode.Char: return (char)r.ReadUInt16();
                case TypeCode.DateTime: return new DateTime(r.ReadInt64());
                case TypeCode.String: return Encoding.UTF8.GetString(ReadExact(r, r.ReadInt32()));
            }
            if (type == typeof(DateTimeOffset)) return new DateTimeOffset(r.ReadInt64(), TimeSpan.Zero);
            if (type == typeof(Guid)) return new Guid(ReadExact(r, 16));
            if (type == typeof(byte[])) return ReadExact(r, r.ReadInt32());
            var elementType = GetElementType(type);
            if (elementType != null)
            {
                var count = r.ReadInt32();
                if (count < 0) throw new InvalidDataException($"ByteSerializer: negative list count {count}");
                var list = type.IsArray || type.IsInterface
                    ? (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType))
                    : (IList)Activator.CreateInstance(type);
                for (var i = 0; i < count; i++) list.Add(ReadValue(r, elementType));
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(elementType, count);
                list.CopyTo(array, 0);
                return array;
            }
            return ReadFields(r, type);
        }

        // Element type of an array / IList / IEnumerable<T> (null when the type is not a list).
        private static Type GetElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            if (enumerable != null) return enumerable.GetGenericArguments()[0];
            return typeof(IList).IsAssignableFrom(type) ? typeof(object) : null;
        }

        private static byte[] ReadExact(BinaryReader r, int count)
        {
            if (count < 0) throw new InvalidDataException($"ByteSerializer: negative length {count}");
            var bytes = r.ReadBytes(count);
            if (bytes.Length != count) throw new EndOfStreamException();
            return bytes;
        }
    }
}
