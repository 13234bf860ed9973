/*
 * Holds a serializable string id paired with an integer value.
 */
using System;
using UnityEngine;

[Serializable]
public class Stat
{
    public string id;
    public int Value;

    /// <summary>
    /// Value starts at zero; only id is set here.
    /// </summary>
    public Stat(string I) { id = I;  }
}
