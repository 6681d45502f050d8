using UnityEngine;

public class ShopItem : MonoBehaviour {
	public static int numNotBought;
}
