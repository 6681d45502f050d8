using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a burst of StarParticles around itself when its event (playOn) is called on Master.caller,
/// moves them each frame and gives back those that have left the view of BaseParticle.particleCam.
/// </summary>
public class StarBurst : UI {

	public string playOn;
	public int count = 16;
	List<StarParticle> stars = new List<StarParticle>();
	List<StarParticle> fresh = new List<StarParticle>();

	public override void init() {
		Master.caller.Listen(playOn, play);
	}

	void play() {
		for (int i = 0; i < count; i++) {
			StarParticle star = new GameObject("star").AddComponent<StarParticle>();
			star.transform.parent = transform;
			star.transform.localPosition = Vector3.zero;
			float angle = Random.value * Mathf.PI * 2;
			float speed = 3 + Random.value * 5;
			star.vX = Mathf.Cos(angle) * speed;
			star.vY = Mathf.Sin(angle) * speed;
			star.vR = 6;
			fresh.Add(star);
		}
	}

	void Update() {
		for (int i = stars.Count; i-- > 0;) {
			if (!stars[i].update()) {
				Destroy(stars[i].gameObject);
				stars.RemoveAt(i);
			}
		}
		// New stars move from the next frame, once their Start has run.
		stars.AddRange(fresh);
		fresh.Clear();
	}
}
