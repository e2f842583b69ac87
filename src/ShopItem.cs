/*
 * Shop button that asks ShopController to buy the item type set in the inspector.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    ShopController sc;

	//Specific state for each menu
	public ShopController.PurchaseType Item;

	private void Start() {
		sc = ShopController.Instance;
	}
	
	public void PurchaseItem(){
		ShopController.PurchaseItem(Item);
	}
}
