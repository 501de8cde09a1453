/*
 * Keeps PlayFab validation tickets in a waiting list and a processing list, persisting both to an
 * XML file so pending tickets survive app restarts. ProcessNextTicket moves the oldest waiting
 * ticket into processing, at most one at a time. The caller then either hands it back with
 * QueueTicket to retry or removes it with DiscardTicket. On load every saved ticket goes into the
 * waiting list, so tickets that were mid-processing are retried.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

namespace QUAVITO.Monetisation
{
	public class PlayFabTicketQueue
	{
		private const int processingTicketLimit = 1;

		/// <summary>
		/// Extra types for XmlSerializer so subclass instances inside a List&lt;PlayFabTicket&gt;
		/// serialize; any new ticket subclass has to be added here.
		/// </summary>
		private static readonly Type[] ticketTypes = new Type[]
		{
			typeof(PlayFabReceiptTicket),
			typeof(PlayFabRewardedVideoTicket),
			typeof(PlayFabOfferWallTicket)
		};

		private List<PlayFabTicket> waitingTickets = new List<PlayFabTicket>();
		
		private List<PlayFabTicket> processingTickets = new List<PlayFabTicket>();


		public PlayFabTicketQueue()
		{
			LoadTickets();
		}

		public void QueueTicket(PlayFabTicket ticket)
		{
			waitingTickets.Add(ticket);

			// A retried ticket was already saved while processing, so it only leaves the
			// processing list; a new ticket triggers a save.
			if(processingTickets.Contains(ticket) == false)
			{
				SaveTickets();
			}
			else
			{
				processingTickets.Remove(ticket);
			}
		}

		public bool ReadyToProcessNextTicket()
		{
			// With the limit of 1, a second ticket is refused until the first is discarded or
			// requeued.
			if(processingTickets.Count >= processingTicketLimit) // i.e. 1
			{
				return false;
			}

			if(waitingTickets.Count == 0)
			{
				return false;
			}

			return true;
		}

		public PlayFabTicket ProcessNextTicket()
		{
			if(ReadyToProcessNextTicket() == false)
			{
				return null;
			}

			var ticket = waitingTickets[0];

			waitingTickets.RemoveAt(0);

			processingTickets.Add(ticket);

			return ticket;

			// note a ticket will remain in the processingTicket list until validated via the DiscardTicket method
		}

		/// <summary>
		/// Removes the ticket from both lists, so it works whichever list holds it, then saves.
		/// </summary>
		public void DiscardTicket(PlayFabTicket ticket)
		{
			processingTickets.Remove(ticket);
			waitingTickets.Remove(ticket);

			SaveTickets();
		}

		public int TotalTicketsWaiting()
		{
			return waitingTickets.Count;
		}

		public int TotalTicketsBeingProcessed()
		{
			return processingTickets.Count;
		}

		// serialization - this ensures that a ticket will persist through the life of the app and when it closes

		private string TicketsFilePath
		{
			get
			{
				return Application.persistentDataPath + "/vc.tickets";
			}
		}

		private void SaveTickets()
		{
			var allTickets = new List<PlayFabTicket>();
			// Processing tickets are written first, so after a reload they head the waiting list.
			allTickets.AddRange(processingTickets);
			allTickets.AddRange(waitingTickets);

			var file = File.Create(TicketsFilePath);
			
			var serializer = new XmlSerializer(typeof(List<PlayFabTicket>), ticketTypes);
			serializer.Serialize(file, allTickets);
			file.Close();
		}

		private void LoadTickets()
		{
			if(File.Exists(TicketsFilePath) == false)
			{
				return;
			}

			var file = File.Open(TicketsFilePath, FileMode.Open);

			var serializer = new XmlSerializer(typeof(List<PlayFabTicket>), ticketTypes);
			List<PlayFabTicket> pendingTickets = null;
			
			try
			{
				pendingTickets = serializer.Deserialize(file) as List<PlayFabTicket>;
			}
			catch
			{
				Debug.LogError("Failed to load cached tickets");
			}

			file.Close();

			if(pendingTickets != null)
			{
				waitingTickets = pendingTickets;
			}
		}
	}
	
	[Serializable]
	public class PlayFabTicket
	{
		public int validationAttempts;
	}

	[Serializable]
	public class PlayFabReceiptTicket : PlayFabTicket
	{
		public string itemTitle;

		public string currencyCode;

		public int purchasePricePennies;

		public string receiptData;
	}
	
	[Serializable]
	public class PlayFabRewardedVideoTicket : PlayFabTicket
	{
		public string currencyCode;

		public int amount;
	}

	[Serializable]
	public class PlayFabOfferWallTicket : PlayFabTicket
	{
		public string currencyCode;

		public int amount;
	}
}
