/*
 * Defines the protobuf-net reply that holds poro_sum and poro_num as required fields 1 and 2.
 * C_char_poro_update sends these same two values as fields 4 and 5, so tags must not be copied
 * between the two classes.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="S_char_poro_update")]
	public class S_char_poro_update : IExtensible
	{
		private int _poro_sum;
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="poro_sum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int poro_sum
		{
			get { return _poro_sum; }
			set { _poro_sum = value; }
		}
		private int _poro_num;
		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="poro_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int poro_num
		{
			get { return _poro_num; }
			set { _poro_num = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
