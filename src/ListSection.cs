using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of a list section: its rows, the badge and how many rows can be bought.
/// </summary>
public abstract class ListSection : MonoBehaviour
{
	public ScrollRect scrollRect;
	public GameObject section;
	public GameObject badge;
	public CheckButton[] checkButtons;
	public int buyCount;
	public bool isActive;

	public abstract void Start();

	public abstract void Check();
}
