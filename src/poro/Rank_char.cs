/*
 * Describes one leaderboard row, with rank_id, char_id, char_name, char_desc and score as required
 * fields 1 to 5. S_char_rank and S_char_single_rank nest these rows in their lists, and UserData
 * keeps such rows in its rank arrays and matches them to the player by char_id.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="Rank_char")]
	public class Rank_char : IExtensible
	{
		private int _rank_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="rank_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_id
		{
			get { return _rank_id; }
			set { _rank_id = value; }
		}
		private int _char_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int char_id
		{
			get { return _char_id; }
			set { _char_id = value; }
		}
		private string _char_name;
		/// <summary>
		/// Strings use DataFormat.Default, which protobuf-net writes as length-prefixed UTF-8.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired=true, Name="char_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string char_name
		{
			get { return _char_name; }
			set { _char_name = value; }
		}
		private string _char_desc;
		[global::ProtoBuf.ProtoMember(4, IsRequired=true, Name="char_desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string char_desc
		{
			get { return _char_desc; }
			set { _char_desc = value; }
		}
		private int _score;
		/// <summary>
		/// score is a signed varint, so a negative score costs ten bytes on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired=true, Name="score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int score
		{
			get { return _score; }
			set { _score = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
