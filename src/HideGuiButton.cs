/*
 * At start, makes the pause/resume button send HideGui to this object; each press flips the pause
 * menu's whole hierarchy between hidden and shown, with hidden tracking which way.
 */
using UnityEngine;

public class HideGuiButton : MonoBehaviour
{
    public UIButton pauseResumeButton;
    public UIPanel pauseMenu;

    private bool hidden = false;
	
	private void Start () 
    {
        UIButtonMessage message = pauseResumeButton.gameObject.AddComponent<UIButtonMessage>();
        message.target = gameObject;
        message.functionName = "HideGui";	
    }

    private void HideGui()
    {
        if (!hidden)
        {
            pauseMenu.gameObject.SetActiveRecursively(false);
            hidden = true;
        }
        else
        {
            pauseMenu.gameObject.SetActiveRecursively(true);
            hidden = false;
        }
    }
}
