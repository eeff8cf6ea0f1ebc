using UnityEngine;

// Moves the main camera: pans (PanCamera, then OnEventPanComplete), follows a target (FollowCamera) and zooms.
// A follow target set while a pan runs is followed once the pan is complete. Zoom 1 is the camera's size when the scene started; zoom 2 shows half as much.
public class CameraManager : MonoBehaviour
{
	private PanCamera panCamera;
	private FollowCamera followCamera;
	private float defaultSize;
	private float zoomFrom;
	private float zoomTo;
	private float zoomTime;
	private float zoomElapsed;
	private bool zooming;

	private static CameraManager _me;

	// Null when the scene has none. A destroyed manager is kept while none replaces it, so
	// listeners can still unsubscribe from its cameras while a scene is unloading.
	public static CameraManager Instance
	{
		get
		{
			if (_me == null)
			{
				CameraManager cameraManager = FindObjectOfType<CameraManager>();

				if (cameraManager != null)
				{
					_me = cameraManager;
					_me.Initialize();
				}
			}

			return _me;
		}
	}

	private void Awake()
	{
		_me = this;
		Initialize();
	}

	private void Initialize()
	{
		if (panCamera != null)
		{
			return;
		}

		Camera camera = Camera.main;
		GameObject cameraObject = camera != null ? camera.gameObject : gameObject;

		panCamera = cameraObject.GetComponent<PanCamera>();

		if (panCamera == null)
		{
			panCamera = cameraObject.AddComponent<PanCamera>();
		}

		followCamera = cameraObject.GetComponent<FollowCamera>();

		if (followCamera == null)
		{
			followCamera = cameraObject.AddComponent<FollowCamera>();
		}

		if (camera != null)
		{
			defaultSize = camera.orthographicSize;
		}
	}

	public PanCamera GetPanCamera()
	{
		return panCamera;
	}

	public FollowCamera GetFollowCamera()
	{
		return followCamera;
	}

	public void SetFollowTarget(GameObject target)
	{
		followCamera.SetFollowTarget(target);
	}

	public void PanTo(Vector2 position, float time)
	{
		followCamera.SetFollowTarget(null);
		panCamera.PanTo(position, time);
	}

	public void ZoomTo(float zoom, float time)
	{
		Camera camera = Camera.main;

		if (camera == null || zoom <= 0)
		{
			return;
		}

		zoomFrom = camera.orthographicSize;
		zoomTo = defaultSize / zoom;
		zoomTime = time;
		zoomElapsed = 0f;
		zooming = true;

		if (time <= 0)
		{
			UpdateZoom(1f);
		}
	}

	private void Update()
	{
		if (!zooming)
		{
			return;
		}

		zoomElapsed += Time.deltaTime;
		UpdateZoom(zoomElapsed / zoomTime);
	}

	private void UpdateZoom(float ratio)
	{
		if (ratio >= 1f)
		{
			ratio = 1f;
			zooming = false;
		}

		Camera camera = Camera.main;

		if (camera != null)
		{
			camera.orthographicSize = zoomFrom + (zoomTo - zoomFrom) * PanCamera.Ease(ratio);
		}
	}
}
