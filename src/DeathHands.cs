/*
 * Plays a one-shot Spine death animation on a hands object, tints chosen slots to match the
 * current location, and hands the object to ObjectPoolHelper.ReturnToPool when the animation
 * completes. OnEnable and OnDisable pair their subscriptions, so the object hears completion and
 * location events only while enabled.
 */
using System;
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

public class DeathHands : MonoBehaviour {
	[SerializeField]
	SkeletonAnimation handsAnimation;
	[SerializeField, SpineAnimation]
	private string deathAnimationName;
    [SerializeField, SpineSlot]
	List<string> attachements;
	
	Transform cachedTransform;	
	public Transform CachedTransform {
		get {
			if (cachedTransform == null) {
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}
		
	Spine.AnimationState animationState;
	/// <summary>
	/// Caches the state on first use; OnEnable reads it, so handsAnimation must be assigned before
	/// the object is enabled.
	/// </summary>
	private Spine.AnimationState AnimationState {
		get {
			if (animationState == null) {
				animationState = handsAnimation.State;
			}
			return animationState;
		}
	}

	void OnEnable() {
		AnimationState.Complete += AnimationState_Complete;
		Level.OnLocationChange += Level_OnLocationChange;
	}
	
	void OnDisable() {
		AnimationState.Complete -= AnimationState_Complete;
		Level.OnLocationChange -= Level_OnLocationChange;
	}
	
	[SerializeField]
	private List<ColorScheme> colorSchemes = new List<ColorScheme>();
	[Serializable]
	public class ColorScheme {
		public LocationType type;
		public Color32 color;
	}
	public void SetColorScheme(LocationType locationType)
	{
		// Find takes the first matching scheme; with none, the slots keep their current colors.
		var byLocation = colorSchemes.Find(obj => obj.type == locationType);
		var skel = handsAnimation.Skeleton;
		if (byLocation != null) {
			for (int i = 0, n = attachements.Count; i < n; i++)
			{
				var slot = skel.FindSlot(attachements[i]);
				if(slot != null) {
					slot.SetColor(byLocation.color);	
				}
			}
		}
	}
 
	public void PlayAnimation(bool isFlip = false) {
		// Clearing tracks first restarts the animation on track 0, non-looping, so it completes
		// and triggers the pool return.
		AnimationState.ClearTracks();
		handsAnimation.Skeleton.FlipX = isFlip;
		AnimationState.SetAnimation(0, deathAnimationName, false);
	}
	
	/// <summary>
	/// Completion of any track entry returns the object.
	/// </summary>
	void AnimationState_Complete (Spine.TrackEntry trackEntry) {
		ObjectPoolHelper.ReturnToPool(gameObject);
	}
	
	void Level_OnLocationChange(LocationType type) {
		if (gameObject.activeSelf) {
			SetColorScheme(type);
		}
	}
}
