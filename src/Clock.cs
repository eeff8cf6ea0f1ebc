/*
 * Turns the hour and minute hand children to the local system time every frame.
 */
using UnityEngine;
using System;

public class Clock : MonoBehaviour {
    private GameObject hourHand;
    private GameObject minuteHand;

    private void Awake() {
        hourHand = transform.Find("HourHand").gameObject;
        minuteHand = transform.Find("MinuteHand").gameObject;
    }

    private float GetHourAngle() {
        // Negative angles turn the hands clockwise. Minutes are ignored, so the hour hand jumps
        // once an hour; at 15:00, for example, it is -450, the same as -90.
        return 0 - DateTime.Now.Hour / (float)12 * 360;
    }

    private float GetMinuteAngle() {
        return 0 - DateTime.Now.Minute / (float)60 * 360;
    }

    private void Update() {
        SpriteUtilities.SetRotationZ(hourHand, GetHourAngle());
        SpriteUtilities.SetRotationZ(minuteHand, GetMinuteAngle());
    }
}
