/*
 * Only stores the name given at construction, and no shown member reads it back.
 */
using UnityEngine;
using ProtoBuf;
using poro;
public  class RpcInit{
	private string name;
	public RpcInit(string name){
		this.name=name;
	}
}
