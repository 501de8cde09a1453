/// <summary>
/// Practice scoring: both methods return the points hit in the leg's last turn, or 0 when the leg
/// has no turn.
/// </summary>
public class PracticeScorer : MatchScorer
{
	public PracticeScorer()
	{
	}

	public static int TurnPointsScored( PlayerLegInfo legInfo )
	{
		if ( legInfo.LastTurn == null ) {
			return 0;	
		}
		
		return MatchScorer.TurnPointsHit( legInfo.LastTurn );
	}
	
	public static int Score( PlayerLegInfo legInfo )
	{
		if ( legInfo.LastTurn == null ) {
			return 0;	
		}
		
		return MatchScorer.TurnPointsHit( legInfo.LastTurn );
	}
}
