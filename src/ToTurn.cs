/*
 * Component whose Start and Update hooks are empty, so it does nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ToTurn : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
