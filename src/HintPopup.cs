/*
 * Base class for cube tooltip popups. Once dependencies are injected it starts a task that loads
 * movement stats from the config service. FillInCubeHintInfo then builds two parallel columns of
 * stat titles and values, padding each with blank lines so wrapped rows stay aligned. Subclasses
 * call SetUpRarityBackground and PositionPopup to pick rarity art and place the popup at the
 * mouse. The movement stats stay null until the load succeeds, and until then movement rows are
 * left out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal abstract class HintPopup : MonoBehaviour, IInitialize
{
	[Inject]
	internal IServiceRequestFactory serviceFactory { private get; set; }

	protected virtual void Start()
	{
		// Both stat labels are prepared here, so padding against their wrap widths can be measured
		// later.
		this.statTitles.ProcessText(false, true);
		this.statValues.ProcessText(false, true);
	}

	public void OnDependenciesInjected()
	{
		// Runs as a coroutine on the task runner, so a hint filled in before it finishes has no
		// chassis rows.
		TaskRunner.Instance.Run(this.LoadMovementStats());
	}

	/// <summary>
	/// Waits for the config request. On success it caches the items, keyed by item key; on failure
	/// it logs and leaves the cache null.
	/// </summary>
	private IEnumerator LoadMovementStats()
	{
		ConfigRequest request = this.serviceFactory.Create<ConfigRequest>();
		TaskService<ConfigAnswer> task = new TaskService<ConfigAnswer>(request);
		yield return task;
		if (task.succeeded)
		{
			this._movementStats = task.result.GetItems();
		}
		else
		{
			Utility.Console.LogError("Failed to load movement stats.");
		}
		yield break;
	}

	/// <summary>
	/// Fills the title, description and both stat columns for one cube type. A null argument leaves
	/// the popup unchanged.
	/// </summary>
	internal void FillInCubeHintInfo(CubeTypeData data)
	{
		if (data == null)
		{
			return;
		}
		PersistentCubeData cubeData = data.cubeData;
		this.title.text = StringTableBase<StringTable>.Instance.GetString(data.nameStrKey);
		StringBuilder stringBuilder = new StringBuilder();
		StringBuilder stringBuilder2 = new StringBuilder();
		// RobitsInCrate cubes show no stats at all, only the title and description.
		if (cubeData.specialCubeKind != SpecialCubesKind.RobitsInCrate)
		{
			string @string = StringTableBase<StringTable>.Instance.GetString("Hint_CPU");
			string userValue = cubeData.cpuRating.ToString();
			StringBuilder titleSB = stringBuilder;
			StringBuilder valueSB = stringBuilder2;
			string unitValue;
			// A rating of exactly 1 uses the singular unit string, and any other rating uses the
			// plural.
			if (cubeData.cpuRating == 1u)
			{
				unitValue = " " + StringTableBase<StringTable>.Instance.GetString("Hint_Power");
			}
			else
			{
				unitValue = " " + StringTableBase<StringTable>.Instance.GetString("Hint_Powers");
			}
			this.AddStat(@string, userValue, titleSB, valueSB, unitValue);
			@string = StringTableBase<StringTable>.Instance.GetString("Hint_Health");
			// Cosmetic items show a dash in place of health.
			this.AddStat(@string, (cubeData.itemType != ItemType.Cosmetic) ? cubeData.health.ToString() : "  -", stringBuilder, stringBuilder2, null);
			if (cubeData.healthBoost > 0f)
			{
				@string = StringTableBase<StringTable>.Instance.GetString("Hint_Health_Boost").ToUpperInvariant();
				// The boost is a fraction, so 0.25 is shown as 25 followed by a percent sign.
				this.AddStat(@string, (cubeData.healthBoost * 100f).ToString(), stringBuilder, stringBuilder2, " % ");
			}
			if (cubeData.itemType == ItemType.Movement)
			{
				ItemDescriptor itemDescriptor = cubeData.itemDescriptor;
				LayoutMetrics layoutMetrics = null;
				// These rows need the cache to be loaded and to hold an entry for this exact item.
				if (this._movementStats != null && this._movementStats.TryGetValue(ItemKeys.ToItemKey(itemDescriptor), out layoutMetrics) && layoutMetrics != null)
				{
					@string = StringTableBase<StringTable>.Instance.GetString("Hint_ChassisMass").ToUpperInvariant();
					string str = StringTableBase<StringTable>.Instance.GetString("Hint_Kg");
					// The left metric is shown as chassis mass in kg, and the right metric is
					// scaled by 100 and shown as a percentage.
					this.AddStat(@string, layoutMetrics.GetLeft().ToString(), stringBuilder, stringBuilder2, str);
					@string = StringTableBase<StringTable>.Instance.GetString("Hint_MovementPower").ToUpperInvariant();
					this.AddStat(@string, (layoutMetrics.GetRight() * 100f).ToString(), stringBuilder, stringBuilder2, " % ");
				}
			}
			@string = StringTableBase<StringTable>.Instance.GetString("Hint_Mass");
			// Mass comes from the prefab's CubeInstance and is shown with two decimals, e.g. 1.5
			// becomes "1.50".
			this.AddStat(@string, data.prefab.GetComponent<CubeInstance>().DisplayedMass.ToString("F2"), stringBuilder, stringBuilder2, StringTableBase<StringTable>.Instance.GetString("Hint_Unit_Mass"));
			if (cubeData.displayStats.isInitialized)
			{
				foreach (KeyValuePair<string, object> keyValuePair in cubeData.displayStats)
				{
					// Each stat key is localized and upper-cased, and braced tokens in its value
					// are replaced with localized strings.
					string displayStatsValueSuffix = this.GetDisplayStatsValueSuffix(keyValuePair.Value.ToString());
					this.AddStat(StringTableBase<StringTable>.Instance.GetString(keyValuePair.Key).ToUpperInvariant(), displayStatsValueSuffix, stringBuilder, stringBuilder2, null);
				}
			}
		}
		if (!string.IsNullOrEmpty(cubeData.descriptionStrKey))
		{
			this.description.text = StringTableBase<StringTable>.Instance.GetString(cubeData.descriptionStrKey);
		}
		else
		{
			this.description.text = StringTableBase<StringTable>.Instance.GetString("Hint_DescriptionMissing");
		}
		this.statTitles.text = stringBuilder.ToString();
		this.statValues.text = stringBuilder2.ToString();
	}

	/// <summary>
	/// Hides every rarity background first, then turns on index 0 to 4 for Common to Legendary, so
	/// both arrays need at least five entries. Undefined shows only a dash.
	/// </summary>
	protected void SetUpRarityBackground(Loot.CubeRarity rarity)
	{
		for (int i = 0; i < this.headerBackgroundByCategory.Length; i++)
		{
			this.headerBackgroundByCategory[i].SetActive(false);
		}
		for (int j = 0; j < this.arrowBackgroundByCategory.Length; j++)
		{
			this.arrowBackgroundByCategory[j].SetActive(false);
		}
		switch (rarity)
		{
		case Loot.CubeRarity.Common:
			this.rarityLabel.text = StringTableBase<StringTable>.Instance.GetString("Hint_Rarity_Common");
			this.headerBackgroundByCategory[0].SetActive(true);
			this.arrowBackgroundByCategory[0].SetActive(true);
			break;
		case Loot.CubeRarity.Uncommon:
			this.rarityLabel.text = StringTableBase<StringTable>.Instance.GetString("Hint_Rarity_Uncommon");
			this.headerBackgroundByCategory[1].SetActive(true);
			this.arrowBackgroundByCategory[1].SetActive(true);
			break;
		case Loot.CubeRarity.Rare:
			this.rarityLabel.text = StringTableBase<StringTable>.Instance.GetString("Hint_Rarity_Rare");
			this.headerBackgroundByCategory[2].SetActive(true);
			this.arrowBackgroundByCategory[2].SetActive(true);
			break;
		case Loot.CubeRarity.Epic:
			this.rarityLabel.text = StringTableBase<StringTable>.Instance.GetString("Hint_Rarity_Epic");
			this.headerBackgroundByCategory[3].SetActive(true);
			this.arrowBackgroundByCategory[3].SetActive(true);
			break;
		case Loot.CubeRarity.Legendary:
			this.rarityLabel.text = StringTableBase<StringTable>.Instance.GetString("Hint_Rarity_Legendary");
			this.headerBackgroundByCategory[4].SetActive(true);
			this.arrowBackgroundByCategory[4].SetActive(true);
			break;
		case Loot.CubeRarity.Undefined:
			this.rarityLabel.text = "-";
			break;
		}
	}

	/// <summary>
	/// Appends one row to both columns. When a title wraps onto extra lines in statTitles, the
	/// value column first gets that many blank lines; when the value wraps in statValues, the title
	/// column gets them after. This keeps both columns the same height row by row.
	/// </summary>
	private void AddStat(string stat, string value, StringBuilder titleSB, StringBuilder valueSB, string optionalUnitValue = null)
	{
		this.PadWrappedText(stat, ref valueSB, this.statTitles);
		// With a null unit this gives the value plus a trailing space, and only wrap measurement
		// uses it.
		string text = string.Format("{0} {1}", value, optionalUnitValue);
		if (optionalUnitValue == null)
		{
			valueSB.AppendLine("  " + value);
		}
		else
		{
			valueSB.AppendLine("  " + text);
		}
		titleSB.AppendLine(stat);
		this.PadWrappedText(text, ref titleSB, this.statValues);
	}

	/// <summary>
	/// Loads this label's NGUIText settings, wraps the text, and appends one newline per extra
	/// line. For example, text wrapped onto three lines adds two newlines.
	/// </summary>
	private void PadWrappedText(string text, ref StringBuilder toPad, UILabel forLabel)
	{
		forLabel.UpdateNGUIText();
		string text2 = string.Empty;
		bool flag = NGUIText.WrapText(text, ref text2, false);
		// No padding is added when WrapText returns false.
		if (flag)
		{
			int num = text2.Split(new char[]
			{
				'\n'
			}).Length - 1;
			toPad.Append('\n', num);
		}
	}

	protected void PositionPopup()
	{
		// Converts the mouse position to coordinates relative to the screen centre. On a 1920-wide
		// screen, mouse x 1500 becomes 540. The arrow keeps its own z.
		Vector3 localPosition = new Vector3((float)Input.mousePosition.x - (float)(Screen.width / 2), (float)Input.mousePosition.y - (float)(Screen.height / 2), this.arrowPanel.transform.localPosition.z);
		this.arrowPanel.transform.localPosition = localPosition;
		// The four quadrant tests cover every position without overlap, so exactly one branch
		// runs. In the lower half the arrow is turned 180 degrees and the panel is raised by the
		// border height plus panelOffsetAbove. In the upper half the panel is lowered by
		// panelOffsetBelow. In the right half the x offset is negated.
		if (Input.mousePosition.x <= (float)(Screen.width / 2) && Input.mousePosition.y <= (float)(Screen.height / 2))
		{
			this.arrowPanel.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			this.panel.transform.localPosition = localPosition + new Vector3(this.panelOffsetAbove.x, this.border.height + this.panelOffsetAbove.y, 0f);
		}
		if (Input.mousePosition.x > (float)(Screen.width / 2) && Input.mousePosition.y <= (float)(Screen.height / 2))
		{
			this.arrowPanel.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			this.panel.transform.localPosition = localPosition + new Vector3(-this.panelOffsetAbove.x, this.border.height + this.panelOffsetAbove.y, 0f);
		}
		if (Input.mousePosition.x <= (float)(Screen.width / 2) && Input.mousePosition.y > (float)(Screen.height / 2))
		{
			this.arrowPanel.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			this.panel.transform.localPosition = localPosition + new Vector3(this.panelOffsetBelow.x, -this.panelOffsetBelow.y, 0f);
		}
		if (Input.mousePosition.x > (float)(Screen.width / 2) && Input.mousePosition.y > (float)(Screen.height / 2))
		{
			this.arrowPanel.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			this.panel.transform.localPosition = localPosition + new Vector3(-this.panelOffsetBelow.x, -this.panelOffsetBelow.y, 0f);
		}
	}

	/// <summary>
	/// Replaces each {key} token with its localized string. For "10 {Unit}" the match group is
	/// "Unit", so "{Unit}" is replaced with GetString("Unit"). It reuses two shared builders, so
	/// each call overwrites the last result.
	/// </summary>
	private string GetDisplayStatsValueSuffix(string value)
	{
		this._stringBuilder.Length = 0;
		this._stringBuilder.Append(value);
		// Optional doubled braces are also matched, but only the single-braced inner token is
		// replaced.
		for (Match match = Regex.Match(value, "{{?(\\w*)}}?"); match.Success; match = match.NextMatch())
		{
			string value2 = match.Groups[1].Value;
			this._replaceSB.Length = 0;
			this._replaceSB.AppendFormat("{{{0}}}", value2);
			this._stringBuilder.Replace(this._replaceSB.ToString(), StringTableBase<StringTable>.Instance.GetString(value2));
		}
		return this._stringBuilder.ToString();
	}

	public UILabel title;

	public UILabel description;

	public UILabel statTitles;

	public UILabel statValues;

	public UIPanel panel;

	public UIPanel arrowPanel;

	public UISprite border;

	public UILabel rarityLabel;

	public GameObject[] headerBackgroundByCategory;

	public GameObject[] arrowBackgroundByCategory;

	public Vector2 panelOffsetBelow;

	public Vector2 panelOffsetAbove;

	private StringBuilder _stringBuilder = new StringBuilder();

	private StringBuilder _replaceSB = new StringBuilder();

	/// <summary>
	/// Filled only by a successful load in LoadMovementStats, and keyed by ItemKeys.ToItemKey of
	/// the item descriptor.
	/// </summary>
	private IDictionary<int, LayoutMetrics> _movementStats;
}
