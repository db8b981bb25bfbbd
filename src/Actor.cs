using UnityEngine;

// All general entities in the game should be under the Actor. /like unity monobehaviour for Actors/

public class Actor : MBehaviour {
	public Hitbox hitbox;                                        // [required] this actor must have this component.
	public bool transformAnimated;                               // the transform applied with center is animated if this variable is true. (interactive if the animation uses transform).
	public Transform animatedTransform;                          // if the object has an animation transform applied to it the transform is attached to this variable.
	protected float hitpoint;                                    // hp value of the object.

	protected virtual void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		if (hitbox.isSphere) {
			// Size.x is the radius, the same value Collide uses.
			Gizmos.DrawWireSphere( Center, hitbox.Size.x * transform.localScale.x );
		} else {
			Gizmos.DrawWireCube( Center, hitbox.Size * transform.localScale.x );
		}
	}

	public Vector3 Center {                                      // location of the interactive center of the object.
		get {
			if (transformAnimated) {
				// Needs animatedTransform set whenever transformAnimated is true; the offset still
				// uses this object's scale.
				return animatedTransform.position + hitbox.Center * transform.localScale.x;
			}
			return transform.position + hitbox.Center * transform.localScale.x;
		}   
	}
	public Vector3 Size {                                        // return size*transform.scale of the actor.
		// Only localScale.x scales every axis, e.g. size (2,1,1) at scale (3,5,5) gives (6,3,3).
		get { return hitbox.Size * transform.localScale.x; }
	}

	public bool Collide( Actor target ) {                        // returns true if this object collides with target object.
		if (hitbox.isSphere) {
			if (target.hitbox.isSphere) { return SimpleMath.CollisonCheck.CircleAndCircle( Center, Size.x, target.Center, target.Size.x ); } 
			return SimpleMath.CollisonCheck.CircleAndRect( Center, Size.x, target.Center, target.Size );
		} else {
			// CircleAndRect takes the circle first, so the target's centre and radius go before
			// this rectangle's.
			if (target.hitbox.isSphere) { return SimpleMath.CollisonCheck.CircleAndRect( target.Center, target.Size.x, Center, Size ); } 
			return SimpleMath.CollisonCheck.RectAndRect( Center, Size, target.Center, target.Size );
		}

	}
}
