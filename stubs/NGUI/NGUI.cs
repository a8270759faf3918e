// Stand-in for the NGUI widget library: the widgets, tap-to-message hook and helpers the HUD scripts use.
using UnityEngine;

public class UIButton : Behaviour
{
    public bool isEnabled = true;
}

public class UIPanel : Behaviour
{
}

public class UILabel : Behaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UISprite : Behaviour
{
    public string spriteName;
}

public class UIFilledSprite : UISprite
{
    float fill = 1f;

    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

public class UIAnchor : Behaviour
{
    public Camera uiCamera;
}

public class UIButtonMessage : MonoBehaviour
{
    /// <summary>
    /// Only the click trigger exists here; NGUI's UIButtonMessage also offers press, hover and
    /// double-click triggers.
    /// </summary>
    public enum Trigger { OnClick }

    public GameObject target;
    public string functionName;
    public Trigger trigger;

    void OnClick()
    {
        UIButton button = GetComponent<UIButton>();
        if (enabled && (button == null || button.isEnabled))
            (target ? target : gameObject).SendMessage(functionName, gameObject);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActiveRecursively(state);
    }
}
