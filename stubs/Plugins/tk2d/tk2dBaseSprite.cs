// Replaces 2D Toolkit's tk2dBaseSprite: a sprite of a collection (by id or name), with a colour
// and a mesh scale (kept; nothing is drawn). A sprite without a collection keeps the name alone.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] protected tk2dSpriteCollectionData collection;
	[SerializeField] protected int _spriteId;
	[SerializeField] protected tk2dSpriteDefinition _definition;
	[SerializeField] protected Color _color = Color.white;
	[SerializeField] protected Vector3 _scale = Vector3.one;

	public int spriteId
	{
		get { return _spriteId; }
	}

	/// <summary>
	/// The sprite shown.
	/// </summary>
	public tk2dSpriteDefinition CurrentSprite
	{
		get { return _definition; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public bool SetSprite(string spriteName)
	{
		if (collection != null) return SetSprite(collection, spriteName);
		_spriteId = -1;
		_definition = new tk2dSpriteDefinition { name = spriteName };
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		return SetSprite(newCollection, newCollection.GetSpriteIdByName(spriteName));
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		if (newSpriteId < 0 || newSpriteId >= newCollection.spriteDefinitions.Length) return false;
		collection = newCollection;
		_spriteId = newSpriteId;
		_definition = newCollection.spriteDefinitions[newSpriteId];
		return true;
	}
}
