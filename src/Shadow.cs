/*
 * Holds this object at a fixed height below its parent, growing and fading with the parent's
 * height, and mirrors a reflection copy of the parent. The static FirstPuck flag is shared by all
 * instances, so only the first Shadow to run Start creates no reflection.
 */
using System;
using UnityEngine;

public class Shadow : MonoBehaviour
{
	/// <summary>
	/// Stays null for the first puck, which makes LateUpdate skip the mirroring.
	/// </summary>
	private Transform ReflectionPuck;

	[NonSerialized]
	public static bool FirstPuck = true;

	public void Start()
	{
		if (!FirstPuck)
		{
			ReflectionPuck = new GameObject("Reflection").transform;
			ReflectionPuck.parent = transform.parent;
			ReflectionPuck.gameObject.AddComponent(typeof(MeshRenderer));
			ReflectionPuck.gameObject.AddComponent(typeof(MeshFilter));
			((MeshFilter)((Component)ReflectionPuck).GetComponent(typeof(MeshFilter))).sharedMesh = ((MeshFilter)transform.parent.gameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
			ReflectionPuck.renderer.sharedMaterial = transform.parent.gameObject.renderer.sharedMaterial;
			ReflectionPuck.transform.localScale = Vector3.one;
		}
		FirstPuck = false;
	}

	public void OnEnable() { }

	public void LateUpdate()
	{
		// The shadow grows with puck height: y 0 gives size 11 and scale (165, 247.5, 165).
		float size = (transform.parent.position.y * 2F) + 11F;
		transform.position = new Vector3(transform.parent.position.x, -0.8597317F, transform.parent.position.z);
		transform.localScale = (new Vector3(size, size * 1.5F, size) * 15);
		// Parent y 0 gives alpha 0.862, and alpha reaches 0 at y 4.31.
		float alpha = 1F - ((transform.parent.position.y + 0.69F) * 0.2F);
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
		transform.eulerAngles = new Vector3(-90, 180, 0);
		if (ReflectionPuck == null)
		{
			return;
		}
		// Same mirror formula as PuckReflection, applied to the parent.
		ReflectionPuck.position = new Vector3(transform.parent.position.x, -(transform.parent.position.y + 0.8277103F) - 0.8277103F - 0.06F, transform.parent.position.z);
		ReflectionPuck.eulerAngles = new Vector3(-transform.parent.eulerAngles.x, -transform.parent.eulerAngles.y, -transform.parent.eulerAngles.z);
	}
}
