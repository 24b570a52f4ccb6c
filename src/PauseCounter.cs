/*
 * Relays this call to the linked object as an EndPauseCount message.
 */
using UnityEngine;

public class PauseCounter : MonoBehaviour {
	public GameObject m_pObject;
	
	public void SetDropCatEndFlagTrue () {
		m_pObject.SendMessage("EndPauseCount");
	}
}
