using UnityEngine;

/// <summary>
/// Base of a billing front end: Awake hooks the billing library's events to the handlers a
/// subclass writes, then starts the library.
/// </summary>
public abstract class TorvotorIAP : MonoBehaviour
{
	protected void Awake()
	{
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.Initialise();
	}

	protected abstract void onBillerReady(UnibillState state);

	protected abstract void onPurchased(PurchaseEvent e);

	protected abstract void onCancelled(PurchasableItem item);

	protected abstract void onFailed(PurchasableItem item);
}
