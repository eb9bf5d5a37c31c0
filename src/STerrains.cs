/*
 * Holds the terrain prefabs and hands them out by index or by count.
 */
using UnityEngine;

public class STerrains : MonoBehaviour
{
    public GameObject[] m_ArrayPrefabs;

    public int getNumberTerrains()
    {
        return m_ArrayPrefabs.Length;
    }

    public GameObject getTerrain(int index)
    {
        return m_ArrayPrefabs[index];
    }
}
