/*
 * Defines a protobuf-net message with only klsso and user_id, as required fields 1 and 2, and
 * unlike the char-level requests it carries no char_id.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="C_char_rank")]
	public class C_char_rank : IExtensible
	{
		private string _klsso;
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="klsso", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string klsso
		{
			get { return _klsso; }
			set { _klsso = value; }
		}
		/// <summary>
		/// user_id uses TwosComplement, a plain varint, so a small positive id encodes in one or
		/// two bytes.
		/// </summary>
		private int _user_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
