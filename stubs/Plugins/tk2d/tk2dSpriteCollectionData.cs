// Replaces 2D Toolkit's tk2dSpriteCollectionData: the sprites of a collection, by id (index) and
// name. The art is a placeholder, so a name the code asks for that is not there yet is added as a
// blank sprite.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	/// <summary>
	/// The id of the sprite named name (added if missing).
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
			if (spriteDefinitions[i].name == name) return i;
		System.Array.Resize(ref spriteDefinitions, spriteDefinitions.Length + 1);
		spriteDefinitions[spriteDefinitions.Length - 1] = new tk2dSpriteDefinition { name = name };
		return spriteDefinitions.Length - 1;
	}
}
