using System;

//Basic Game Value System - 
[Serializable]
public class SuperInt
{
    /// <summary>
    /// Nothing here keeps Val in step with Base; each is set on its own.
    /// </summary>
    public int Val;    // Total Value for Class
    public int Base;   // Base Value Added From Attribute

    public override string ToString() { return "asdfasdf"; }
}
