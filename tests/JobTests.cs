// The jobs of shared/JOBS.md, one test each, then the rules they rest on: the first commit's scripts run
// through the engine's stand-in as the example joins them (a scene, frames, clicks).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// A ray from this click starts at (400, 300, 0) and runs along +z into the character's box (x
    /// 350 to 450, y 200 to 400, z 9 to 11), reaching it at distance 9.
    /// </summary>
    private static readonly Vector3 CharacterPoint = new Vector3(400, 300, 0);
    private Clock clock;
    private Animation animation;

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before each one; the object list,
    /// Time and Screen are static and shared, which is also why parallel runs are turned off.
    /// Application.persistentDataPath and the camera frame are not reset here.
    /// </summary>
    public JobTests()
    {
        Engine.Clear();
        Time.deltaTime = 0.25f;
        Screen.width = 800;
        Screen.height = 600;
    }

    // SceneScriptF01 with a Clock, a main camera and a character under CharacterPoint; every clip lasts 1.5 s.
    private void Character(string name, float waitingTime = 10f)
    {
        clock = new GameObject("SceneScriptF01").AddComponent<Clock>();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var character = new GameObject(name);
        character.transform.position = new Vector3(400, 300, 10);
        character.AddComponent<BoxCollider>().size = new Vector3(100, 200, 2);
        animation = character.AddComponent<Animation>();
        var player = character.AddComponent<Player>();
        player.waitingTime = waitingTime;
        player.idleAnim = Clip(animation, "idle");
        player.greetingBAnim = Clip(animation, "greetingB");
        player.LblushAnim = Clip(animation, "Lblush");
        animation.Play("idle");
    }

    private static AnimationClip Clip(Animation animation, string name)
    {
        var clip = new AnimationClip { name = name, length = 1.5f };
        animation.AddClip(clip, name);
        return clip;
    }

    private static void Frames(int count)
    {
        for (var i = 0; i < count; i++) Engine.Frame();
    }

    // One frame; returns what it wrote to the console.
    private static string FrameOutput(Vector3? click = null)
    {
        // The finally puts the console back even if the frame throws; script exceptions caught by
        // Engine.Call go through Debug.Log and so land in the captured text.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Engine.Frame(click); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void TouchPlaysTheReactionThenIdleAgain()
    {
        Character("chr08_F01_blazer01_ni_H(Clone)");
        // With 0.25 s frames the reaction must last through the click frame and four more (1.25 s)
        // and give way on the sixth frame, once the clip's 1.5 s have passed.
        Engine.Frame(CharacterPoint);
        Assert.True(animation.IsPlaying("greetingB"));
        Assert.Equal(WrapMode.PingPong, animation["greetingB"].wrapMode);
        Frames(4);
        Assert.True(animation.IsPlaying("greetingB"));
        Frames(1);
        Assert.True(animation.IsPlaying("idle"));
        Assert.Equal(WrapMode.Loop, animation["idle"].wrapMode);
    }

    [Fact]
    public void EffectObjectsFollowTheirClips()
    {
        Effect<Anim_CC_animation>("cc_anim01", "CC_V1");
        Effect<Anim_DC_animation>("dc_anim01", "DC_V20");
        Effect<Anim_JBC_animation>("jbc_anim01", "JBC_V1");
        Effect<Anim_TTJ_animation>("tuituji_anim01", "TTJ_V1");
        Effect<Anim_WJ_animation>("wj_anim01", "WJ_V1");
        Effect<Anim_YNC_animation>("ync_anim01", "YNC_V1");
    }

    /// <summary>
    /// Each script gets its own pair of clip names; in the first frame none is playing, so both
    /// objects must start off.
    /// </summary>
    private static void Effect<T>(string first, string second) where T : MonoBehaviour, new()
    {
        var effect = new GameObject(typeof(T).Name);
        var clips = effect.AddComponent<Animation>();
        Clip(clips, first);
        Clip(clips, second);
        // dynamic is needed because T is constrained only to MonoBehaviour; anim01 and anim02 are
        // bound at run time, and a type without them throws there.
        dynamic script = effect.AddComponent<T>();
        GameObject anim01 = new GameObject("anim01"), anim02 = new GameObject("anim02");
        script.anim01 = anim01;
        script.anim02 = anim02;
        Engine.Frame();
        Assert.False(anim01.active || anim02.active, typeof(T).Name);
        clips.Play(first);
        Engine.Frame();
        Assert.True(anim01.active && !anim02.active, typeof(T).Name);
        clips.Play(second);
        Engine.Frame();
        Assert.True(!anim01.active && anim02.active, typeof(T).Name);
    }

    [Fact]
    public void FollowersTakeTheirAnchorsPose()
    {
        var anchorCC = new GameObject("anchor cc") { tag = "baopodingwei_cc" };
        var anchorDC = new GameObject("anchor dc") { tag = "baopodingwei_dc" };
        anchorCC.transform.position = new Vector3(1, 2, 3);
        var followerCC = new GameObject("cc").AddComponent<D_BAOPO_CC>().transform;
        var followerDC = new GameObject("dc").AddComponent<D_BAOPO_DC>().transform;
        // anchorDC is still at the origin with no turn in this frame; the second frame checks that
        // poses are copied again after they change, not only once.
        Engine.Frame();
        Assert.Equal(anchorCC.transform.position, followerCC.position);
        anchorCC.transform.rotation = Quaternion.AngleAxis(30, new Vector3(0, 1, 0));
        anchorDC.transform.position = new Vector3(4, 5, 6);
        anchorDC.transform.rotation = Quaternion.AngleAxis(60, new Vector3(1, 0, 0));
        Engine.Frame();
        Assert.Equal(anchorCC.transform.rotation, followerCC.rotation);
        Assert.Equal(anchorDC.transform.position, followerDC.position);
        Assert.Equal(anchorDC.transform.rotation, followerDC.rotation);
    }

    [Fact]
    public void AttachedObjectMovesWithAx()
    {
        var ax = new GameObject("ax");
        ax.transform.position = new Vector3(0, 0, 5);
        var attached = new GameObject("attached");
        attached.transform.position = new Vector3(1, 0, 5);
        attached.AddComponent<parent>().ax = ax;
        Engine.Frame();
        Assert.Same(ax.transform, attached.transform.parent);
        // Parenting keeps the world pose, so the attached object stays at (1, 0, 5), now a local
        // offset of (1, 0, 0) from ax.
        Assert.Equal(new Vector3(1, 0, 5), attached.transform.position);
        ax.transform.position = new Vector3(0, 1, 5);
        // No frame runs after this: the stub works out a child's world pose from its parent on
        // every read. A quarter turn about y takes the offset (1, 0, 0) to (0, 0, -1), giving (0,
        // 1, 5) + (0, 0, -1) = (0, 1, 4); the rounding removes float error from the sine and
        // cosine of 45 degrees.
        ax.transform.rotation = Quaternion.AngleAxis(90, new Vector3(0, 1, 0));
        var moved = attached.transform.position;
        Assert.Equal((0f, 1f, 4f), ((float)Math.Round(moved.x, 4), (float)Math.Round(moved.y, 4), (float)Math.Round(moved.z, 4)));
    }

    [Fact]
    public void LogosDrawAtTheBottomRightCorner()
    {
        Screen.width = 1000;
        Screen.height = 1085;
        var texture = new Texture2D(400, 100, TextureFormat.RGB24, false) { name = "logo" };
        new GameObject("logo").AddComponent<alnozaLogo1>().LogoTexture = texture;
        new GameObject("logo name").AddComponent<logo_name>().LogoTexture = texture;
        var output = FrameOutput();
        // GUI rects count from the top-left, so the first logo ends flush with the right and
        // bottom edges (280 + 720 = 1000, 905 + 180 = 1085) in the texture's 4:1 shape, and the
        // second stops 10 pixels short of each (790 + 200 = 990, 1014 + 61 = 1075).
        Assert.Contains("GUI.DrawTexture logo (x:280, y:905, width:720, height:180)", output);
        Assert.Contains("GUI.DrawTexture logo (x:790, y:1014, width:200, height:61)", output);
    }

    [Fact]
    public void ShakeButtonsAddACopyAndCloseTheEffect()
    {
        var buttons = new GameObject("buttons").AddComponent<divan_change_color>();
        var shake = new GameObject("shake") { tag = "shake_vfx" };
        buttons.shake = shake;
        buttons.pos = new Vector3(0, 2, 0);
        // In GUI coordinates this click is at y 600 - 230 = 370 and the close clicks below at y
        // 310, so they land on different buttons.
        Engine.Frame(new Vector3(720, 230, 0));
        Engine.Frame(new Vector3(720, 230, 0));
        var shakes = GameObject.FindGameObjectsWithTag("shake_vfx");
        Assert.Equal(3, shakes.Length);
        // The original plus two copies; shakes[2] is the newest because the engine's list keeps
        // creation order and the tag search returns objects in that order.
        Assert.Equal(new Vector3(0, 2, 0), shakes[2].transform.position);
        Engine.Frame(new Vector3(720, 290, 0));
        Assert.False(shake.active);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("shake_vfx").Length);
        // Each close click turns one more active shake off; a further click with none left must
        // log no exception.
        Engine.Frame(new Vector3(720, 290, 0));
        Engine.Frame(new Vector3(720, 290, 0));
        Assert.Empty(GameObject.FindGameObjectsWithTag("shake_vfx"));
        Assert.DoesNotContain("Exception", FrameOutput(new Vector3(720, 290, 0)));
    }

    [Fact]
    public void TakePictureSavesTheCameraFrameOnce()
    {
        // A fresh temporary folder keeps a file from an earlier run from passing the test.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        var saved = Path.Combine(Application.persistentDataPath, "SavedScreen.png");
        var pixels = new byte[3 * 2 * 3];
        // Bytes run 0, 14, ..., 238, all within a byte, so a decoded PNG equal to them shows that
        // pixel order and channels came through unchanged.
        for (var i = 0; i < pixels.Length; i++) pixels[i] = (byte)(i * 14);
        CameraDevice.Instance.Frame = new Image(3, 2, pixels);
        new GameObject("picture button").AddComponent<TakePicture>();
        Engine.Frame(new Vector3(120, 500, 0));
        // The click frame writes nothing; the file must appear in the following frame.
        Assert.False(File.Exists(saved));
        Engine.Frame();
        var png = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(saved), StbImageSharp.ColorComponents.RedGreenBlue);
        Assert.Equal((3, 2), (png.Width, png.Height));
        Assert.Equal(pixels, png.Data);
        File.Delete(saved);
        // After the file is deleted, a second click must not write it again.
        Engine.Frame(new Vector3(120, 500, 0));
        Engine.Frame();
        Assert.False(File.Exists(saved));
    }

    [Fact]
    public void PlayerRefusesClicksUntilTheWaitIsOver()
    {
        Character("chr17_F01_bath02_H(Clone)", waitingTime: 1f);
        Engine.Frame(CharacterPoint);
        Assert.True(animation.IsPlaying("Lblush"));
        // A click on the tenth frame after the first (2.5 s later) must be refused, and one on the
        // next frame taken.
        Frames(9);
        Engine.Frame(CharacterPoint);
        Assert.True(animation.IsPlaying("idle"));
        Engine.Frame(CharacterPoint);
        Assert.True(animation.IsPlaying("Lblush"));
    }

    [Fact]
    public void PlayerIgnoresClicksOnNothingOrAnotherObject()
    {
        Character("chr03_F01_swim02_H(Clone)");
        // The table's box spans x 75 to 125 and y 75 to 125, so the second click hits the table,
        // while the first hits no box at all.
        new GameObject("table") { transform = { position = new Vector3(100, 100, 10) } }.AddComponent<BoxCollider>().size = new Vector3(50, 50, 2);
        Engine.Frame(new Vector3(700, 500, 0));
        Engine.Frame(new Vector3(100, 100, 0));
        Assert.True(animation.IsPlaying("idle"));
    }

    [Fact]
    public void PlayerStandsStillInTitleOrSettingMode()
    {
        Character("chr09_F01_sailor01_nstk_H(Clone)");
        clock.titleMode = true;
        Engine.Frame(CharacterPoint);
        Assert.True(animation.IsPlaying("idle"));
        clock.titleMode = false;
        Engine.Frame(CharacterPoint);
        clock.settingMode = true;
        // Ten frames in setting mode are more than the six a reaction lasts in the first test, yet
        // it must still be playing; five frames after leaving the mode, idle is back.
        Frames(10);
        Assert.True(animation.IsPlaying("greetingB"));
        clock.settingMode = false;
        Frames(5);
        Assert.True(animation.IsPlaying("idle"));
    }

    [Fact]
    public void TimerStopsOnTheUpdateAfterItRunsOut()
    {
        // An unknown key counts as stopped with 0 time left. From 0.5, two updates bring it to 0
        // (two 0.25 steps) while it still runs; it stops only on the third update, and setTime
        // starts it again.
        var timer = new Timer();
        Assert.True(timer.isStop("anim"));
        Assert.Equal(0f, timer.getTime("anim"));
        timer.setTime("anim", 0.5f);
        timer.update();
        timer.update();
        Assert.Equal(0f, timer.getTime("anim"));
        Assert.False(timer.isStop("anim"));
        timer.update();
        Assert.True(timer.isStop("anim"));
        timer.setTime("anim", 1f);
        Assert.False(timer.isStop("anim"));
    }
}
