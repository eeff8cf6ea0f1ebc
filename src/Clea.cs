/*
 * Drives the player character's lantern light and a recurring chaos effect, and does nothing in
 * narrative status. Each fixed step a countdown drops by one, as long as the game is unpaused and
 * the player is not blocked. At zero, a camera dissipation filter and a canvas overlay fade in and
 * out over chaosTime seconds. When the overlay's animation ends, the overlay is destroyed and the
 * countdown is refilled from the current level's range, so the effect repeats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Clea : MonoBehaviour {
    private int chaosCount;
    private List<int> chaosMins;
    private List<int> chaosMaxes;
    private Player player;
    private SpineUnit spineUnit;
    private CameraFilterPack_Distortion_Dissipation dissipation;
    private UIAnimator chaos;
    private Light lanternLight;
    private bool manaLightActivated;
    /// <summary>
    /// -1 means no level yet: CheckChaos does nothing until RaiseChaosLevel sets it to 0 or more.
    /// </summary>
    private int chaosLevel = -1;
    private float chaosAlpha = 0.1f;
    private float chaosTime = 5f;
    private float dissipationValue = 1f;
	private void Awake()
	{
		if (StatusGlobals.Instance.status == StatusGlobals.NARRATIVE)
		{
			return;
		}
		this.lanternLight = SpriteUtilities.CreatePrefab("Prefabs/Misc/LanternLight", base.transform).GetComponent<Light>();
		SpriteUtilities.SetPosition(this.lanternLight.gameObject, 1.67f, 1.38f);
		this.spineUnit = base.gameObject.GetComponent<SpineUnit>();
		this.spineUnit.DestroyShadowLight();
		this.player = base.gameObject.GetComponent<Player>();
		base.gameObject.AddComponent<CostumeHandler>();
		this.SetUpChaos();
	}

	private void SetUpChaos()
	{
		this.chaosMins = new List<int>();
		// The list index is the chaos level. Level 0 counts 25000 to 29999 fixed steps and level 1
		// counts 5000 to 9999, since the int form of Random.Range excludes its maximum.
		this.chaosMins.Add(25000);
		this.chaosMins.Add(5000);
		this.chaosMaxes = new List<int>();
		this.chaosMaxes.Add(30000);
		this.chaosMaxes.Add(10000);
	}

	private void FixedUpdate()
	{
		if (StatusGlobals.Instance.status == StatusGlobals.NARRATIVE)
		{
			return;
		}
		this.CheckChaos();
	}

	public void ActivateManaLight()
	{
		Audio.Instance.PlaySFX("Items/mana_candle", string.Empty, string.Empty, 1f, 0f);
		this.manaLightActivated = true;
		this.lanternLight.color = ColorUtilities.ConvertHexToColor("#003FFF");
		this.lanternLight.range = 40f;
		this.lanternLight.intensity = 5f;
	}

	public bool GetManaLightActivated()
	{
		return this.manaLightActivated;
	}

	private void CheckChaos()
	{
		if (!this.DetermineChaosReady())
		{
			return;
		}
		if (this.chaosLevel < 0 || this.chaosCount <= 0)
		{
			return;
		}
		if (this.player.blocked)
		{
			return;
		}
		this.chaosCount--;
		if (this.chaosCount == 0)
		{
			this.PerformChaos();
		}
	}

	private bool DetermineChaosReady()
	{
		return !StatusGlobals.Instance.GetPaused();
	}

	private void PerformChaos()
	{
		this.dissipation = Camera.main.gameObject.AddComponent<CameraFilterPack_Distortion_Dissipation>();
		this.dissipation.Dissipation = 0f;
		// iTween calls the onupdate and oncomplete handlers by method name, so renaming them
		// breaks the tween chain. The filter rises to dissipationValue over half of chaosTime, 2.5
		// seconds by default, and then EndDissipationValueIn lowers it again.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			0f,
			"to",
			this.dissipationValue,
			"time",
			this.chaosTime / 2f,
			"easetype",
			"linear",
			"onupdate",
			"UpdateDissipationValue",
			"oncomplete",
			"EndDissipationValueIn"
		}));
		if (this.chaos == null)
		{
			this.HandleEndChaosAnimation();
		}
		this.chaos = UIUtilities.CreatePrefab("Prefabs/Chaos/Chaos", GameObject.Find("Canvas").transform).AddComponent<UIAnimator>();
		UIUtilities.SetAlpha(this.chaos.GetComponent<UnityEngine.UI.Image>(), 0f);
		this.chaos.OnEventEndAnimation += this.HandleEndChaosAnimation;
		// Placed first among the canvas children so it is drawn behind them.
		this.chaos.transform.SetAsFirstSibling();
		this.chaos.ScaleTo(3f, 3f, this.chaosTime);
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			0f,
			"to",
			this.chaosAlpha,
			"time",
			this.chaosTime / 2f,
			"easetype",
			"linear",
			"onupdate",
			"UpdateChaosAlpha",
			"oncomplete",
			"EndChaosAlphaIn"
		}));
	}

	private void UpdateDissipationValue(float value)
	{
		if (this.dissipation != null)
		{
			this.dissipation.Dissipation = value;
		}
	}

	private void EndDissipationValueIn()
	{
		if (this.dissipation != null)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				this.dissipationValue,
				"to",
				0f,
				"time",
				this.chaosTime / 2f,
				"easetype",
				"linear",
				"onupdate",
				"UpdateDissipationValue",
				"oncomplete",
				"EndDissipationValueOut"
			}));
		}
	}

	private void EndDissipationValueOut()
	{
		if (this.dissipation != null)
		{
			// The filter is removed from the camera once it has faded back to zero.
			UnityEngine.Object.Destroy(Camera.main.GetComponent<CameraFilterPack_Distortion_Dissipation>());
			this.dissipation = null;
		}
	}

	private void UpdateChaosAlpha(float value)
	{
		if (this.chaos != null)
		{
			UIUtilities.SetAlpha(this.chaos.GetComponent<UnityEngine.UI.Image>(), value);
		}
	}

	private void EndChaosAlphaIn()
	{
		if (this.chaos != null)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				this.chaosAlpha,
				"to",
				0f,
				"time",
				this.chaosTime / 2f,
				"easetype",
				"linear",
				"onupdate",
				"UpdateChaosAlpha"
			}));
		}
	}

	private void HandleEndChaosAnimation()
	{
		if (this.chaos == null)
		{
			return;
		}
		this.chaos.OnEventEndAnimation -= this.HandleEndChaosAnimation;
		UnityEngine.Object.Destroy(this.chaos.gameObject);
		// Refilling the countdown restarts the cycle toward the next chaos effect.
		this.ResetChaosCount();
	}

	private void OnDestroy()
	{
		if (this.chaos != null)
		{
			this.HandleEndChaosAnimation();
		}
	}

	private void RaiseChaosLevel()
	{
		// The level stops at the last index of chaosMaxes, which is 1 here. Each raise plays
		// chaos_lv0 or chaos_lv1 and refills the countdown for the new level.
		if (this.chaosLevel >= this.chaosMaxes.Count - 1)
		{
			return;
		}
		this.chaosLevel++;
		this.spineUnit.SetAnimation("chaos_lv" + this.chaosLevel.ToString(), true, 5, true);
		this.ResetChaosCount();
	}

	private void ResetChaosCount()
	{
		this.chaosCount = UnityEngine.Random.Range(this.chaosMins[this.chaosLevel], this.chaosMaxes[this.chaosLevel]);
	}
}
