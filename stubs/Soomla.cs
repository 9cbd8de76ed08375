// Stand-ins for the Soomla plug-ins. Soomla.Profile is a sign-in stand-in: Login signs the
// provider in at once, UpdateStory prints the story; each raises its event. Soomla.Store is a
// billing stand-in that answers unpaid: nothing is bought, unless a test's own call switches it
// to pay.
using System;
using System.Collections.Generic;

namespace Soomla
{
    public class Reward { }
}

namespace Soomla.Profile
{
    public enum Provider { FACEBOOK }

    public static class SoomlaProfile
    {
        internal static readonly HashSet<Provider> loggedIn = new HashSet<Provider>();
        public static Action<Provider> OnLoginFinished;
        public static Action<Provider> OnStoryPosted;

        public static void Initialize() { Console.WriteLine("[profile] initialized"); }

        public static bool IsLoggedIn(Provider provider) { return loggedIn.Contains(provider); }

        public static void Login(Provider provider)
        {
            loggedIn.Add(provider);
            Console.WriteLine("[profile] logged in to " + provider);
            if (OnLoginFinished != null) OnLoginFinished(provider);
        }

        public static void UpdateStory(Provider provider, string message, string name, string caption, string description,
            string link, string picture, string mediaSource = "", Reward reward = null)
        {
            if (!IsLoggedIn(provider)) return;
            Console.WriteLine("[profile] story on " + provider + ": " + name + " - " + message);
            if (OnStoryPosted != null) OnStoryPosted(provider);
        }
    }
}

namespace Soomla.Store
{
    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public class VirtualItem
    {
        public string Name, Description, ItemId;
        public VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
        public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;
        public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
    }

    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
    }

    public static class SoomlaStore
    {
        static IStoreAssets catalog;
        internal static bool pays;

        public static bool Initialized { get { return catalog != null; } }

        public static void Initialize(IStoreAssets assets) { catalog = assets; }

        /// <summary>For a test's own use only: from now on BuyMarketItem pays.</summary>
        public static void PayInThisTest() { pays = true; }

        public static void BuyMarketItem(string productId, string payload)
        {
            if (!pays)
            {
                Console.WriteLine("[store] " + productId + ": not paid, nothing bought");
                return;
            }
            var items = new List<PurchasableVirtualItem>(catalog.GetCurrencyPacks());
            items.AddRange(catalog.GetGoods());
            PurchasableVirtualItem item = items.Find(i => i.PurchaseType is PurchaseWithMarket m && m.ProductId == productId);
            if (item != null && StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(item, payload, new Dictionary<string, string>());
        }
    }
}
