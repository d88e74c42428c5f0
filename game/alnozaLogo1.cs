using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class alnozaLogo1 : MonoBehaviour
{
    public Texture2D LogoTexture;

    private int x;

    private int y;

    private int h;

    private float z;

    public alnozaLogo1()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void OnGUI()
    {
        this.x = this.LogoTexture.width;
        this.y = this.LogoTexture.height;
        this.z = (float)this.x / this.y;
        // Integer division: a 1080 px screen gives 180; a 4:1 texture is then 720 wide.
        this.h = Screen.height / 6;
        // Flush with the bottom-right corner, aspect ratio kept.
        GUI.DrawTexture(new Rect(Screen.width - this.h * this.z, Screen.height - this.h, this.h * this.z, this.h), this.LogoTexture);
    }

    public virtual void Main()
    {
    }
}
