/*
 * Generic singleton base: instance returns the cached T, else finds one in the scene, else creates
 * a new GameObject holding T.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>{
	public static T m_instance;
	public static T instance{
		get{
			if(m_instance == null){
				m_instance = FindObjectOfType(typeof(T)) as T;
				if(m_instance == null){
					m_instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
				}
			}
			return m_instance;
		}
	}

	public void InitInstance(){
		m_instance = this as T;
	}
}
