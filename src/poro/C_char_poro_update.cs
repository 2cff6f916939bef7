/*
 * Defines a protobuf-net message that sends klsso, user_id, char_id, poro_sum and poro_num as
 * required fields 1 to 5. Values are identified on the wire by field number, not by name or
 * property order, so renumbering breaks compatibility with the other side.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="C_char_poro_update")]
	public class C_char_poro_update : IExtensible
	{
		private string _klsso;
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="klsso", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string klsso
		{
			get { return _klsso; }
			set { _klsso = value; }
		}
		private int _user_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private int _char_id;
		[global::ProtoBuf.ProtoMember(3, IsRequired=true, Name="char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int char_id
		{
			get { return _char_id; }
			set { _char_id = value; }
		}
		private int _poro_sum;
		/// <summary>
		/// IsRequired=true makes protobuf-net write poro_sum even when it holds the default 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired=true, Name="poro_sum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int poro_sum
		{
			get { return _poro_sum; }
			set { _poro_sum = value; }
		}
		private int _poro_num;
		[global::ProtoBuf.ProtoMember(5, IsRequired=true, Name="poro_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int poro_num
		{
			get { return _poro_num; }
			set { _poro_num = value; }
		}
		/// <summary>
		/// Backs IExtensible, and Extensible.GetExtensionObject creates it only when
		/// createIfMissing is true.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
