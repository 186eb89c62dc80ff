/*
 * Starts or stops every particle system in the serialized array together, through private Play and
 * Stop.
 */
using UnityEngine;


// on/off particle systems
public class PlayStopParticleEvent: MonoBehaviour
{
	[SerializeField]
	private ParticleSystem[] _systems;

	private void Play()
	{
		foreach (var it in _systems)
			it.Play ();
	}
	private void Stop()
	{
		foreach (var it in _systems)
			it.Stop ();	
	}
}
