/*
 * Each frame, activates anim01 while "wj_anim01" plays and anim02 while "WJ_V1" plays on this
 * object's Animation component, and deactivates them otherwise.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Anim_WJ_animation : MonoBehaviour
{
    public GameObject anim01;

    public GameObject anim02;

    public Anim_WJ_animation()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Visibility is re-evaluated every frame, so any state set elsewhere on these objects is
        // overwritten on the next Update.
        if (this.animation.IsPlaying("wj_anim01"))
        {
            this.anim01.active = true;
        }
        if (!this.animation.IsPlaying("wj_anim01"))
        {
            this.anim01.active = false;
        }
        if (this.animation.IsPlaying("WJ_V1"))
        {
            this.anim02.active = true;
        }
        if (!this.animation.IsPlaying("WJ_V1"))
        {
            this.anim02.active = false;
        }
    }

    public virtual void Main()
    {
    }
}
