/*
 * Defines a protobuf-net request that carries klsso, user_id and char_id as required fields 1 to
 * 3. The two ints use TwosComplement, meaning plain varints, so a negative value takes ten bytes
 * on the wire. The extension object keeps fields that the contract does not declare, so unknown
 * data survives a round trip.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="C_char_info")]
	public class C_char_info : IExtensible
	{
		private string _klsso;
		private int _user_id;
		private int _char_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="klsso", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string klsso
		{
			get { return _klsso; }
			set { _klsso = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired=true, Name="char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int char_id
		{
			get { return _char_id; }
			set { _char_id = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
