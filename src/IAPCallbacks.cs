/*
 * Wraps the IAP component on this GameObject. initialize looks it up and at once asks for the
 * product list. Refresh and Restore forward to it once it is found, and the on… callbacks only log
 * what they receive.
 */
using UnityEngine;

public class IAPCallbacks : MonoBehaviour
{

	Sdkbox.IAP _iap;

	//native code will trigger when success initialized
	public void initialize()
	{
		_iap = GetComponent<Sdkbox.IAP>();

		// If no IAP component is found, _iap stays null and getProducts, Refresh and Restore then
		// do nothing.
		if (_iap == null) {
			Debug.Log ("Failed to find IAP instance");
			return;
		}
		getProducts();
	}

	public void getProducts()
	{
		if (_iap != null)
		{
			Debug.Log("About to getProducts, will trigger onProductRequestSuccess event");
			_iap.getProducts();
		}
	}

	public void Refresh()
	{
		if (_iap != null)
		{
			Debug.Log("About to refresh");
			_iap.refresh();
		}
	}

	public void Restore()
	{
		if (_iap != null)
		{
			Debug.Log("About to restore");
			_iap.restore();
		}
	}

	public void onInitialized(bool status){
		Debug.Log("PurchaseHandler.onInitialized " + status);
	}

	public void onProductRequestFailure(string message){
		Debug.Log("PurchaseHandler.onProductRequestFailure: " + message);
	}

	public void onRestoreComplete(bool status, string message){
		Debug.Log("PurchaseHandler.onRestoreComplete: " + message);
	}

}
