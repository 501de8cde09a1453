/// <summary>
/// Holds one writable static prefix string, initially "bullsi.".
/// </summary>
public static class OnlineCatalogue {
	public static string itemPrefix = "bullsi.";
}
