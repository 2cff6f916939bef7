/*
 * Decorator that stores a Uri as its AbsoluteUri string through the wrapped serializer. On read,
 * the string is turned back into a Uri.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    internal sealed class UriDecorator : ProtoDecoratorBase
    {
        private static readonly Type expectedType = typeof(System.Uri);
        public override Type ExpectedType { get { return expectedType; } }

        public override bool RequiresOldValue { get { return false; } }

        public override bool ReturnsValue { get { return true; } }

        public UriDecorator(TypeModel model, IProtoSerializer tail) : base(tail) { }

        public override void Write(object value, ProtoWriter dest)
        {
            Tail.Write(((System.Uri)value).AbsoluteUri, dest);
        }

        public override object Read(object value, ProtoReader source)
        {
            string s = (string)Tail.Read(null, source);
            // Empty text reads back as null. Other text goes to the Uri constructor, which throws
            // if it cannot parse it.
            return s.Length == 0 ? null : new System.Uri(s);
        }
    }
}
