/*
 * Keeps one store object alive across scenes; its two flags decide which purchase component gets
 * removed.
 */
using UnityEngine;

public class ShopSwitcher : MonoBehaviour {

	public static ShopSwitcher Instance;
	public bool UnityIAPShop;
	public bool PELLATORStore;


	void Awake(){

		if (Instance) {
			Destroy (gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad (gameObject);
			if (UnityIAPShop) {
				Destroy(GetComponent<PELLATORStoreManager>());
			}
			if (PELLATORStore) {
				Destroy(GetComponent<UnityIAPShop>());
			}
		}
	}
}
