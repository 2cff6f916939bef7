/*
 * Protobuf serializer for ushort. Read ignores the incoming value and returns what the reader
 * decodes. Write unboxes the value as ushort for the writer.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    internal class UInt16Serializer : IProtoSerializer
    {
        /// <summary>
        /// The decoded number fully replaces any existing value, so none is needed.
        /// </summary>
        bool IProtoSerializer.RequiresOldValue
        {
            get { return false; }
        }

        bool IProtoSerializer.ReturnsValue
        {
            get { return true; }
        }

        private static readonly Type expectedType = typeof(UInt16);
        public virtual Type ExpectedType { get { return expectedType; } }

        public UInt16Serializer(TypeModel model) { }
        public virtual object Read(object value, ProtoReader source)
        {
            return source.ReadUInt16();
        }
        public virtual void Write(object value, ProtoWriter dest)
        {
            ProtoWriter.WriteUInt16((ushort)value, dest);
        }
    }
}
