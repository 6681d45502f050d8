using UnityEngine;
using Holoville.HOTween;

public static class Master {
	public static bool started=false;
	public static GameStats stats{
		get{
			// Reading stats before start runs starts the game.
			if(_caller==null){
				start();
			}
			return _stats;
		}
		set{_stats=value;}
	}
	static GameStats _stats;
	
	public static Global global;
	
	public static float minX;
	public static float maxX;
	
	private static Caller _caller;
	public static Caller caller{
		get{
			if(_caller==null){
				start();
			}
			return _caller;}
	}

	public static float ratio;
	
	public static void setPlatform(){
		tk2dSystem.CurrentPlatform="1x";
	}
	
	/// <summary>
	/// Runs only once; later calls return at once.
	/// </summary>
	public static void start(bool fromStub=false){//called at game load finish (stats exist now)
		if(!started){
		setPlatform();
		started=true;
		_caller = new Caller();
		OuyaShop os = new OuyaShop();
		
		if(!UI.exists && !fromStub)Application.LoadLevelAdditive("UI");//maybe we need to make sure it's destroyed here, but prolly not
		
		StatsCentral sc;
		// With UI present or started from a stub, a new stats object is created and saving is on.
		// Otherwise the prefab itself is used and saving is off.
		if(UI.exists || fromStub){
		//stats are only loaded from other things besides UI once, so if always start with the game we always have to make a stats central
			StatsCentral.canSave=true;
			GameObject stats = (GameObject)GameObject.Instantiate(Resources.Load("_stats"));
			sc=stats.GetComponent<StatsCentral>();
		}else{
			StatsCentral.canSave=false;
			sc=((GameObject)Resources.Load("_stats")).GetComponent<StatsCentral>();
		}
		
		sc.init();
		// Loads right after init, because load reads instance.
		StatsCentral.load();

		
		UI.begin();
		Application.targetFrameRate=60;

		}
	}

	public static void startGameplay(){
		
	}
	
	public static void startScene(string name){
		Application.LoadLevel(name);
	}
}
