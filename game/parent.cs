/*
 * Makes this object a child of ax's transform once at Start. Unity keeps the object's world
 * position when the parent changes.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class parent : MonoBehaviour
{
    public GameObject ax;

    public parent()
    {
    }

    public virtual void Start()
    {
        base.transform.parent = this.ax.transform;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
