/*
 * Protobuf serializer for uint. Read returns the reader's decoded number, and Write unboxes the
 * value as uint before writing it.
 */
using ProtoBuf.Meta;
using System;

namespace ProtoBuf.Serializers
{
    internal sealed class UInt32Serializer : IProtoSerializer
    {
        bool IProtoSerializer.RequiresOldValue
        {
            get { return false; }
        }

        /// <summary>
        /// Tells the caller to store Read's result as the member's new value.
        /// </summary>
        bool IProtoSerializer.ReturnsValue
        {
            get { return true; }
        }

        private static readonly Type expectedType = typeof(UInt32);
        public Type ExpectedType { get { return expectedType; } }

        public UInt32Serializer(TypeModel model) { }
        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt32();
        }
        public void Write(object value, ProtoWriter dest)
        {
            ProtoWriter.WriteUInt32((uint)value, dest);
        }
    }
}
