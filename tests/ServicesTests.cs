/*
 * Tests game services: sound switching and its persistence, localisation with fallback to the key,
 * effects fired by Spine animation events, and the pooling of effects and damage labels. Test
 * objects are built inactive, their serialized fields are filled with
 * JsonUtility.FromJsonOverwrite, and only then are they activated, so their start-up code sees the
 * configured values.
 */
using Spine.Unity;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void SoundsPlayOnlyWhileEnabledAndTheSettingSurvivesARestart()
    {
        using var game = new TestGame();
        // AudioSource.Played is static and collects every key played, so it is cleared before the
        // checks.
        AudioSource.Played.Clear();
        AudioManager.Instance.PlayAudioWithKey("buy");
        // An unknown key plays nothing, which leaves only "buy" in the list.
        AudioManager.Instance.PlayAudioWithKey("no_such_sound");
        Assert.Equal(new[] { "buy" }, AudioSource.Played);

        // Sounds stay off after the restart while music stays on, and a key played while sounds
        // are off is not recorded.
        AudioManager.Instance.DisableSounds();
        game.Restart();
        Assert.False(AudioManager.Instance.IsSoundsEnabled);
        Assert.True(AudioManager.Instance.IsMusicEnabled);
        AudioManager.Instance.PlayAudioWithKey("buy");
        Assert.Single(AudioSource.Played);

        AudioManager.Instance.EnableSounds();
        AudioManager.Instance.PlayAudioWithKey("claim");
        Assert.Equal(new[] { "buy", "claim" }, AudioSource.Played);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ContentTextsComeFromTheLanguageFileOrFallBackToTheKey()
    {
        using var game = new TestGame();
        var item = new GameObject("Item");
        // The object is kept inactive so the keys are in place before the component starts up.
        item.SetActive(false);
        var content = item.AddComponent<Content>();
        JsonUtility.FromJsonOverwrite("{\"nameLocalizationKey\": \"ui.menu.header.house\", \"descriptionLocalizationKey\": \"no.such.key\"}", content);
        item.SetActive(true);
        Assert.Equal("House", content.Name);
        // A key missing from the language file is shown as the key itself.
        Assert.Equal("no.such.key", content.Description);
        Assert.Equal("no.such.key", LocalisationManager.Instance.GetTextByKey("no.such.key"));
    }

    [Fact]
    public void ADancersSpineEventPlaysItsEffectOnceAndTheEffectReturnsToItsPool()
    {
        using var game = new TestGame();
        var dancer = new GameObject("Dancer");
        dancer.SetActive(false);
        var data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        // The one-second dance fires the "music" event at 0.5 s; with the 0.2 s delay the effect
        // starts at 0.7 s, so it is absent at 0.6 s and playing at 0.9 s.
        JsonUtility.FromJsonOverwrite("{\"animations\": [{\"name\": \"dance\", \"duration\": 1, \"events\": [{\"name\": \"music\", \"time\": 0.5}]}]}", data);
        var skeleton = dancer.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = data;
        JsonUtility.FromJsonOverwrite("{\"effectKey\": \"FX_Dancer_Music\", \"effectEventName\": \"music\", \"effectDelay\": 0.2}", dancer.AddComponent<DancerEmission>());
        dancer.SetActive(true);

        skeleton.State.SetAnimation(0, "dance", false);
        game.Session.Wait(0.6f);
        Assert.Null(GameObject.Find("FX_Dancer_Music"));
        game.Session.Wait(0.3f);
        var effect = GameObject.Find("FX_Dancer_Music");
        Assert.NotNull(effect);
        Assert.True(effect.GetComponent<ParticleSystemHandler>().IsPlaying);

        // Once it has played, the effect is disabled and put back under the pool manager.
        game.Session.Wait(2.5f);
        Assert.False(effect.activeSelf);
        Assert.Equal(PoolManager.Instance.transform, effect.transform.parent);

        // Playing the dance again reuses the same pooled effect instead of making a new one.
        skeleton.State.SetAnimation(0, "dance", false);
        game.Session.Wait(1f);
        Assert.Same(effect, GameObject.Find("FX_Dancer_Music"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AHitsDamageLabelFliesUpAndReturnsToItsPoolForTheNextHit()
    {
        using var game = new TestGame();
        // Seed 3 makes this tap an ordinary hit, so its label reads 1.
        Random.InitState(3);
        game.Run("wait 0.5", "tap 300 500");
        var label = GameObject.Find("DamageLabel");
        // The label's height when it appears; after a quarter second it has moved up.
        float y = label.transform.position.y;
        Assert.Contains("damage \"1\"", game.Run("wait 0.25", "show"));
        Assert.True(label.transform.position.y > y);

        game.Session.Wait(0.5f);
        Assert.False(label.activeSelf);
        Assert.Equal(PoolManager.Instance.transform, label.transform.parent);
        // After its return to the pool, the next tap shows the same label object again.
        game.Run("tap 300 500");
        Assert.Same(label, GameObject.Find("DamageLabel"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
