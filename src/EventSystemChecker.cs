/*
 * Creates an EventSystem with a forced-active standalone input module on Awake if the scene has
 * none.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour {

	void Awake(){
		//Make sure theres only 1 event system
		if (!FindObjectOfType (typeof(EventSystem))) {
			GameObject eventSys = new GameObject ("EventSystem");
			eventSys.AddComponent<EventSystem> ();
			eventSys.AddComponent<StandaloneInputModule> ().forceModuleActive = true;
		}
	}
		
}
