/*
 * Checks the action replay end to end. A dart is launched at a board target, and its position is
 * sampled every simulated frame while the controller is told of the throw in a fixed order. Throw
 * keeps that order: the turn gains a throw, the controller hears NewThrow, the dart launches,
 * StartedMovingDart follows, and FinishThrow comes only once the dart sticks. Replays are then
 * judged against the sampled flights, with DistanceToPath measuring how far a replayed position
 * strays from them. The last two tests look at the recorder's sequence directly and at which turns
 * the controller agrees to replay.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Action replay: each thrown dart is recorded as Umpire drives the controller, and a turn is
/// played back dart by dart along the recorded flights.
/// </summary>
public class ActionReplayTests
{
    /// <summary>
    /// Records the two callbacks in the order they arrive, so a test can check that started comes
    /// before finished and that each comes once.
    /// </summary>
    class Observer : BullsiActionReplayControllerObserver
    {
        public List<string> told = new List<string>();
        public void ActionReplayPlaybackStarted(BullsiActionReplayController controller) { told.Add("started"); }
        public void ActionReplayPlaybackFinished(BullsiActionReplayController controller) { told.Add("finished"); }
    }

    DartboardController board;
    BullsiActionReplayController ar;
    /// <summary>
    /// Parent of every new dart, placed 100 units back along z, so a dart starts from there.
    /// </summary>
    Transform hand;

    // The match scene's board and placeholder darts.
    public ActionReplayTests()
    {
        Host.Reset();
        board = MatchHost.Board();
        MatchHost.DartPrefabs();
        ar = new GameObject("ActionReplay").AddComponent<BullsiActionReplayController>();
        hand = new GameObject("Hand").transform;
        hand.position = new Vector3(0f, 0f, -100f);
    }

    Dart NewDart()
    {
        Dart dart = Dart.CreateInstance().GetComponent<Dart>();
        dart.transform.SetParent(hand, false);
        // Every dart gets the same fixed parts, so any difference between flights comes from the
        // target alone.
        dart.ConfigureDartForThrowingWithComponents(new Bullsi.DartConfig { barrel = Bullsi.DartBarrel.AluminiumStandard, shaft = Bullsi.DartShaft.BlackMetal, flight = Bullsi.DartFlight.QUAVITO });
        return dart;
    }

    // One throw as Umpire drives it; returns the dart's position in every frame of its flight.
    List<Vector3> Throw(PlayerTurnInfo turn, Dart dart, string target, bool finish = true)
    {
        // The throw is added to the turn first so that LastThrow is this throw when the controller
        // is told of it and later finished.
        turn.AddThrow();
        ar.NewThrow(turn.LastThrow);
        dart.InitForThrow(board);
        dart.transform.rotation = Quaternion.Euler(-20f, 0f, 0f);
        dart.LaunchWithAnimation(board.PointForNumber(new DartboardNumber(target)));
        ar.StartedMovingDart(dart);
        var flight = new List<Vector3>();
        // The predicate samples the position every frame, including the frame the dart comes to
        // rest, so the last entry is where it landed. If the dart is not at rest within 5 seconds,
        // the message gives its target, state and position.
        Assert.True(Host.RunUntil(() => { flight.Add(dart.transform.position); return dart.IsAtRest(); }, 5f), target + " " + dart.State + " " + dart.transform.position);
        Assert.Equal(Dart.eDartState.StuckInBoard, dart.State);
        // With finish false, the throw is left unfinished, which the last test uses to make a turn
        // unplayable.
        if (finish)
            ar.FinishThrow(turn.LastThrow);
        return flight;
    }

    /// <summary>
    /// Gives the shortest distance from a point to the polyline through the path. For each segment,
    /// the point is projected onto it and the projection is clamped to the segment's ends. Example:
    /// for the segment (0,0,0)–(10,0,0) and the point (5,3,0), the dot product is 50 and the
    /// squared length is 100, so t is 0.5, the nearest point is (5,0,0) and the distance is 3. A
    /// path of one point has no segments and gives float.MaxValue.
    /// </summary>
    static float DistanceToPath(List<Vector3> path, Vector3 point)
    {
        float best = float.MaxValue;
        for (int i = 1; i < path.Count; i++)
        {
            Vector3 along = path[i] - path[i - 1];
            float t = along.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(point - path[i - 1], along) / along.sqrMagnitude) : 0f;
            best = Mathf.Min(best, Vector3.Distance(point, path[i - 1] + along * t));
        }
        return best;
    }

    [Fact]
    public void AThrownDartIsRecordedAndReplayedAlongItsFlight()
    {
        Dart dart = NewDart();
        var turn = new PlayerTurnInfo();
        List<Vector3> flight = Throw(turn, dart, "T20");
        Vector3 landed = dart.transform.position;
        Assert.True(ar.CanPlayActionReplayForTurn(turn));

        // the replay view's camera, with its one clip
        GameObject cameraObject = new GameObject("Action Replay Camera");
        // The camera is tagged as the replay camera and given a single two-second clip, which the
        // test expects the replay to start.
        cameraObject.tag = Tags.actionReplayCamera;
        Animation cameraAnimation = cameraObject.AddComponent<Animation>();
        var clip = new AnimationClip { name = "replay", legacy = true };
        clip.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(2f, 10f)));
        cameraAnimation.AddClip(clip, clip.name);
        cameraObject.AddComponent<ActionReplayCamera>().replayAnimClips = new[] { clip };

        var observer = new Observer();
        ar.PlayActionReplayForTurn(turn, eActionReplayType.Normal, observer);
        Assert.Equal(new[] { "started" }, observer.told);
        Assert.True(cameraAnimation.IsPlaying("replay"));
        Assert.True(ar.IsPlayingActionReplay());
        // Starting the replay puts the dart straight back at its first recorded position.
        Assert.True(Vector3.Distance(flight[0], dart.transform.position) < 0.01f);

        int inFlight = 0;
        // In every replayed frame the dart must stay within 1 unit of its recorded flight. Frames
        // strictly between the start and the landing spot (with 1 unit of margin at each end) are
        // counted, and at least 10 are required, so a replay that jumps straight to the end fails.
        Assert.True(Host.RunUntil(() => {
            Vector3 p = dart.transform.position;
            Assert.True(DistanceToPath(flight, p) < 1f);
            if (p.z > flight[0].z + 1f && p.z < landed.z - 1f)
                inFlight++;
            return !ar.IsPlayingActionReplay();
        }, 3f));
        Assert.True(inFlight >= 10);
        Assert.True(Vector3.Distance(landed, dart.transform.position) < 0.01f);
        Assert.Equal(new[] { "started", "finished" }, observer.told);
    }

    [Fact]
    public void ATurnOfThreeDartsReplaysEachDartAlongItsOwnFlightInTurn()
    {
        var darts = new[] { NewDart(), NewDart(), NewDart() };
        // The three darts must report three different replay identifiers, or their recordings
        // could not be told apart.
        Assert.Equal(3, new HashSet<string>(System.Array.ConvertAll(darts, d => d.GetComponent<BullsiActionReplayObject>().Identifier())).Count);
        var turn = new PlayerTurnInfo();
        var flights = new List<Vector3>[3];
        string[] targets = { "T20", "S19", "S11" };
        for (int i = 0; i < 3; i++)
            flights[i] = Throw(turn, darts[i], targets[i]);
        Assert.True(ar.CanPlayActionReplayForTurn(turn));

        ar.PlayActionReplayForTurn(turn);
        // A value of -1 means the dart has not yet left its landing spot by more than 0.01 during
        // the replay. Otherwise it holds the frame in which it first did.
        var movedFirstAt = new int[] { -1, -1, -1 };
        int frame = 0;
        Assert.True(Host.RunUntil(() => {
            for (int i = 0; i < 3; i++)
            {
                Vector3 p = darts[i].transform.position;
                Assert.True(DistanceToPath(flights[i], p) < 1f);
                if (movedFirstAt[i] < 0 && Vector3.Distance(p, flights[i][flights[i].Count - 1]) > 0.01f)
                    movedFirstAt[i] = frame;
            }
            frame++;
            return !ar.IsPlayingActionReplay();
        }, 6f));
        // The first dart must move at some point, and the frames in which the darts first moved
        // must strictly increase, so the darts replay one after another in throwing order.
        Assert.True(0 <= movedFirstAt[0] && movedFirstAt[0] < movedFirstAt[1] && movedFirstAt[1] < movedFirstAt[2]);
        for (int i = 0; i < 3; i++)
            Assert.True(Vector3.Distance(flights[i][flights[i].Count - 1], darts[i].transform.position) < 0.01f);
    }

    [Fact]
    public void ASecondTakeInOneSequenceStartsWhereTheFirstEnded()
    {
        // Drives the recorder directly. Half a second is recorded, recording stops, and a second
        // take starts on the same sequence. The duration is still 0.5 afterwards, so starting the
        // second take did not clear the first.
        var recorder = new QUAVITO.ActionReplay.ActionReplayRecorder();
        var sequence = new QUAVITO.ActionReplay.ActionReplaySequence(10f);
        var objects = new QUAVITO.ActionReplay.ActionReplayObject[] { NewDart().GetComponent<BullsiActionReplayObject>() };
        var sources = new QUAVITO.ActionReplay.ActionReplayAudioSource[0];
        recorder.StartRecording(sequence, objects, sources);
        recorder.InternalUpdate(0.5f);
        recorder.StopRecording();
        recorder.StartRecording(sequence, objects, sources);
        Assert.Equal(0.5f, sequence.Duration);
    }

    [Fact]
    public void ATurnWithAThrowNotRecordedToTheEndCannotBeReplayed()
    {
        var turn = new PlayerTurnInfo();
        Throw(turn, NewDart(), "T20");
        // The second throw is never finished, so the turn cannot be replayed until FinishThrow is
        // called for it.
        Throw(turn, NewDart(), "S19", finish: false);
        Assert.False(ar.CanPlayActionReplayForTurn(turn));
        ar.FinishThrow(turn.LastThrow);
        Assert.True(ar.CanPlayActionReplayForTurn(turn));

        // a throw the controller never saw, as in a turn restored from a save
        turn.AddThrow();
        // A throw added to the turn without NewThrow leaves the controller with no recording for
        // it, so the whole turn becomes unplayable again.
        Assert.False(ar.CanPlayActionReplayForTurn(turn));
    }
}
