/*
 * Calls MultipeerXT.StartAdvertiserAssistant once on start with the service type, swapping the
 * default name "Advertiser" for the device name.
 */
using UnityEngine;
using U3DXT.iOS.Multipeer;

public class MultipeerAdvertiser : MonoBehaviour {
	
	public string displayName = "Advertiser";
	public string serviceType = "u3dxt-peer";
	
	// Use this for initialization
	void Start () {
		if(displayName == "Advertiser") {
			displayName = SystemInfo.deviceName;
		}
		MultipeerXT.StartAdvertiserAssistant(displayName, serviceType);
	}
}
