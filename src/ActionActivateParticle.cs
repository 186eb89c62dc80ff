/*
 * Plays or stops the target particle system according to the activate flag, skips a missing
 * target, and then finishes.
 */
using UnityEngine;

public class ActionActivateParticle : ActionBase
{
	public ParticleSystem target = null;
	public bool activate = true;

	protected override void DoAction()
	{
		if (target)
		{
			if (activate == true)
			{
				target.Play();
			} else
			{
				target.Stop();
			}
		}
		Finish();
	}
	
}
