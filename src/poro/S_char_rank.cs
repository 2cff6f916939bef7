/*
 * Defines a protobuf-net reply with two repeated lists of Rank_char, rank_poro_sum as field 1 and
 * rank_poro_num as field 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="S_char_rank")]
	public class S_char_rank : IExtensible
	{
		/// <summary>
		/// The list is readonly and has no setter, so protobuf-net adds decoded rows into this
		/// instance, and an absent field leaves it empty rather than null.
		/// </summary>
		private readonly List<Rank_char> _rank_poro_sum = new List<Rank_char>();
		[global::ProtoBuf.ProtoMember(1, Name="rank_poro_sum", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<Rank_char> rank_poro_sum
		{
			get { return _rank_poro_sum; }
		}
		
		private readonly List<Rank_char> _rank_poro_num = new List<Rank_char>();
		[global::ProtoBuf.ProtoMember(2, Name="rank_poro_num", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<Rank_char> rank_poro_num
		{
			get { return _rank_poro_num; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
