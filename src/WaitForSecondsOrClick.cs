/*
 * A yield instruction that resumes once the time limit passes in scaled game time, or earlier when
 * the bypass delegate returns true.
 */
using UnityEngine;

public class WaitForSecondsOrClick : CustomYieldInstruction
{

	public delegate bool BypassDelayDelegate();

	private float expiryTime; 
	public BypassDelayDelegate bypassDelay;
	public WaitForSecondsOrClick(float timeLimit, BypassDelayDelegate BypassDelay)
	{
		expiryTime = Time.time + timeLimit;
		bypassDelay = BypassDelay;
	}
	
	
	public override bool keepWaiting 
	{
		get 
		{
			if (Time.time >= expiryTime)
			{
				// we expired;
				return false;
			}

			if (bypassDelay ()) // Bypass method
			{
				// Moves the expiry to now, so the wait ends on the next check rather than this
				// one.
				expiryTime = Time.time;
				return true;
			}

			return true;
			
		}
	}
}
