/*
 * Defines a protobuf-net message with the same three required fields as C_char_info, klsso,
 * user_id and char_id numbered 1 to 3. For equal values the two types serialize to identical
 * bytes, so only the type chosen at decode time tells them apart.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="C_char_single_rank")]
	public class C_char_single_rank : IExtensible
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
		/// <summary>
		/// Holds unknown fields read from the wire, so they are written back when the object is
		/// serialized again.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
