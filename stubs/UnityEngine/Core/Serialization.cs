// Stand-in for Unity's serialisation: the JSON asset reader of Resources, JsonUtility, and the field rules both share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

static class Serialized
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

    /// <summary>The fields Unity serialises: public or [SerializeField], not static, readonly or [NonSerialized], of a serialisable type.</summary>
    public static FieldInfo[] Of(Type p_type)
    {
        FieldInfo[] result;
        if (!s_fields.TryGetValue(p_type, out result))
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type type = p_type; type != null && type != typeof(object) && type != typeof(Object); type = type.BaseType)
            {
                fields.InsertRange(0, type.GetFields(Fields).Where(f => !f.IsInitOnly && !f.IsNotSerialized
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)));
            }
            result = fields.ToArray();
            s_fields[p_type] = result;
        }
        return result;
    }

    public static Type ListElement(Type p_type)
    {
        if (p_type.IsArray)
        {
            return p_type.GetElementType();
        }
        if (p_type.IsGenericType && p_type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return p_type.GetGenericArguments()[0];
        }
        return null;
    }

    public static bool IsSerializable(Type p_type)
    {
        Type element = ListElement(p_type);
        if (element != null)
        {
            return ListElement(element) == null && IsSerializable(element);
        }
        if (p_type.IsGenericType || typeof(Delegate).IsAssignableFrom(p_type))
        {
            return false;
        }
        return p_type.IsPrimitive || p_type == typeof(string) || p_type.IsEnum || typeof(Object).IsAssignableFrom(p_type)
            || p_type.IsSerializable || p_type.Assembly == typeof(Object).Assembly;
    }

    /// <summary>A JSON array as the list or array type asked for, each item read by p_read.</summary>
    public static object ReadList(JsonElement p_json, Type p_type, Type p_element, Func<JsonElement, Type, object> p_read)
    {
        IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(p_element));
        foreach (JsonElement item in p_json.EnumerateArray())
        {
            items.Add(p_read(item, p_element));
        }
        if (p_type.IsArray)
        {
            Array array = Array.CreateInstance(p_element, items.Count);
            items.CopyTo(array, 0);
            return array;
        }
        return items;
    }

    public static object Create(Type p_type)
    {
        return p_type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(p_type, true)
            : RuntimeHelpers.GetUninitializedObject(p_type);
    }
}

/// <summary>Reads the JSON assets of Resources: fields by name, engine objects by Resources path.</summary>
static class AssetReader
{
    static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

    static Type FindType(string p_name)
    {
        Type found;
        if (!s_types.TryGetValue(p_name, out found))
        {
            found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == p_name || t.FullName == p_name);
            s_types[p_name] = found ?? throw new InvalidOperationException("No class " + p_name + " for an asset");
        }
        return found;
    }

    public static Object ReadObject(JsonElement p_json, Type p_declared, string p_name)
    {
        Type type = p_declared;
        JsonElement className;
        if (p_json.TryGetProperty("class", out className))
        {
            type = FindType(className.GetString());
        }
        Object result = (Object)Serialized.Create(type);
        result.name = p_name;
        Fill(result, p_json);
        return result;
    }

    public static void Fill(object p_target, JsonElement p_json)
    {
        foreach (JsonProperty property in p_json.EnumerateObject())
        {
            if (property.Name == "class")
            {
                continue;
            }
            if (property.Name == "name" && p_target is Object named)
            {
                named.name = property.Value.GetString();
                continue;
            }
            MemberInfo member = Member(p_target.GetType(), property.Name);
            if (member is FieldInfo field)
            {
                field.SetValue(p_target, Read(property.Value, field.FieldType));
            }
            else if (member is PropertyInfo setter)
            {
                setter.SetValue(p_target, Read(property.Value, setter.PropertyType));
            }
            else
            {
                throw new InvalidOperationException("No field " + property.Name + " in " + p_target.GetType().Name);
            }
        }
    }

    static MemberInfo Member(Type p_type, string p_name)
    {
        for (Type type = p_type; type != null; type = type.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MemberInfo member = (MemberInfo)type.GetField(p_name, flags) ?? type.GetProperties(flags).FirstOrDefault(p => p.Name == p_name && p.CanWrite);
            if (member != null)
            {
                return member;
            }
        }
        return null;
    }

    public static object Read(JsonElement p_json, Type p_type)
    {
        if (p_json.ValueKind == JsonValueKind.Null)
        {
            return null;
        }
        if (p_type == typeof(string))
        {
            return p_json.GetString();
        }
        if (p_type.IsEnum)
        {
            return p_json.ValueKind == JsonValueKind.String ? Enum.Parse(p_type, p_json.GetString()) : Enum.ToObject(p_type, p_json.GetInt32());
        }
        if (p_type == typeof(bool))
        {
            return p_json.GetBoolean();
        }
        if (p_type.IsPrimitive)
        {
            return Convert.ChangeType(p_json.GetDouble(), p_type, CultureInfo.InvariantCulture);
        }
        Type element = Serialized.ListElement(p_type);
        if (element != null)
        {
            return Serialized.ReadList(p_json, p_type, element, Read);
        }
        if (typeof(Object).IsAssignableFrom(p_type))
        {
            if (p_json.ValueKind == JsonValueKind.String)
            {
                string path = p_json.GetString();
                return string.IsNullOrEmpty(path) ? null : Resources.Load(path, p_type) ?? Resources.Placeholder(path, p_type);
            }
            return ReadObject(p_json, p_type, string.Empty);
        }
        object value = Serialized.Create(p_type);
        Fill(value, p_json);
        return value;
    }
}

