/*
 * A tk2d UI item that covers the game screen. It rebroadcasts its touch began, moved and up as
 * static events. For taps, hold taps, swipes and money-rain hits reported by other components, it
 * spawns a tap particle and a damage label. While the autotap booster runs, only every third such
 * effect is shown. The particle key depends on the rage type from the money counter and on whether
 * increased damage is active. Singletons are cached in Start, and event subscriptions exist only
 * between OnEnable and OnDisable.
 */
using System;
using UnityEngine;
using tk2dRuntime.TileMap;

using Debug = UnityEngine.Debug;

public class GameScreenButton : tk2dUIItem
{
	public static event Action<tk2dUITouch> OnTouchBegan;
	public static event Action<tk2dUITouch> OnTouchMoved;
	public static event Action<tk2dUITouch> OnTouchEnded;
	
	private RageType currentRageType;
	
	/// <summary>
	/// While autotap is active, one effect plays per this many calls.
	/// </summary>
	private int updateAutotapInterval = 3;
	
	/// <summary>
	/// Both singletons are cached in Start and used by PlayTapEffect, so effects require Start to
	/// have run.
	/// </summary>
	private DamageLabelSpawner cahcedSpawner;
	
	private ParticleSystemManager cachedParticleSystemManager;
	
	private bool isAutotapActive;
	
	/// <summary>
	/// The counter grows only while autotap is active and is never reset, so the every-third rhythm
	/// carries across booster runs.
	/// </summary>
	private int updateAutotapIntervalCounter;
	
	private void Start ()
	{
		cahcedSpawner = SingletonMonoBehaviour<DamageLabelSpawner>.Instance;
		cachedParticleSystemManager = SingletonMonoBehaviour<ParticleSystemManager>.Instance;
	}
	
	private void OnEnable ()
	{
		TouchHandler.OnSwipe += TouchHandler_OnSwipe;
		TouchHandler.OnTap += TouchHandler_OnTap;
		TouchHandler.OnHoldTap += TouchHandler_OnHoldTap;
		
		GUIMoneyCounter.OnRageChange += GUIMoneyCounter_OnRageChange;
		
		Level.OnMoneyRainDamageApply += Level_OnMoneyRainDamageApply;
		
		OnUp += GameScreenButton_OnUp;
		
		BoosterChecker.OnBoosterStart += BoosterChecker_OnBoosterStart;
		BoosterChecker.OnBoosterFinish += BoosterChecker_OnBoosterFinish;
	}
	
	private void OnDisable ()
	{
		TouchHandler.OnSwipe -= TouchHandler_OnSwipe;
		TouchHandler.OnTap -= TouchHandler_OnTap;
		TouchHandler.OnHoldTap -= TouchHandler_OnHoldTap;
		
		GUIMoneyCounter.OnRageChange -= GUIMoneyCounter_OnRageChange;
		
		Level.OnMoneyRainDamageApply -= Level_OnMoneyRainDamageApply;
		
		OnUp -= GameScreenButton_OnUp;
		
		BoosterChecker.OnBoosterStart -= BoosterChecker_OnBoosterStart;
		BoosterChecker.OnBoosterFinish -= BoosterChecker_OnBoosterFinish;
	}
	
	public override bool Press (tk2dUITouch touch)
	{
		// OnTouchBegan fires only for the Began phase and before base handling. Moved touches are
		// forwarded after base handling, in UpdateTouch.
		if(touch.phase == TouchPhase.Began)
		{
			if(OnTouchBegan != null)
			{
				OnTouchBegan(touch);
			}
		}
		
		return base.Press (touch);
	}
	
	public override void UpdateTouch (tk2dUITouch touch)
	{
		base.UpdateTouch (touch);
		
		if(touch.phase == TouchPhase.Moved)
		{
			if(OnTouchMoved != null)
			{
				OnTouchMoved(touch);
			}
		}
	}
	
	private void PlayTapEffect(Vector2 pos, string damageString, bool isCritical = false)
	{
		var shouldPlayEffect = false;
		
		if(isAutotapActive)
		{
			updateAutotapIntervalCounter++;
			
			// For example, calls 1 and 2 show nothing and call 3 shows the effect.
			if(updateAutotapIntervalCounter % updateAutotapInterval == 0)
			{
				shouldPlayEffect = true;
			}
		}
		else
		{
			shouldPlayEffect = true;
		}
		
		if(shouldPlayEffect)
		{
			// The screen position is scaled by GUIScale with z set to 5, then spawned in the local
			// space of the GUI screen camera's transform.
			var guiTap = pos.ToVector3() * GUIManager.GUIScale;
			
			guiTap.z = 5f;
			
			cachedParticleSystemManager.PlaySystemOnce(GetSystemEffectKey(), guiTap, Quaternion.identity, GUIManager.GUICamera.ScreenCamera.transform, TransformMode.Local);
			
			cahcedSpawner.SpawnDamage(guiTap, GUIManager.GUICamera.ScreenCamera.transform, damageString, isCritical);
		}
	}
	
	private string GetSystemEffectKey()
	{
		// Four keys are possible: yellow when increased damage is active, and the rage variant
		// when the rage type is Ultra.
		if(SingletonMonoBehaviour<BoosterManager>.Instance.IsIncreasedDamageActive)
		{
			return currentRageType == RageType.Ultra ? "FX_Tap_yellow_rage" : "FX_Tap_yellow";
		}
		
		return currentRageType == RageType.Ultra ? "FX_Tap_rage" : "FX_Tap";
	}
	
	private void Level_OnMoneyRainDamageApply (Vector3 pos, float damage)
	{
		PlayTapEffect(pos, damage.GetShortNumber(roundMagnitude: true));
	}
	
	private void TouchHandler_OnTap (Vector2 pos, float damage, bool isCritical)
	{
		PlayTapEffect(pos, damage.GetShortNumber(roundMagnitude: true), isCritical);
		
		// Taps and swipes count toward the tap achievement. Hold taps and money-rain hits do not.
		SingletonMonoBehaviour<AchievementManager>.Instance.RegisterTap (1);
	}
	
	private void TouchHandler_OnHoldTap (Vector2 pos, float damage, bool isCritical)
	{
		PlayTapEffect(pos, damage.GetShortNumber(roundMagnitude: true), isCritical);
	}
	
	private void TouchHandler_OnSwipe (Vector2 pos, float damage, bool isCritical)
	{
		PlayTapEffect(pos, damage.GetShortNumber(roundMagnitude: true), isCritical);
		
		SingletonMonoBehaviour<AchievementManager>.Instance.RegisterTap (1);
	}
	
	private void GUIMoneyCounter_OnRageChange (RageType type)
	{
		currentRageType = type;
	}
	
	private void GameScreenButton_OnUp ()
	{
		if(OnTouchEnded != null)
		{
			// Touch is the base item's current touch, passed out when the item reports release.
			OnTouchEnded(Touch);
		}
	}
	
	private void BoosterChecker_OnBoosterStart (ActionBoosterType boosterType)
	{
		if(boosterType == ActionBoosterType.Autotap)
		{
			isAutotapActive = true;
		}
	}
	
	private void BoosterChecker_OnBoosterFinish (ActionBoosterType boosterType)
	{
		if(boosterType == ActionBoosterType.Autotap)
		{
			isAutotapActive = false;
		}
	}
}
