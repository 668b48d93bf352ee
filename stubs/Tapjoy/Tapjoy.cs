// Stand-in for the Tapjoy Unity plugin (TapjoyUnity: Tapjoy, TJPlacement, TJActionRequest; no network here): connects by itself while the network is reachable; the currency balance is 0 unless a test sets BalanceForTest.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		/// Stand-in only (test use): the virtual currency balance the Tapjoy server holds for this user.
		public static int BalanceForTest { get; set; }
		const string CurrencyName = "Points";
		static bool connected;
		static Action connectSuccess;

		/// The plugin connects at startup by itself: a handler added once connected is told at once.
		public static event Action OnConnectSuccess
		{
			add { connectSuccess += value; if (AutoConnected) value?.Invoke(); }
			remove { connectSuccess -= value; }
		}
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnAwardCurrencyResponse;
		public static event Action<string> OnAwardCurrencyResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnEarnedCurrency;
		public static event Action OnVideoStart;
		public static event Action<string> OnVideoError;
		public static event Action OnVideoComplete;

		static bool Online => Application.internetReachability != NetworkReachability.NotReachable;
		static bool AutoConnected => connected = connected || Online;
		internal static bool Reachable => connected && Online;

		/// Connects again; without network the attempt does not complete (no event).
		public static void Connect()
		{
			if (!Online) return;
			connected = true;
			connectSuccess?.Invoke();
		}

		public static void GetCurrencyBalance()
		{
			if (Reachable) OnGetCurrencyBalanceResponse?.Invoke(CurrencyName, BalanceForTest);
			else OnGetCurrencyBalanceResponseFailure?.Invoke("not connected");
		}

		public static void SpendCurrency(int amount)
		{
			if (!Reachable) OnSpendCurrencyResponseFailure?.Invoke("not connected");
			else if (amount < 0 || amount > BalanceForTest) OnSpendCurrencyResponseFailure?.Invoke("Balance too low");
			else
			{
				BalanceForTest -= amount;
				OnSpendCurrencyResponse?.Invoke(CurrencyName, BalanceForTest);
			}
		}
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		readonly string name;
		bool content;

		TJPlacement(string name) { this.name = name; }

		public static TJPlacement CreatePlacement(string placementName) => new TJPlacement(placementName);
		public string GetName() => name;
		public bool IsContentAvailable() => content;
		public bool IsContentReady() => content;

		public void RequestContent()
		{
			content = Tapjoy.Reachable;
			if (!content)
			{
				OnRequestFailure?.Invoke(this, "not connected");
				return;
			}
			OnRequestSuccess?.Invoke(this);
			OnContentReady?.Invoke(this);
		}

		/// Shows the ready content once (one note), then the user closes it.
		public void ShowContent()
		{
			if (!content) return;
			content = false;
			UnityHost.Note($"Tapjoy placement shown ({name})");
			OnContentShow?.Invoke(this);
			OnContentDismiss?.Invoke(this);
		}
	}

	/// A purchase/reward request from placement content; this stand-in's content makes none.
	public class TJActionRequest
	{
		public void Completed() { }
	}
}
