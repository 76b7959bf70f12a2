// Stands in for the app store's in-app purchases (a store and sign-in service, not rebuilt here):
// a purchase is logged by its product id and answered unpaid, unless a test sets AnswersPaid.
using System;
using UnityEngine;

public static class AppStore
{
	/// <summary>
	/// The store's answer to every purchase. Only tests set it; the game never does.
	/// </summary>
	public static bool AnswersPaid;

	public static void Purchase(string productId, Action<bool> onFinished)
	{
		bool paid = AnswersPaid;
		Debug.Log("AppStore: purchase " + productId + (paid ? " paid" : " not paid"));
		if (onFinished != null)
		{
			onFinished(paid);
		}
	}
}
