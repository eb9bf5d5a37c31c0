/*
 * Holds an inspector-set array of parallax prefabs and returns its length or an entry by index.
 */
using UnityEngine;

public class SParallaxBackground : MonoBehaviour
{
    public GameObject[]     m_ArrayPrefabs;

    public int getNumberParallax()
    {
        return m_ArrayPrefabs.Length;
    }

    public GameObject getParallax(int index)
    {
        return m_ArrayPrefabs[index];
    }
}
