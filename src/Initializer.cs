using UnityEngine;

/// <summary>
/// Starts the run's master in the gameplay scene. The level is chosen again when a run begins,
/// since the menu may change the mode while this scene is loaded.
/// </summary>
public class Initializer : MonoBehaviour {
	public BasicLevel levelScript;

	void Start() {
		chooseLevel();
		GameMaster.init(this, Master.stats.mainStats);
		GameMaster.caller.Listen("initializeGameplay0", chooseLevel);
	}

	void chooseLevel() {
		levelScript = Global.infiniteMode ? (BasicLevel)new Level2() : new Level1();
		if (GameMaster.helper != null) {
			GameMaster.helper.currentLevel = levelScript;
		}
	}
}
