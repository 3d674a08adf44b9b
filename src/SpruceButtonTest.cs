/*
 * Logs a fixed message when Echo is called, confirming a click arrived.
 */
using UnityEngine;

public class SpruceButtonTest : MonoBehaviour
{
    public void Echo()
    {
        Debug.Log("SpruceButtonTest is alive and clicked!");
    }
}
