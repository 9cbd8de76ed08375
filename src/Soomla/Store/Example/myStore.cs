/*
 * Keeps a single store controller across scene loads, starts the store once with myStoreConfig,
 * and turns each market purchase into PlayerPrefs changes: kitem1 sets the VIP flag, kitem2 adds
 * 2000 to the saved total and kitem3 adds 800.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Store.Example {
    public class myStore : MonoBehaviour {
        private int item;

		////////
		// recording bought objects
		/////
    	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
			// Default 0 covers a first run; e.g. a saved 150 plus a kitem2 purchase writes 2150.
			int totalMoney = PlayerPrefs.GetInt ("Total Money",0);
			switch(pvi.ItemId){
				case myStoreConfig.KITEM1_ID: //maletin
					item = 1;
					PlayerPrefs.SetInt("VIPPlayer",1);
					break;
				case myStoreConfig.KITEM2_ID: //funcionario
					item = 2;
					totalMoney += 2000;
					PlayerPrefs.SetInt("Total Money",totalMoney);
					break;
				case myStoreConfig.KITEM3_ID: //kamporista
					item = 3;
					totalMoney += 800;
					PlayerPrefs.SetInt("Total Money",totalMoney);
					break;
				default:
					item = 0;
					break;
			}
			PlayerPrefs.SetInt("purchasedItem",0);
		}

		////////
		// awake - store start
		/////
		private static myStore instance = null;

        void Awake() {
			name = "storeController";
		}

        void Start() {
			// Singleton
			if (instance == null) {
				DontDestroyOnLoad(gameObject);
				instance = this;
			} else {
				Destroy(transform.parent.gameObject);
				Destroy(this);
			}

			// iniciamos la tienda si no está inicializada
            if (!SoomlaStore.Initialized) {
				// Subscribed only while the store is not yet initialized, so a later controller
				// does not add a second handler and credit purchases twice.
				StoreEvents.OnMarketPurchase += onMarketPurchase;
                SoomlaStore.Initialize(new myStoreConfig());
            }
        }
    }
}
