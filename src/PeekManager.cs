/*
 * Instance finds a PeekManager in the scene or, when none exists, creates a GameObject carrying
 * one, so it never returns null. The getters expose the peeked area and the peeking flag.
 */
using UnityEngine;

public class PeekManager : MonoBehaviour
{
	private Area peekArea;
	private bool peeking;

	private static PeekManager _me;

	public static PeekManager Instance
	{
		get
		{
			if (_me == null)
			{
				_me = FindObjectOfType<PeekManager>();
			}

			if (_me == null)
			{
				GameObject obj = new GameObject();
				obj.name = "PeekManager";
				_me = obj.AddComponent<PeekManager>();
			}

			return _me;
		}
	}

	public Area GetPeekArea()
	{
		return peekArea;
	}

	public bool GetPeeking()
	{
		return peeking;
	}
}
