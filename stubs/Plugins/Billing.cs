// Stand-in for the Android in-app billing plugin (IABAndroid, IABAndroidManager). It answers on
// a later frame, as the store does: billing is supported, and every purchase answers unpaid.
// Only a test's own call to PayNextPurchaseForTest makes one purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	private static bool payNext;

	public static void init(string publicKey)
	{
		IABAndroidManager.Answer(() => IABAndroidManager.OnBillingSupported(true));
	}

	public static void purchaseProduct(string productId)
	{
		bool paid = payNext;
		payNext = false;
		if (paid) {
			IABAndroidManager.Answer(() => IABAndroidManager.OnPurchaseSucceeded(productId));
		} else {
			IABAndroidManager.Answer(() => IABAndroidManager.OnPurchaseFailed(productId));
		}
	}

	// For tests only: the next purchase is answered as paid.
	public static void PayNextPurchaseForTest()
	{
		payNext = true;
	}
}

// Lives on an object of its own in the scene and delivers the store's answers in its Update.
public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;

	private static readonly Queue<Action> answers = new Queue<Action>();
	private static IABAndroidManager instance;

	internal static void Answer(Action answer)
	{
		if (instance == null) {
			instance = new GameObject("IABAndroidManager").AddComponent<IABAndroidManager>();
		}
		answers.Enqueue(answer);
	}

	private void Update()
	{
		int due = answers.Count;
		for (int i = 0; i < due; i++) {
			answers.Dequeue()();
		}
	}

	internal static void OnBillingSupported(bool supported)
	{
		if (billingSupportedEvent != null) {
			billingSupportedEvent(supported);
		}
	}

	internal static void OnPurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null) {
			purchaseSucceededEvent(productId);
		}
	}

	internal static void OnPurchaseFailed(string productId)
	{
		if (purchaseFailedEvent != null) {
			purchaseFailedEvent(productId);
		}
	}
}
