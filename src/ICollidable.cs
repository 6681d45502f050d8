/*
 * Contract for receiving a collision with another object, given its layer name and bounds.
 */
using UnityEngine;

public interface ICollidable {
	void enterCollision(GameObject other, string layer, Bounds bounds);
}
