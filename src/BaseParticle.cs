/*
 * Moves a particle by its velocities in the parent's space and spins it. update reports whether it
 * is still inside a 30-pixel margin around particleCam's view.
 */
using UnityEngine;

public class BaseParticle : MonoBehaviour{
	public static Camera particleCam;
	protected Transform par;
	float maxX;
	float maxY;
	public float vY;
	public float vX;
	public float vR;
	protected Transform myTrans;
	void Start(){
		// particleCam must be assigned before any particle starts.
		maxX = particleCam.pixelWidth+30;
		maxY = particleCam.pixelHeight+30;
		par = transform.parent;
		myTrans = transform;
	}
	
	public virtual bool update(){
		myTrans.Translate(vX,vY,0,par);
		myTrans.Rotate(0,0,vR);
		Vector3 camLoc = particleCam.WorldToScreenPoint(myTrans.position);
		return (camLoc.x>-30 && camLoc.x<maxX && camLoc.y>-30 && camLoc.y<maxY);
	}
}
