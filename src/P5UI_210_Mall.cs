using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gem shop. The store (IapController) reports each completed purchase to
/// OnTransactionCompleted, which credits the gems the product's id names ("ss3.gem.60" gives 60).
/// coinUp and xpUp list the boost items, strongest first; PXSave.FetchItem takes the first one the
/// player holds.
/// </summary>
public class P5UI_210_Mall : MonoBehaviour
{
	public static List<string> coinUp = new List<string> { "coinUp3", "coinUp2", "coinUp1" };
	public static List<string> xpUp = new List<string> { "xpUp3", "xpUp2", "xpUp1" };

	/// <summary>
	/// i_error is null for a completed purchase, and i_product is the product id that was bought.
	/// </summary>
	public static void OnTransactionCompleted(string i_error, string i_product)
	{
		if (i_error != null || string.IsNullOrEmpty(i_product))
		{
			return;
		}
		int _gem;
		if (!int.TryParse(i_product.Substring(i_product.LastIndexOf('.') + 1), out _gem) || _gem <= 0)
		{
			return;
		}
		PXSave.earnCurrency(InGameCurrency.gem, _gem);
		TextEffect.Notice(TextLocalization.Language.text("earn") + " " + _gem + " " + TextLocalization.Language.text("gem"));
		PXSave.save(true);
	}
}
