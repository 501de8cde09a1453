using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class CPU_AI_Configurator : MonoBehaviour
{
  // profile being tested
  public CPUProfile cpuProfile;

  // a synthetic player which uses its own AI to shoot darts
  public CPUPlayerAI ai;

  public DartboardController dartboard;
  public GameObject spotTemplate;
  public Material hitMaterial;
  public Material missMaterial;
  public Text debugLabel;

  private List<GameObject> spots = new List<GameObject>();

  // test options
  public DartboardNumber targetNumber = new DartboardNumber("T20");
  /// <summary>
  /// Loops run whole turns of 3 darts, so the count is rounded up to a multiple of 9: 100 gives
  /// 108.
  /// </summary>
  [Range(10, 500)]
  public int totalShots = 100;

  // if we are playing a game, it should be stored here
  private PlayerMatchInfo x01MatchInfo = new PlayerMatchInfo();


  #region INITIALIZATION

  private void Start()
  {
    spotTemplate.SetActive(false);
    ai.cpuProfile = cpuProfile;
  }

  #endregion


  #region TEST METHODS

  /////////////////////////////////////////////////////////////////////
  // Test Method - Score on every target on Dartboard
  /////////////////////////////////////////////////////////////////////
  public void RunAllTargetsTest()
  {
    ResetTest();

    // Fire at all targettable locations on the board
    StartCoroutine(RunAllTargetsTestRoutine());
  }

  private IEnumerator RunAllTargetsTestRoutine()
  {
    // Zoom camera out a bit so that we can see if the dart went off the board
    Camera.main.fieldOfView = 23.0f;
    Camera.main.transform.position = new Vector3(0.0f, 0.0f, -100.0f);

    PlayerTurnInfo turnInfo = new PlayerTurnInfo();

    // score on double center three times, single center three times
    for (int multiplier = 2; multiplier >= 1; multiplier--)
    {
      DartboardNumber number = new DartboardNumber();
      number.singleValue = 25;
      number.multiplier = multiplier;
      for (int count = 0; count < 3; count++)
      {
        // Every target spot is appended to the same turn, so it holds far more than three throws.
        CreateTargetSpot(number, turnInfo);
        yield return new WaitForSeconds(0.1f);
      }
    }

    // hit every number on the board three times
    for (int singleValue = 1; singleValue <= 20; singleValue++)
    {
      for (int multiplier = 1; multiplier <= 3; multiplier++)
      {
        DartboardNumber number = new DartboardNumber();
        number.singleValue = singleValue;
        number.multiplier = multiplier;
        for (int count = 0; count < 3; count++)
        {
          CreateTargetSpot(number, turnInfo);
          yield return new WaitForSeconds(0.1f);
        }
      }
    }
  }

  /////////////////////////////////////////////////////////////////////
  // Test Method - Score on a certain target on Dartboard
  /////////////////////////////////////////////////////////////////////
  public void RunSingleTargetTest()
  {
    ResetTest();

    PlayerMatchInfo matchInfo = new PlayerMatchInfo();
    matchInfo.AddSet();
    Vector3 targetPoint = dartboard.PointForNumber(targetNumber);
    Camera.main.fieldOfView = 14.0f;
    Camera.main.transform.position = new Vector3(targetPoint.x, targetPoint.y, -100.0f);

    int totalThrowsThusFar = 0;
    do
    {
      // start a new leg for each turn to keep the running total at 501 the whole time
      matchInfo.LastSet.AddLeg(new PlayerLegInfo(501));

      // throw 3 darts each turn, max 3 turns allowed
      for (int turn = 0; turn < 3; ++turn)
      {
        matchInfo.LastLeg.AddTurn(Bullsi.GameRules.X01);
        PlayerTurnInfo turnInfo = matchInfo.LastTurn;
        for (int shot = 0; shot < MatchScorer.TotalTurnDarts; ++shot)
        {
          // find a target to aim at
          Vector3 targetOffset = ai.CalcShotErrorOffset(matchInfo);
          Vector3 target = targetPoint + targetOffset;

          // add shot to history
          turnInfo.AddThrow();
          PlayerThrowInfo throwInfo = turnInfo.LastThrow;
          throwInfo.targetNumber = targetNumber;
          throwInfo.pointHit = target;
          throwInfo.numberHit = dartboard.NumberAtPoint(target);

          // add shot marker on dartboard
          CreateTargetSpot(throwInfo);

          totalThrowsThusFar++;
        }

        // finish turn
        matchInfo.LastLeg.FinishTurn(Bullsi.GameRules.X01);
      }
    }
    while (totalThrowsThusFar < totalShots);

    // debug label output, while the summary's set and leg are still open
    OutputSummary(matchInfo);

    // done
    matchInfo.FinishSet();
  }

  /////////////////////////////////////////////////////////////////////
  // Test Method - Autoplay of X01 game being played using the scorekeeping
  // game rules (such as 501) to calculate it's targets
  /////////////////////////////////////////////////////////////////////
  public void RestartX01GameTest()
  {
    x01MatchInfo = new PlayerMatchInfo();

    ContinueSingleX01GameTest();
  }

  public void ContinueSingleX01GameTest()
  {
    ResetTest();

    PlayerMatchInfo matchInfo = x01MatchInfo;
    // A set is created only on the first game, so continued games share the set and its history.
    if (matchInfo.LastSet == null)
      matchInfo.AddSet();

    // start a new leg at 501
    matchInfo.LastSet.AddLeg(new PlayerLegInfo(501));

    // zoom out enough to see whole dartboard
    Camera.main.fieldOfView = 23.0f;
    Camera.main.transform.position = new Vector3(0.0f, 0.0f, -100.0f);

    // continue to play until there is a victor
    bool gameIsFinished = false;
    do
    {
      // start a new turn
      matchInfo.LastLeg.AddTurn(Bullsi.GameRules.X01);
      PlayerTurnInfo turnInfo = matchInfo.LastTurn;

      // throw until 3 misses or until up
      bool isTurnFinished = false;
      do
      {
        PlayerThrowInfo throwInfo = new PlayerThrowInfo();

        // determine the number we should be aiming at
        throwInfo.targetNumber = ai.CalcTargetNumber(matchInfo.LastLeg);

        // find a target and an offset to aim at
        throwInfo.pointHit = ai.CalcTargetPointForNumber(throwInfo.targetNumber, matchInfo.LastTurn);
        // The error is added after aiming, so numberHit reflects the miss.
        throwInfo.pointHit += ai.CalcShotErrorOffset(matchInfo);

        // find the number that was scored
        throwInfo.numberHit = dartboard.NumberAtPoint(throwInfo.pointHit);

        // add shot to history
        turnInfo.AddThrow(throwInfo);

        // add shot marker on dartboard
        CreateTargetSpot(throwInfo);

        ProcessScore(matchInfo, out isTurnFinished);
      }
      while (!isTurnFinished);

      // finish turn
      matchInfo.LastLeg.FinishTurn(Bullsi.GameRules.X01);
      // Exact zero ends the game; busts and misses keep playing.
      gameIsFinished = X01Scorer.Score(matchInfo.LastLeg) == 0;
    }
    while (!gameIsFinished);

    // debug label output, while the summary's set and leg are still open
    OutputSummary(matchInfo);

    // done
    matchInfo.LastLeg.result = ePlayResult.Winner;
    matchInfo.LastSet.FinishLeg();
    matchInfo.FinishSet();
  }

  #endregion

  #region HELPER METHODS

  private void ResetTest()
  {
    // Stops the all-targets routine so old spots are not added after the reset.
    StopAllCoroutines();

    foreach (var spot in spots)
      DestroyObject(spot);
    spots.Clear();
  }


  private void CreateTargetSpot(PlayerThrowInfo throwInfo)
  {
    GameObject spot = Instantiate(spotTemplate);
    spots.Add(spot);
    spot.name = "Shot " + spots.Count;
    spot.transform.position = throwInfo.pointHit;
    spot.transform.parent = spotTemplate.transform.parent;
    spot.SetActive(true);
    Renderer renderer = spot.GetComponent<Renderer>();
    // Green for a hit on the intended number; this fails if numberHit is null.
    if (throwInfo.numberHit.IsEqualToDartboardNumber(throwInfo.targetNumber))
      renderer.sharedMaterial = hitMaterial;
    else
      renderer.sharedMaterial = missMaterial;
  }

  private void CreateTargetSpot(DartboardNumber number, PlayerTurnInfo turnInfo)
  {
    // create new spot marker on dartboard
    Vector3 targetPoint = ai.CalcTargetPointForNumber(number, turnInfo);
    GameObject spot = Instantiate(spotTemplate);
    spots.Add(spot);
    spot.name = "Target " + number.ToString();
    spot.transform.position = targetPoint;
    spot.transform.parent = spotTemplate.transform.parent;
    spot.SetActive(true);

    // add shot to history
    turnInfo.AddThrow();
    PlayerThrowInfo throwInfo = turnInfo.LastThrow;
    throwInfo.targetNumber = number;
    // The hit is recorded as the target exactly, since the spot marks the aim point and no throw
    // happens.
    throwInfo.numberHit = number;
    throwInfo.pointHit = targetPoint;
  }

  private void ProcessScore(PlayerMatchInfo matchInfo, out bool isTurnOver)
  {
    isTurnOver = false;

    // caclculate total running score
    int runningScore = X01Scorer.RunningScore(matchInfo.LastLeg);
    if (runningScore == 0)
    {
      matchInfo.LastLeg.result = ePlayResult.Winner;
      isTurnOver = true;
      return;
    }

    if (runningScore == X01Scorer.Bust)
    {
      isTurnOver = true;
      return;
    }

    // three darts thrown - end of turn
    if (matchInfo.LastTurn.throws.Count >= MatchScorer.TotalTurnDarts)
    {
      isTurnOver = true;
      return;
    }
  }

  private bool ShouldBypassDelay()
  {
    return Input.GetButtonUp("Submit");
  }

  #endregion

  #region DEBUG METHODS

  public void OutputSummary(PlayerMatchInfo matchInfo)
  {
    if (debugLabel == null)
      return;

    StringBuilder description = new StringBuilder(1024);
    description.AppendLine(cpuProfile.fullName);
    description.AppendFormat("Skill 1 Dart Avg = {0}", cpuProfile.oneDartAvg);
    description.AppendLine();
    description.AppendLine();
    description.AppendLine(X01Stats.Debug_Summary(matchInfo));
    debugLabel.text = description.ToString();
  }

  public void OnDrawGizmos()
  {
    // draw representation of 3D target area
    Gizmos.matrix = Matrix4x4.TRS(new Vector3(0.0f, 0.0f, -2.0f), Quaternion.identity, new Vector3(1.0f, 1.0f, 0.0f));

    // draw badly hit range
    Gizmos.color = new Color(1.0f, 0.0f, 1.0f, 0.5f);
    Gizmos.DrawSphere(Vector3.zero, cpuProfile.shotMissRadius);

    // draw well hit range
    Gizmos.color = new Color(0.0f, 1.0f, 1.0f, 0.5f);
    Gizmos.DrawSphere(Vector3.zero, cpuProfile.shotHitRadius);

    Gizmos.matrix = Matrix4x4.identity;
  }
  #endregion
}
