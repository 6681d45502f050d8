using UnityEngine;

public class MainChar : MonoBehaviour {
	public static MainChar instance;
	public MainCharStatsVO myStats;
	public bool inGame;
	public bool isDead;
	public bool lastStomped;
	public bool explosiveStrikes;

	void Awake() {
		instance = this;
		StatsCentral.getStatsForChar(this);
	}

	public void launch(float percentThrow) {
		inGame = true;
	}

	public void prepareToReceiveRocket() {
	}
}
