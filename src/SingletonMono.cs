using UnityEngine;

/// <summary>
/// Gives the live object of type T. Unlike SingletonMonoAwake it has no Awake of its own, so the
/// subclasses keep theirs: the object is looked up on first use, and again once it was destroyed.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null) {
					Debug.LogError (typeof(T).ToString () + " is not found");
				}
			}
			return instance;
		}
	}
}
