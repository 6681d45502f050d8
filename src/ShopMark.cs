using UnityEngine;

public class ShopMark : MonoBehaviour {

	public void show() {
	}
}
