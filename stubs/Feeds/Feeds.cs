// Stand-in for the CorruptedSmileStudio.Feeds RSS library: parses RSS 2.0 text into feed items with System.Xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace CorruptedSmileStudio.Feeds
{
    public delegate void FeedUpdated(object sender, EventArgs e);

    public class FeedItem
    {
        public string Title;
        public DateTime Date;
        public string Message;
    }

    public abstract class BaseFeed
    {
        private readonly List<FeedItem> items = new List<FeedItem>();

        public List<FeedItem> Items
        {
            get { return items; }
        }

        public void Clear()
        {
            items.Clear();
        }

        /// <summary>Reads the feed's text into Items; text that is not a feed leaves Items empty.</summary>
        public abstract void Parse(string xml);
    }

    public class RssFeed : BaseFeed
    {
        private readonly int length;

        /// <summary>Keeps at most length items (all when length is not positive).</summary>
        public RssFeed(int length)
        {
            this.length = length;
        }

        public override void Parse(string xml)
        {
            Clear();
            var document = new XmlDocument();
            try
            {
                document.LoadXml(xml ?? string.Empty);
            }
            catch (XmlException e)
            {
                Debug.Log("RssFeed: not a feed: " + e.Message);
                return;
            }

            XmlNodeList nodes = document.SelectNodes("/rss/channel/item");
            foreach (XmlNode node in nodes)
            {
                if (length > 0 && Items.Count >= length)
                {
                    break;
                }
                var item = new FeedItem();
                item.Title = ChildText(node, "title");
                item.Message = ChildText(node, "description");
                string date = ChildText(node, "pubDate");
                if (date.Length > 0)
                {
                    item.Date = ParseRfc822(date);
                }
                Items.Add(item);
            }
        }

        private static string ChildText(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(name);
            return child == null ? string.Empty : child.InnerText.Trim();
        }

        private static readonly string[] months =
            { "jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct", "nov", "dec" };

        /// <summary>An RFC 822 date ("Mon, 02 Jan 2006 15:04:05 +0000"; day name, seconds optional;
        /// zone as an offset or a name) as a local DateTime, as the game compares it with DateTime.Now;
        /// DateTime.MinValue if it does not parse.</summary>
        private static DateTime ParseRfc822(string text)
        {
            string rest = text;
            int comma = rest.IndexOf(',');
            if (comma >= 0)
            {
                rest = rest.Substring(comma + 1);
            }
            string[] parts = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 4)
            {
                return DateTime.MinValue;
            }

            int day, year, month;
            month = Array.IndexOf(months, parts[1].Length >= 3 ? parts[1].Substring(0, 3).ToLowerInvariant() : parts[1]) + 1;
            if (month == 0
                || !int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out day)
                || !int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out year))
            {
                return DateTime.MinValue;
            }
            if (parts[2].Length == 2)
            {
                year += year < 50 ? 2000 : 1900;
            }

            string[] clock = parts[3].Split(':');
            int hour, minute, second = 0;
            if (clock.Length < 2
                || !int.TryParse(clock[0], NumberStyles.None, CultureInfo.InvariantCulture, out hour)
                || !int.TryParse(clock[1], NumberStyles.None, CultureInfo.InvariantCulture, out minute)
                || (clock.Length > 2 && !int.TryParse(clock[2], NumberStyles.None, CultureInfo.InvariantCulture, out second)))
            {
                return DateTime.MinValue;
            }

            TimeSpan offset = parts.Length > 4 ? ZoneOffset(parts[4]) : TimeSpan.Zero;
            try
            {
                var local = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Unspecified);
                return DateTime.SpecifyKind(local - offset, DateTimeKind.Utc).ToLocalTime();
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        private static TimeSpan ZoneOffset(string zone)
        {
            if ((zone.StartsWith("+") || zone.StartsWith("-")) && zone.Length == 5)
            {
                int hhmm;
                if (int.TryParse(zone.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out hhmm))
                {
                    var span = new TimeSpan(hhmm / 100, hhmm % 100, 0);
                    return zone[0] == '-' ? -span : span;
                }
                return TimeSpan.Zero;
            }
            switch (zone.ToUpperInvariant())
            {
                case "EST": return TimeSpan.FromHours(-5);
                case "EDT": return TimeSpan.FromHours(-4);
                case "CST": return TimeSpan.FromHours(-6);
                case "CDT": return TimeSpan.FromHours(-5);
                case "MST": return TimeSpan.FromHours(-7);
                case "MDT": return TimeSpan.FromHours(-6);
                case "PST": return TimeSpan.FromHours(-8);
                case "PDT": return TimeSpan.FromHours(-7);
                default: return TimeSpan.Zero; // GMT, UT, Z and unknown names
            }
        }
    }
}
