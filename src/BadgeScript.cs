/*
 * Shows a count on a badge label and hides the label when the count is zero or negative.
 */
using UnityEngine;

public class BadgeScript : MonoBehaviour
{
	public UILabel badgeLabel;

	public void Initialize(int count)
	{
		badgeLabel.text = count.ToString();
		badgeLabel.enabled = count > 0;
	}
}
