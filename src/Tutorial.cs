using UnityEngine;

/// <summary>
/// The steps, in the order that the game meets them.
/// </summary>
public enum TutorialStep
{
	ClickOnButterflyButton,
	PlaceEgg,
	ClickOnButterfly,
	ClickOnUpgradeButterflyTab,
	ClickOnUpgradeButton,
	ClickOn10xUpgradeButton
}

/// <summary>
/// Runs on a new game. Instance is null once the tutorial is done, which PlayerPrefs remembers.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public static Tutorial Instance;
	public Transform pointer;
	public int step = -1;

	void Awake()
	{
		Instance = PlayerPrefs.GetInt( "tutorialDone" ) == 0 ? this : null;
		gameObject.SetActive( Instance != null );
	}

	public static bool IsOnStep( TutorialStep step )
	{
		return Instance != null && Instance.step == (int) step;
	}

	/// <summary>
	/// Takes the step only when it is the next one, and points at the position when one is given; the last
	/// step ends the tutorial.
	/// </summary>
	public static void Activate( TutorialStep step, Vector3 position = default( Vector3 ) )
	{
		if ( Instance == null || (int) step != Instance.step + 1 )
		{
			return;
		}
		Instance.step = (int) step;
		if ( position != default( Vector3 ) )
		{
			Instance.pointer.position = position;
		}
		if ( step == TutorialStep.ClickOn10xUpgradeButton )
		{
			PlayerPrefs.SetInt( "tutorialDone", 1 );
			Instance.gameObject.SetActive( false );
			Instance = null;
		}
	}
}
