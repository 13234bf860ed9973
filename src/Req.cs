using System;

// A requirement: the position id and the level it needs
[Serializable]
public class Req
{
	public string id;
	public int Amount;

	public Req(string I, int A) { id = I; Amount = A; }
}
