/*
 * Gives an object its own shadow instance from the "shadow" resource. The shadow follows the
 * object's transform if it has a renderer, otherwise its "body" child, and is updated through the
 * Puppet under a key built from the object's name.
 */
using UnityEngine;
using Holoville.HOTween;

public class ShadowCaster : MonoBehaviour {

	public Puppet pup;
	
	Shadow shad;
	[SerializeField]
	string graph = "shadow_round";
	
	[SerializeField] float scaleXToAdd;


	void Start () {
		if (shad == null) {
			shad = ((GameObject)Instantiate(Resources.Load("shadow"))).GetComponent<Shadow>();

		}
		shad.graph = graph;
		if (renderer != null) {
			shad.toFol = transform;
		}else {
			shad.toFol = transform.FindChild("body");
		}
		if (pup == null) {
			pup = GetComponent<Puppet>();
		}
		shad.start();
		if (scaleXToAdd != 0) {
			shad.GetComponent<tk2dSprite>().scale += new Vector3(scaleXToAdd,0,0);
		}
		start();
	}
	
	public void start() {
		if (shad == null) {
			shad = ((GameObject)Instantiate(Resources.Load("shadow"))).GetComponent<Shadow>();
		}
		pup.SetUpdate(shad.update,"updateShadows" + name);

		visible = true;
	}

	/// <summary>
	/// Reads and writes the shadow's renderer, so Start or start must have created the shadow
	/// first.
	/// </summary>
	public bool visible {
		get {
			return shad.renderer.enabled;
		}
		set {
			shad.renderer.enabled = value;
		}
	}
	
	internal void disable() {
		visible = false;
		shad.transform.position = new Vector3(-1000f,-1000,-1000);
	}
	
	/// <summary>
	/// The shadow is a separate GameObject, so it is destroyed along with its caster.
	/// </summary>
	void OnDestroy() {
		if (shad) {
			Destroy(shad.gameObject);
		}
	}
}
