/*
 * Bobs the object up and down between its starting local y and a point distance below it. Each
 * fixed step changes y by speed, and the direction reverses once y passes either end.
 */
using UnityEngine;

public class Bobber : MonoBehaviour
{
    public float defaultY;

    private bool up;

    public float distance = 1.5f;

    public float speed = 0.001f;

    private void Awake()
    {
        // The starting local y is the top of the bob range.
        this.defaultY = base.transform.localPosition.y;
    }

    private void FixedUpdate()
    {
        float y = base.transform.localPosition.y;
        if (this.up)
        {
            y += this.speed;
        }
        else
        {
            y -= this.speed;
        }
        
        if (this.up)
        {
            if (y > this.defaultY)
            {
                this.up = false;
            }
        }
        else if (y < this.defaultY - this.distance)
        {
            this.up = true;
        }
        SpriteUtilities.SetPosition(base.gameObject, base.transform.localPosition.x, y);
    }
}
