/*
 * Resizes an effect hierarchy to the screen density. The multiplier is RetinaMultiplier, divided
 * by GUIScale for GUI effects. It scales the root transform, then the start speed, gravity, start
 * size and velocity over lifetime of every particle system below it, then trail widths. Scale runs
 * once, from Awake or from Start depending on isScaleOnAwake, and the other flags pick which parts
 * are scaled.
 */
using UnityEngine;

public class EffectsScale : MonoBehaviour
{
	[SerializeField] private bool isGUIEffect;
	[SerializeField] private bool isZScale = true;
	[SerializeField] private bool isChildrenPositionScale = true;
	/// <summary>
	/// Awake and Start test this flag in opposite ways, so exactly one of them calls Scale.
	/// </summary>
	[SerializeField] private bool isScaleOnAwake = true;
	[SerializeField] private bool isNeedScaleTransform = true;
	[SerializeField] private bool isNeedScaleStartSize = true;

	void Awake()
	{
		if (isScaleOnAwake)
			Scale();
	}

	private void Start()
	{
		if (!isScaleOnAwake)	
			Scale();
	}

	private void Scale()
	{
		float multiplier = GameManager.RetinaMultiplier;
		if (isGUIEffect)
			multiplier /= GUIManager.GUIScale;
		if (isNeedScaleTransform)
		{
			if (isZScale)
				transform.localScale *= multiplier;
			else
				transform.localScale = new Vector3(transform.localScale.x * multiplier, transform.localScale.y * multiplier, transform.localScale.z);
		}
		// Passing true includes inactive children, and the root's own particle system is found
		// too.
		ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);

		foreach (var particleSystemItem in particleSystems)
		{
			// Unity's module structs write through to the particle system, so the assignments
			// below change it without reassigning the module.
			ParticleSystem.MainModule mainModule = particleSystemItem.main;
			mainModule.startSpeed = ScaleCurve(mainModule.startSpeed, multiplier);
			mainModule.gravityModifier = ScaleCurve(mainModule.gravityModifier, multiplier);

			if (isNeedScaleStartSize)
				mainModule.startSize = ScaleCurve(mainModule.startSize, multiplier);
			ParticleSystem.VelocityOverLifetimeModule velocityOverLifetime = particleSystemItem.velocityOverLifetime;
			velocityOverLifetime.x = ScaleCurve(velocityOverLifetime.x, multiplier);
			velocityOverLifetime.y = ScaleCurve(velocityOverLifetime.y, multiplier);
			velocityOverLifetime.z = ScaleCurve(velocityOverLifetime.z, multiplier);

			// The root's own scale moves only its children, so its own position stays.
			if (!isChildrenPositionScale && particleSystemItem.transform != transform)
				particleSystemItem.transform.localPosition /= multiplier; 

			// Systems that are already playing are restarted after the change, and stopped ones
			// stay stopped.
			if (particleSystemItem.isPlaying)
			{
				particleSystemItem.Stop();
				particleSystemItem.Play();
			}
		}

		var trailRenderers = gameObject.GetComponentsInChildren<TrailRenderer>(true);
		for (int i = 0; i < trailRenderers.Length; i++)
		{
			trailRenderers[i].startWidth *= multiplier;
			trailRenderers[i].endWidth *= multiplier;
		}
	}

	/// <summary>
	/// Constants and curveMultiplier are all scaled, so the result holds in constant,
	/// random-between-constants and curve modes, e.g. constant 3 with multiplier 2 gives 6.
	/// </summary>
	private ParticleSystem.MinMaxCurve ScaleCurve(ParticleSystem.MinMaxCurve currentCurve, float multiplier)
	{
		currentCurve.constantMin = multiplier * currentCurve.constantMin;
		currentCurve.constantMax = multiplier * currentCurve.constantMax;
		currentCurve.curveMultiplier = multiplier * currentCurve.curveMultiplier;
		return currentCurve;
	}
}
