/*
 * Mirrors the playing state of the clips "ync_anim01" and "YNC_V1" on this object's Animation
 * component onto the active flags of anim01 and anim02, once per frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Anim_YNC_animation : MonoBehaviour
{
    public GameObject anim01;

    public GameObject anim02;

    public Anim_YNC_animation()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Both objects must be assigned in the Inspector. The paired if statements set each flag
        // to exactly one value per frame.
        if (this.animation.IsPlaying("ync_anim01"))
        {
            this.anim01.active = true;
        }
        if (!this.animation.IsPlaying("ync_anim01"))
        {
            this.anim01.active = false;
        }
        if (this.animation.IsPlaying("YNC_V1"))
        {
            this.anim02.active = true;
        }
        if (!this.animation.IsPlaying("YNC_V1"))
        {
            this.anim02.active = false;
        }
    }

    public virtual void Main()
    {
    }
}
