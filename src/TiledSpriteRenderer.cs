using UnityEngine;

// A sprite tiled over a size; an area's back wall ("Background/Box/BackWall") gives the area its bounds.
public class TiledSpriteRenderer : MonoBehaviour
{
	public Vector2 size;
}
