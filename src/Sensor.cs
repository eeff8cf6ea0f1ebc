/*
 * Makes this object a box that reports Units touching it through enter and exit events. SetSensor
 * must run first, since it adds the collider and body the callbacks need.
 */
using UnityEngine;

public class Sensor : MonoBehaviour {
	BoxCollider2D boxCollider2D;
	Vector2 defaultSize;

	public delegate void EventCollisionEnter(Unit unit);
	public event EventCollisionEnter OnEventCollisionEnter;

	public delegate void EventCollisionExit(Unit unit);
	public event EventCollisionExit OnEventCollisionExit;

	public void SetSensor(float sizeX, float sizeY) {
		boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
		boxCollider2D.size = new Vector2(sizeX, sizeY);
		// Offsetting by half the size puts the box's lower-left corner on the origin: a size of
		// 4x2 covers 0..4 and 0..2.
		boxCollider2D.offset = new Vector2(sizeX / 2f, sizeY / 2f);
		Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
		rigidbody2D.simulated = true;
		rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
		// Dynamic but fully frozen, so contacts are reported while the body never moves.
		rigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
		defaultSize = new Vector2(sizeX, sizeY);
	}

	public Vector2 GetDefaultSize() {
		return defaultSize;
	}

	public BoxCollider2D GetBoxCollider2D() {
		return boxCollider2D;
	}

	void OnCollisionEnter2D(Collision2D col) {
		Unit unit = col.gameObject.GetComponent<Unit>();
		if (unit == null) return;
		if (OnEventCollisionEnter != null) OnEventCollisionEnter(unit);
	}

	void OnCollisionStay2D(Collision2D col) {
		Unit unit = col.gameObject.GetComponent<Unit>();
		if (unit == null) return;
		// Ongoing contact raises the enter event again each physics step, so handlers must cope
		// with repeats.
		if (OnEventCollisionEnter != null) OnEventCollisionEnter(unit);
	}

	void OnCollisionExit2D(Collision2D col) {
		Unit unit = col.gameObject.GetComponent<Unit>();
		if (unit == null) return;
		if (OnEventCollisionExit != null) OnEventCollisionExit(unit);
	}
}
