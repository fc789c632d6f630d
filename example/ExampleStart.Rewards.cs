using LpClient.GameState;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped.GemShop;
using UnityEngine;

namespace Example
{
    // The rewards, leaderboards and shop screens of "_MergeScene", closed until the player opens them.
    public static partial class ExampleStart
    {
        // The gem shop (the user info bar's GemShop), opened by setting it active.
        public static GemShopDisplayer GemShop { get; private set; }

        static partial void BuildRewardObjects(GameStateManager manager)
        {
            GemShop = BuildGemShop();
        }

        // The gem shop: its header, the loading cover shown while a purchase runs, and the list of packs
        // with its entry prefab (name, description, gems, price, currency, discount, icon).
        static GemShopDisplayer BuildGemShop()
        {
            var shopObject = new GameObject("GemShop");
            shopObject.SetActive(false);
            var shop = shopObject.AddComponent<GemShopDisplayer>();
            shop.Header = Child(shopObject, "Header").AddComponent<UILabel>();
            shop.LoadingContainer = Child(shopObject, "LoadingContainer").transform;
            shop.LoadingContainer.gameObject.SetActive(false);
            shop.ShopEntries = Child(shopObject, "ShopEntries").AddComponent<ListEntries>();

            var entryObject = (GameObject)Resources.Load("Prefabs/UI/GemShopEntry");
            var entry = entryObject.AddComponent<GemShopEntry>();
            entry.Name = Child(entryObject, "Name").AddComponent<UILabel>();
            entry.Description = Child(entryObject, "Description").AddComponent<UILabel>();
            entry.GemAmount = Child(entryObject, "GemAmount").AddComponent<UILabel>();
            entry.Price = Child(entryObject, "Price").AddComponent<UILabel>();
            entry.Currency = Child(entryObject, "Currency").AddComponent<UILabel>();
            entry.DiscountGraphics = Child(entryObject, "DiscountGraphics").transform;
            entry.PercentOff = Child(entryObject, "PercentOff").AddComponent<UILabel>();
            entry.Icon = Child(entryObject, "Icon").AddComponent<GemPackIcon>();
            entry.Icon.Sprites = new System.Collections.Generic.List<GemPackIcon.GemPackIconSprite>();
            shop.ShopEntries.EntryPrefab = entryObject;
            return shop;
        }
    }
}
