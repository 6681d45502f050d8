/*
 * Makes a touch button that calls a method, chosen by name, on the FPI instance and passes itself
 * as the argument. init gives the object a trigger collider if it has none, looks up that method
 * once, joins the button to its group and subscribes to broadcast enable and disable events.
 * Update raycasts the first touch against the collider and calls select, which also highlights
 * this button and unhighlights the other members of its group. OnDestroy undoes the subscriptions
 * and the group membership.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class Button : UI {

	[SerializeField] public string selectFunction;
	MethodInfo SF;
	FPI fpi;
	bool _available = true;

	public string group = string.Empty;
	public string tag = string.Empty;

	public override void init () {
		base.init();
		init2();
		fpi = FPI.instance;
		// select passes this button as the only argument, so the FPI method must take one
		// parameter that accepts a Button.
		SF = fpi.GetType().GetMethod(selectFunction);
		if (group != string.Empty) {
			addButtonToGroup(this, group);
		}
		// Each handler toggles only the BoxCollider, so a disabled button stays visible but no
		// longer gets raycast hits in Update.
		caller.Listen ("disableAllBut", onDisableAllBut);
		caller.Listen ("disableAll", onDisableAll);
		caller.Listen ("disableTag", onDisableTag);
		caller.Listen ("enableTag", onEnableTag);
		caller.Listen ("enableAll", onEnableAll);
	}

	void onEnableAll () {
		this.GetComponent<BoxCollider>().enabled = true;
	}

	void onEnableTag (string val) {
		if (tag == val) {
			this.GetComponent<BoxCollider>().enabled = true;
		}
	}

	void onDisableAll () {
		this.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Disables every button whose tag differs from val and leaves the matching ones as they are.
	/// </summary>
	void onDisableAllBut (string val) {
		if (tag != val) {
			this.GetComponent<BoxCollider>().enabled = false;
		}
	}

	void onDisableTag (string val) {
		if (tag == val) {
			this.GetComponent<BoxCollider>().enabled = false;
		}
	}

	void init2 () {
		MeshRenderer rend = this.GetComponent<MeshRenderer>();
		BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
		// An existing collider is kept unchanged; only a missing one is built from the renderer
		// bounds.
		if (col == null) {
			
			col = this.gameObject.AddComponent<BoxCollider>();
			col.isTrigger = true;
			col.center = rend.bounds.center-this.transform.position;
			Vector3 size = rend.bounds.extents;
			// Renderer bounds are in world space, so each axis is scaled by localScale over
			// lossyScale to remove the parents' scale: a world extent of 2 with local scale 1 and
			// lossy scale 2 becomes 1.
			size.x *= rend.transform.localScale.x / rend.transform.lossyScale.x;
			size.y *= rend.transform.localScale.y / rend.transform.lossyScale.y;
			size.z *= rend.transform.localScale.z / rend.transform.lossyScale.z;
			col.extents = size;
		}
	}

	/// <summary>
	/// Invokes only the select function, without the selected message or the group highlighting
	/// that select(bool) adds.
	/// </summary>
	virtual protected void select (int fromSendMessage) {
		if (_available) {
			SF.Invoke (fpi, new object[] {this});
		}
	}

	void Update () {
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began) {
				Ray ray = UI.Cam.ScreenPointToRay(touch.position);
				RaycastHit hit;
				// Only the first touch, in its Began phase, is tested, and only against this
				// button's own collider up to 1000 units away.
				if (collider && collider.Raycast(ray, out hit, 1000.0F)) {
					SurfaceController.intercepted = true;
					select (false);
				}
			}
		}
	}

	virtual public void select (bool instant = false) {
		if (_available) {
			SF.Invoke (fpi, new object[] {this});
			SendMessage ("selected",SendMessageOptions.DontRequireReceiver);
			if (group != string.Empty) {
				// Every member of the group, this one included, gets a message: highlight for this
				// button and unhighlight for the rest, each passed the instant flag.
				foreach (Button gsBut in UI.buttonGroups[group]) {
					if (gsBut != this) {
						gsBut.SendMessage("unhighlight", instant, SendMessageOptions.DontRequireReceiver);
					} else {
						gsBut.SendMessage("highlight", instant, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	public bool available {
		set {
			if (value != _available) {
				// SendMessage does not reach inactive objects, so the object is briefly activated
				// and, if an inactive ancestor still hides it, detached from its parent; both are
				// restored once the message is sent.
				bool oldActive = this.gameObject.activeSelf;
				if (!oldActive) {
					this.gameObject.SetActive (true);
				}
				bool oldParent = this.gameObject.activeInHierarchy;
				Transform oldTrans = this.transform.parent;
				if (!oldParent) {
					this.transform.parent = null;
				}
				if (value) {
					this.SendMessage ("onAvailable", SendMessageOptions.DontRequireReceiver);
				} else {
					this.SendMessage ("onUnavailable", SendMessageOptions.DontRequireReceiver);
				}
				this.gameObject.SetActive (oldActive);
				if (!oldParent) {
					this.transform.parent = oldTrans;
				}
			}
			// While _available is false, both select overloads do nothing.
			_available = value;
		}
		get {
			return _available;
		}
	}
	
	void OnDestroy () {
		caller.CancelListen ("disableAllBut", onDisableAllBut);
		caller.CancelListen ("disableAll", onDisableAll);
		caller.CancelListen ("disableTag", onDisableTag);
		caller.CancelListen ("enableTag", onEnableTag);
		caller.CancelListen ("enableAll", onEnableAll);
		if (group != string.Empty) {
			buttonGroups[group].Remove(this);
		}
	}

}
