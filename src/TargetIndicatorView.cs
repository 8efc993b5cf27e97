/*
 * Every public method goes through GetItem, which finds or creates the item for a type and index,
 * so any call, even a colour or text change, can create and show a new item. Most animation
 * methods just set state: they show or hide the root, or store a flag or colour on the item. The
 * sprite and label are optional, and calls that need one skip it when the item has none.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The HUD indicators of a match's targets (team bases, capture points, crystals): one item a
/// target type and index, made from the template when first used and shown. It hands itself to
/// the target indicator group, which drives it from the match's events.
/// </summary>
internal sealed class TargetIndicatorView : MonoBehaviour, IInitialize
{
	public GameObject itemTemplate;

	public Color friendlyColor = Color.blue;

	public Color enemyColor = Color.red;

	/// <summary>
	/// The key pairs the type with the index, so the same index under two types gives two separate
	/// items.
	/// </summary>
	private readonly Dictionary<KeyValuePair<TargetType, int>, Item> items = new Dictionary<KeyValuePair<TargetType, int>, Item>();

	[Inject]
	internal TargetIndicatorGroup Group { private get; set; }

	public void OnDependenciesInjected()
	{
		// The view joins the group only once injection is done, so Group must be injected before
		// this runs.
		Group.AddTargetView(this);
	}

	public void RegisterItem(TargetType type, int index, Vector3 center, Vector3 worldPosition)
	{
		Item item = GetItem(type, index);
		// Only stores the positions on the item; nothing in this view moves the item's object.
		item.center = center;
		item.worldPosition = worldPosition;
	}

	public void SetItemEnabled(TargetType type, int index, bool enabled)
	{
		GetItem(type, index).root.SetActive(enabled);
	}

	public void SetPercent(TargetType type, int index, float percent)
	{
		Item item = GetItem(type, index);
		// A template without a UISprite child gives an item whose sprite is null, so the fill is
		// skipped.
		if (item.sprite != null)
		{
			item.sprite.fillAmount = percent;
		}
	}

	public void SetColor(TargetType type, int index, TeamColor color)
	{
		Item item = GetItem(type, index);
		if (item.sprite != null)
		{
			// Sprite and label get the same colour, each only if present.
			item.sprite.color = ToColor(color);
		}
		if (item.label != null)
		{
			item.label.color = ToColor(color);
		}
	}

	public void SetColorWithAnimation(TargetType type, int index, TeamColor color)
	{
		SetColor(type, index, color);
		PlayAnimation(type, index);
	}

	public void SetText(TargetType type, int index, string text)
	{
		Item item = GetItem(type, index);
		if (item.label != null)
		{
			item.label.text = text;
		}
	}

	public void Scale(TargetType type, int index, Vector3 scale)
	{
		GetItem(type, index).root.transform.localScale = scale;
	}

	public void SetPulseSpeed(TargetType type, int index, float speed)
	{
		GetItem(type, index).pulseSpeed = speed;
	}

	public void PlayAnimation(TargetType type, int index)
	{
		// The only effect is to activate the item's root.
		GetItem(type, index).root.SetActive(true);
	}

	/// <summary>
	/// The item shows in the given colour; onComplete runs once it is shown.
	/// </summary>
	public void PlaySpawnAnimation(TargetType type, int index, TeamColor color, Action onComplete)
	{
		SetColor(type, index, color);
		PlayAnimation(type, index);
		if (onComplete != null)
		{
			// onComplete runs synchronously, before this method returns, and a null callback is
			// skipped.
			onComplete();
		}
	}

	public void PlayDisappearAnimation(TargetType type, int index, TeamColor color)
	{
		SetColor(type, index, color);
		// Disappear and explode do the same thing here: set the colour, then hide the item.
		SetItemEnabled(type, index, false);
	}

	public void PlayExplodeAnimation(TargetType type, int index, TeamColor color)
	{
		SetColor(type, index, color);
		SetItemEnabled(type, index, false);
	}

	public void PlayHitParticle(TargetType type, int index, TeamColor color)
	{
		// The colour is only stored on the item; no particle is started here.
		GetItem(type, index).lastHitColor = color;
	}

	public void PlayBounceAnimation(TargetType type, int index)
	{
		GetItem(type, index).bouncing = true;
	}

	public void StopBounceAnimation(TargetType type, int index)
	{
		GetItem(type, index).bouncing = false;
	}

	private Color ToColor(TeamColor color)
	{
		// Any value other than Friendly, not only an enemy one, gets enemyColor.
		return color == TeamColor.Friendly ? friendlyColor : enemyColor;
	}

	private Item GetItem(TargetType type, int index)
	{
		KeyValuePair<TargetType, int> key = new KeyValuePair<TargetType, int>(type, index);
		Item item;
		if (!items.TryGetValue(key, out item))
		{
			// Without a template the item is an empty GameObject named from the type and index. It
			// has no sprite or label, so colour, fill and text calls change nothing on it.
			GameObject root = itemTemplate != null ? Instantiate(itemTemplate) : new GameObject(type + " " + index);
			// Parenting under this view makes items follow the view's transform and be children of
			// it.
			root.transform.parent = transform;
			// The template stays hidden; an item shows until the group switches it off.
			root.SetActive(true);
			item = new Item(root);
			items.Add(key, item);
		}
		return item;
	}

	private sealed class Item
	{
		public readonly GameObject root;

		public readonly UISprite sprite;

		public readonly UILabel label;

		public Vector3 center;

		public Vector3 worldPosition;

		public float pulseSpeed;

		public bool bouncing;

		public TeamColor lastHitColor;

		public Item(GameObject root)
		{
			this.root = root;
			// Passing true finds the sprite and label even on children that are inactive.
			sprite = root.GetComponentInChildren<UISprite>(true);
			label = root.GetComponentInChildren<UILabel>(true);
		}
	}
}
