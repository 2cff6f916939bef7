// Replaces 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection, known by its name (the
// art is a placeholder).
[System.Serializable]
public class tk2dSpriteDefinition
{
	public string name;
}
