// Stands in for the GoogleAnalyticsV3 analytics service: each call prints one line.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
	}

	public void LogItem(string transId, string name, string sku, string category, double price, long quantity, string currencyCode)
	{
		Debug.Log("Analytics item: " + transId + " / " + name + " / " + sku + " / " + category + " / " + price + " " + currencyCode + " x" + quantity);
	}
}
