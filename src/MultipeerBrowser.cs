/*
 * On start, opens the MultipeerXT browser for the service type, using the device name unless the
 * Inspector changed "Browser".
 */
using UnityEngine;
using U3DXT.iOS.Multipeer;

public class MultipeerBrowser : MonoBehaviour {

	public string displayName = "Browser";
	public string serviceType = "u3dxt-peer";
	
	// Use this for initialization
	void Start () {
		if(displayName == "Browser") {
			displayName = SystemInfo.deviceName;
		}
		MultipeerXT.ShowBrowser(displayName, serviceType);
	}	
}
