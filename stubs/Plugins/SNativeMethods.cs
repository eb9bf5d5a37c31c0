/*
 * Stand-in for the native platform bridge: there is no native side here, so it only logs what
 * it would start.
 */
using UnityEngine;

public class SNativeMethods
{
    private static SNativeMethods instance;

    public static SNativeMethods GetInstance()
    {
        if (instance == null)
        {
            instance = new SNativeMethods();
        }
        return instance;
    }

    public void initFirebaseAnalytics()
    {
        Debug.Log("Native: analytics would start here");
    }
}
