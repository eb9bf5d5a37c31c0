/*
 * Starts purchases through the IAP component and turns its results into coins and prices.
 * purchaseProduct remembers the shop object that asked. onSuccess later finds the bought name in
 * m_ProductName and uses its index to get a coin amount from the level data, which it passes to
 * that shop's SShopElement. onProductRequestSuccess caches prices by product name for
 * getProductPrice.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAProductCard : MonoBehaviour{



    //Product id / Product Name
    public string[] m_ProductName;

    Sdkbox.IAP _iap;

    /// <summary>
    /// Set by purchaseProduct and read by onSuccess, so a purchase must have been started here
    /// before its success arrives.
    /// </summary>
    GameObject m_WorkShop;

    private Dictionary<string, string> m_Product = new Dictionary<string, string>();
    
    void Awake()
    {
       
    }

    public void purchaseProduct(string productName, GameObject shop)
    {
        _iap = GetComponent<Sdkbox.IAP>();
        if (_iap != null)
        {
			// With no IAP component or an empty name, nothing is bought and m_WorkShop keeps its
			// previous value.
			if(productName != string.Empty)
			{
					m_WorkShop = shop;
					_iap.purchase(productName);
			}
        }
    }

    public void onSuccess(Sdkbox.Product product)
    {
        // The index, not the name, picks the coin amount: the name at m_ProductName[2] gives
        // getIAPCoins(2). A name listed twice grants coins once per match.
        for (int i = 0; i < m_ProductName.Length; i++)
        {
            if (m_ProductName[i] == product.name)
            {
                SShopElement shop = m_WorkShop.GetComponent<SShopElement>();
                SLevelData level = FindObjectOfType<SLevelData>();
                shop.onPurchaseComplete(level.getIAPCoins(i));
            }
        }

    }

    public void onFailure(Sdkbox.Product product, string message)
    {
        foreach (string prod in m_ProductName)
        {
            if (prod == product.name)
            {
            }
        }
    }

    public void onCanceled(Sdkbox.Product product)
    {
        foreach (string prod in m_ProductName)
        {
            if (prod == product.name)
            {
            }
        }
    }

    public void onRestored(Sdkbox.Product product)
    {
        foreach (string prod in m_ProductName)
        {
            if (prod == product.name)
            {
            }
        }
    }

    // callback when calling iap.getProduct()
    public void onProductRequestSuccess(Sdkbox.Product[] products)
    {
        // Only products listed in m_ProductName are stored, and a repeated name overwrites the
        // earlier price.
        foreach (Sdkbox.Product prod in products)
        {
            foreach (string name in m_ProductName)
            {
                if (name == prod.name)
                {
                    initDictionary();
                    m_Product[prod.name] = prod.price;
                }
            }
        }
    }

    /// <summary>
    /// funcion para obtener el precio de un producto por su nombre
    /// </summary>
    public string getProductPrice(string productName)
    {
        // Unknown names and names whose prices have not arrived yet both return an empty string.
        if(m_Product.ContainsKey(productName))
        {
            return m_Product[productName];
        }

        return string.Empty;
    }

    private void initDictionary()
    {
        if (m_Product == null)
        {
            m_Product = new Dictionary<string, string>();
        }
    }

}
