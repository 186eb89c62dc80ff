/*
 * Fades the audio source's volume linearly to zero over fadeTime, falling back to an AudioSource
 * on this object, then stops the source and finishes.
 */
using System.Collections;
using UnityEngine;

namespace galnovex
{
	public class ActionStopSound : ActionBase
	{
		public AudioSource audioSource = null;

		public float fadeTime = 0.5f;

		protected override void DoAction() 
		{
			if (!audioSource)
				audioSource = GetComponent<AudioSource>();
			
			StartCoroutine("FadeOutSound", fadeTime);
		}
		
		protected override float GetPlayTimeInternal()
		{
			return fadeTime;
		}


		IEnumerator FadeOutSound (float seconds) 
		{
			if(audioSource) 
			{	
				float vol = audioSource.volume;
				float startTime = Time.time;
				float endTime = Time.time + seconds;
				while(true) {
					// Lerp clamps its fraction, so the volume reaches exactly 0 once fadeTime has
					// elapsed. For example, with fadeTime 0.5, at 0.25 seconds the volume is half
					// its start.
					audioSource.volume = Mathf.Lerp(vol, 0, (Time.time - startTime)/(endTime - startTime));
					if (audioSource.volume == 0.0f) {
						break;
					}
					yield return new WaitForSeconds(0);
				}
				
				audioSource.Stop();
				Finish();
			}
		}
	}
}
