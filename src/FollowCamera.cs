/*
 * Each LateUpdate sets the camera's x to its target's x and keeps the camera's own y. The x is
 * clamped so the view stays within the width of the target unit's area; with no area bounds found
 * (zero), it is not clamped. Nothing moves while a PanCamera on the same object is panning.
 */
using UnityEngine;

// Keeps its camera over a target's x, held inside the bounds of the target unit's area.
public class FollowCamera : MonoBehaviour
{
	private GameObject target;

	public void SetFollowTarget(GameObject value)
	{
		target = value;
		Follow();
	}

	private void LateUpdate()
	{
		Follow();
	}

	private void Follow()
	{
		if (target == null)
		{
			return;
		}

		PanCamera panCamera = GetComponent<PanCamera>();

		if (panCamera != null && panCamera.GetPanning())
		{
			return;
		}

		float x = target.transform.position.x;
		Vector2 bounds = GetAreaBounds();
		Camera camera = GetComponent<Camera>();

		if (bounds.x > 0 && camera != null)
		{
			// Half the view width in world units. With size 5 on 1920×1080 it is about 8.89, so an
			// area 30 wide gives a limit of 6.11. An area narrower than the view pins x to 0.
			float halfWidth = camera.orthographicSize * Screen.width / Screen.height;
			float limit = bounds.x / 2f - halfWidth;

			if (limit < 0)
			{
				limit = 0;
			}

			if (x > limit)
			{
				x = limit;
			}

			if (x < -limit)
			{
				x = -limit;
			}
		}

		SpriteUtilities.SetPosition(gameObject, x, transform.localPosition.y);
	}

	private Vector2 GetAreaBounds()
	{
		Unit unit = target.GetComponent<Unit>();

		if (unit == null || unit.GetUnitData() == null || AreaManager.Instance == null || AreaManager.Instance.dictUnitDataAreaData == null)
		{
			return Vector2.zero;
		}

		AreaData areaData = AreaManager.Instance.GetDictUnitDataAreaData(unit.GetUnitData());

		if (areaData == null || AreaManager.Instance.dictAreas == null)
		{
			return Vector2.zero;
		}

		Area area = AreaManager.Instance.GetArea(areaData.id);

		if (area == null)
		{
			return Vector2.zero;
		}

		return area.GetBounds();
	}
}
