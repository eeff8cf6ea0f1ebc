using UnityEngine;

/// <summary>
/// Hides the cursor after about 300 frames without mouse movement; any movement shows it again and
/// restarts the count.
/// </summary>
public class FadeCursor : CustomCursor 
{
    int fadeCount;
    int maxFade = 300;

    void Update()
    {
        if (fadeCount <= 0)
        {
            Cursor.visible = false;
        }
        else
        {
            fadeCount--;
        }

        if (fadeCount == maxFade)
        {
            return;
        }

        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0) 
        {
            Cursor.visible = true;
            fadeCount = maxFade;
        }
    }
}
