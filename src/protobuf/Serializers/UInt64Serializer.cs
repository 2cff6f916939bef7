/*
 * Protobuf serializer for ulong. Read ignores the current value and returns the decoded number,
 * and Write hands the unboxed value to the writer.
 */
using ProtoBuf.Meta;
using System;

namespace ProtoBuf.Serializers
{
    internal sealed class UInt64Serializer : IProtoSerializer
    {
        bool IProtoSerializer.RequiresOldValue
        {
            get { return false; }
        }

        bool IProtoSerializer.ReturnsValue
        {
            get { return true; }
        }

        private static readonly Type expectedType = typeof(UInt64);
        public Type ExpectedType { get { return expectedType; } }

        public UInt64Serializer(TypeModel model) { }
        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt64();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // Unboxing needs an actual ulong; a boxed value of any other type throws
            // InvalidCastException.
            ProtoWriter.WriteUInt64((ulong)value, dest);
        }
    }
}
