/// <summary>
/// Turns scores, results and match statistics into display strings. Results and bust come back as
/// ${...} placeholder tokens rather than final text. The statistics methods return "0" for a null
/// argument instead of calling MatchStats.
/// </summary>
public class ScoreFormatter
{
	public ScoreFormatter()
	{
	}
	
	public static string NumberDescription( DartboardNumber number )
	{
		return number.ToString();
	}
	
	public static string PointsDescription( int points )
	{
		return string.Empty + points;
	}
	
	public static string UnlocalisedScoreDescription( int score ) 
	{
		// X01Scorer.Bust (-1) is shown as a token, so a bust turn is not printed as -1.
		if ( score == X01Scorer.Bust ) {
			return "${ScoreBust}";
		}
		return string.Empty + score;
	}
	
	public static string ResultDescription( ePlayResult result )
	{
		switch ( result )
		{
		case ePlayResult.StillPlaying:
			return "${MatchResultPlaying}";
		case ePlayResult.Loser:
			return "${MatchResultLoser}";
		case ePlayResult.Winner:
			return "${MatchResultWinner}";
		case ePlayResult.Draw:
			return "${MatchResultDraw}";
		// Any result other than the four listed yields an empty string.
		default:
			return string.Empty;
		}
	}

	public static string TotalSetsWonDescription( PlayerMatchInfo matchInfo )
	{
		if ( matchInfo != null )
		{
			// Concatenating with string.Empty turns the count into its decimal text.
			return string.Empty + MatchStats.TotalSetsWon( matchInfo );
		}
		else
		{
			return "0";
		}
	}
	
	public static string TotalLegsWonDescription( PlayerSetInfo setInfo )
	{
		if ( setInfo != null )
		{
			return string.Empty + MatchStats.TotalLegsWon( setInfo );
		}
		else
		{
			return "0";
		}
	}
	
	public static string TotalDartsThrownDescription( PlayerMatchInfo matchInfo )
	{
		if ( matchInfo != null )
		{
			return string.Empty + MatchStats.TotalDartsThrown( matchInfo );
		}
		else
		{
			return "0";
		}
	}
	
	public static string TotalDartsThrownDescription( PlayerSetInfo setInfo )
	{
		if ( setInfo != null )
		{
			return string.Empty + MatchStats.TotalDartsThrown( setInfo );
		}
		else
		{
			return "0";
		}
	}
	
	public static string TotalDartsThrownDescription( PlayerLegInfo legInfo )
	{
		if ( legInfo != null )
		{
			return string.Empty + MatchStats.TotalDartsThrown( legInfo );
		}
		else
		{
			return "0";
		}
	}
	
	public static string TotalDartsThrownDescription( PlayerTurnInfo turnInfo )
	{
		if ( turnInfo != null )
		{
			return string.Empty + MatchStats.TotalDartsThrown( turnInfo );
		}
		else
		{
			return "0";
		}
	}
}
