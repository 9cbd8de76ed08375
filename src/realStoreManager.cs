/*
 * Runs the purchase screen. It creates a store controller object if none exists, grows the panel
 * named Panel from nothing, and starts Soomla market purchases. Before each buy it records the
 * chosen item's number in PlayerPrefs.
 */
using UnityEngine;

public class realStoreManager : MonoBehaviour
{
    public GameObject storeController;

    GameObject panel;

    void Awake()
    {
        if (!GameObject.Find("storeController")) //Si no existe el Store Controller, lo crea
        {
            Instantiate(storeController, new Vector3(0, 0, 0), Quaternion.identity);
        }
    }

    void Start()
    {
        panel = GameObject.Find("Panel");

        // Shrinks the panel to zero first so the ScaleTo call grows it to full size.
        panel.transform.localScale = new Vector3(0, 0, 0);

        panel.ScaleTo(new Vector3(1, 1, 1), 0.5f, 0f);
    }

    public void Back()
    {
        Application.LoadLevel("store");
    }

    public void BuyItem1()
    {
        // The item number is saved before the purchase request starts.
        PlayerPrefs.SetInt("purchasedItem", 1);
        Soomla.Store.SoomlaStore.BuyMarketItem("kitem1", string.Empty);
    }

    public void BuyItem2()
    {
        PlayerPrefs.SetInt("purchasedItem", 2);
        Soomla.Store.SoomlaStore.BuyMarketItem("kitem2", string.Empty);
    }

    public void BuyItem3()
    {
        PlayerPrefs.SetInt("purchasedItem", 3);
        Soomla.Store.SoomlaStore.BuyMarketItem("kitem3", string.Empty);
    }
}
