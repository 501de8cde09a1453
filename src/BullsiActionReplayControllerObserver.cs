/// <summary>
/// Told when a turn's action replay starts and when its last dart has finished playing back.
/// </summary>
public interface BullsiActionReplayControllerObserver
{
	void ActionReplayPlaybackStarted(BullsiActionReplayController controller);
	void ActionReplayPlaybackFinished(BullsiActionReplayController controller);
}
