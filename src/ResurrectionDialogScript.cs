/*
 * Each time the continue dialog is enabled, it is rebuilt from the current game state. With extra
 * lives left, it shows the heart, the count and the extra-life button, with the clock moved right.
 * Otherwise it shows the egg and the resurrect button, with the clock centred. The ad button
 * appears only when resurrectAdsCounter is zero and a rewarded ad is ready. EndTime, called by
 * ResurrectionClock, sends a continue click to the parent GUIController.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResurrectionDialogScript : MonoBehaviour
{
    GUIController controller;
    bool isExtraLifeLeft = true;
    void Start()
    {
        // Unity runs OnEnable before Start on the first activation, so controller is not needed
        // until EndTime fires.
        controller = GetComponentInParent<GUIController>();
    }

    void OnEnable()
    {
        int extraLifeCount = GameManagerScript.Instance.heroGameState.extraLifeCount;
        isExtraLifeLeft = (extraLifeCount > 0);
        transform.Find("heart").gameObject.SetActive(isExtraLifeLeft);
        // For a count of 2, the text reads "EXTRA LIFE", then "2 LEFT" on a second line.
        transform.Find("heart/CountText").GetComponent<TypogenicText>().Text = "EXTRA LIFE\n" + extraLifeCount + " LEFT";
        transform.Find("egg").gameObject.SetActive(!isExtraLifeLeft);


        GameObject btn_continue_extra = transform.Find("BtnResDialogExtraLife").gameObject;
        GameObject btn_continue_res = transform.Find("BtnResDialogResurrection").gameObject;
        GameObject btn_continue_ads = transform.Find("BtnResDialogGetFree").gameObject;
        btn_continue_extra.SetActive(isExtraLifeLeft);
        btn_continue_res.SetActive(!isExtraLifeLeft);
        if (isExtraLifeLeft)
        {
            transform.Find("clock").transform.localPosition = new Vector3(1.85f, 1.58f);
            // The ad button's icon follows the same choice, so it shows the kind of continue it
            // grants.
            btn_continue_ads.transform.Find("container/extraLife_icon").gameObject.SetActive(true);
            btn_continue_ads.transform.Find("container/resurrect_icon").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("clock").transform.localPosition = new Vector3(0f, 1.58f);
            btn_continue_ads.transform.Find("container/extraLife_icon").gameObject.SetActive(false);
            btn_continue_ads.transform.Find("container/resurrect_icon").gameObject.SetActive(true);
        }
        int ResurrectAdsCounter = GameManagerScript.Instance.resurrectAdsCounter;
        // When the ad button is shown, both continue buttons sit lower at y −2.47 and their
        // Animators are off. Otherwise they sit at y −1.4 with their Animators running.
        if (ResurrectAdsCounter == 0 && RewardAds.instance.adIsReady)
        {
            btn_continue_ads.SetActive(true);
            btn_continue_extra.transform.localPosition = Vector3.down * 2.47f;
            btn_continue_res.transform.localPosition = Vector3.down * 2.47f;
            btn_continue_extra.GetComponent<Animator>().enabled = false;
            btn_continue_res.GetComponent<Animator>().enabled = false;
        }
        else
        {
            btn_continue_ads.SetActive(false);
            btn_continue_extra.transform.localPosition = Vector3.down * 1.4f;
            btn_continue_res.transform.localPosition = Vector3.down * 1.4f;
            btn_continue_extra.GetComponent<Animator>().enabled = true;
            btn_continue_res.GetComponent<Animator>().enabled = true;
        }
    }

    public void EndTime()
    {
        // The timeout is routed through the same handler as a button press, using the name
        // BtnResDialogContinue.
        controller.ButtonClick("BtnResDialogContinue");
    }
}
