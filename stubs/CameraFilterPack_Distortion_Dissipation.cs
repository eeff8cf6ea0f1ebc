// Stand-in for the Camera Filter Pack's CameraFilterPack_Distortion_Dissipation (a screen shader; here only its settings).
using UnityEngine;

public class CameraFilterPack_Distortion_Dissipation : MonoBehaviour
{
    [Range(0f, 2.99f)] public float Dissipation = 1f;
}
