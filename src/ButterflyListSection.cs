/*
 * Builds one ButterflyButton row for each entry of GamePlay.Instance.butterflyInfos and manages
 * the rows as a group. It refreshes them, counts buyable rows for the list badge, and turns rows
 * on or off by scroll position.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ButterflyListSection : ListSection
{
	public GameObject butterflyButton_prefab;

	private float originY = -7.5f;
	private float deltaY = -50f;

	public override void Start()
	{
		for ( int i = 0; i < GamePlay.Instance.butterflyInfos.Length; i++ )
		{
			var newButton = Instantiate(butterflyButton_prefab, scrollRect.content);
			newButton.GetComponent<ButterflyButton>().index = i;

			RectTransform buttonRect = newButton.GetComponent<RectTransform>();
			// Rows stack downward 50 units apart: row 2 sits at -7.5 + 2 * -50 = -107.5.
			buttonRect.anchoredPosition = new Vector2(0, originY + i * deltaY);
		}

		// Inactive rows are included, so rows hidden by scrolling still count toward the badge.
		checkButtons = section.GetComponentsInChildren<CheckButton>(true);
		badge.SetActive(false);
	}

	public override void Check()
	{
		foreach ( CheckButton b in checkButtons )
		{
			if ( !b.gameObject.activeSelf )
			{
				continue;
			}
			b.Check();
		}
	}

	public void CheckBuyCount(bool listActive)
	{
		int prevBuyCount = buyCount;
		buyCount = 0;

		if ( checkButtons.Length == 0 )
		{
			return;
		}

		foreach ( ButterflyButton b in checkButtons )
		{
			if ( b.CanBuy() )
			{
				buyCount++;
			}
		}

		if ( buyCount == 0 )
		{
			List.Instance.butterflies.badge.SetActive(false);
		}
		else if ( !listActive || !isActive )
		{
			// The badge is raised only when the buyable count grew while the list or this section
			// was not shown.
			if ( buyCount > prevBuyCount )
			{
				List.Instance.butterflies.badge.SetActive(true);
			}
		}
	}

	public void DidScroll()
	{
		foreach ( CheckButton b in checkButtons )
		{
			// Rows whose y, in the grandparent's space, lies outside -357.5 to 50 are turned off,
			// and Check skips them.
			float newPos = b.transform.parent.parent.InverseTransformPoint(b.transform.position).y;
			if ( newPos > 50f )
			{
				b.gameObject.SetActive(false);
			}
			else if ( newPos < -357.5f )
			{
				b.gameObject.SetActive(false);
			}
			else
			{
				b.gameObject.SetActive(true);
			}
		}
	}
}
