/*
 * Defines the protobuf-net reply for one character, with char_id, char_name and char_desc followed
 * by rank_poro_sum and rank_poro_num, all required fields 1 to 5. Its numbering differs from the
 * request classes, which start with klsso, so each message type has its own layout and must be
 * decoded as the right type.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="S_char_info")]
	public class S_char_info : IExtensible
	{
		private int _char_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int char_id
		{
			get { return _char_id; }
			set { _char_id = value; }
		}
		private string _char_name;
		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="char_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string char_name
		{
			get { return _char_name; }
			set { _char_name = value; }
		}
		private string _char_desc;
		[global::ProtoBuf.ProtoMember(3, IsRequired=true, Name="char_desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string char_desc
		{
			get { return _char_desc; }
			set { _char_desc = value; }
		}
		private int _rank_poro_sum;
		/// <summary>
		/// rank_poro_sum is field 4 here, while poro_sum is field 1 in S_char_poro_update, so
		/// similar names do not mean matching tags.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired=true, Name="rank_poro_sum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_poro_sum
		{
			get { return _rank_poro_sum; }
			set { _rank_poro_sum = value; }
		}
		private int _rank_poro_num;
		[global::ProtoBuf.ProtoMember(5, IsRequired=true, Name="rank_poro_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_poro_num
		{
			get { return _rank_poro_num; }
			set { _rank_poro_num = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
