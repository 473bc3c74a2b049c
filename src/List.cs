using UnityEngine;

/// <summary>
/// The shop list. While the game runs it keeps the badge and, while open, the rows in step. Closing only
/// shrinks the panel away, so the rows go on counting for the badge.
/// </summary>
public class List : MonoBehaviour
{
	public static List Instance;
	public GameObject panel;
	public ButterflyListSection butterflies;
	public bool isOpen;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		butterflies.CheckBuyCount( isOpen );
		if ( isOpen )
		{
			butterflies.Check();
		}
	}

	public void Show()
	{
		isOpen = true;
		panel.transform.localScale = Vector3.one;
		butterflies.isActive = true;
		butterflies.Check();
		Tutorial.Activate( TutorialStep.ClickOnUpgradeButterflyTab );
	}

	public void Hide()
	{
		isOpen = false;
		panel.transform.localScale = Vector3.zero;
		butterflies.isActive = false;
	}
}
