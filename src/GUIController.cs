/*
 * Base for scene GUI controllers: a static Instance reaches the active one, which handles button
 * clicks and reward-ad outcomes.
 */
using UnityEngine;

public abstract class GUIController : MonoBehaviour
{
    public GameObject gameManagerPrefab;

    public static GUIController Instance;

    public abstract void ButtonClick(string name);

    public abstract void RewardAdsSuccess();
    public abstract void RewardAdsFailed();
    public abstract void RewardAdsSkipped();
}
