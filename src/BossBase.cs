using UnityEngine;

public class BossBase : MonoBehaviour {
	public void init2() {
	}
}
