// Stand-in for MsgPack-CLI's MessagePackSerializer (MsgPack.Serialization): hands packing on to the MessagePack package.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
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
            return new MessagePackSerializer<T>();
        }

        // Contractless: public members, or a [DataContract] type's [DataMember]s (private too);
        // classes derived from List<E> or Dictionary<K, V> (e.g. LDExtraDataSet) go as their items.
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
                    return t.IsDefined(typeof(DataContractAttribute), false) ? ContractlessStandardResolverAllowPrivate.Instance.GetFormatter<T>() : ContractlessStandardResolver.Instance.GetFormatter<T>();
                });
            }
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
