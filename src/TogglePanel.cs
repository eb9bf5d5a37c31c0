/*
 * Switches the workshop, map and shop panels on and off through their CanvasGroup, and fits bool
 * callbacks such as a Toggle's value change. Each method does nothing if its panel is unassigned
 * and plays a click only when showing.
 */
using UnityEngine;

public class TogglePanel : MonoBehaviour
{
    public GameObject workshopObject;
    public GameObject mapObject;
    public GameObject shopObject;

    public void toggleWorkshop( bool isOn)
    {
        if (workshopObject)
        {
            Debug.Log("work");
            CanvasGroup group = workshopObject.GetComponent<CanvasGroup>();

            // Alpha, interactable and blocksRaycasts change together, so a hidden panel is
            // invisible and lets clicks pass through.
            group.alpha = isOn ? 1f : 0f;

            group.interactable = isOn;

            group.blocksRaycasts = isOn;
            if (isOn)
            {
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
            }
        }
    }
    public void toggleMap( bool isOn)
    {
        if (mapObject)
        {
            CanvasGroup group = mapObject.GetComponent<CanvasGroup>();

            group.alpha = isOn ? 1f : 0f;

            group.interactable = isOn;

            group.blocksRaycasts = isOn;
            
            // The SMapRotate is searched for under this object, not under mapObject.
            SMapRotate map = GetComponentInChildren<SMapRotate>();
            if (isOn )
            {
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
                // The saved record is set before startMovement so the spin angle is computed from
                // it.
                map.setDistanceGame(SGamePackageSave.GetInstance().record);
                map.startMovement();
            }
            else
            {
                map.stopMovement();
            }
        }
    }

    public void toggleShop(bool isOn)
    {
        if (shopObject)
        {
            Debug.Log("shop");
            CanvasGroup group = shopObject.GetComponent<CanvasGroup>();

            group.alpha = isOn ? 1f : 0f;

            group.interactable = isOn;

            group.blocksRaycasts = isOn;

            if (isOn)
            {
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
            }
        }
    }

}
