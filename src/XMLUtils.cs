/*
 * Wraps XmlSerializer to turn XML strings or files into objects and objects into XML strings. Only
 * the overload taking extra types goes through a cache keyed by type names; the others build a new
 * serializer per call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class XMLUtils
{
    /// <summary>
    /// Guarded by a lock on the dictionary itself for every read and write.
    /// </summary>
    private static readonly Dictionary<string, XmlSerializer> serializerCache = new Dictionary<string, XmlSerializer>();

    private static XmlSerializer GetSerializer(Type type, Type[] extraTypes)
    {
        // The key joins the assembly-qualified names of the root type and each extra type with '|'
        // in order. The same types in another order get their own serializer, and a null entry
        // adds an empty segment.
        var key = type.AssemblyQualifiedName;
        if (extraTypes != null)
            foreach (var t in extraTypes)
                key += "|" + (t == null ? "" : t.AssemblyQualifiedName);
        lock (serializerCache)
        {
            XmlSerializer serializer;
            if (!serializerCache.TryGetValue(key, out serializer))
            {
                serializer = new XmlSerializer(type, extraTypes);
                serializerCache[key] = serializer;
            }
            return serializer;
        }
    }

    public static T ParseMessage<T>(string message) where T : class
    {
        var stringReader = new StringReader(message);
        var serializer = new XmlSerializer(typeof(T));
        var cs = serializer.Deserialize(stringReader) as T;
        // dispose
        stringReader.Close();
        return cs;
    }

    public static T ParseMessageFromFile<T>(string path) where T : class
    {
        // FileMode.Open throws if the path does not exist.
        var openStream = new FileStream(path, FileMode.Open);
        var serializer = new XmlSerializer(typeof(T));
        var cs = serializer.Deserialize(openStream) as T;
        // dispose
        openStream.Close();
        return cs;
    }
    
    public static string ConvertToString<T>(T message) where T : class
    {
        var stringWriter = new StringWriter();
        var serializer = new XmlSerializer(typeof(T));
        serializer.Serialize(stringWriter, message);
        string stringOfData = stringWriter.ToString();
        // dispose
        stringWriter.Close();

        return stringOfData;
    }
    
    /// <summary>
    /// The framework caches only serializers built from just a type (or a type and namespace).
    /// Building one with extra types on each call would generate a new assembly every time, so this
    /// overload reuses GetSerializer.
    /// </summary>
    public static string ConvertToString<T>(T message, Type[] extraTypes) where T : class
    {
        var stringWriter = new StringWriter();
        var serializer = GetSerializer(typeof(T), extraTypes);
        serializer.Serialize(stringWriter, message);
        string stringOfData = stringWriter.ToString();
        // dispose
        stringWriter.Close();

        return stringOfData;
    }
}
