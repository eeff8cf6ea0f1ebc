/*
 * Instance searches the scene whenever nothing is cached, including after the cached object is
 * destroyed.
 */
using UnityEngine;

public class Globals : MonoBehaviour
{
    private static Globals _me;

    public static Globals Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<Globals>();
            }

            return _me;
        }
    }
}
