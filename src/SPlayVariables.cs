using UnityEngine;

public class SPlayVariables : MonoBehaviour
{

    // difficult variables
    private const int m_WidthPrefab = 300;
    public float VelocityGame;//the velocity of our character

    public float VelocityParallax1;//the velocity for the yellow ballons in the sky
    public float VelocityParallax2;//the velocity for the clouds in the sky

    public float m_TimeMenuSubstractDissapear;//Time in screen appear buton :Go to the workshop"
    public float m_TimeDownBag;//it transforms the sprite at the right side when we take the photo and we earn coins

    public Vector2 m_RangePlaySubstract = new Vector2(2f, 4f);//limit for which we play the effect of the substraction
    public Vector2 m_RangePlayPhoto = new Vector2(2f, 4f);//limit for whichi we play the flash effect that chanegs the sprite
    public Vector2 m_RangeBirdY = new Vector2(4f, 19f);//limite in Y for the birds velocity
    public Vector2 m_RangeBirdX = new Vector2(0f, 120f);//limite in x for the birds velocity
    public Vector2 m_RangeBirdZ = new Vector2(15f, 20f);//limit in z for the birds velocity
    public float m_VelocityBird = 10f;//velocity in x for the birds
    public int m_TimeTakePhoto = 10;//it activates the menu the get the score we have and search a photo when the distance in this variable is left
    public float m_TimeRevealPhoto = 3f;//Time to see the reveal photo sequence the first time
    public float m_TimeFlashPhoto = 1f;//the time that the flash appear in reveal Photo sequence
    public float m_TimeRevealEndPhoto = 3f;//Time to see the reveal photo sequence before load another level
    public int m_TimeGame = 60;//when do the game finish
    public float m_DistanceHitPhoto = 2f;//when the bird is located in the center of the screen the game can take the photo
    public int m_NumberPrefabPerWorld = 6;//number of prefabs in a world
    public int m_PercentMaxDistanceShowPhotosSubstract = 95;//at the percent of the game we can show the photos for the substract game

    /// <summary>
    /// Widths per world segment, read in order as a running sum; three groups of five, each group
    /// opening with a 900 segment.
    /// </summary>
    private int[] m_WidthWorld = new int[] {900, 1800, 1800, 1800, 1800,900,1800,1800,1800,1800,900,1800,1800,1800,1800};
	
    /// <summary>
    /// The world parameter is ignored; the current world from SPermanentGameVariables decides the
    /// sum. Example: world 2 and not finished gives 900+1800+1800 = 4500.
    /// </summary>
    public int getMaxDistancePerWorld(int world = 0)
    {
        int num = 0;
        // After the game is finished the sum reaches a third of the table further on (15/3 = 5
        // segments), so the world index plus 1 plus 5 must not exceed 15.
        if(SPermanentGameVariables.GetInstance().gameFinish)
        {
            num = m_WidthWorld.Length/3;
        }
        int maxDistance = 0;
        for (int i = 0; (i<(int)SPermanentGameVariables.GetInstance().world+1+num); ++i)
        {
            maxDistance += m_WidthWorld[i];
        }
   
        return maxDistance;       
    }
    /// <summary>
    /// Sums the segments before the current world, one fewer than getMaxDistancePerWorld. Example:
    /// world 2 gives 900+1800 = 2700; world 0 gives 0.
    /// </summary>
    public int getDistanceBalloon()
    {
        int num = 0;
        if (SPermanentGameVariables.GetInstance().gameFinish)
        {
            // The fixed 5 matches the third-of-table offset above only while the table holds 15
            // entries.
            num = 5;
        }
        int maxDistance = 0;
        for (int i = 0; (i < (int)SPermanentGameVariables.GetInstance().world+num); ++i)
        {
            maxDistance += m_WidthWorld[i];
        }

        return maxDistance;
    }
    public int getWidthPrefab()
    {
        return m_WidthPrefab;
    }
}
