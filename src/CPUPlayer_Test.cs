using UnityEngine;
using System.Collections;

public class CPUPlayer_Test : MonoBehaviour
{
  public PlayerController player;
  public DartboardController dartboard;

  public int startingScore = 501;

  #region INITIALIZATION

  void Awake()
  {
    // Fixed frame rate keeps the time-based waits comparable between runs.
    Application.targetFrameRate = 60;
  }


  void Start()
  {
    LocalProfile profile = new LocalProfile();
    profile.firstName = "Sam";
    profile.nickname = "The Comet";
    profile.surname = "Rivers";
    player.profile = profile;
    player.CreateDarts(profile.darts);
    StartCoroutine(TurnLoop());
  }

  #endregion


  #region GAME LOOPS

  private IEnumerator TurnLoop()
  {
    player.NewMatch(new PlayerMatchInfo());
    player.NewSet();
    yield return new WaitForEndOfFrame();

    while (true)
    {
      // create new leg
      player.NewLeg(new PlayerLegInfo(startingScore));

      bool legIsFinished = false;
      do
      {
        // create new turn
        player.NewTurn(Bullsi.GameRules.X01);

        bool turnIsFinished = false;
        do
        {
          // throw set of darts at target until there are 3 missed darts or no darts
          yield return StartCoroutine(RunToEndOfThrow());

          // check for end of leg, end of game, end of turn
          ProcessScore(player.matchInfo, out turnIsFinished);
        }
        while (!turnIsFinished);

        yield return new WaitForSecondsOrClick(2.0f, ShouldBypassDelay);

        player.CollectDartsFromDartboard();

        // did player win?
        legIsFinished = (X01Scorer.RunningScore(player.matchInfo.LastLeg) == 0);
      }
      while (!legIsFinished);
    }
  }


  private IEnumerator RunToEndOfThrow()
  {
    Debug.Log("New Throw");

    // begin a new throw - this also requisitions the first available dart in the bag
    player.NewThrow();
    PlayerThrowInfo throwInfo = player.matchInfo.LastThrow;

    // player starts throw by using swipes to position the dart
    player.StartThrow();

    Debug.Log("Position Dart");

    // positioning until dart has been launched
    bool isThrowOver = false;
    // Checked every 0.1 s, so launch detection can lag by up to that long.
    do
    {
      if (player.ActiveDart.HasLaunched())
        isThrowOver = true;

      yield return new WaitForSeconds(0.1f);
    }
    while (!isThrowOver);

    Debug.Log("Dart Launched");

    // flight continues until dart has hit the dartboard, or a time limit has expired
    float flightTimeLimit = 5.0f;
    bool isFlightOver = false;
    while (!isFlightOver)
    {
      if (player.ActiveDart.HasHitDartboard())
        isFlightOver = true;

      // Each pass waits 0.1 seconds, so the limit counts down by that much.
      flightTimeLimit -= 0.1f;
      if (flightTimeLimit <= 0.0f)
      {
        Debug.LogWarning("Flight time limit expired");
        isFlightOver = true;

        // player is responsible for shutting down the GameObject if time has expired
        player.ThrowTimeLimitExpired();
      }

      yield return new WaitForSeconds(0.1f);
    }

    // at this point both the dartboard and dart are still and we can calculate the score

    // by default it's likely that the dart will have missed the dartboard entirely
    throwInfo.numberHit = DartboardNumber.NoScore();
    throwInfo.pointHit = player.ActiveDart.tipPointPosition;
    Vector3 intersectionPoint;
    if (player.ActiveDart.State == Dart.eDartState.StuckInBoard && 
      player.ActiveDart.IsTipIntersectingDartboardFace(out intersectionPoint))
    {
      throwInfo.numberHit = dartboard.NumberAtPoint(intersectionPoint);
      throwInfo.pointHit = intersectionPoint;
    }
    Debug.Log("Number hit = " + ScoreFormatter.NumberDescription(throwInfo.numberHit));

    Debug.Log("Throw Finished");

    // inform player that the throw was completed
    player.FinishThrow();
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

    // A bust ends the turn without a result.
    if (runningScore == X01Scorer.Bust)
    {
      isTurnOver = true;
      return;
    }

    // three miss darts
    if (matchInfo.LastTurn.throws.Count >= MatchScorer.TotalTurnDarts)
    {
      isTurnOver = true;
      return;
    }
  }
  #endregion

  #region HELPER METHODS

  private bool ShouldBypassDelay()
  {
    return Input.GetButtonUp("Submit");
  }
  #endregion
}
