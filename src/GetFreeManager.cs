/*
 * When the scene starts, activates the child object matching the game manager's prizeForAds,
 * showing which reward a watched ad grants, and records that kind in prize.
 */
using UnityEngine;

public class GetFreeManager : MonoBehaviour
{
    GameObject _prize;

    /// <summary>
    /// Read-only outside this class and left at its default until Start runs.
    /// </summary>
    public AwardKind prize { get; private set; }

    void Start()
    {
        switch (GameManagerScript.Instance.prizeForAds)
        {
            case AwardKind.Meat:
                _prize = transform.Find("bone_prize").gameObject;
                this.prize = AwardKind.Meat;
                break;
            case AwardKind.Extra_Life:
                _prize = transform.Find("heart_prize").gameObject;
                this.prize = AwardKind.Extra_Life;
                break;
            case AwardKind.Indestructibility:
                _prize = transform.Find("indestructibility_prize").gameObject;
                this.prize = AwardKind.Indestructibility;
                break;
            case AwardKind.VS_Power:
                _prize = transform.Find("vs_power_prize").gameObject;
                this.prize = AwardKind.VS_Power;
                break;
        }

        _prize.SetActive(true);
    }

}
