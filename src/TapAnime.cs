/*
 * Forwards an animation-end call to the set parent object, passing itself along.
 */
using UnityEngine;

public class TapAnime : MonoBehaviour {

	public GameObject m_pObject;

	public void CallAnimeEnd()
	{
		m_pObject.SendMessage("CallEndTapAnime",gameObject);
	}

	public void SetParentGameObject( GameObject par )
	{
		m_pObject = par;
	}
}
