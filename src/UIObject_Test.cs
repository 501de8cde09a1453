/*
 * Exercises the match UI screens and alert boxes. Awake builds a two-player 501 match state with
 * simulated results. The Show methods load each screen object by scene name and configure it with
 * that state once it has loaded, or raise one of several alert box styles. As an input observer,
 * it claims input only while the intro screen is active and removes that screen when input ends.
 */
using UnityEngine;
using QUAVITO;
using QUAVITO.DataIO;
using System;
using System.Collections.Generic;
using System.Linq;
using static Bullsi;

public class UIObject_Test : MonoBehaviour, InputObserver
{
  private IntroUIController introScreen;
  private PauseUIController pauseScreen;
  private ResultsUIController resultsScreen;

  private MatchState matchState;
  private List<PlayerMatchInfo> matchInfos;

  // Use this for initialization
  void Awake ()
  {
    // BuildMatchInfo reads totalSets, totalLegsPerSet and startingScore from these settings, so
    // they must be filled in before the calls below; here that means one set of one leg from 501.
    matchState = new MatchState();
    matchState.matchName = "501 Test Match";
    matchState.tournamentName = "Test Tournament";
    matchState.gameRules = GameRules.X01;
    matchState.gameType = GameType.MultiPlayer_HotSwap;
    matchState.startingScore = 501;
    matchState.totalLegsPerSet = 1;
    matchState.totalSets = 1;
    matchState.minimumReplayScore = 50;

    matchState.profiles = new List<Profile>();
    
    LocalProfile player1 = LocalProfile.CreatePlayer1();
    player1.firstName = "Alex";
    player1.nickname = "The Wizard";
    player1.surname = "Example";
    matchState.profiles.Add(player1);

    LocalProfile player2 = LocalProfile.CreatePlayer2();
    player2.firstName = "Sam";
    player2.nickname = "The Dragon";
    player2.surname = "Sample";
    matchState.profiles.Add(player2);

    matchInfos = new List<PlayerMatchInfo>();
    // Each player gets a separately simulated PlayerMatchInfo, added in the same order as the
    // profiles.
    matchInfos.Add(BuildMatchInfo(matchState));
    matchInfos.Add(BuildMatchInfo(matchState));
    matchState.matchInfos = matchInfos.ToArray();
  }

  /// <summary>
  /// Simulates a whole match for one player: each leg keeps adding turns until the outshot manager
  /// offers a finish for it, which is then thrown exactly and marks the leg won.
  /// </summary>
  private PlayerMatchInfo BuildMatchInfo(MatchState matchState)
  {
    PlayerMatchInfo matchInfo = new PlayerMatchInfo();

    for (int i = 0; i < matchState.totalSets; i++)
    {
      matchInfo.AddSet();

      for (int j = 0; j < matchState.totalLegsPerSet; j++)
      {
        PlayerLegInfo legInfo = new PlayerLegInfo(matchState.startingScore);
        matchInfo.LastSet.AddLeg(legInfo);

        // The loop ends once the result leaves StillPlaying, which this method sets only in the
        // outshot branch.
        while (legInfo.result == ePlayResult.StillPlaying)
        {
          legInfo.AddTurn(matchState.gameRules);
          PlayerTurnInfo turnInfo = legInfo.LastTurn;

          int nextIndex;
          // nextIndex is required by the signature but not used here.
          OutShot outShot = OutShotManager.DefaultManager.OutShotForTurn(legInfo, out nextIndex);

          if (outShot != null)
          {
            foreach (DartboardNumber number in outShot.numbers)
            {
              turnInfo.AddThrow();
              PlayerThrowInfo info = turnInfo.LastThrow;
              info.targetNumber = new DartboardNumber(number);
              info.numberHit = new DartboardNumber(number);
            }

            legInfo.result = ePlayResult.Winner;
          }
          else
          {
            // 3 darts don't outshot
            for (int k = 0; k < MatchScorer.TotalTurnDarts; k++)
            {
              turnInfo.AddThrow();
              PlayerThrowInfo info = turnInfo.LastThrow;
              info.targetNumber = new DartboardNumber("T20");
              // About half the darts miss. Range with int bounds excludes the maximum, so a miss
              // lands on 1 to 19 with multiplier 1 or 2, never on 20 or a treble.
              info.numberHit = new DartboardNumber(info.targetNumber);
              if (UnityEngine.Random.value > 0.5f)
              {
                info.numberHit.singleValue = UnityEngine.Random.Range(1, 20);
                info.numberHit.multiplier = UnityEngine.Random.Range(1, 3);
              }
            }
          }

          // Closes the turn under X01 rules before the next pass adds a turn and looks up the
          // outshot again.
          legInfo.FinishTurn(GameRules.X01);
        }
        matchInfo.LastSet.FinishLeg();
      }
      // Every set is recorded as won, so both simulated players end as winners.
      matchInfo.LastSet.result = ePlayResult.Winner;
      matchInfo.FinishSet();
    }

    return matchInfo;
  }

