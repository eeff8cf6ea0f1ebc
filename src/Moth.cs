/*
 * Hovers around its starting local position. Each time it is idle it adds a TargetMover toward a
 * random point 0.3 to 1 units away on each axis, with a random sign per axis. It destroys the
 * mover on arrival, so the next Update picks a new point.
 */
using UnityEngine;

public class Moth : Spiner {
    private float minRange = 0.3f;
    private float maxRange = 1f;
    private float speed = 0.1f;
    private Vector2 defaultPos;
    private TargetMover targetMover;

    protected override void Awake() {
        base.Awake();
        SetAnimation("fly", true);
    }

    private void Start() {
        // The anchor is taken in Start, so any position set after Awake is kept.
        defaultPos = transform.localPosition;
    }

    private void Update() {
        if(targetMover == null) {
            Fly();
        }
    }

    private void Fly () {
        float x = 0f;
        if (DataUtilities.GetRandomBoolean()) {
            x = defaultPos.x + Random.Range(minRange, maxRange);
        } else {
            x = defaultPos.x - Random.Range(minRange, maxRange);
        }
        float y = 0f;
        if (DataUtilities.GetRandomBoolean()) {
            y = defaultPos.y + Random.Range(minRange, maxRange);
        } else {
            y = defaultPos.y - Random.Range(minRange, maxRange);
        }
        targetMover = gameObject.AddComponent<TargetMover>();
        targetMover.SetSpeed(speed);
        targetMover.SetTarget(new Vector2(x, y));
        targetMover.OnEventMoved += HandleEventMoved;
    }

    private void HandleEventMoved() {
        targetMover.OnEventMoved -= HandleEventMoved;
        // Setting the field to null lets Update start the next flight.
        Destroy(targetMover);
        targetMover = null;
    }

    private void OnDestroy() {
        if(targetMover != null) {
            targetMover.OnEventMoved -= HandleEventMoved;
        }
    }
}
