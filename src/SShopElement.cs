/*
 * One purchasable coin pack in the shop. On Awake it fills in its price from the store component
 * and its coin count from the level data by tier index; a purchase adds the coins, marks the game
 * as bought, saves and tells the workshop.
 */
using UnityEngine;
using UnityEngine.UI;

public class SShopElement : MonoBehaviour 
{
    public GameObject m_Price;
    public GameObject m_Coins;

    public enum Tier
    {
        T_1 = 0,
        T_2 = 1,
        T_3 = 2,
        T_4 = 3,
    }

    public Tier m_Tier;
    public string m_ProductName;

    private IAProductCard m_IAP;

    void Awake()
    {
        m_IAP = FindObjectOfType<IAProductCard>();
        m_Price.GetComponent<Text>().text = m_IAP.getProductPrice(m_ProductName);
        SLevelData data = FindObjectOfType<SLevelData>();
        m_Coins.GetComponent<Text>().text = data.getIAPCoins((int)m_Tier).ToString();
    }

    public void buyTier()
    {
        // This object is passed so the store can call onPurchaseComplete on it.
        m_IAP.purchaseProduct(m_ProductName, gameObject);
    }

    public void onPurchaseComplete(int coins)
    {
        SGamePackageSave.GetInstance().money += coins;
        SGamePackageSave.GetInstance().gameBought = true;
        SSaveLoad.save();
        SWorkShop workshop = FindObjectOfType<SWorkShop>();
        workshop.onPurchaseComplete();
    }

}
