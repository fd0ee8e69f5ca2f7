/*
 * On each enable, picks the child that matches prizeForAds and shows it fully opaque with a
 * fanfare. It holds for one second, fades the child's sprites and text to transparent, then
 * deactivates itself so the next enable replays the animation.
 */
using UnityEngine;
using System.Collections;

public class RewardInfoScript : MonoBehaviour
{
    GameObject _prize;

    private float alpha;
    private float target;

    void OnEnable()
    {
        switch (GameManagerScript.Instance.prizeForAds)
        {
            case AwardKind.Meat:
                _prize = transform.Find("bone_prize").gameObject;
                break;
            case AwardKind.Extra_Life:
                _prize = transform.Find("heart_prize").gameObject;
                break;
            case AwardKind.Indestructibility:
                _prize = transform.Find("indestructibility_prize").gameObject;
                break;
            case AwardKind.VS_Power:
                _prize = transform.Find("vs_power_prize").gameObject;
                break;
        }
        StartCoroutine(RewardAnimation());
    }

    IEnumerator RewardAnimation()
    {
        _prize.SetActive(true);

        var sprites = _prize.GetComponentsInChildren<SpriteRenderer>();
        var text = _prize.GetComponentInChildren<TypogenicText>();

        var textColor = text.ColorTopLeft;
        // The sprites are forced to white while alpha is applied, replacing any tint they had.
        var spritesColor = Color.white;

        alpha = 1f;

        spritesColor.a = alpha;

        foreach (var item in sprites)
        {
            item.color = spritesColor;
        }

        textColor.a = alpha;
        text.setColor(textColor);


        GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.Fanfar);

        yield return new WaitForSeconds(1);

        // MoveTowards lowers alpha by Time.deltaTime each frame, so the fade takes about one
        // second; the text keeps its own color and only its alpha changes.
        while (alpha > 0)
        {
            yield return 0;
            alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime);

            spritesColor.a = alpha;
            foreach (var item in sprites)
            {
                item.color = spritesColor;
            }

            textColor.a = alpha;
            text.setColor(textColor);
        }
        gameObject.SetActive(false);
    }
}
