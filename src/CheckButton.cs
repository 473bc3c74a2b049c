using UnityEngine;

/// <summary>
/// The base of the list's rows; the list checks each row to refresh it.
/// </summary>
public abstract class CheckButton : MonoBehaviour
{
	public abstract void Check();
}
