/*
 * Swaps the loaded music prefab among four sets through static calls on the last instance that ran
 * Awake. Each loader returns at once if its mode is already current. Otherwise it destroys the
 * previous package, instantiates the new one from Resources, records the mode, reapplies the
 * MasterMusic category volume and unloads unused assets.
 */
using UnityEngine;

public class SoundPackagesPackage : MonoBehaviour {

	private GameObject currentPackage;
	/// <summary>
	/// Empty until the first load, so the first call of any loader always loads.
	/// </summary>
	private string currentMode = string.Empty;
	
	private static SoundPackagesPackage inst;

	void Awake(){
		inst = this;
	}

	public static void loadUIMusic(){
		// Comparing mode strings makes repeat calls cheap: calling loadUIMusic twice loads once.
		if ("UI" == inst.currentMode){return;}
		// Drops the previous package so only the new one is tracked.
		if (inst.currentPackage!=null){Destroy(inst.currentPackage);}
		inst.currentPackage = Instantiate(Resources.Load("SoundPackages/Audio-UI")) as GameObject;
		inst.currentMode = "UI";
		AudioController.SetCategoryVolume("MasterMusic",AudioController.GetCategoryVolume("MasterMusic"),0f);
		Resources.UnloadUnusedAssets();
	}
	
	public static void loadGameplayMusic1(){
		if ("Music1" == inst.currentMode){return;}
		if (inst.currentPackage!=null){Destroy(inst.currentPackage);}
		inst.currentPackage = Instantiate(Resources.Load("SoundPackages/Audio-GameplayMusic1")) as GameObject;
		inst.currentMode = "Music1";	
		AudioController.SetCategoryVolume("MasterMusic",AudioController.GetCategoryVolume("MasterMusic"),0f);
	Resources.UnloadUnusedAssets();
	}

	public static void loadGameplayMusic2(){
		if ("Music2" == inst.currentMode){return;}
		if (inst.currentPackage!=null){Destroy(inst.currentPackage);}
		inst.currentPackage = Instantiate(Resources.Load("SoundPackages/Audio-GameplayMusic2")) as GameObject;
		inst.currentMode = "Music2";	
		AudioController.SetCategoryVolume("MasterMusic",AudioController.GetCategoryVolume("MasterMusic"),0f);
	Resources.UnloadUnusedAssets();
	}
	
	public static void loadBossMusic(){
		if ("Boss" == inst.currentMode){return;}
		if (inst.currentPackage!=null){Destroy(inst.currentPackage);}
		inst.currentPackage = Instantiate(Resources.Load("SoundPackages/Audio-Boss")) as GameObject;
		inst.currentMode = "Boss";
		AudioController.SetCategoryVolume("MasterMusic",AudioController.GetCategoryVolume("MasterMusic"),0f);
	Resources.UnloadUnusedAssets();
	}

}
