// Plays the engine's part: builds one scene in code, sets the fields the inspector would set, runs the
// scripts frame by frame with the clicks given as X,Y arguments (pixels from the bottom-left) and prints
// what the scene shows after each frame.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

Screen.width = 800;
Screen.height = 600;
// Every frame the loop below runs counts as a quarter of a second, so four frames make one second
// of script time.
Time.deltaTime = 0.25f;
var up = new Vector3(0, 1, 0);

new GameObject("SceneScriptF01").AddComponent<Clock>();
new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

var character = new GameObject("chr03_F01_swim02_H(Clone)");
// The box collider is centred on this point, so it covers x 350 to 450 and y 200 to 400. A click
// ray starts at the click's X,Y with z 0 and runs along +z, so the default click 400,300 hits it
// and 100,100 hits nothing.
character.transform.position = new Vector3(400, 300, 10);
character.AddComponent<BoxCollider>().size = new Vector3(100, 200, 2);
var characterAnimation = character.AddComponent<Animation>();
var player = character.AddComponent<Player>();
player.idleAnim = Clip(characterAnimation, "idle", 2f);
player.greetingBAnim = Clip(characterAnimation, "greetingB", 1.5f);
player.LblushAnim = Clip(characterAnimation, "Lblush", 1.5f);
// Starting on idle lets the clip lookup after the first frame find a playing clip among the three
// names.
characterAnimation.Play("idle");

var effect = new GameObject("cc effect");
var effectAnimation = effect.AddComponent<Animation>();
Clip(effectAnimation, "cc_anim01", 1f);
Clip(effectAnimation, "CC_V1", 1f);
var effectScript = effect.AddComponent<Anim_CC_animation>();
effectScript.anim01 = new GameObject("anim01");
effectScript.anim02 = new GameObject("anim02");

// The blast followers are given no reference to these anchors; the tags are the only thing that
// ties them together here.
var anchorCC = new GameObject("anchor cc") { tag = "baopodingwei_cc" };
var anchorDC = new GameObject("anchor dc") { tag = "baopodingwei_dc" };
anchorDC.transform.position = new Vector3(0, 0, 5);
var followerCC = new GameObject("blast cc").AddComponent<D_BAOPO_CC>();
var followerDC = new GameObject("blast dc").AddComponent<D_BAOPO_DC>();

var ax = new GameObject("ax");
var attached = new GameObject("attached");
attached.transform.position = new Vector3(1, 0, 0);
attached.AddComponent<parent>().ax = ax;

var blank = new Texture2D(4, 1, TextureFormat.RGB24, false) { name = "blank-logo" };
new GameObject("logo").AddComponent<alnozaLogo1>().LogoTexture = blank;
new GameObject("logo name").AddComponent<logo_name>().LogoTexture = blank;

var buttons = new GameObject("shake buttons").AddComponent<divan_change_color>();
buttons.shake = new GameObject("shake") { tag = "shake_vfx" };
buttons.pos = new Vector3(0, 2, 0);

new GameObject("picture button").AddComponent<TakePicture>();
// Fills an 8 by 4 RGB888 frame (96 bytes) with a ramp: byte i is i * 255 / 96 in integer maths, so
// byte 95 is 252.
var gradient = new byte[8 * 4 * 3];
for (var i = 0; i < gradient.Length; i++) gradient[i] = (byte)(i * 255 / gradient.Length);
CameraDevice.Instance.Frame = new Image(8, 4, gradient);

// Default clicks: empty screen, the character, 重播, 关闭, Take Picture.
var clicks = (args.Length > 0 ? args : new[] { "100,100", "400,300", "720,230", "720,290", "120,500" })
    .Select(a => a.Split(',')).Select(p => new Vector3(float.Parse(p[0]), float.Parse(p[1]), 0)).ToList();

// With the five default clicks this runs 8 frames; with ten clicks it runs 11, so at least one
// frame always follows the last click.
for (var frame = 1; frame <= Math.Max(8, clicks.Count + 1); frame++)
{
    // Clip changes are made before Engine.Frame so the effect script sees them within that frame.
    if (frame == 3) effectAnimation.Play("cc_anim01");
    if (frame == 6) effectAnimation.Play("CC_V1");
    // Frame 4 moves both anchors and turns ax a quarter turn about y; a child at local (1, 0, 0)
    // under ax would then sit at (0, 1, -1).
    if (frame == 4)
    {
        anchorCC.transform.position = new Vector3(3, 0, 0);
        anchorDC.transform.rotation = Quaternion.AngleAxis(90, up);
        ax.transform.position = new Vector3(0, 1, 0);
        ax.transform.rotation = Quaternion.AngleAxis(90, up);
    }
    // Frames past the last click get null, which Engine.Frame treats as no click.
    Vector3? click = frame <= clicks.Count ? clicks[frame - 1] : null;
    Console.WriteLine($"-- frame {frame}" + (click.HasValue ? $", click at {click.Value.x},{click.Value.y}" : ""));
    Engine.Frame(click);
    var clip = new[] { "idle", "greetingB", "Lblush" }.FirstOrDefault(characterAnimation.IsPlaying);
    // Copies made by Instantiate keep the shake_vfx tag, so they count here while active.
    Console.WriteLine($"   character {clip} ({characterAnimation[clip].wrapMode}) | anim01 {effectScript.anim01.active}, anim02 {effectScript.anim02.active} | " +
        $"blast cc {followerCC.transform.position} {followerCC.transform.rotation} | blast dc {followerDC.transform.position} {followerDC.transform.rotation} | " +
        $"attached {attached.transform.position} | active shakes {GameObject.FindGameObjectsWithTag("shake_vfx").Length}");
}
var picture = Path.Combine(Application.persistentDataPath, "SavedScreen.png");
Console.WriteLine(File.Exists(picture) ? $"saved {picture}, {new FileInfo(picture).Length} bytes" : "no picture saved");

// Registers the clip under its own name and returns it, so one call both feeds Animation.Play by
// name and fills a script's clip field.
static AnimationClip Clip(Animation animation, string name, float length)
{
    var clip = new AnimationClip { name = name, length = length };
    animation.AddClip(clip, name);
    return clip;
}
