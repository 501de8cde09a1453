/*
 * Fetches an RSS feed in a coroutine on Start, then again from FixedUpdate once the refresh time
 * has passed and no load is running. Each load sets status to Loading, raises Loading, and empties
 * or creates the feed before downloading. On success it parses the text and raises
 * NewStoryAvailable if the first item is newer than the last-read date kept in PlayerPrefs.
 * Updated is raised after both success and failure.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;
using CorruptedSmileStudio.Feeds;

public enum FeedCheckerStatus{
	Ready,
	Loading,
	Error
}

public class FeedChecker : MonoBehaviour {

	private const string LastReadStoryDateKey = "LastReadStoryDate";

	public const string FeedURL = "http://news.example/feed/?cat=11,12,13";

	/// <summary>
	/// Base interval in seconds. A successful load waits twelve times this (3600 s), while a failed
	/// one retries after 10 s.
	/// </summary>
	const float refreshInterval = 300f;

	public int feedLength = 1;

	public string errorMessageText = "Error loading feed...";

	public BaseFeed feed;
	public FeedCheckerStatus status;

	float nextRefreshTime = 0;

	public event FeedUpdated Loading;
	public event FeedUpdated Updated;
	public event FeedUpdated NewStoryAvailable;

	// Use this for initialization
	void Start ()
	{
		RefreshFeed();
	}
	
	void FixedUpdate ()
	{
		if(Time.time>=nextRefreshTime){
		
			// Skipping while status is Loading keeps a second coroutine from clearing and
			// refilling the same feed mid-load.
			if(status == FeedCheckerStatus.Ready || status == FeedCheckerStatus.Error){
				RefreshFeed();
			}

		}
	}

	void RefreshFeed()
	{
		StartCoroutine(ProcessFeed());
	}

	IEnumerator ProcessFeed()
	{
		status = FeedCheckerStatus.Loading;
		OnLoading();
		
		if(feed==null){
			feed = new RssFeed(feedLength);
		}else{
			feed.Clear();
		}

		WWW www = new WWW(FeedURL);
		yield return www;
		
		if(www.error==null)
		{

			feed.Parse(www.text);
			status = FeedCheckerStatus.Ready;
			nextRefreshTime = Time.time+refreshInterval*12;

			// Items[0] is treated as the newest story.
			if (feed.Items.Count > 0)
			{
				// get the most recent story from the feed
				FeedItem lastItem = feed.Items[0];

				if (isNewStory(lastItem))
				{
					// new, unread story available
					OnNewStory();
				}
			}

		}
		else
		{

			Debug.Log("FeedChecker failure = "+www.error);
			nextRefreshTime = Time.time+10;
			status = FeedCheckerStatus.Error;

		}

		www.Dispose();
		GC.Collect();
		
		OnUpdated();

	}

	public DateTime LastReadStoryDate
	{
		get
		{
			if (PlayerPrefs.HasKey(LastReadStoryDateKey))
			{
				string rawDate = PlayerPrefs.GetString(LastReadStoryDateKey);
				DateTime parsedDate;
				// A missing or unparsable value falls back to DateTime(0), so any dated item
				// counts as new.
				if (DateTime.TryParse(rawDate, out parsedDate))
				{
					return parsedDate;
				}
			}
			// assume never read a story
			return new DateTime(0);
		}

		set
		{
			// ToString and the getter's TryParse both use the current culture, so a culture change
			// between write and read can make parsing fail and fall back to zero.
			string encodedDate = value.ToString();
			PlayerPrefs.SetString(LastReadStoryDateKey, encodedDate);
		}
	}

	public bool isNewStory(FeedItem item)
	{
		// Only a strictly later date counts; an item dated exactly at the stored time is not new.
		return item.Date.CompareTo(LastReadStoryDate) > 0;
	}
	

	#region EVENT HANDLING / INVOCATION

	private void OnLoading()
	{
		// An event with no subscribers is null, hence the check before each invocation.
		if(Loading!=null)
			Loading(feed,EventArgs.Empty);
	}
	
	private void OnUpdated()
	{
		if(Updated!=null)
			Updated(feed,EventArgs.Empty);
	}

	private void OnNewStory()
	{
		if (NewStoryAvailable != null)
			NewStoryAvailable(feed, EventArgs.Empty);
	}
		
	#endregion
}
