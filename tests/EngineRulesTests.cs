// The game's own rules that run through the engine's mechanisms: Instantiate, coroutines, Awake,
// Destroy and frames.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Launch;

/// <summary>
/// Each test boots to the title with ToTitle, so it begins from fresh statics and a fresh data
/// folder.
/// </summary>
public class EngineRulesTests
{
    [Fact]
    public void FontSpriteLaysOutDigitsFromClonesOfItsGlyph()
    {
        ToTitle();
        FontSprite font = Game.m_gameMainObject[11].GetComponent<FontSprite>();
        font.SetFontObject("120");
        // Positions are read only after one frame has run.
        Host.Step();
        Assert.Equal("120", Typed.Number(font));
        // Only glyph children whose objects are active are counted, so a digit that is not shown
        // is left out.
        Transform[] glyphs = font.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
        // 40-wide glyphs 4 apart, centred: -44, 0, 44.
        Assert.Equal(new[] { -44f, 0f, 44f }, glyphs.Select(t => t.localPosition.x));

        // A one-digit number leaves a single active glyph, placed at 0.
        font.SetFontObject("7");
        Host.Step();
        Assert.Equal("7", Typed.Number(font));
        Assert.Equal(0f, font.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).localPosition.x);
    }

    [Fact]
    public void ScreenFaderFadesToFullAlphaThroughItsCoroutines()
    {
        ToTitle();
        ScreenFader fader = SingletonMono<ScreenFader>.Instance;
        bool done = false;
        fader.FadeInScene(ok => done = ok);
        // The alpha is still 0 straight after the call, before any frame has run.
        Assert.Equal(0f, fader.FadeImg.color.a);
        // The fade reports done between 0.2 s and 0.4 s and ends at alpha 1 or more; fading out
        // for 0.5 s then turns the image's object off.
        Host.Run(0.2f);
        Assert.False(done);
        Host.Run(0.2f);
        Assert.True(done);
        Assert.True(fader.FadeImg.color.a >= 1f);

        fader.FadeOutScene();
        Host.Run(0.5f);
        Assert.False(fader.FadeImg.gameObject.activeSelf);
    }

    [Fact]
    public void ASecondSoundManagerRemovesItselfAndANewOneIsFoundOnceTheFirstIsGone()
    {
        ToTitle();
        SoundManager first = SingletonMono<SoundManager>.Instance;
        // After one frame the copy has no SoundManager, and the singleton is still the first one.
        GameObject copy = Object.Instantiate(first.gameObject);
        Host.Step();
        Assert.Null(copy.GetComponent<SoundManager>());
        Assert.Same(first, SingletonMono<SoundManager>.Instance);

        // Once the first is destroyed and a frame has run, a new SoundManager that gets its lists
        // while inactive and is then activated becomes the singleton and keeps its component.
        Object.Destroy(first.gameObject);
        Host.Step();
        var go = new GameObject("SoundManager");
        go.SetActive(false);
        var again = go.AddComponent<SoundManager>();
        again.BGMList = new System.Collections.Generic.List<AudioClip>();
        again.SEList = new System.Collections.Generic.List<AudioClip>();
        go.SetActive(true);
        Assert.Same(again, SingletonMono<SoundManager>.Instance);
        Assert.NotNull(go.GetComponent<SoundManager>());
    }

    [Fact]
    public void BackGroundColourFadeReachesItsTarget()
    {
        ToTitle();
        BackGround bg = Game.m_bg.GetComponent<BackGround>();
        bg.SetBgColor(new[] { 0, 0, 0 });
        bg.StartChangeColor(new[] { 200, 100, 50 });
        // After 1 s the red has left 0; after 2.2 s in all, each channel times 255, rounded,
        // equals the target.
        Host.Run(1f);
        Color mid = Game.m_bg.GetComponent<Image>().color;
        Assert.True(mid.r > 0f);
        Host.Run(1.2f);
        Color c = Game.m_bg.GetComponent<Image>().color;
        Assert.Equal(new[] { 200, 100, 50 }, new[] { c.r, c.g, c.b }.Select(v => Mathf.RoundToInt(v * 255)));
    }
}
