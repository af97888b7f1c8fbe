using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main camera, and the fade over the play field: it stays faded in while any owner asks for
/// it; an owner may also block the play field's touches while it holds the fade.
/// </summary>
public class CameraController : SingletonMonoBehaviour<CameraController>
{
    [SerializeField]
    private tk2dSprite fadeSprite;

    [SerializeField]
    private float fadeAlpha = 0.7f;

    private readonly HashSet<object> fadeOwners = new HashSet<object>();
    private readonly HashSet<object> touchBlockOwners = new HashSet<object>();
    private tk2dCamera cachedMainCamera;
    private Coroutine fadeRoutine;

    public tk2dCamera CachedMainCamera
    {
        get
        {
            if (cachedMainCamera == null)
            {
                cachedMainCamera = GetComponent<tk2dCamera>();
            }
            return cachedMainCamera;
        }
    }

    /// <summary>
    /// True while an owner's fade blocks the play field.
    /// </summary>
    public bool IsTouchBlocked
    {
        get
        {
            return touchBlockOwners.Count > 0;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        SetAlpha(0f);
    }

    public void ChangeFade(bool isFadeIn, float duration, object owner, bool isBlockTouches = true)
    {
        if (isFadeIn)
        {
            fadeOwners.Add(owner);
            if (isBlockTouches)
            {
                touchBlockOwners.Add(owner);
            }
        }
        else
        {
            fadeOwners.Remove(owner);
            touchBlockOwners.Remove(owner);
        }

        if (fadeRoutine != null)
        {
            StopCoroutine(fadeRoutine);
        }
        fadeRoutine = StartCoroutine(Fade(fadeOwners.Count > 0 ? fadeAlpha : 0f, duration));
    }

    /// <summary>
    /// Moves the fade's alpha to the target over the duration in real time, so it also runs while
    /// the game is paused.
    /// </summary>
    private IEnumerator Fade(float target, float duration)
    {
        float start = fadeSprite.color.a;
        for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
        {
            SetAlpha(Mathf.Lerp(start, target, time / duration));
            yield return null;
        }
        SetAlpha(target);
        fadeRoutine = null;
    }

    private void SetAlpha(float alpha)
    {
        Color color = fadeSprite.color;
        color.a = alpha;
        fadeSprite.color = color;
        fadeSprite.gameObject.SetActive(alpha > 0f);
    }
}
