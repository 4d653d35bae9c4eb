/*
 * On click, plays the sound chosen in the inspector through SoundManager's singleton, but only
 * when sound is on.
 */
using UnityEngine;

public class SoundYouWantPlay : MonoBehaviour {

	public SoundManager.SoundEnum youWantPalySound = SoundManager.SoundEnum.body;

	void OnClick()
	{
		if(SoundManager.GetSoundState())
			SoundManager.singleton.PlaySound(youWantPalySound);
	}
}
