// Stand-in for the maker's billing library (ZalladexIAP): billing is not available here. Init tells
// its callback so on a later frame and no purchase ever completes; only a test's own call
// (TestOnlyCompletePurchase) hands a completed purchase to the game's handler.
using System;

namespace ZalladexIAP
{
	public class IapController
	{
		static IapController s_Instance;
		string[] m_Products = new string[0];
		Action<string, string> m_OnTransaction;

		public static IapController instance { get { return s_Instance ?? (s_Instance = new IapController()); } }

		// onTransactionCompleted gets (error, product id) for each purchase that completes.
		public void Init(string[] products, Action<string, string> onInited, Action<string, string> onTransactionCompleted)
		{
			m_Products = products ?? new string[0];
			m_OnTransaction = onTransactionCompleted;
			if (onInited != null) ZallaDexLogin.LaterFrame.Run(() => onInited("billing not available", null));
		}

		// Stand-in only, for tests: completes a purchase of one of the products given to Init; the
		// game's handler gets it on a later frame.
		public bool TestOnlyCompletePurchase(string productId)
		{
			if (m_OnTransaction == null || Array.IndexOf(m_Products, productId) < 0) return false;
			ZallaDexLogin.LaterFrame.Run(() => m_OnTransaction(null, productId));
			return true;
		}
	}
}
