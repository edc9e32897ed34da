/*
 * Gives each subclass T one shared instance. The first object to Awake claims it, and later copies
 * destroy their GameObject; Instance falls back to searching the scene. Unless the serialized flag
 * is set, the instance survives scene loads.
 */
using UnityEngine;
public class TSingleton<T> : MonoBehaviour where T : Object 
{
	[SerializeField]
	bool m_IsNeedDestroy;

	static bool m_IsNeedDestroyRef; 

	public static T Instance 
	{
		get 
		{
			if ( m_Instance == null ) 
			{
				m_Instance = FindObjectOfType( typeof (T) ) as T;

                if (!m_IsNeedDestroyRef) 
				{
                    DontDestroyOnLoad(m_Instance);
				} 
			}

			return m_Instance;
		}
	}

	void Awake() {
		// Every Awake, including a duplicate's, overwrites this flag, which is static and shared
		// per T.
		m_IsNeedDestroyRef = m_IsNeedDestroy; 

		if ( m_Instance == null ) 
		{
			m_Instance = this as T;

			if( !m_IsNeedDestroyRef )            
			{                
				DontDestroyOnLoad( this ); 
			}
			
		} 
		else 
		{
			if ( this != m_Instance ) 
			{
				Destroy( this.gameObject );
			}
		}

		OnAwake();
	}

	protected virtual void OnAwake() { }

	void OnDestroy() {
		if ( m_Instance == this ) 
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// This field is static per closed generic type, so each T keeps its own instance.
	/// </summary>
	static T m_Instance;
}
