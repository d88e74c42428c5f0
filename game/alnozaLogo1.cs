/*
 * Draws a logo texture in the bottom-right corner of the screen at one sixth of the screen height,
 * keeping the texture's aspect ratio. All sizes are recomputed on every OnGUI call.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class alnozaLogo1 : MonoBehaviour
{
    public Texture2D LogoTexture;

    private int textureWidth;

    private int textureHeight;

    private int logoHeight;

    private float aspectRatio;

    public alnozaLogo1()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void OnGUI()
    {
        this.textureWidth = this.LogoTexture.width;
        this.textureHeight = this.LogoTexture.height;
        // The cast to float keeps the fraction, e.g. a 400x200 texture gives 2.0 rather than an
        // integer result.
        this.aspectRatio = (float)this.textureWidth / this.textureHeight;
        // This uses integer division. On a 1080-high screen the logo is 180 high, so the 400x200
        // texture draws 360 wide at x = Screen.width - 360, y = 900.
        this.logoHeight = Screen.height / 6;
        GUI.DrawTexture(new Rect(Screen.width - this.logoHeight * this.aspectRatio, Screen.height - this.logoHeight, this.logoHeight * this.aspectRatio, this.logoHeight), this.LogoTexture);
    }

    public virtual void Main()
    {
    }
}
