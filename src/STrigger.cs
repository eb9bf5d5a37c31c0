/*
 * Raises m_Trigger with this object's collision type and prefab type when a matching collider
 * enters. An Appear trigger reacts only to ColliderRight and a Disappear trigger only to
 * ColliderLeft; every other pairing is ignored.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class MyTrigger : UnityEvent<CollisionType, TypePrefabCreate>
{
    
}

public class STrigger : MonoBehaviour
{
    private const string m_CollRight = "ColliderRight";
    private const string m_CollLeft = "ColliderLeft";
    public CollisionType m_CollType;
    public MyTrigger m_Trigger;

    private TypePrefabCreate m_TypePrefab;

    public CollisionType getType()
    {
        return m_CollType;//get the type of the collider
    }

    public void setTypePrefab(TypePrefabCreate type)
    {
        // Must be set before the collision, or the event carries the enum's default value.
        m_TypePrefab = type;
    }

    void OnTriggerEnter(Collider collisionInfo)
    {
        if( collisionInfo.name.CompareTo(m_CollRight) == 0&& m_CollType == CollisionType.Appear )
        {//appear
            m_Trigger.Invoke( m_CollType,m_TypePrefab );
            
        }else if( collisionInfo.name.CompareTo(m_CollLeft)==0 && m_CollType == CollisionType.Dissapear )
        {//disappear
            m_Trigger.Invoke(m_CollType, m_TypePrefab);
        }
    }
    
}
