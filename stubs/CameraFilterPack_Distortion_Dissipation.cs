// Stand-in for the Camera Filter Pack's CameraFilterPack_Distortion_Dissipation (a screen shader; here only its settings).
using UnityEngine;

public class CameraFilterPack_Distortion_Dissipation : MonoBehaviour
{
    [Range(0f, 2.99f)] public float Dissipation = 1f;
    [Range(0f, 16f)] public float Colors = 11f;
    [Range(0f, 10f)] public float Green = 1f;
    [Range(0f, 10f)] public float Speed = 1f;
    [Range(0f, 1f)] public float Fade = 1f;
}
