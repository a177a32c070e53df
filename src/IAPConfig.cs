using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The menu's purchases. Start offers the products to the billing store, and each Buy asks it for
/// one. A paid answer records the unlock under the keys the scripts read: "buyhorse" + N in
/// PlayerPrefs for each horse of the product, "adsfree" in PlayerPrefs for the full version, and
/// "trial" in SaveData for the full version and all seasons. An unpaid answer changes nothing.
/// </summary>
public class IAPConfig : MonoBehaviour
{
    const string fullVersion = "com.example.fullversion";
    const string allSeasons = "com.example.allseasons";
    const string allHorses = "com.example.allhorses";
    // One product per block of six horses, in order: horses 7-12, 13-18, 19-24, 25-30 and 31-36,
    // as MenuControl.SelectHorse asks for them.
    static readonly string[] horseProducts = { "com.example.blackhr", "com.example.chesthr", "com.example.grayhr", "com.example.brhhr", "com.example.blackbay" };

    // Public because MenuControl.TrialCheck calls it again; offering the products twice is harmless.
    public void Start()
    {
        BillingStore.Initialize(horseProducts);
        BillingStore.Initialize(new string[] { fullVersion, allSeasons, allHorses });
    }

    public void BuyFullVersion()
    {
        BillingStore.Purchase(fullVersion, OnPurchase);
    }

    public void BuyHorse(string productId)
    {
        BillingStore.Purchase(productId, OnPurchase);
    }

    public void BuyAllSeason()
    {
        BillingStore.Purchase(allSeasons, OnPurchase);
    }

    public void BuyAllHorses()
    {
        BillingStore.Purchase(allHorses, OnPurchase);
    }

    void OnPurchase(string productId, bool paid)
    {
        if (!paid)
        {
            Debug.Log("Purchase of " + productId + " not paid");
            return;
        }
        Debug.Log("Purchase of " + productId + " paid");
        if (productId == fullVersion)
        {
            // MenuControl makes no banner and the pause menus show no ads once this is 1.
            PlayerPrefs.SetInt("adsfree", 1);
            SaveData.saveData.SetBool("trial", true);
        }
        else if (productId == allSeasons)
        {
            // Without it MenuControl.BackMultiplayer keeps every time trial but the first locked.
            SaveData.saveData.SetBool("trial", true);
        }
        else if (productId == allHorses)
        {
            UnlockHorses(7, 36);
        }
        else
        {
            for (int i = 0; i < horseProducts.Length; i++)
            {
                if (horseProducts[i] == productId)
                {
                    UnlockHorses(7 + i * 6, 12 + i * 6);
                }
            }
        }
        PlayerPrefs.Save();
        // SaveData is kept in the save file, so "trial" outlasts the run.
        MobileDataManager msm = FindObjectOfType<MobileDataManager>();
        if (msm != null)
        {
            msm.SaveGame();
        }
    }

    // Horse numbers are one-based, as MenuControl reads them: horses[6] is "buyhorse7".
    void UnlockHorses(int first, int last)
    {
        for (int n = first; n <= last; n++)
        {
            PlayerPrefs.SetInt("buyhorse" + n, 1);
        }
    }
}
