using UnityEngine;

// Clea's costume; Clea adds it to her unit.
public class CostumeHandler : MonoBehaviour
{
}
