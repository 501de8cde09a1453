/*
 * Shows the newest story from a FeedChecker in three labels and a new-story icon. Configure
 * redraws from the checker's status, and it reruns on the checker's Loading and Updated events,
 * which are subscribed only while enabled. OnSelect marks stories read by stamping
 * LastReadStoryDate, but only once the feed is ready.
 */
using UnityEngine;
using UnityEngine.UI;
using CorruptedSmileStudio.Feeds;

public class NewsCarouselItem : CarouselItem {
	public FeedChecker feedChecker;

	public Text titleLabel;
	public Text dateLabel;
	public Text bodyLabel;

	public Image newIcon;

	void OnEnable() {
		Configure();
		
		feedChecker.Loading += Feed_Loading;
		feedChecker.Updated += Feed_Updated;
	}
	void OnDisable() {
		feedChecker.Loading -= Feed_Loading;
		feedChecker.Updated -= Feed_Updated;
	}

	void Configure() {
		// Everything is cleared first so a status change leaves no stale text; a missing checker
		// leaves the item blank.
		titleLabel.SetEmpty();
		dateLabel.SetEmpty();
		bodyLabel.SetEmpty();
		newIcon.gameObject.SetActive(false);

		if (feedChecker == null) { return; }

		switch (feedChecker.status) { 
		case FeedCheckerStatus.Loading:
			titleLabel.LocaliseAndSetText("${Loading}");
			break;

		case FeedCheckerStatus.Ready:
			BaseFeed feed = feedChecker.feed;
			if (feed.Items.Count > 0) {
				// The first item in the feed is treated as the latest.
				FeedItem latestItem = feed.Items[0];
				titleLabel.LocaliseAndSetText(latestItem.Title);
				dateLabel.SetText(latestItem.Date.ToShortDateString());
				bodyLabel.SetText(latestItem.Message);

				newIcon.gameObject.SetActive(feedChecker.isNewStory(latestItem));

			} else {
				titleLabel.LocaliseAndSetText("${NewsNone}");
			}
			break;

		case FeedCheckerStatus.Error:
			titleLabel.LocaliseAndSetText("${NewsOffline}");
			break;
		}
	}

	public override void OnSelect() {
		if (feedChecker.status == FeedCheckerStatus.Ready) {
			feedChecker.LastReadStoryDate = System.DateTime.Now;
		}
	}
	
	void Feed_Loading(System.Object sender, System.EventArgs e) {
		Configure();
	}

	void Feed_Updated(System.Object sender, System.EventArgs e) {
		Configure();
	}
}
