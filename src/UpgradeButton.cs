/*
 * A button with a background and a label; Show switches it on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour
{
	public Image background;
	public TextMeshProUGUI label;

	public void Show()
	{
		gameObject.SetActive( true );
	}
}
