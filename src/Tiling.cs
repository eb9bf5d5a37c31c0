using UnityEngine;

public class Tiling : MonoBehaviour
{
    public int LightMapIndexNumber;
    public Vector4 LightMapOffset;

#if UNITY_EDITOR
    void OnDrawGizmos()
    {
        LightMapIndexNumber = gameObject.GetComponent<Renderer>().lightmapIndex;
        LightMapOffset = gameObject.GetComponent<Renderer>().lightmapScaleOffset;
    }
#endif
}