  public void ShowIntroScreen()
  {
    // The controller field is assigned only in the load callback, so it stays null until the
    // object has loaded; WillObserveInput depends on that null check.
    AuxObjectLoader.LoadObject(Scene.UIObject_Intro.GetStringValue(), delegate(GameObject loadedObject)
    {
      introScreen = loadedObject.GetComponent<IntroUIController>();
      introScreen.Configure(matchState);
    });
  }

  public void ShowPauseScreen()
  {
    AuxObjectLoader.LoadObject(Scene.UIObject_Pause.GetStringValue(), delegate(GameObject loadedObject)
    {
      pauseScreen = loadedObject.GetComponent<PauseUIController>();
      pauseScreen.Configure(matchState);
      // Unlike the intro and results screens, the pause screen is shown explicitly after it is
      // configured.
      pauseScreen.Show();
    });
  }

  public void ShowResultsScreen()
  {
    AuxObjectLoader.LoadObject(Scene.UIObject_Results.GetStringValue(), delegate(GameObject loadedObject)
    {
      resultsScreen = loadedObject.GetComponent<ResultsUIController>();
      resultsScreen.Configure(matchState);
    });
  }

  public void ShowAlertBox()
  {
    // Both buttons report to AlertBoxOnComplete, which only logs the pressed index.
    AlertBox.ShowNormal("Play Again?", "Testing the body text", "Cancel", "Yes", AlertBoxOnComplete, true);
  }

  public void ShowWarningAlertBox()
  {
    AlertBox.ShowWarning("Restart Tournament?", "Current progress will be lost", "Cancel", "Restart", AlertBoxOnComplete, true);
  }

  public void AlertBoxOnComplete(AlertBox alertBox, int buttonIndex)
  {
    Debug.Log("AlertBox button " + buttonIndex + " pressed");
  }

  public void ShowErrorAlertBox()
  {
    AlertBox.ShowError("Purchase Problem",
      "There was a problem issuing your coins.\nPlease contact us for help",
      "Contact Us", "Cancel",
      delegate(AlertBox alertBox, int buttonIndex)
      {
        // Only index 0, matching the first button label passed, opens a help email; any other
        // index does nothing here.
        if (buttonIndex == 0)
        {
          EmailComposer.ComposeHelpEmail(String.Empty, "There was a problem issuing my coins\n\n");
        }
      }, true);
  }

  public void ShowOKAlertBox()
  {
    // With null for the second button and the callback, the box has one button and no completion
    // handler.
    AlertBox.ShowNormal(
      "Simple Notification",
      "Just a short message to notify the user with a single button",
      "OK", null, null, true);
  }

  public void ShowRewardedVideoAlertBox()
  {
    RewardAlertBox.ShowReward(
      "Congratulations!",
      "Reward For Watching a Video",
      "15 Coins",
      "OK",
      "Watch Another Video",
      null);
  }

  public void ShowOfferwallRewardAlertBox()
  {
    RewardAlertBox.ShowReward(
      "Congratulations!",
      "Offerwall Reward",
      "1050 Coins",
      "OK",
      null,
      null);
  }

  #region InputObserver implementation

  public bool WillObserveInput(Vector3 inputPos)
  {
    if (introScreen != null && introScreen.gameObject.activeSelf)
    {
      return true;
    }

    return false;
  }

  public void InputBegan(Vector3 inputPos)
  {
  }

  public void InputMoved(Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime)
  {
  }

  public void InputEnded(Vector3 inputPos)
  {
    // Any release of input while the intro is showing dismisses it. Once destroyed, introScreen
    // compares equal to null through Unity's destroyed-object check, so later input is no longer
    // claimed.
    if (introScreen != null && introScreen.gameObject.activeSelf)
    {
      DestroyObject(introScreen.gameObject);
    }
  }

  public void TouchCancelled()
  {
  }

  public void TouchStationary()
  {
  }

  public void tvOS_PadClickDown()
  {
  }

  public void tvOS_PadClick()
  {
  }

  public void tvOS_PadClickUp()
  {
  }

  #endregion
}
