/*
 * Shows the player's coin total as a short formatted number and, when the flying effect is on,
 * animates coins from a world position to the counter icon before adding them to the total. The
 * label is re-read from StatisticsManager on enable, on every coins-changed event, after progress
 * is restored and in AddCount. Handlers are attached in OnEnable and detached in OnDisable under
 * the same isNeedFlyingEffect check, so that flag must not change while the object is enabled. The
 * counter stays hidden until the first coins are taken.
 */
using UnityEngine;

public class GUICoinsCounter : GUICounter
{
#region Private fields

	/// <summary>
	/// When false, Level coin events are not subscribed, so coins from them are neither animated
	/// nor credited by this counter.
	/// </summary>
	[SerializeField]
	private bool		isNeedFlyingEffect = true;
	
#endregion


#region Mono

	/// <summary>
	/// Sets the starting visibility without animation; later the first-coins event reveals it with
	/// an animated Show.
	/// </summary>
	private void Start()
	{
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.IsFirstCoinsTaken)
		{
			positionControl.ShowImmediately();
		}
		else
		{
			positionControl.HideImmediately();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		counter.text = StuffUtility.GetShortNumber(SingletonMonoBehaviour<StatisticsManager>.Instance.Coins, "F2");

		StatisticsManager.OnCoinsChanged		+= StatisticsManager_OnCoinsChanged;
		StatisticsManager.OnFirstCoinsTaken     += StatisticsManager_OnFirstCoinsTaken;

		if (isNeedFlyingEffect == true)
		{
			Level.OnCoinsReceived += Level_OnCoinsReceived;
		}
		RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;
	}

	protected override void OnDisable()
	{
		StatisticsManager.OnCoinsChanged        -= StatisticsManager_OnCoinsChanged;
		StatisticsManager.OnFirstCoinsTaken     -= StatisticsManager_OnFirstCoinsTaken;

		if (isNeedFlyingEffect == true)
		{
			Level.OnCoinsReceived -= Level_OnCoinsReceived;
		}
		RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
		base.OnDisable();
	}
#endregion

	/// <summary>
	/// The count argument is ignored; the label is rebuilt from the stored total so it cannot drift
	/// from StatisticsManager.
	/// </summary>
	public override void AddCount(int count)
	{
		counter.text = StuffUtility.GetShortNumber(SingletonMonoBehaviour<StatisticsManager>.Instance.Coins, "F2");
	}

	private void Level_OnCoinsReceived(Vector3 position, float value)
	{
		var newPosition = SingletonMonoBehaviour<GUIManager>.Instance.transform.position + position;
		// The start and finish points get the same fixed depth, so the flight distance is measured
		// in the screen plane only.
		newPosition.z = -15;

		var particle = SingletonMonoBehaviour<ParticleSystemManager>.Instance.CreateSystem("FX_Stars_fly", true, newPosition, Quaternion.identity, null);
		if (particle != null)
		{
			particle.Play();

			// A pooled particle may already carry a Mover, so an existing one is reused before a
			// new one is added.
			var particleMover = (particle.gameObject.GetComponent<Mover>() ?? particle.gameObject.AddComponent<Mover>());

			var finishPosition = iconSprite.CachedTransform.position;
			finishPosition.z = -15;
			// Пропорциональное время, использую растояние полета умноженное на скорость полета (Время полета равно растоянию / скорось  -> скорость приблизительно = 2000)
			var distance = Vector3.Distance(newPosition, finishPosition);
			// The duration grows with the distance, for example 400 units gives 400 * 0.0005 = 0.2
			// seconds.
			particleMover.MoveTo(iconSprite.CachedTransform, distance * 0.0005f);
			SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("death_coins");
			// Coins are credited only when the flight ends, scaled by the cash booster, for
			// example value 10 with multiplier 2 adds 20.
			particleMover.OnFinishMove += (Mover obj) =>
			{
				var particleLocal = obj.GetComponent<ParticleSystemHandler>();
				if (particleLocal != null)
				{
					particleLocal.Stop();
					ParticleSystemPoolHelper.ReturnToPool(particleLocal);
				}
				DestroyObject(obj);
				control.Show();

				// Increase coinscash	count
				SingletonMonoBehaviour<StatisticsManager>.Instance.Coins += value * SingletonMonoBehaviour<BoosterManager>.Instance.BoosterCashMultiplier;
				SingletonMonoBehaviour<ParticleSystemManager>.Instance.PlaySystemOnce("FX_Enlistment_stars", finishPosition, Quaternion.identity, null);
			};
		}
	}

	private void StatisticsManager_OnCoinsChanged(double coinsValue)
	{
		counter.text = StuffUtility.GetShortNumber(coinsValue, "F2");
	}

	private void StatisticsManager_OnFirstCoinsTaken(bool isTaken)
	{
		if (isTaken)
		{
			positionControl.Show();
		}
	}

	private void RestoreProgressPopup_OnProgressRestored()
	{
		counter.text = StuffUtility.GetShortNumber(SingletonMonoBehaviour<StatisticsManager>.Instance.Coins, "F2");
	}
}
