/*
 * Stateless static helpers that change one part of a GameObject's transform or SpriteRenderer at a
 * time, keeping the other components of each vector, plus creating prefabs and empty layer objects
 * under a parent and fitting a frozen 2D collider to a sprite. The color and alpha setters return
 * without change when no SpriteRenderer is present.
 */
using UnityEngine;

public class SpriteUtilities : MonoBehaviour
{
	////////////////////////////////////////////////////////////////////////////
	// Misc

	public static GameObject CreatePrefab(string uri, Transform transformValue)
	{
		GameObject prefab = Instantiate(Resources.Load<GameObject>(uri));
		// After reparenting, local x/y become 0 and x/y scale 1; z position and z scale stay as
		// the reparenting left them.
		SetParent(prefab, transformValue);

		return prefab;
	}

	public static void SetParent(GameObject obj, Transform transformValue)
	{
		obj.transform.SetParent(transformValue);
		SetPosition(obj, 0f, 0f);
		SetScale(obj, 1f, 1f);
	}

	////////////////////////////////////////////////////////////////////////////
	// Set values

	public static void SetAlpha(GameObject obj, float value)
	{
		SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
		if (spriteRenderer == null)
			return;

		// Color is a struct, so it is copied, changed and assigned back.
		Color c = spriteRenderer.color;
		c.a = value;

		spriteRenderer.color = c;
	}

	public static void SetColor(GameObject obj, string value)
	{
		SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
		if (spriteRenderer == null)
			return;

		spriteRenderer.color = ColorUtilities.ConvertHexToColor(value);
	}

	public static void SetDepth(GameObject obj, float depth)
	{
		var t = obj.transform.localPosition;
		t.z = depth;
		obj.transform.localPosition = t;
	}

	public static void SetPosition(GameObject obj, float x, float y)
	{
		var t = obj.transform.localPosition;
		t.x = x;
		t.y = y;
		obj.transform.localPosition = t;
	}

	public static void SetRotationX(GameObject obj, float x)
	{
		// Works on world rotation, not local rotation.
		var eulerAngles = obj.transform.rotation.eulerAngles;
		eulerAngles.x = x;
		obj.transform.rotation = Quaternion.Euler(eulerAngles);
	}

	public static void SetRotationY(GameObject obj, float y)
	{
		var eulerAngles = obj.transform.rotation.eulerAngles;
		eulerAngles.y = y;
		obj.transform.rotation = Quaternion.Euler(eulerAngles);
	}

	public static void SetRotationZ(GameObject obj, float z)
	{
		var eulerAngles = obj.transform.rotation.eulerAngles;
		eulerAngles.z = z;
		obj.transform.rotation = Quaternion.Euler(eulerAngles);
	}

	public static void SetScale(GameObject obj, float x, float y)
	{
		var t = obj.transform.localScale;
		t.x = x; t.y = y;
		obj.transform.localScale = t;
	}

	public static void SetDirection(GameObject obj, string direction)
	{
		var t = obj.transform.localScale;

		// Facing is the sign of x scale: x scale 2 becomes -2 for LEFT and stays 2 for RIGHT;
		// other directions change nothing.
		if (direction == Directions.LEFT)
		{
			if (t.x > 0)
			{
				t.x *= -1;
			}
		}

		if (direction == Directions.RIGHT)
		{
			if (t.x < 0)
			{
				t.x *= -1;
			}
		}

		obj.transform.localScale = t;
	}

	////////////////////////////////////////////////////////////////////////////
	// Distance

	public static float GetDistance(GameObject obj0, GameObject obj1)
	{
		float x0 = GetX(obj0);
		float x1 = GetX(obj1);

		// Absolute difference of local x: x0 = 5 and x1 = 2 give 3; a null object counts as x 0.
		if (x0 < x1)
		{
			return x1 - x0;
		}

		return x0 - x1;
	}

	public static float GetX(GameObject obj)
	{
		if (obj == null)
		{
			return 0;
		}

		return obj.transform.localPosition.x;
	}

	////////////////////////////////////////////////////////////////////////////
	// Components

	public static void AddRigidbody2D(GameObject obj, SpriteRenderer spriteRenderer = null, float offset = 1)
	{
		if (obj.GetComponent<Rigidbody2D>() == null)
		{
			obj.AddComponent<Rigidbody2D>();
		}

		// Freezes position and rotation so the physics engine does not move the body.
		obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

		if (obj.GetComponent<BoxCollider2D>() == null)
		{
			obj.AddComponent<BoxCollider2D>();
		}

		BoxCollider2D boxCollider2D = obj.GetComponent<BoxCollider2D>();

		if (spriteRenderer == null)
		{
			spriteRenderer = obj.GetComponent<SpriteRenderer>();
		}

		// The box is the sprite bounds widened in x by offset: a 2 by 3 sprite with offset 1 gives
		// 3 by 3. A SpriteRenderer with a sprite is required, from the argument or the object.
		Vector2 size = spriteRenderer.sprite.bounds.size;
		size.x += offset;
		boxCollider2D.size = size;
	}

	////////////////////////////////////////////////////////////////////////////
	// Misc

	/// <summary>
	/// Creates a layer.
	/// This function is used when layering game objects.
	/// For example, creating images from back to front for a parallax image.
	/// </summary>
	public static Transform CreateLayer(string layerName, Transform transform)
	{
		GameObject layer = new GameObject();
		layer.name = layerName;
		layer.transform.SetParent(transform);
		// Only local position is reset; rotation and scale are whatever the reparenting left.
		layer.transform.localPosition = Vector3.zero;

		return layer.transform;
	}
}
