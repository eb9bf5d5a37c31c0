/*
 * Stand-in for the Sdkbox in-app purchase plug-in (the store's billing). It sells from the
 * catalogue that the scene sets in products and never charges: a purchase always comes back
 * cancelled and a restore finds nothing bought.
 */
using UnityEngine;

namespace Sdkbox
{
    public class Product
    {
        public string name;
        public string price;
    }

    public class IAP : MonoBehaviour
    {
        // The store's catalogue (names and prices), set by the scene.
        public Product[] products = new Product[0];

        void Awake()
        {
            // Ready at once: IAPCallbacks.initialize asks for the products, so the prices are
            // known before the shop's elements wake.
            SendMessage("initialize");
        }

        public void getProducts()
        {
            Debug.Log("IAP: " + products.Length + " products");
            SendMessage("onProductRequestSuccess", products.Clone());
        }

        public void refresh()
        {
            getProducts();
        }

        public void restore()
        {
            Debug.Log("IAP: restore found no purchases");
            // The plug-in answers with two values, which SendMessage can't carry.
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                System.Reflection.MethodInfo method = behaviour.GetType().GetMethod("onRestoreComplete");
                if (method != null)
                {
                    method.Invoke(behaviour, new object[] { false, "nothing to restore" });
                }
            }
        }

        public void purchase(string name)
        {
            Product product = System.Array.Find(products, p => p.name == name);
            if (product == null)
            {
                product = new Product { name = name, price = string.Empty };
            }
            Debug.Log("IAP: purchase of " + name + " cancelled, nothing charged");
            SendMessage("onCanceled", product);
        }
    }
}
