/*
 * Drives the in-game HUD widgets. Awake points the anchors at the GameHud camera, hides the
 * distance panel and shows zero gems. UpdateGemText formats the gem count and widens its box to
 * fit, and MeterFill lights the multiplier sprite for a level and, at level 4, plays a shine frame
 * sweep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameHUD : MonoBehaviour
{

    public UIAnchor leftAnchor;
    public UIAnchor rightAnchor;
    public UIAnchor upperCenterAnchor;
    public UIAnchor bottomRightAnchor;
    public UILabel bonusText;
    public UIFilledSprite scoreProgBar;
    public UIButton pauseButton;
    public UIPanel distancePanel;
    public UISprite x1, x2, x3, x4;
    public List<UISprite> gemShine;
    public ParticleSystem meterFillParticles;

    public UISprite scoreBox;
    public UILabel scoreText;
    public UISprite gemBox;
    public UISprite gemSprite;
    [SerializeField]
    private UILabel gemText;
    private int gemTextNumber;

    public int GemTextNumber
    {
        get { return this.gemTextNumber; }
    }

    private void Awake()
    {
        // Needs the GameHud instance and its camera ready before this Awake runs; the upper and
        // bottom anchors are optional, the left and right ones are not.
        GameHud gameHud = GameHud.GetInstance;
        leftAnchor.uiCamera = gameHud.guiCamera;
        rightAnchor.uiCamera = gameHud.guiCamera;
        if (upperCenterAnchor != null)
        {
            upperCenterAnchor.uiCamera = gameHud.guiCamera;
        }
        if (bottomRightAnchor != null)
        {
            bottomRightAnchor.uiCamera = gameHud.guiCamera;
        }

        NGUITools.SetActive(distancePanel.gameObject, false);
        UpdateGemText(0);
    }

    public void UpdateGemText(int numOfGems)
    {
        string tmpNumOfGemsStr = numOfGems.ToString();
        int gemNumSize = tmpNumOfGemsStr.Length;
        // One digit gets three spaces of padding, more digits get one. Width is (digits clamped to
        // 2..50, plus 3) times 0.05: 7 and 42 both give 0.25, and 123 gives 0.3.
        if (gemNumSize <= 1) {
            tmpNumOfGemsStr = ">   " + tmpNumOfGemsStr;
        } else {
            tmpNumOfGemsStr = "> " + tmpNumOfGemsStr;
        }
        float newWidth = (Mathf.Clamp(gemNumSize, 2, 50) + 3) * 0.05f;
        Vector3 newScale = gemBox.transform.localScale;
        newScale.x = newWidth;
        gemBox.transform.localScale = newScale;
        gemText.text = tmpNumOfGemsStr;
        gemTextNumber = numOfGems;
    }

    public void ResetGemWidgets()
    {
        x1.enabled = false;
        x2.enabled = false;
        x3.enabled = false;
        x4.enabled = false;
        foreach(UISprite u in gemShine)
        {
            u.enabled = false;
        }
    }

    public void MeterFill(int level)
    {
        StartCoroutine(MeterFillRoutine(level));
    }

    private IEnumerator MeterFillRoutine(int level)
    {
        meterFillParticles.Play();

        // Levels 1 to 4 light exactly one sprite; any other level turns all four off.
        x1.enabled = level == 1;
        x2.enabled = level == 2;
        x3.enabled = level == 3;
        x4.enabled = level == 4;

        // Particles play for every level, but only level 4 goes on to the shine animation.
        if (!x4.enabled)
        {
            yield break;
        }
        yield return new WaitForSeconds(1f);
        // Frames step up by suffix from 1 to gemShine.Count, rest on the full sprite for 0.5
        // seconds, then step back down; with three entries: _1, _2, _3, full, _3, _2, _1, full.
        // Waits use scaled time, so a zero time scale holds the sweep.
        for (int j = 0; j < gemShine.Count; j++)
        {
            x4.spriteName = "HUD_diamond_fill_Full_" + (j + 1);
            yield return new WaitForSeconds(0.05f);
        }
        x4.spriteName = "HUD_diamond_fill_Full";

        yield return new WaitForSeconds(0.5f);
        for (int j = gemShine.Count - 1; j >= 0; j--)
        {
            x4.spriteName = "HUD_diamond_fill_Full_" + (j + 1);
            yield return new WaitForSeconds(0.05f);
        }
        x4.spriteName = "HUD_diamond_fill_Full";
    }
}
