using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class CreditsMusic : UnityEngine.MonoBehaviour
{
	public virtual void  Start (){
		
		//Start the music for the credits
		if(audio && audio.enabled && GameManager.singleton && GameManager.singleton.musicEnable)
		  audio.Play();
		
	}
}
