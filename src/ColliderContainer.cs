/*
 * Forwards trigger entries to an ICollidable mediator with this object's layer name and the other
 * collider's bounds. Contacts between containers that share a mediator are ignored.
 */
using UnityEngine;


public class ColliderContainer : MonoBehaviour{
	public MonoBehaviour mediator;
	ICollidable _mediator;
	void Awake(){
		// The inspector field must hold an ICollidable component, or this cast throws.
		_mediator=(ICollidable)mediator;
	}

	public void setMediator(ICollidable mediator){//this is because we can't have references to editor set fields
		_mediator=mediator;
		this.mediator=(MonoBehaviour)mediator;
	}
	
	void OnTriggerEnter(Collider other){
		ColliderContainer o = other.GetComponent<ColliderContainer>();
		
		if(o != null){
		if(o.mediator != mediator){
			// Reports the other mediator's object rather than the touched collider's object.
			_mediator.enterCollision(o.mediator.gameObject,LayerMask.LayerToName(gameObject.layer),other.bounds);
		}
		}else{
			_mediator.enterCollision(other.gameObject,LayerMask.LayerToName(gameObject.layer),other.bounds);
		}
		
	}
}