public static class JsonUtility
{
    public static string ToJson(object p_object)
    {
        return ToJson(p_object, false);
    }

    public static string ToJson(object p_object, bool p_prettyPrint)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = p_prettyPrint }))
            {
                WriteObject(writer, p_object);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    public static T FromJson<T>(string p_json)
    {
        return (T)FromJson(p_json, typeof(T));
    }

    public static object FromJson(string p_json, Type p_type)
    {
        // Any type is accepted here, Object subclasses included; Unity's FromJson works only with
        // plain classes and structs and rejects MonoBehaviour and ScriptableObject types.
        object result = RuntimeHelpers.GetUninitializedObject(p_type);
        FromJsonOverwrite(p_json, result);
        return result;
    }

    public static void FromJsonOverwrite(string p_json, object p_object)
    {
        using (JsonDocument document = JsonDocument.Parse(p_json))
        {
            ReadFields(document.RootElement, p_object);
        }
    }

    static void WriteObject(Utf8JsonWriter p_writer, object p_object)
    {
        p_writer.WriteStartObject();
        foreach (FieldInfo field in Serialized.Of(p_object.GetType()))
        {
            p_writer.WritePropertyName(field.Name);
            WriteValue(p_writer, field.GetValue(p_object), field.FieldType);
        }
        p_writer.WriteEndObject();
    }

    static void WriteValue(Utf8JsonWriter p_writer, object p_value, Type p_type)
    {
        if (p_type == typeof(string))
        {
            p_writer.WriteStringValue((string)p_value ?? string.Empty);
        }
        else if (p_type == typeof(bool))
        {
            p_writer.WriteBooleanValue((bool)p_value);
        }
        else if (p_type.IsEnum)
        {
            p_writer.WriteNumberValue(Convert.ToInt64(p_value));
        }
        else if (p_type == typeof(float))
        {
            p_writer.WriteNumberValue((float)p_value);
        }
        else if (p_type == typeof(double))
        {
            p_writer.WriteNumberValue((double)p_value);
        }
        else if (p_type.IsPrimitive)
        {
            p_writer.WriteNumberValue(Convert.ToInt64(p_value));
        }
        else if (Serialized.ListElement(p_type) != null)
        {
            p_writer.WriteStartArray();
            if (p_value != null)
            {
                foreach (object item in (IEnumerable)p_value)
                {
                    WriteValue(p_writer, item, Serialized.ListElement(p_type));
                }
            }
            p_writer.WriteEndArray();
        }
        else if (typeof(Object).IsAssignableFrom(p_type))
        {
            p_writer.WriteStartObject();
            p_writer.WriteNumber("instanceID", p_value is Object o && o ? o.GetInstanceID() : 0);
            p_writer.WriteEndObject();
        }
        else if (p_value == null)
        {
            WriteObject(p_writer, Serialized.Create(p_type));
        }
        else
        {
            WriteObject(p_writer, p_value);
        }
    }

    static void ReadFields(JsonElement p_json, object p_target)
    {
        foreach (FieldInfo field in Serialized.Of(p_target.GetType()))
        {
            JsonElement value;
            if (p_json.TryGetProperty(field.Name, out value))
            {
                field.SetValue(p_target, ReadValue(value, field.FieldType));
            }
        }
    }

    static object ReadValue(JsonElement p_json, Type p_type)
    {
        Type element = Serialized.ListElement(p_type);
        if (element != null)
        {
            return Serialized.ReadList(p_json, p_type, element, ReadValue);
        }
        if (typeof(Object).IsAssignableFrom(p_type))
        {
            return null;
        }
        if (p_json.ValueKind == JsonValueKind.Object)
        {
            object value = RuntimeHelpers.GetUninitializedObject(p_type);
            ReadFields(p_json, value);
            return value;
        }
        return AssetReader.Read(p_json, p_type);
    }
}
