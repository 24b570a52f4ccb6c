/*
 * Backdrop that tracks named windows and hides itself only when no tracked window other than the
 * named one is still active.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowBack : MonoBehaviour {
	private List<GameObject>	m_windowList;
	private List<string>		m_windowName;

	public void AddWindowList(string name, GameObject obj){
		if (m_windowList == null){
			m_windowList = new List<GameObject>();
			m_windowName = new List<string>();
		}
		m_windowList.Add(obj);
		m_windowName.Add(name);
	}
	public void SetActiveFalse(string name = ""){
		bool hit = false;
		// Before any AddWindowList the lists are null and nothing happens; names and objects are
		// parallel lists with one index per Add.
		if ( m_windowList != null ){
			for ( int i = 0;i < m_windowList.Count;i++ ){
				if ( !m_windowName[i].Equals(name) && m_windowList[i].activeSelf){
					hit = true;
					break;
				}
			}
			if ( !hit ){
				gameObject.SetActive(false);
			}
		}
	}
	public void SetActiveTrue(){
		gameObject.SetActive(true);
	}
}
