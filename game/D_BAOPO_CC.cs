/*
 * Makes this object follow the object tagged "baopodingwei_cc", copying its world position and
 * rotation at Start and again on every frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class D_BAOPO_CC : MonoBehaviour
{
    private GameObject parent;

    public D_BAOPO_CC()
    {
    }

    public virtual void Start()
    {
        // The lookup runs only once, so a tagged object must already exist when Start runs.
        this.parent = GameObject.FindGameObjectWithTag("baopodingwei_cc");
        base.transform.position = this.parent.transform.position;
        base.transform.rotation = this.parent.transform.rotation;
    }

    public virtual void Update()
    {
        // Copying the pose each frame lets this object track the target without being its child in
        // the hierarchy.
        base.transform.position = this.parent.transform.position;
        base.transform.rotation = this.parent.transform.rotation;
    }

    public virtual void Main()
    {
    }
}
