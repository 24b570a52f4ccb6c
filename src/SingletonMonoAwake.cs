/*
 * A generic base that keeps the first instance of T as a static that survives scene loads. Later
 * copies destroy their own object and skip OnAwake.
 */
using UnityEngine;

// Class to control managers and such...
public class SingletonMonoAwake<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				Debug.LogError (typeof(T).ToString () + " is not created yet");
			}
			return instance;
		}
	}
  
	void Awake() {
		if (instance == null) {
			instance = gameObject.GetComponent<T>();
			DontDestroyOnLoad (gameObject);
			OnAwake();
		} else {
			Destroy(gameObject);
		}
	}

	public virtual void OnAwake() {
	}
}
