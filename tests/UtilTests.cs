/*
 * Exercises utility components and helpers outside the full scene. Objects are built by hand, time
 * is advanced with Host.Frame, and each test that makes GameObjects calls Host.Quit at its end. It
 * covers floating and animated text, the Android path bridge, the tutorial mask material,
 * slide-out transitions, hex colours, enum flags, path combining, copying tutorial data, the
 * tutorial event bus and JSON.
 */
using System;
using System.IO;
using System.Linq;
using BrataRen.MenuSystem;
using BrataRen.Tutorial;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UtilTests
{
    /// <summary>
    /// Runs frames until their summed step reaches the given time, so the count rounds up to whole
    /// frames; float sums may add one.
    /// </summary>
    static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += Host.step)
            Host.Frame();
    }

    /// <summary>
    /// Makes a named object under parent (a root when null), sizes its RectTransform and adds each
    /// component type. The cast holds because every transform here is a RectTransform.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector2 size, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        ((RectTransform)go.transform).sizeDelta = size;
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    [Fact]
    public void FloatingTextRisesUnderTheCanvasAndIsGoneAfterItsTime()
    {
        // Tagged MainCanvas so the floating texts are placed under it.
        var canvas = new GameObject("Canvas") { tag = "MainCanvas" };
        try
        {
            FloatingText.Instance.Create("+4");
            // An empty string is shown as "ERROR".
            FloatingText.Instance.Create("");
            TextMeshProUGUI[] texts = canvas.GetComponentsInChildren<TextMeshProUGUI>();
            Assert.Equal(new[] { "+4", "ERROR" }, texts.Select(t => t.text));
            Assert.Equal(new Vector2(400, 100), ((RectTransform)texts[0].transform).sizeDelta);

            Frames(1.6f);
            // After 1.6 s the text has risen to 50 and both texts remain; by 1.8 s both are
            // destroyed.
            Assert.Equal(50f, texts[0].transform.localPosition.y, 3);
            Assert.Equal(2, canvas.transform.childCount);
            Frames(0.2f);
            Assert.Equal(0, canvas.transform.childCount);
        }
        finally
        {
            Host.Quit();
        }
    }

    [Fact]
    public void AnimatedTextEndsOnTheTarget()
    {
        var go = new GameObject("label", typeof(Text), typeof(AnimatedText));
        go.GetComponent<Text>().text = "3";
        Host.Frame();
        go.GetComponent<AnimatedText>().SetInt(20);
        Frames(0.3f);
        // Partway through, the shown value lies strictly between the start 3 and the target 20; by
        // 0.6 s it ends exactly on 20.
        Assert.InRange(int.Parse(go.GetComponent<Text>().text), 4, 19);
        Frames(0.3f);
        Assert.Equal("20", go.GetComponent<Text>().text);
        Host.Quit();
    }

    [Fact]
    public void AndroidPathsAndFreeBytesComeThroughTheBridge()
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        // With ANDROID_ROOT set and ANDROID_DATA cleared, the root path comes from the variable
        // and the data path falls back to "/data".
        Environment.SetEnvironmentVariable("ANDROID_ROOT", root);
        Environment.SetEnvironmentVariable("ANDROID_DATA", null);

        Assert.Equal(root, Util.GetSystemRootDirectoryPath());
        Assert.Equal("/data", Util.GetSystemDataDirectoryPath());
        // Free bytes are at least 1 and no more than the drive's total size.
        Assert.InRange(Util.GetAvailableBytes(root), 1, new DriveInfo(root).TotalSize);
    }

    [Fact]
    public void MaskMaterialHoldsTheHighlightCorners()
    {
        GameObject shadow = Make("shadow", null, new Vector2(1000, 1000), typeof(Image));
        GameObject highlight = Make("highlight", shadow.transform, new Vector2(200, 100));
        highlight.transform.localPosition = new Vector3(-200, 100);
        MaskController mask = shadow.AddComponent<MaskController>();
        mask.highlightMask = (RectTransform)highlight.transform;
        mask.feather = 0.1f;

        Host.Frame();

        Material material = shadow.GetComponent<Image>().material;
        Vector4 corners = material.GetVector("_Corners");
        // The shadow spans -500..500 on both axes, and the highlight at (-200, 100) spans x
        // -300..-100 and y 50..150. Mapped to 0..1 over the shadow, that gives xMin 0.2, yMin
        // 0.55, xMax 0.4 and yMax 0.65.
        Assert.Equal(new[] { 0.2f, 0.55f, 0.4f, 0.65f }, new[] { corners.x, corners.y, corners.z, corners.w });
        Assert.Equal(0.1f, material.GetFloat("_Feather"));
        // The square 1000 by 1000 shadow gives a width-to-height ratio of 1.
        Assert.Equal(1f, material.GetFloat("_CanvasRatio"));
        Host.Quit();
    }

    [Theory]
    [InlineData(SlideTarget.Up, 0, 300 + 200)]
    [InlineData(SlideTarget.Left, -(400 + 300), 0)]
    [InlineData(SlideTarget.Right, 400 + 300, 0)]
    [InlineData(SlideTarget.Down, 0, -(300 + 200))]
    public void SlideOutGoesAPanelPastTheCanvasEdge(SlideTarget target, float x, float y)
    {
        GameObject canvas = Make("Canvas", null, new Vector2(800, 600), typeof(Canvas));
        // Kept inactive until the private Out transition is set, so the controller has it when the
        // canvas becomes active.
        canvas.SetActive(false);
        GameObject panel = Make("panel", canvas.transform, new Vector2(300, 200), typeof(TransitionController));
        var transition = new Transition { slideType = SlideType.Out, slideTarget = target, transition = TransitionType.Slide, duration = 0.1f };
        typeof(TransitionController).GetField("Out", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(panel.GetComponent<TransitionController>(), transition);
        canvas.SetActive(true);

        panel.GetComponent<TransitionController>().Disappear();
        Frames(0.2f);

        Assert.Equal(new Vector2(x, y), ((RectTransform)panel.transform).anchoredPosition);
        Host.Quit();
    }

    [Fact]
    public void ColorHexRules()
    {
        // Only red, green and blue are written, so alpha 7 is dropped: 255, 128, 0 gives FF8000.
        // Six digits read back with full alpha.
        Assert.Equal("FF8000", Util.ColorToHex(new Color32(255, 128, 0, 7)));
        Color32 color = Util.HexToColor("FF8000");
        Assert.Equal(new byte[] { 255, 128, 0, 255 }, new[] { color.r, color.g, color.b, color.a });
        // Too few digits throws out of range, and a non-hex digit throws a FormatException.
        Assert.Throws<ArgumentOutOfRangeException>(() => Util.HexToColor("FF80"));
        Assert.Throws<FormatException>(() => Util.HexToColor("GG8000"));
    }

    [Fact]
    public void FlagRules()
    {
        TransitionType type = TransitionType.Fade;
        type.AddFlag(TransitionType.Slide);
        // HasFlag is true when any of the given flags is set: Fade|Slide shares Slide with
        // Slide|Scale, while an empty mask gives false. AddFlag and RemoveFlag change the local
        // itself.
        Assert.True(FlagsHelper.HasFlag(type, TransitionType.Slide | TransitionType.Scale));
        Assert.False(FlagsHelper.HasFlag(type, (TransitionType)0));
        type.RemoveFlag(TransitionType.Fade);
        Assert.Equal(TransitionType.Slide, type);
    }

    [Fact]
    public void CombineRules()
    {
        Assert.Equal(Path.Combine("a", "b"), PathExtension.Combine("a", "b"));
        // A rooted part drops the parts before it, as Path.Combine does, and no parts at all give
        // an empty string.
        Assert.Equal(Path.Combine("/r", "c"), PathExtension.Combine("a", "/r", "c"));
        Assert.Equal("", PathExtension.Combine());
    }

    [Fact]
    public void ShallowCopyLeavesTheOriginalAlone()
    {
        var step = new TutorialStepData { textDatas = new[] { new TextData { textString = "a" } }, imageDatas = new[] { new ImageData() } };
        // The copy gets its own text strings and nested transform data, so changes to it leave
        // step unchanged; a step made with the bare constructor throws NullReferenceException.
        TutorialStepData copy = step.ShallowCopy();
        copy.textDatas[0].textString = "b";
        copy.textDatas[0].textTransform.positionX = 1;
        copy.imageDatas[0].imageTransform.sizeX = 2;
        copy.hlTransform.pivotX = 3;
        copy.nodeData.posX = 4;

        Assert.Equal("a", step.textDatas[0].textString);
        Assert.Equal(0, step.textDatas[0].textTransform.positionX + step.imageDatas[0].imageTransform.sizeX + step.hlTransform.pivotX + step.nodeData.posX);
        Assert.Throws<NullReferenceException>(() => new TutorialStepData().ShallowCopy());
    }

    [Fact]
    public void HandlerThatUnsubscribesDuringPublishStillRunsOnce()
    {
        int first = 0, second = 0;
        Action<string> once = null;
        // once removes itself during the first publish yet still ran that once, while second hears
        // both publishes. A null event name reaches no handler and does not throw.
        once = e => { first++; TutorialBus.UnSubscribeGameEvent("busTest", once); };
        TutorialBus.SubscribeGameEvent("busTest", once);
        TutorialBus.SubscribeGameEvent("busTest", e => second++);

        TutorialBus.PublishGameEvent("busTest");
        TutorialBus.PublishGameEvent("busTest");
        TutorialBus.PublishGameEvent(null);

        Assert.Equal((1, 2), (first, second));
    }

    [Fact]
    public void JsonRoundTripsAndRejectsMalformedText()
    {
        var data = BrataRen.Json.Deserialize<TutorialEventData>(BrataRen.Json.Serialize(new TutorialEventData { eventName = "e", tutorialName = "t" }));
        Assert.Equal(("e", "t"), (data.eventName, data.tutorialName));
        // Truncated JSON throws a Newtonsoft JsonException or a subtype of it.
        Assert.ThrowsAny<Newtonsoft.Json.JsonException>(() => BrataRen.Json.Deserialize<TutorialEventData>("{"));
    }
}
