/*
 * Caches every Sprite under a Resources path and finds one by exact name in that cache or a given
 * list, returning null if no list exists or nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteComponent : MonoBehaviour
{
	protected List<Sprite> sprites;

	public List<Sprite> LoadSprites(string directory)
	{
		sprites = new List<Sprite>(Resources.LoadAll<Sprite>(directory));

		return sprites;
	}

	public Sprite GetSprite(string name, List<Sprite> spritesToUse = null)
	{
		if (spritesToUse == null)
		{
			spritesToUse = sprites;
		}

		if (spritesToUse != null)
		{
			foreach (Sprite sprite in spritesToUse)
			{
				if (sprite.name == name)
				{
					return sprite;
				}
			}
		}

		return null;
	}
}
