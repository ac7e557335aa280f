// Stand-in for MsgPack-CLI's MessagePackSerializer (MsgPack.Serialization): hands packing on to the MessagePack package.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace MsgPack.Serialization
{
    public abstract class MessagePackSerializer
    {
        internal static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(new Resolver());

        public static MessagePackSerializer<T> Get<T>()
        {
            // A new serializer is made on each call, while MsgPack-CLI's Get<T> hands back the one
            // cached in its default context.
            return new MessagePackSerializer<T>();
        }

        // Contractless: public members, or a [DataContract] type's [DataMember]s (private too);
        // classes derived from List<E> or Dictionary<K, V> (e.g. LDExtraDataSet) go as their items;
        // the game's classes without a parameterless constructor go field by field.
        sealed class Resolver : IFormatterResolver
        {
            readonly ConcurrentDictionary<Type, object> cache = new ConcurrentDictionary<Type, object>();

            public IMessagePackFormatter<T> GetFormatter<T>()
            {
                return (IMessagePackFormatter<T>)cache.GetOrAdd(typeof(T), t =>
                {
                    Type b = t.BaseType;
                    Type d = b != null && b.IsGenericType && !t.IsGenericType ? b.GetGenericTypeDefinition() : null;
                    if (d == typeof(List<>))
                    {
                        return Activator.CreateInstance(typeof(GenericCollectionFormatter<,>).MakeGenericType(b.GetGenericArguments()[0], t));
                    }
                    if (d == typeof(Dictionary<,>))
                    {
                        Type[] a = b.GetGenericArguments();
                        return Activator.CreateInstance(typeof(GenericDictionaryFormatter<,,>).MakeGenericType(a[0], a[1], t));
                    }
                    if (t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) == null && !typeof(Delegate).IsAssignableFrom(t))
                    {
                        return Activator.CreateInstance(typeof(FieldFormatter<>).MakeGenericType(t));
                    }
                    // Contractless formatters write objects as maps keyed by member name, while
                    // MsgPack-CLI writes them as arrays in member order by default, so the bytes
                    // differ.
                    return t.IsDefined(typeof(DataContractAttribute), false) ? ContractlessStandardResolverAllowPrivate.Instance.GetFormatter<T>() : ContractlessStandardResolver.Instance.GetFormatter<T>();
                });
            }
        }
    }

    // A map of field names to values, read back into an object made without a constructor.
    sealed class FieldFormatter<T> : IMessagePackFormatter<T>
    {
        static readonly FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => typeof(T).IsDefined(typeof(DataContractAttribute), false) ? f.IsDefined(typeof(DataMemberAttribute), false) : f.IsPublic).ToArray();

        public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            writer.WriteMapHeader(fields.Length);
            foreach (FieldInfo f in fields)
            {
                writer.Write(f.Name);
                global::MessagePack.MessagePackSerializer.Serialize(f.FieldType, ref writer, f.GetValue(value), options);
            }
        }

        public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return default(T);
            }
            T value = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            for (int n = reader.ReadMapHeader(); n > 0; n--)
            {
                string name = reader.ReadString();
                FieldInfo f = Array.Find(fields, x => x.Name == name);
                if (f == null)
                {
                    reader.Skip();
                }
                else
                {
                    f.SetValue(value, global::MessagePack.MessagePackSerializer.Deserialize(f.FieldType, ref reader, options));
                }
            }
            return value;
        }
    }

    public sealed class MessagePackSerializer<T> : MessagePackSerializer
    {
        internal MessagePackSerializer()
        {
        }

        public void Pack(Stream stream, T objectTree)
        {
            global::MessagePack.MessagePackSerializer.Serialize(stream, objectTree, Options);
        }

        public T Unpack(Stream stream)
        {
            return global::MessagePack.MessagePackSerializer.Deserialize<T>(stream, Options);
        }
    }
}
