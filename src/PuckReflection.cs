/*
 * Mirrors Target each frame after movement, flipping its height and negating its rotation.
 */
using UnityEngine;

public class PuckReflection : MonoBehaviour
{
	public Transform Target;

	public void Start() { }

	public void LateUpdate()
	{
		// Target y 0 gives y -1.7154206.
		transform.position = new Vector3(Target.position.x, -(Target.position.y + 0.8277103F) - 0.8277103F - 0.06F, Target.position.z);
		transform.eulerAngles = new Vector3(-Target.eulerAngles.x, -Target.eulerAngles.y, -Target.eulerAngles.z);
	}
}
