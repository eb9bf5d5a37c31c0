/*
 * Moves the main camera when m_Button is clicked. The click samples a cubic Bezier curve through
 * the four m_ArrayLerps points into m_Points. Update then steers the camera every frame while
 * turning it toward m_ViewCamera: it glides toward m_PosCamera, or with m_isLerp it also jumps to
 * the next of m_Points every two seconds. Movement stops once the camera sits on the last of
 * m_Points, or without m_isLerp on m_PosCamera.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveCamera : MonoBehaviour
{
    public Transform m_ViewCamera,m_PosCamera,m_Lerp;
    public Button m_Button;
    public float m_SpeedPos,m_SpeedRot;
    public bool m_isLerp;
    private Vector3[] m_Points;

    public Transform[] m_ArrayLerps;
    public float m_IterationsLerp;

    private bool m_IsMovingCamera;
    private Transform m_Camera;

    /// <summary>
    /// Each MoveCamera keeps its own index and two-second countdown; a click starts the index
    /// again.
    /// </summary>
    private int m_PointIndex;
    private float m_TimeToNextPoint = 2f;


	// Use this for initialization
	void Start () {
        m_Button.onClick.AddListener(moveCamera);
        // m_Camera is set only here, and Update relies on it once a click has started movement.
        m_Camera = Camera.main.transform;
	}
	
	void moveCamera () {
        bezierLine();
    }

    void bezierLine()
    {
        // With m_IterationsLerp = 10, f steps by 0.1 through 0 to 0.9, and the counter bound stops
        // at m_Points.Length even if float drift would allow another pass.
        float step = 1.0f / m_IterationsLerp;
        m_Points = new Vector3[(int)m_IterationsLerp];
        m_PointIndex = 0;
        int index = 0;

        for (float f = 0.0f; f <= 1.0f && index < m_Points.Length; f += step)
        {

            // Three rounds of Lerp reduce the four control points to the single curve point at f.
            Vector3 t1 = Vector3.Lerp(m_ArrayLerps[0].position, m_ArrayLerps[1].position, f);
            Vector3 t2 = Vector3.Lerp(m_ArrayLerps[1].position, m_ArrayLerps[2].position, f);
            Vector3 t3 = Vector3.Lerp(m_ArrayLerps[2].position, m_ArrayLerps[3].position, f);

            Vector3 t4 = Vector3.Lerp(t1, t2, f);
            Vector3 t5 = Vector3.Lerp(t2, t3, f);

            Vector3 t6 = Vector3.Lerp(t4, t5, f);

            m_Points[index] = t6;

            Debug.Log("p " + m_Points[index]);

            index++;
        }
        
        m_IsMovingCamera = true;
    }

	// Update is called once per frame
	void Update () {
        if (m_IsMovingCamera) {
            float stepPos = m_SpeedPos * Time.deltaTime;
            float step = m_SpeedRot * Time.deltaTime;

            m_TimeToNextPoint -= Time.deltaTime;

            
            // Between jumps the else branch still runs, so in lerp mode the camera also glides
            // toward m_PosCamera.
            if (m_isLerp && m_TimeToNextPoint <= 0)
            {
                Debug.Log("p " + m_PointIndex);
                m_TimeToNextPoint = 2f;
                // m_PointIndex grows before indexing, so the first jump lands on m_Points[1].
                m_PointIndex++;
                m_Camera.transform.position =m_Points[ m_PointIndex];
            }
            else
            {
                m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, m_PosCamera.position, stepPos);
            }

            Vector3 targetDir = m_ViewCamera.position - m_Camera.transform.position;
            Vector3 newDir = Vector3.RotateTowards(m_Camera.transform.forward, targetDir, step, 0.0F);
            m_Camera.transform.rotation = Quaternion.LookRotation(newDir);

            if ((m_isLerp ? m_Points[m_Points.Length - 1] : m_PosCamera.position) == m_Camera.transform.position)
            {
                m_IsMovingCamera = false;
                Debug.Log("Pos: " + m_PosCamera.position + " Camera " + m_Camera.transform.position);
            }

            
        }
	}
    
}
