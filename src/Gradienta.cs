using UnityEngine;

// The colour gradient on a text; GradientColor sets its tint
public class Gradienta : MonoBehaviour
{
	public Color TopColor = Color.white;

	public virtual void GradientColor(Color Col) {
		TopColor = Col;
	}
}
