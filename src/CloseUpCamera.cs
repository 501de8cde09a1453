using UnityEngine;
using System;

/// <summary>
/// Zooms in on a board number by easing its forward direction and field of view toward targets.
/// </summary>
public class CloseUpCamera : MonoBehaviour
{
  /// <summary>
  /// Narrower fields of view suit smaller areas: singles 6, doubles 3, trebles and bull 2.
  /// </summary>
  private const float fovSingle = 6f;
  private const float fovDouble = 3f;
  private const float fovTreble = 2f;
  private const float fovBullseye = 2f;

  private DartboardController dartboard;

  private Camera cam;

  private DartboardNumber currentFocussedNumber;

  private Vector3 targetForward;
  private Vector3 targetForwardVel;
  private float targetFOV;
  private float targetFOVVel;

  // Use this for initialization
  void Awake ()
  {
    cam = GetComponent<Camera>();
    dartboard = GameObject.FindGameObjectWithTag("Dartboard").GetComponent<DartboardController>();
  }

  void Start()
  {
    Vector3 startPos = new Vector3(-30, -10, -118.4275f);
    transform.position = startPos;

    DartboardNumber startNumber = new DartboardNumber("S20");
    FocusOnNumber(startNumber, false);
  }

  void LateUpdate()
  {
    // SmoothDamp keeps its velocity in the ref fields, so they must persist between frames.
    if (transform.forward != targetForward)
    {
      transform.forward = Vector3.SmoothDamp(transform.forward, targetForward, ref targetForwardVel, 0.3f);
    }

    if (targetFOV != cam.fieldOfView)
    {
      cam.fieldOfView = Mathf.SmoothDamp(cam.fieldOfView, targetFOV, ref targetFOVVel, 0.3f);
    }
  }


  #region Interface

  public DartboardNumber CurrentFocussedNumber
  { 
    get { return currentFocussedNumber; }
  }


  public void FocusOnNumber(DartboardNumber targetNumber, bool animated)
  {
    // Force single 25 (Outer Bull) to focus on Double (Bullseye)
    if (targetNumber.singleValue == 25 && targetNumber.multiplier == 1)
    {
      // Copies the number before raising it to a double so the caller's object is left unchanged.
      targetNumber = new DartboardNumber(targetNumber);
      targetNumber.multiplier = 2;
    }

    // If the focus is already on this number, skip the rest
    if (currentFocussedNumber != null)
    {
      bool focusEqual = true;
      if (currentFocussedNumber.singleValue != targetNumber.singleValue)
      {
        focusEqual = false;
      }
      if (currentFocussedNumber.multiplier != targetNumber.multiplier)
      {
        focusEqual = false;
      }
      // Returns before the targets are reset so a repeat call does not restart the motion.
      if (focusEqual)
      {
        return;
      }
    }

    Vector3 targetPoint = dartboard.PointForNumber(targetNumber);
    targetForward = (targetPoint - transform.position).normalized;

    switch (targetNumber.multiplier)
    {
      case 1:
        // This branch is never reached because an outer bull has already been changed to a double
        // above.
        if (targetNumber.singleValue == 25) // special case where 25 is the single bull that's outside the dbl bullseye
        {
          targetFOV = fovBullseye;
        }
        else
        {
          targetFOV = fovSingle;
        }
        break;
      case 2:
        // special case where 25 is the actual double bullseye
        if (targetNumber.singleValue == 25)
        {
          targetFOV = fovBullseye;
        }
        else
        {
          targetFOV = fovDouble;
        }
        break;
      case 3:
        targetFOV = fovTreble;
        break;
      default:
        targetFOV = fovSingle;
        break;
    }

    // Stored as a copy so later changes to the caller's number do not alter the recorded focus.
    currentFocussedNumber = new DartboardNumber(targetNumber);

    // Without animation, the camera jumps straight to the targets, so LateUpdate has nothing left
    // to ease.
    if (!animated)
    {
      transform.forward = targetForward;
      cam.fieldOfView = targetFOV;
    }
  }

  /// <summary>
  /// Trebles are framed as singles unless the first two darts of the turn both hit that same
  /// treble.
  /// </summary>
  public void SmartFocusOnNumberForTurn(DartboardNumber targetNumber, PlayerTurnInfo turnInfo, bool animated)
  {
    // If the first two darts hit the same triple, call for animation to show the camera before the 3rd dart
    if (targetNumber.multiplier == 3)
    {
      // Make a copy. We want to force the higher level functions to treat trebles as normal numbers
      targetNumber = new DartboardNumber(targetNumber);
      targetNumber.multiplier = 1;

      // If we already threw two off the same triple, show a close up of the triple
      if (MatchStats.TotalDartsThrown(turnInfo) == 2)
      {
        PlayerThrowInfo throw1 = turnInfo.throws[0];
        PlayerThrowInfo throw2 = turnInfo.throws[1];

        bool twoTriples = true;
        // Check number 1
        twoTriples &= throw1.numberHit.singleValue == targetNumber.singleValue;
        // Check number 2
        twoTriples &= throw2.numberHit.singleValue == targetNumber.singleValue;
        // Check multipliers
        twoTriples &= throw1.numberHit.multiplier == 3;
        twoTriples &= throw2.numberHit.multiplier == 3;

        if (twoTriples)
        {
          // Show the treble for the close up
          targetNumber.multiplier = 3;
        }
      }
    }

    FocusOnNumber(targetNumber, animated);
  }

  #endregion // #region Interface
}
