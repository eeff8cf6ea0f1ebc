/*
 * Replaces the system cursor at Awake with the texture at imageUri, with the hotspot at top-left.
 */
using UnityEngine;

public class CustomCursor : MonoBehaviour 
{
    public string imageUri = "Images/cursor";

    void Awake()
    {
        Texture2D texture = Resources.Load<Texture2D>(imageUri);
        Cursor.SetCursor(texture, Vector2.zero, CursorMode.Auto);
    }
}
