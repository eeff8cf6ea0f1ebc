/*
 * Animates a small sprite marker over an object. SetUp pops it in from half the collider height
 * while it grows and turns to face forward, and Remove plays the reverse. The end-of-animation
 * event destroys the object only once Remove has set the removing flag, so the end of the entry
 * animation does nothing.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
    private float animateTime = 0.5f;

    private SpriteAnimator spriteAnimator;
    private float startY;
    private bool removing;

	public void SetUp(string spriteValue, BoxCollider2D boxCollider2D, float indicatorPos)
	{
		SpriteComponent spriteComponent = gameObject.AddComponent<SpriteComponent>();

        spriteComponent.LoadSprites("Images/Indicators");

		Sprite sprite;

        sprite = spriteComponent.GetSprite("indicators_" + spriteValue);

		// When the sprite isn't found no animator is created, so a later Remove destroys the
		// object at once.
		if (sprite == null)
		{
			return;
		}

        GetComponent<SpriteRenderer>().sprite = sprite;

        startY = boxCollider2D.size.y / 2;

        SpriteUtilities.SetPosition(gameObject, 0, startY);
        SpriteUtilities.SetScale(gameObject, 0, 0);
        SpriteUtilities.SetRotationY(gameObject, 90);

        spriteAnimator = gameObject.AddComponent<SpriteAnimator>();
        spriteAnimator.OnEventEndAnimation += HandleEventEndAnimation;

        // Zero means no position was given, and the marker then rises to the full collider height,
        // twice its starting offset.
        if (indicatorPos == 0)
        {
            spriteAnimator.MoveYTo(boxCollider2D.size.y, animateTime);
        }
        else
        {
            spriteAnimator.MoveYTo(indicatorPos, animateTime);
        }

        spriteAnimator.RotateYTo(0, animateTime);
        spriteAnimator.ScaleTo(1, animateTime);
    }

    public void Remove()
    {
        removing = true;

        if (spriteAnimator == null)
        {
            Destroy(gameObject);
            return;
        }

        spriteAnimator.MoveYTo(startY, animateTime);
        spriteAnimator.RotateYTo(90, animateTime);
        spriteAnimator.ScaleTo(0, animateTime);
    }

    private void OnDestroy()
    {
        if (spriteAnimator != null)
        {
            spriteAnimator.OnEventEndAnimation -= HandleEventEndAnimation;
        }
    }

    private void HandleEventEndAnimation()
    {
        if (removing)
        {
            Destroy(gameObject);
        }
	}
}
