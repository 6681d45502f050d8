using UnityEngine;

/// <summary>
/// Plain data class, not a MonoBehaviour, so Unity never calls Start here.
/// </summary>
public class StatsVO{
	public int lastDoorNormal;//how many doors have we played past in normal campaign
	
	void Start(){
	}
}
