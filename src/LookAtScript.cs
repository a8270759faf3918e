/*
 * Faces the main camera after each frame's movement, only between OnPoolRemoval and OnPoolReturn.
 */
using UnityEngine;

public class LookAtScript : MonoBehaviour, TileStateController
{
    private bool isActive = false;

    public void OnPoolRemoval()
    {
        isActive = true;
    }

    public void OnPoolReturn()
    {
        isActive = false;
    }

    private void LateUpdate()
    {
        if (isActive)
            transform.LookAt(Camera.main.transform.position);
    }
}
