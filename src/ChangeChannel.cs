using UnityEngine;

[System.Serializable]
public class ChangeChannel : MonoBehaviour {
	
	// 1 is the city view, 3 the grief close-up; channel n is channels[n-1].
	public int state = 1;
	public bool shouldSwitch;
	public Camera[] channels;
	
	public virtual void Update () {
		if(shouldSwitch) {
			for(int i = 0; i < channels.Length; i ++) channels[i].enabled = (i+1 == state);
			shouldSwitch = false;
		}
	}
}
