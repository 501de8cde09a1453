/*
 * Replays a turn by playing the first assigned camera animation clip while the camera stays aimed
 * at a fixed board point. PlayActionReplayForTurn finds the dartboard by tag, stores the treble-20
 * point as the aim and starts the clip, stopping any other; LateUpdate then turns the camera
 * toward that stored point each frame.
 */
using UnityEngine;
using System;

public class ActionReplayCamera : MonoBehaviour
{
  private Animation camAnimation;
  public AnimationClip[] replayAnimClips;
  private int curReplayIndex;

  private Vector3 viewTargetPoint = Vector3.zero;

  // Use this for initialization
  void Awake ()
  {
    camAnimation = GetComponent<Animation>();
  }

  void LateUpdate()
  {
    transform.LookAt(viewTargetPoint);
  }

  public void PlayActionReplayForTurn(PlayerTurnInfo turnInfo)
  {
    DartboardController db = GameObject.FindGameObjectWithTag("Dartboard").GetComponent<DartboardController>();
    DartboardNumber num = new DartboardNumber("T20");
    viewTargetPoint = db.PointForNumber(num);

    String clipName = replayAnimClips[0].name;

    // The clip slows with the number of darts thrown: three throws give one third of normal speed.
    camAnimation[clipName].normalizedSpeed = 1.0f / turnInfo.throws.Count;
    camAnimation.Play(clipName, PlayMode.StopAll);
  }

  private float DistanceBetweenThrows(PlayerTurnInfo turnInfo)
  {
    float maxDistance = 0;
    foreach (PlayerThrowInfo throwInfo in turnInfo.throws)
    {
      foreach (PlayerThrowInfo throwInfo2 in turnInfo.throws)
      {
        if (throwInfo == throwInfo2)
        {
          continue;
        }

        float distance = Vector3.Distance(throwInfo.pointHit, throwInfo2.pointHit);
        maxDistance = Mathf.Max(maxDistance, distance);
      }
    }

    return maxDistance;
  }
}
