using UnityEngine;
using System.Linq;
using System.Collections.Generic;


/// <summary>
/// Chooses targets and aiming error for the computer opponent from its profile.
/// </summary>
public class CPUPlayerAI : MonoBehaviour
{
  public CPUProfile cpuProfile;
  public OutShotManager outshotManager;
  public DartboardController dartboard;


  public void Awake()
  {
    outshotManager = OutShotManager.DefaultManager;
    dartboard = GameObject.FindGameObjectWithTag("Dartboard").GetComponent<DartboardController>();
  }


  public DartboardNumber CalcTargetNumber(PlayerLegInfo legInfo)
  {
    int nextIndex = 0;
    OutShot outShot = outshotManager.OutShotForTurn(legInfo, out nextIndex);
    if (outShot != null)
    {
      // nextIndex is used as an index into the outshot numbers, so it has to point at the
      // dart still to be thrown in this finish.
      return outShot.numbers[nextIndex];
    }
    else
    {
      // With no finish available this turn, aims at the first dart of a three-dart finish for the
      // running score, falling back to T20.
      outShot = OutShotManager.DefaultManager.OutShotForScore(X01Scorer.RunningScore(legInfo), MatchScorer.TotalTurnDarts);
      if (outShot != null)
      {
        return outShot.numbers[0];
      }
      else
      {
        return new DartboardNumber("T20");
      }
    }
  }

  public Vector3 CalcTargetPointForNumber(DartboardNumber number, PlayerTurnInfo turnInfo)
  {
    // The offsets below are in the local space of the chosen number's matrix, with zero as its
    // ideal point.
    Matrix4x4 mtx = dartboard.MatrixForNumber(number);

    List<Vector3> sequentialPoints = new List<Vector3>();

    if (number.singleValue == 25)
    {
      if (number.multiplier == 1)
      {
        // Start with center of a bullseye
        sequentialPoints.Add(Vector3.zero);

        // Then the left of the bullseye
        sequentialPoints.Add(new Vector3(-1.2f, -1.2f, 0));

        // Finally the right side of the bullseye
        sequentialPoints.Add(new Vector3(1.2f, -1.2f, 0));
      }
      else
      {
        // Start at center of double 25 bullseye
        sequentialPoints.Add(new Vector3(0f, 0.3f, 0));

        // Then to the left of the dbl ring
        sequentialPoints.Add(new Vector3(-0.25f, -0.21f, 0));

        // Finally the right of the dbl ring
        sequentialPoints.Add(new Vector3(0.25f, -0.21f, 0));
      }
    }
    else
    {
      // Start at the normal ideal point
      sequentialPoints.Add(Vector3.zero);

      // Then one unit further left
      sequentialPoints.Add(new Vector3(-1.0f, 0.0f, 0));

      // Finally one unit further right
      sequentialPoints.Add(new Vector3(1.0f, 0.0f, 0));
    }

    // We'll take the first point in the list that's far enough from all the hit points so far
    foreach (Vector3 seqPoint in sequentialPoints)
    {
      Vector3 testPoint = mtx.MultiplyPoint(seqPoint);

      // Find out if this point is far enough to be viable
      bool isFarEnough = true;
      // A candidate is rejected when it is within 0.5 units of any dart already thrown this turn,
      // so darts are spread across the segment.
      foreach (PlayerThrowInfo throwInfo in turnInfo.throws)
      {
        float distance = (testPoint - throwInfo.pointHit).magnitude;
        if (distance < 0.5f)
        {
          isFarEnough = false;
          break;
        }
      }

      if (isFarEnough)
      {
        // We can return the first point that is far enough from the previously determined hits
        return testPoint;
      }
    }

    // If all else fails, just return the ideal point in the center of the section
    return mtx.MultiplyPoint(Vector3.zero);
  }

  public Vector3 CalcShotErrorOffset(PlayerMatchInfo matchInfo)
  {
    float oneDartAvg = X01Stats.OneDartAverage(matchInfo);

    bool shotWillLand = false;
    if (MatchStats.TotalDartsThrown(matchInfo) > 0)
    {
      // The CPU lands the shot only while its running one-dart average is below the profile
      // target, which pulls its average toward that target.
      shotWillLand = oneDartAvg < cpuProfile.oneDartAvg;
    }
    else
    {
      // Prime the pump
      shotWillLand = 35 < cpuProfile.oneDartAvg;
    }

    float distance = 0;
    if (shotWillLand)
    {
      distance = RandomFromDistribution.RandomRangeNormalDistribution(-cpuProfile.shotHitRadius,
        cpuProfile.shotHitRadius, RandomFromDistribution.ConfidenceLevel_e._999);
    }
    else
    {
      distance = RandomFromDistributionExtension.RandomRangeInverseNormalDistribution(-cpuProfile.shotMissRadius,
        cpuProfile.shotMissRadius, RandomFromDistribution.ConfidenceLevel_e._999);
    }

    // The angle stays within plus or minus 90 degrees and the distance can be negative, so
    // together they cover every direction.
    float angle = RandomFromDistribution.RandomRangeNormalDistribution(-90f, 90f,
      RandomFromDistribution.ConfidenceLevel_e._999);

    angle *= Mathf.Deg2Rad;
    // Sin and cos are swapped, so an angle of zero points straight up along y.
    Vector2 dir = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
    dir.Normalize();

    Vector3 offset = new Vector3(dir.x, dir.y) * distance;

    return offset;
  }
}
