/*
 * Drives one list row for the species at index, moving it through egg, caterpillar, chrysalis and
 * butterfly stages. UpdateData takes the last entry for this species in Main.butterflies.sorted
 * and caches it in data. Check then redraws the labels and buttons from that cache and from the
 * current nectar and player level. Upgrade buys an egg, hands an unplaced entry to
 * GamePlay.butterflyToPlace, or raises a placed entry one level for nectar; Upgrade10x raises it
 * several levels at once. When an entry reaches level 50, a new egg entry is appended and the row
 * switches to it, so each species becomes a chain of generations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ButterflyButton : CheckButton
{
	[Header("Related controls")]
	public Image icon;
	public Image iconEgg;
	public Image iconCaterpillar;
	public Image iconChrysalis;
	public ProgressBar progress;

	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI descriptionLabel;
	public UpgradeButton buyButton;
	public UpgradeButton buy10xButton;

	[Header("Upgrade settings")]
	public Color buyColor;
	public Color hatchColor;
	public Color upgradeColor;
	public Color notAvailableColor;
	public int index;
	/// <summary>
	/// Position of the shown entry in this species' sorted list. It also scales the price, because
	/// GetPrice receives currentButterflyIndex * 50 + level.
	/// </summary>
	public int currentButterflyIndex;
	/// <summary>
	/// Last price computed by UpdateButton or ShowUpgrade10xButtonIfNeeded. The value -1 marks a
	/// bought egg waiting to be placed, and CanBuy refuses it.
	/// </summary>
	public double price;

	ButterflyData data;
	bool hasButterfly;
	/// <summary>
	/// Cleared on every enable and set by a single paid upgrade; until it is set, UpdateButton
	/// keeps the x10 button hidden.
	/// </summary>
	bool upgraded;
	/// <summary>
	/// Number of levels the x10 button buys, shared between ShowUpgrade10xButtonIfNeeded and
	/// Upgrade10x.
	/// </summary>
	int upgrade10xMax;

	void Start()
	{
		// UpdateData must run first, because UpdateButton and UpdateLabels read hasButterfly and
		// data.
		UpdateData();
		Check();
	}

	public void UpdateData()
	{
		titleLabel.text = GamePlay.Instance.butterflyInfos[index].title;
		icon.sprite = GamePlay.Instance.butterflyInfos[index].thumbnail;

		hasButterfly = Main.butterflies.sorted.ContainsKey(index);
		if ( !hasButterfly )
		{
			currentButterflyIndex = 0;
		}
		else
		{
			// The newest generation is shown: with three entries for this species, this becomes 2.
			currentButterflyIndex = Main.butterflies.sorted[index].Count - 1;
		}
		if ( hasButterfly )
		{
			data = Main.butterflies.sorted[index][currentButterflyIndex];
		}
	}

	void OnEnable()
	{
		upgraded = false;
	}

	public override void Check()
	{
		UpdateLabels();
		UpdateButton();
	}

	public void UpdateButton()
	{
		if ( !hasButterfly )
		{
			price = ButterflyData.GetPrice(index, 1);

			// The level requirement is checked before the price, so a locked species shows its
			// required level rather than a price.
			if ( Main.level < GamePlay.Instance.butterflyInfos[index].levelRequired )
			{
				buyButton.background.color = notAvailableColor;
				buyButton.label.text = "Require\nlevel " + GamePlay.Instance.butterflyInfos[index].levelRequired;
			}
			else if ( Main.nectar < price || ( Tutorial.Instance != null && index != 0 ) )
			{
				// Either unaffordable, or a tutorial is running and this is not species 0,
				// matching the guard in Upgrade. The hatch price still shows.
				buyButton.background.color = notAvailableColor;
				buyButton.label.text = "Hatch\n<sprite=0> " + price.ToCurrency();
			}
			else
			{
				buyButton.background.color = buyColor;
				buyButton.label.text = "Hatch\n<sprite=0> " + price.ToCurrency();
			}

			progress.gameObject.SetActive(false);
			icon.gameObject.SetActive(false);
			iconCaterpillar.gameObject.SetActive(false);
			iconChrysalis.gameObject.SetActive(false);
			iconEgg.gameObject.SetActive(true);
		}
		else
		{
			// Level 0 with slot -1 is a bought egg not yet placed. A price of -1 makes CanBuy
			// refuse it, and Upgrade skips the nectar check for it.
			if ( data.level == 0 && data.slot == -1 )
			{
				price = -1;

				buyButton.background.color = hatchColor;
				buyButton.label.text = "Hatch";

				progress.gameObject.SetActive(false);
				icon.gameObject.SetActive(false);
				iconCaterpillar.gameObject.SetActive(false);
				iconChrysalis.gameObject.SetActive(false);
				iconEgg.gameObject.SetActive(true);
				progress.SetAmount(0);
			}
			else
			{
				progress.gameObject.SetActive(true);

				iconEgg.gameObject.SetActive(false);
				icon.gameObject.SetActive(false);
				iconCaterpillar.gameObject.SetActive(false);
				iconChrysalis.gameObject.SetActive(false);
				// Levels 1–5 fill the bar in fifths as a caterpillar (level 3 gives 0.6), 6–10 do
				// the same as a chrysalis, and 11–50 span forty steps as a butterfly (level 30
				// gives 20/40 = 0.5).
				if ( data.level < 6 )
				{
					progress.SetAmount((float) data.level / 5);
					iconCaterpillar.gameObject.SetActive(true);
				}
				else if ( data.level < 11 )
				{
					progress.SetAmount((float) ( data.level - 5 ) / 5);
					iconChrysalis.gameObject.SetActive(true);
				}
				else if ( data.level <= 50 )
				{
					progress.SetAmount((float) ( data.level - 10 ) / 40);
					icon.gameObject.SetActive(true);
					icon.sprite = GamePlay.Instance.butterflyInfos[index].thumbnail;
				}

				// The level counts across generations: the second entry (index 1) at level 3 is
				// priced as 53.
				price = ButterflyData.GetPrice(index, currentButterflyIndex * 50 + data.level);

				// On these tutorial steps, species 0 shows "Upgrade" whatever the nectar, so the
				// tutorial can go on.
				if ( index == 0 && Tutorial.IsOnStep(TutorialStep.ClickOnUpgradeButterflyTab) )
				{
					buyButton.background.color = upgradeColor;
					buyButton.label.text = "Upgrade";
				}
				else if ( index == 0 && Tutorial.IsOnStep(TutorialStep.ClickOnUpgradeButton) )
				{
					buyButton.background.color = upgradeColor;
					buyButton.label.text = "Upgrade";
					buy10xButton.label.text = "x10\n<sprite=0> " + ( price * 10 ).ToCurrency();
					buy10xButton.Show();
				}
				else if ( Main.nectar >= price )
				{
					buyButton.background.color = upgradeColor;
					buyButton.label.text = "Upgrade\n<sprite=0> " + price.ToCurrency();

					// Only the levels left before 50 are offered, up to 10. Level 44 gives 6;
					// level 47 gives 3, which is under 5, so the button is hidden.
					upgrade10xMax = Mathf.Clamp(50 - Main.butterflies.sorted[index][currentButterflyIndex].level, 0, 10);

					// This branch only hides the x10 button; it is shown only by
					// ShowUpgrade10xButtonIfNeeded.
					if ( upgrade10xMax < 5 || !upgraded || !( Main.nectar >= price * upgrade10xMax ) || Main.level < GamePlay.Instance.butterflyInfos[index].levelRequired )
					{
						buy10xButton.gameObject.SetActive(false);
					}
				}
				else
				{
					buyButton.background.color = notAvailableColor;
					buyButton.label.text = "Upgrade\n<sprite=0> " + price.ToCurrency();
					buy10xButton.gameObject.SetActive(false);
				}
			}
		}
	}

	public void UpdateLabels()
	{
		if ( currentButterflyIndex == 0 )
		{
			titleLabel.text = GamePlay.Instance.butterflyInfos[index].title;
		}
		else
		{
			titleLabel.text = GamePlay.Instance.butterflyInfos[index].title + " #" + ( currentButterflyIndex + 1 );
		}

		if ( !hasButterfly || ( data.level == 0 && data.slot == -1 ) )
		{
			descriptionLabel.text = "Egg";
		}
		else
		{
			int level = data.level;

			if ( level <= 5 )
			{
				descriptionLabel.text = "Caterpillar   <color=#E68228><b>LVL " + level + "/5";
			}
			else if ( level <= 10 )
			{
				descriptionLabel.text = "Chrysalis   <color=#E68228><b>LVL " + ( level - 5 ) + "/5";
			}
			else
			{
				descriptionLabel.text = "Butterfly   <color=#E68228><b>LVL " + ( level - 10 ) + "/40";
			}
		}
	}

	/// <summary>
	/// Counted by ButterflyListSection.CheckBuyCount for the badge. It reads the price cached by
	/// the last UpdateButton, so it is only current after Check.
	/// </summary>
	public bool CanBuy()
	{
		if ( Main.level < GamePlay.Instance.butterflyInfos[index].levelRequired )
		{
			return false;
		}
		else if ( data != null && data.level == 0 )
		{
			return false;
		}
		else if ( price < 0 )
		{
			return false;
		}
		else if ( Main.nectar < price )
		{
			return false;
		}

		return true;
	}

	public void Upgrade()
	{
		// In the first upgrade tutorial step, clicking species 0 only moves on to the next step.
		// During the next step this button does nothing, so the x10 button must be used.
		if ( Tutorial.IsOnStep(TutorialStep.ClickOnUpgradeButterflyTab) && data != null && data.butterfly != null )
		{
			if ( index != 0 )
			{
				return;
			}

			Tutorial.Activate(TutorialStep.ClickOnUpgradeButton);

			SoundBase.PlayOneShot(SoundBase.Instance.click, 0.2f);
			return;
		}
		else if ( Tutorial.IsOnStep(TutorialStep.ClickOnUpgradeButton) )
		{
			return;
		}

		if ( Tutorial.Instance != null && index > 0 )
		{
			return;
		}
		else if ( Main.level < GamePlay.Instance.butterflyInfos[index].levelRequired )
		{
			return;
		}
		else if ( Main.nectar < price && ( data == null || data.level != 0 ) )
		{
			// An entry still at level 0 passes without the nectar check, because placing an egg
			// already bought costs nothing here.
			return;
		}

		// Charges the hatch price that UpdateButton set from GetPrice(index, 1).
		if ( !hasButterfly )// hatch a new butterfly
		{
			ButterflyData newButterfly = new ButterflyData()
			{
				slot = -1,
				level = 0,
				index = this.index,
				butterflyNumber = 0,
				value = 0,
				butterfly = null,
			};
			Main.butterflies.Add(newButterfly);
			Main.nectar -= price;
			hasButterfly = true;
			data = newButterfly;
		}

		// A new egg, or an earlier egg still unplaced, has no butterfly object, so the click
		// starts placement instead of levelling.
		if ( data.butterfly == null )// ready to place
		{
			GamePlay.butterflyToPlace = data;
			ReadyToPlace();
		}
		else// just upgrade
		{
			upgraded = true;
			data.IncreaseLevel();
			Main.nectar -= price;

			ShowUpgrade10xButtonIfNeeded();

			// Reaching 50 completes this generation. A new unplaced egg is appended with the next
			// butterflyNumber, and the row switches to it.
			if ( data.level >= 50 )// adult butterfly
			{
				ButterflyData newButterfly = new ButterflyData()
				{
					slot = -1,
					level = 0,
					index = this.index,
					butterflyNumber = currentButterflyIndex + 1,
					value = 0,
					butterfly = null,
				};
				Main.butterflies.Add(newButterfly);

				// Reread from the list count so the index points at the last entry, the one just
				// added.
				currentButterflyIndex = Main.butterflies.sorted[index].Count - 1;
				data = newButterfly;
			}
		}

		UpdateButton();
		SoundBase.PlayOneShot(SoundBase.Instance.click, 0.2f);
	}

	public void ShowUpgrade10xButtonIfNeeded()
	{
		// Recomputed after the level rise, so the offer is priced at the new level, as Upgrade10x
		// charges it, and covers only the levels left before 50.
		price = ButterflyData.GetPrice(index, currentButterflyIndex * 50 + data.level);
		upgrade10xMax = Mathf.Clamp(50 - Main.butterflies.sorted[index][currentButterflyIndex].level, 0, 10);

		// Offered only when at least 5 levels remain, the whole batch is affordable and the level
		// requirement is met.
		if ( upgrade10xMax >= 5 && Main.nectar >= price * upgrade10xMax && Main.level >= GamePlay.Instance.butterflyInfos[index].levelRequired )
		{
			buy10xButton.label.text = "x" + upgrade10xMax + "\n<sprite=0> " + ( price * upgrade10xMax ).ToCurrency();
			buy10xButton.Show();
		}
	}

	public void Upgrade10x()
	{
		if ( index == 0 && Tutorial.IsOnStep(TutorialStep.ClickOnUpgradeButton) )
		{
			if ( data == null )
			{
				return;
			}

			// The tutorial version spends no nectar. It raises up to 10 levels but stops once
			// level 49 is reached.
			for ( int i = 0; i < 10; i++ )
			{
				data.IncreaseLevel();

				if ( data.level >= 49 )
				{
					break;
				}
			}

			buy10xButton.gameObject.SetActive(false);
			Tutorial.Activate(TutorialStep.ClickOn10xUpgradeButton);
		}
		else
		{
			// The batch is charged at the price of the current level, times the count: price 100
			// with upgrade10xMax 10 costs 1000.
			Main.nectar -= price * upgrade10xMax;
			for ( int i = 0; i < upgrade10xMax; i++ )
			{
				data.IncreaseLevel();
			}

			ShowUpgrade10xButtonIfNeeded();

			if ( data.level >= 50 )// adult butterfly
			{
				buy10xButton.gameObject.SetActive(false);
				ButterflyData newButterfly = new ButterflyData()
				{
					slot = -1,
					level = 0,
					index = this.index,
					butterflyNumber = currentButterflyIndex + 1,
					value = 0,
					butterfly = null,
				};
				Main.butterflies.Add(newButterfly);

				currentButterflyIndex = Main.butterflies.sorted[index].Count - 1;
				data = newButterfly;
			}
		}
	}

	public void ReadyToPlace()
	{
		// Closes the list so the player can choose a place in the breedhouse for
		// GamePlay.butterflyToPlace.
		List.Instance.Hide();
		Breedhouse.Instance.ShowPlaceHolders();

		Tutorial.Activate(TutorialStep.ClickOnButterflyButton);
	}
}
