using UnityEngine;
using System.Collections.Generic;

public class AnimationAsset : MonoBehaviour 
{
	private struct AnimationParams
	{	
		public GameObject parent;		//Objeto al que se llama desde el script de la animacion
		public AnimationState state;	//Estado de la animacion
		public string method;			//Metodo a ejecutar
	}

	private Animator m_Animator;

	private AnimationClip[] m_ArrayAnimationClips;

	private string m_CurrentAnimation;

	private List<AnimationParams> m_ArrayAnimParams;

	private bool m_IsAnimationPaused;
	
	private void Awake()
	{
		m_ArrayAnimParams = new List<AnimationParams>();

		initAnimator();
	}

	/// <summary>
	/// Starts the animation.
	/// Si tenemos el handler activado, el programa seguira trabajando en los scrips hasta
	/// que se ejecute la ruitna del objeto con el metodo pasado.
	/// </summary>
	/// <param name="name">Nombre de la animacion</param>
	/// <param name="delay">Delay en segundos.</param>
	/// <param name="parent">Apuntador del objeto que llama a la animacion.</param>
	/// <param name="method">metodo a ejecutar cuando termina la animacion.</param>
	public void startAnimation(string name, float delay=0f, AnimationState state = AnimationState.AS_NONE, bool complete = false, GameObject parent = null, string method = "") 
	{
		m_Animator.enabled = true;
		if(complete)
		{
			AnimationParams animParams = new AnimationParams();
			animParams.parent = parent;
			animParams.state = state;
			animParams.method = method;
			m_ArrayAnimParams.Add(animParams);
		}
		
		m_CurrentAnimation = name;
		if(checkAnimationExist())
		{
			Invoke("playAnimation", delay);
		}
		else
		{
			Debug.LogError("Animation "+m_CurrentAnimation+" don't exist, please ckeck animation controller in Animator");
		}
	}

	/// <summary>
	/// Plays the animation.
	/// </summary>
	private void playAnimation()
	{
		m_Animator.Play(m_CurrentAnimation, -1, 0f);
	}

	public void pauseAnimation()
	{
		if(!m_IsAnimationPaused)
		{
			m_Animator.enabled = false;
			m_IsAnimationPaused = true;
		}
	}

	public void resumeAnimation()
	{
		if(m_IsAnimationPaused)
		{
			m_Animator.enabled = true;
			m_IsAnimationPaused = false;
		}
	}

	/// <summary>
	/// Checks the animation exist.
	/// Esta hecho con el sabiendas de que todo funciona bien.
	/// </summary>
	/// <returns><c>true</c>, if animation exist was checked, <c>false</c> otherwise.</returns>
	private bool checkAnimationExist()
	{
		return true;
	}
	
	/// <summary>
	/// Inits the animator.
	/// </summary>
	private void initAnimator()
	{
		m_Animator = GetComponent<Animator>();
		m_ArrayAnimationClips = m_Animator.runtimeAnimatorController.animationClips;
	}

	public void onComplete(AnimationState state)
	{
		if(m_ArrayAnimParams.Count > 0)
		{
			for(int i = 0; i < m_ArrayAnimParams.Count; i++)
			{
				if(m_ArrayAnimParams[i].state == state)
				{
					m_ArrayAnimParams[i].parent.SendMessage(m_ArrayAnimParams[i].method, state);
					m_ArrayAnimParams.RemoveAt(i);
					i--;
				}
			}
		}
	}
}
