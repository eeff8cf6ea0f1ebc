using UnityEngine;

// A hiding place in an area (objects tagged "shelter"); Area keeps them in GetShelters().
public class Shelter : MonoBehaviour
{
}
