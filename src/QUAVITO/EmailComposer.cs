/*
 * Builds a mailto: URI and hands it to Application.OpenURL so the device's mail handler opens a
 * prefilled message. The help variant adds a product-named subject and appends app, device and
 * profile details after the user's text.
 */
using System.Text;
using UnityEngine;

namespace QUAVITO
{
	public class EmailComposer
	{
		public static void ComposeEmail(string address, string subject, string body)
		{
			StringBuilder sb = new StringBuilder (1024);
			sb.Append("mailto:");
			sb.Append(address);
			sb.Append("?subject=" );
			// EscapeURL encodes spaces as '+', but '+' does not mean a space in a mailto URI, so
			// each one is swapped for %20.
			sb.Append(WWW.EscapeURL(subject).Replace("+","%20"));
			sb.Append("&body=");
			sb.Append(WWW.EscapeURL(body).Replace("+","%20"));
			
			Application.OpenURL(sb.ToString());
		}
	
		public static void ComposeHelpEmail(string address, string body = "")
		{
			string subject = "I have a question about " + (Application.productName);
			string completeBody = body + "\n\n" + TechDetails();
	
			EmailComposer.ComposeEmail(address, subject, completeBody);
		}

		static private string TechDetails()
		{
			// Five blank lines separate the details from the user's text, after the two newlines
			// ComposeHelpEmail already adds. The membership id appears only when the current
			// profile is an OnlineProfile.
			StringBuilder builder = new StringBuilder(1024);
			builder.AppendLine();
			builder.AppendLine();
			builder.AppendLine();
			builder.AppendLine();
			builder.AppendLine();
			
			var onlineProfile = ProfileManager.currentProfile as OnlineProfile;
			if (onlineProfile != null)
			{
				builder.AppendFormat("{0}", onlineProfile.membershipId);
				builder.AppendLine();	
				builder.AppendLine();
			}
			
			builder.AppendFormat("{0} v{1} ({2})", Application.productName, Application.version, Application.unityVersion);
			builder.AppendLine();
			builder.AppendLine();
			builder.AppendFormat("{0} - {1} - {2} - {3}", Application.platform.ToString(), SystemInfo.deviceType.ToString(), SystemInfo.deviceModel.ToString(), SystemInfo.operatingSystem);
			builder.AppendLine();
			builder.AppendLine();
			builder.Append(Application.systemLanguage);
			builder.AppendLine();
			builder.AppendLine();
			
			return builder.ToString();
		}
	}
}
