/*
 * Holds one static, shared MDAA_Cave_uv_codedataclass instance on a Unity component; Main does
 * nothing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Array = System.Array;

[Serializable]
public class MDAA_Cave_uv_codedefs : MonoBehaviour
{
    /// <summary>
    /// Static, so every component instance reads and writes the same object.
    /// </summary>
    public static MDAA_Cave_uv_codedataclass leveldata = new MDAA_Cave_uv_codedataclass();
    public virtual void Main()
    {
    }
}
