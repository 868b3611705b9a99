// Stand-in for the billing service (the app stores' in-app purchases), with no store: it answers
// unpaid. It knows the product ids passed to InitService, each with price "0.00" and no price text;
// every purchase fails, unless a test has called SucceedNextPurchase, which lets the next one succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALRENOR.Framework
{
	public class BasePurchaseService : IPurchaseService
	{
		Dictionary<string, ProductData> m_products = new Dictionary<string, ProductData>();
		bool m_initialized;
		bool m_succeedNextPurchase;

		public event Action<TransactionResultData> restoreLostPurchaseEvent;

		public void InitService(string[] ProductIds, string androidAppKey, bool enableDebugLogging, Action<bool> callback)
		{
			foreach (string id in ProductIds)
			{
				m_products[id] = new ProductData("0.00", string.Empty);
			}
			m_initialized = true;
			Debug.Log(GetType() + "::InitService() - " + m_products.Count + " products.");
			callback(true);
		}

		public bool PurchaseEnabled()
		{
			return m_initialized;
		}

		public bool HasProductDataFor(string itemId)
		{
			return m_products.ContainsKey(itemId);
		}

		public string GetProductPrice(string itemId)
		{
			ProductData product = GetProductData(itemId);
			return product != null ? product.FormattedPrice : null;
		}

		public ProductData GetProductData(string itemId)
		{
			ProductData product;
			m_products.TryGetValue(itemId, out product);
			return product;
		}

		/// <summary>
		/// For tests only: the next purchase succeeds.
		/// </summary>
		public void SucceedNextPurchase()
		{
			m_succeedNextPurchase = true;
		}

		public void PurchaseProduct(string ProductId, Action<bool, TransactionResultData, string> callback)
		{
			if (m_succeedNextPurchase)
			{
				m_succeedNextPurchase = false;
				Debug.Log(GetType() + "::PurchaseProduct(" + ProductId + ") - purchased.");
				callback(true, new TransactionResultData("Purchased"), null);
				return;
			}
			Debug.Log(GetType() + "::PurchaseProduct(" + ProductId + ") - failed: there is no store.");
			callback(false, new TransactionResultData("Failed"), "There is no store.");
		}
	}
}
