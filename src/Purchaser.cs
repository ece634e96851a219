/*
 * Sets up the store on Awake with one non-consumable product per character after the first, then
 * starts purchasing initialisation with itself as listener. Purchases can be made only after
 * OnInitialized has stored the controller; until then BuyNonConsumable logs and returns. A
 * completed purchase is mapped back to a character index and reported to the select view.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store: one non-consumable product per buyable character, product i being character i + 1.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {

	public SelectCharacterView _SelectCharacterView;

	private IStoreController _StoreController;
	private string[] _Arr_ProductId;

	private void Awake() {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// One product fewer than there are characters: with 8 characters, index 0 becomes
		// "character_1" and index 6 "character_7".
		_Arr_ProductId = new string[DataConrol.Instance.GetNumOfCharacter() - 1];
		for (int i = 0; i < _Arr_ProductId.Length; i++) {
			_Arr_ProductId[i] = "character_" + (i + 1);
			builder.AddProduct(_Arr_ProductId[i], ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyNonConsumable(int index) {
		if (_StoreController == null) {
			Debug.Log("Purchase failed: store not initialized");
			return;
		}
		_StoreController.InitiatePurchase(_Arr_ProductId[index]);
	}

	public void OnInitialized(IStoreController controller) {
		_StoreController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log("Store init failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// Reverses the id mapping: "character_3" is found at index 2, so BuyComplete receives 3.
		int index = System.Array.IndexOf(_Arr_ProductId, args.purchasedProduct.definition.id);
		_SelectCharacterView.BuyComplete(index + 1);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
		Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
	}
}
