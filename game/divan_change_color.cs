/*
 * Shows two GUI buttons near the right edge. The upper button deactivates the object tagged
 * "shake_vfx", and the lower one spawns a new copy of the shake object at pos.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class divan_change_color : MonoBehaviour
{
    public GameObject shake;

    public Vector3 pos;

    public divan_change_color()
    {
        pos = Vector3.zero;
    }

    public virtual void Start()
    {
    }

    public virtual void OnGUI()
    {
        // Both buttons are 40x40 at x = Screen.width - 100, with the second placed 60 pixels below
        // the first.
        if (GUI.Button(new Rect(Screen.width - 100, Screen.height - 310, 40f, 40f), "关闭"))
        {
            // When no object has the tag, the lookup gives null and the click does nothing.
            GameObject.FindWithTag("shake_vfx")?.SetActive(false);
        }
        if (GUI.Button(new Rect(Screen.width - 100, Screen.height - 250, 40f, 40f), "重播"))
        {
            // Each click adds another instance. pos is the origin unless it is set in the
            // Inspector.
            UnityEngine.Object.Instantiate(shake, pos, Quaternion.identity);
        }
    }

    public virtual void Main()
    {
    }
}
