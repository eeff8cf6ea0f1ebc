/*
 * Adds a component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class Edmond : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
