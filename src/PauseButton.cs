/*
 * On enable, deactivates itself again when its parent object is inactive.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    void OnEnable()
    {
        if (!transform.parent.gameObject.active)
            gameObject.active = false;
	}
}
