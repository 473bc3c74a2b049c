using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	public Image fill;

	/// <summary>
	/// Sets the fill, from 0 to 1.
	/// </summary>
	public void SetAmount( float amount )
	{
		fill.fillAmount = amount;
	}
}
