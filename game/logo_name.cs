/*
 * Draws a logo at a fixed 200x61 pixel size, inset 10 pixels from the right and bottom edges of
 * the screen at any resolution.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class logo_name : MonoBehaviour
{
    public Texture2D LogoTexture;

    public logo_name()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void OnGUI()
    {
        GUI.DrawTexture(new Rect(Screen.width - 210, Screen.height - 71, 200f, 61f), this.LogoTexture);
    }

    public virtual void Main()
    {
    }
}
