// Stand-in for the app stores behind the billing plug-ins (StoreKit, Google IAB, Amazon IAP): the catalogue, the purchases a device holds, answers a frame later
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

internal class BillingStore : MonoBehaviour
{
	public class Product
	{
		public string sku;
		public string title;
		public string description;
		public string price;
		public string currency;

		public string FormattedPrice { get { return currency + " " + price; } }
	}

	public enum Answer
	{
		Unpaid,
		Paid,
		Cancelled
	}

	private const string kCataloguePath = "stubs/Plugins/Billing/catalogue.json";

	private static List<Product> _products;
	private static string _device;
	private static Dictionary<string, List<string>> _held;
	private static Dictionary<string, Answer> _next;
	private static BillingStore _runner;
	private static readonly List<Action> _queue = new List<Action>();

	internal static List<Product> Query(string[] skus)
	{
		if (_products == null)
		{
			_products = JsonSerializer.Deserialize<List<Product>>(File.ReadAllText(kCataloguePath), new JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip });
		}
		return _products.FindAll(p => Array.IndexOf(skus, p.sku) >= 0);
	}

	/// <summary>
	/// The skus this device holds in a store; a new persistent data folder is a new device.
	/// </summary>
	internal static List<string> Held(string store)
	{
		if (_device != Application.persistentDataPath)
		{
			_device = Application.persistentDataPath;
			_held = new Dictionary<string, List<string>>();
			_next = new Dictionary<string, Answer>();
		}
		if (!_held.ContainsKey(store))
		{
			_held[store] = new List<string>();
		}
		return _held[store];
	}

	/// <summary>
	/// Only a test's own call sets the next answer; every other purchase or restore is unpaid.
	/// </summary>
	internal static void SetNextAnswerForTest(string store, Answer answer)
	{
		Held(store);
		_next[store] = answer;
	}

	internal static Answer TakeAnswer(string store)
	{
		Held(store);
		Answer answer;
		_next.TryGetValue(store, out answer);
		_next.Remove(store);
		return answer;
	}

	/// <summary>
	/// Answers two frames later, as the store's own dialog takes a while (the transaction shows meanwhile): paid adds the sku to the held ones and calls onPaid.
	/// </summary>
	internal static void Purchase(string store, string sku, Action<Product> onPaid, Action<string> onFailed, Action<string> onCancelled)
	{
		Answer answer = TakeAnswer(store);
		Later(() => Later(() =>
		{
			List<Product> found = Query(new string[] { sku });
			if (answer == Answer.Cancelled)
			{
				onCancelled("cancelled by the user");
			}
			else if (answer != Answer.Paid)
			{
				onFailed("payment declined");
			}
			else if (found.Count == 0 || Held(store).Contains(sku))
			{
				onFailed(found.Count == 0 ? "unknown sku" : "item already owned");
			}
			else
			{
				Held(store).Add(sku);
				onPaid(found[0]);
			}
		}));
	}

	internal static void Later(Action action)
	{
		if (_runner == null)
		{
			GameObject go = new GameObject("BillingStore");
			DontDestroyOnLoad(go);
			_queue.Clear();
			_runner = go.AddComponent<BillingStore>();
		}
		_queue.Add(action);
	}

	private void Update()
	{
		Action[] due = _queue.ToArray();
		_queue.Clear();
		foreach (Action action in due)
		{
			action();
		}
	}
}
