using UnityEngine;

/// <summary>
/// An Actor's hit area, in its unscaled local units: a sphere of radius Size.x, or a box of Size,
/// around Center. Actor scales both by its transform.
/// </summary>
public class Hitbox : MonoBehaviour {

	public bool isSphere;
	public Vector3 Center = Vector3.zero;
	public Vector3 Size = Vector3.one;
}
