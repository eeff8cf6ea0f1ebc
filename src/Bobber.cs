using UnityEngine;

public class Bobber : MonoBehaviour
{
    public float defaultY;

    private bool up;

    public float distance = 1.5f;

    public float speed = 0.001f;

    private void Awake()
    {
        this.defaultY = base.transform.localPosition.y;
    }

    private void FixedUpdate()
    {
        float num = base.transform.localPosition.y;
        if (this.up)
        {
            num += this.speed;
        }
        else
        {
            num -= this.speed;
        }
        
        if (this.up)
        {
            if (num > this.defaultY)
            {
                this.up = false;
            }
        }
        else if (num < this.defaultY - this.distance)
        {
            this.up = true;
        }
        SpriteUtilities.SetPosition(base.gameObject, base.transform.localPosition.x, num);
    }
}
