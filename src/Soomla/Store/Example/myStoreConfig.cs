/*
 * Defines the store catalog handed to SoomlaStore.Initialize: one currency, three market-priced
 * packs that credit it, one lifetime good and an empty category. Each getter wraps the static
 * instances in a new array. The KITEM ids are matched by myStore.onMarketPurchase, so they must
 * stay equal to the item ids given to each pack.
 */
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Store.Example {
    public class myStoreConfig : IStoreAssets {

        public const string MY_CURRENCY_ID = "totalMoney";

        /// <summary>
        /// Each id serves both as the market product id through PurchaseWithMarket and as a switch
        /// label in the purchase handler.
        /// </summary>
        public const string KITEM1_ID = "kitem1";
        public const string KITEM2_ID = "kitem2";
        public const string KITEM3_ID = "kitem3";
        public const string KITEM4_ID = "kitem4";

        public static VirtualCurrency MY_CURRENCY = new VirtualCurrency(
										"Dolares",
			                            "",
			                            MY_CURRENCY_ID);

		/// <summary>
		/// The literal item id must equal KITEM1_ID, because the handler compares the bought item's
		/// ItemId against that constant.
		/// </summary>
		public static VirtualCurrencyPack MALETIN = new VirtualCurrencyPack(
										"Maletín Venezolano", // name
										"¡Elimina anuncios! ¡Todos los poderes al máximo y repletos SIEMPRE!", // description
										"kitem1", // item id
										2000, // number of currencies in the pack
										MY_CURRENCY_ID,
                                        new PurchaseWithMarket(KITEM1_ID,  3.99));

		/// <summary>
		/// The 2000 here is credited to the store's currency, while the game's PlayerPrefs total is
		/// raised separately by the purchase handler.
		/// </summary>
		public static VirtualCurrencyPack FUNCIONARIO = new VirtualCurrencyPack(
										"Funcionario Público", // name
										"¡2000 cyber billetes para comprar poderes!", // description
										"kitem2", // item id
										2000, // number of currencies in the pack
										MY_CURRENCY_ID,
                                        new PurchaseWithMarket(KITEM2_ID,  1.99));
		
		public static VirtualCurrencyPack KAMPORISTA = new VirtualCurrencyPack(
										"Kamporista Certificado", // name
										"¡800 cyber billetes para comprar poderes!", // description
										"kitem3", // item id
										800, // number of currencies in the pack
										MY_CURRENCY_ID,
                                        new PurchaseWithMarket(KITEM3_ID,  0.99));

        public static VirtualGood NULLSTUFF = new LifetimeVG(
			                            "Función Dummie para que esto funcione", // name
			                            "sin esta función no me funcionaba la tienda", // description
			                            "kitem4", // item id
                                        new PurchaseWithMarket(KITEM4_ID,  3.99));

		/// <summary>
		/// Lists no item ids.
		/// </summary>
		public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory("General", new List<string>(new string[] {}));

        public int GetVersion() {
            return 0;
        }
        public VirtualCurrency[] GetCurrencies() {
            return new VirtualCurrency[]{MY_CURRENCY};
        }
        public VirtualGood[] GetGoods() {
            return new VirtualGood[]{NULLSTUFF};
        }
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{MALETIN,FUNCIONARIO,KAMPORISTA};
		}
        public VirtualCategory[] GetCategories() {
            return new VirtualCategory[] {GENERAL_CATEGORY};
        }
    }
}
