/*
 * createAbilitiesList builds the abilities shop list once: a header, then one row per ability
 * stacked downward under the object tagged ListContainerAbilities. Store item ids are split on
 * dots, with the third part naming the ability and the fourth its level tag. For each of the five
 * abilities, in a fixed order, the item whose tag matches the player's level from
 * CaveManager.abilitiesListLevel becomes a row, filled from that item and from the cost, icon and
 * roar tables. updateLevel later rewrites an existing row in place from the item for a new level.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class AbilitiesListGenerator : MonoBehaviour
{
    readonly float abilitiesSize = CaveManager.abilitiesListName.Length;

    /// <summary>
    /// Both Y values are truncated to int where used, so 3.45 acts as 3: the header sits at y 3 and
    /// the rows at 0, -3, -6, -9 and -12.
    /// </summary>
    public float startYRow = 3.45f;
    public float abilitiesRowYDiferrence = 3.45f;

    private List<RowScrollViewAbilities> abilitiesList;

    CaveCameraScript caveCameraScript;

    /// <summary>
    /// Count of rows built so far, and also the index of the next row into abilitiesListLevel and
    /// abilitiesIconSprites; it is never reset.
    /// </summary>
    private int rowIndex;
    public bool shopLoaded;
    /// <summary>
    /// Set only when the fifth row is placed, so a call that stops short lets a later call continue
    /// from the current rowIndex.
    /// </summary>
    bool listGenerated;

    void Awake()
    {
        caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();
        abilitiesList = new List<RowScrollViewAbilities>();
    }

    public void createAbilitiesList(UnibillState state)
    {
        if (listGenerated == false)
        {
            shopLoaded = true;

            CaveCameraScript.disableLoadingIcon();

            int rowYPos = (int)startYRow;

            GameObject titleObj = (GameObject)(Instantiate(Resources.Load("CaveScene/Abilities/AbilitiesHeader")));
            GameObject titleObjChild = titleObj.transform.FindChild("CanvasText").gameObject;

            titleObjChild.transform.FindChild("NameText").gameObject.GetComponent<Text>().text = "ABILITIES";
            titleObj.transform.parent = GameObject.FindGameObjectWithTag("ListContainerAbilities").transform;
            titleObj.transform.position = new Vector2(-20, rowYPos);

            rowYPos -= 3;

            // This is a single pass, and an item is taken only when its ability's row is the next
            // one due. So each ability's matching item must come after the previous ability's in
            // CaveData.AbilitesList, or that row and every later one is skipped.
            foreach (PurchasableItem item in CaveData.AbilitesList)
            {
                int actualLevel = CaveManager.abilitiesListLevel[rowIndex];
                // 1. zebrac poziom w ktorym sie znajdujemy dla kazdej item w abilitesList
                // 2. przypisać nazwę dla wiersza,
                // 3. Koszt wiersza,
                if (isAbilities(item.Id, "meatmagnet"))
                {
                    // rowIndex advances right after a row is built, so the checks that follow look
                    // at the next ability and its level.
                    if (rowIndex == 0 && matchesLevel(item.Id, actualLevel))
                    {
                        createAbiltiesRow(item, rowYPos, actualLevel);
                        rowYPos -= (int)abilitiesRowYDiferrence;
                        rowIndex++;
                    }
                }

                if (isAbilities(item.Id, "scorebooster"))
                {
                    if (rowIndex == 1 && matchesLevel(item.Id, actualLevel))
                    {
                        createAbiltiesRow(item, rowYPos, actualLevel);
                        rowYPos -= (int)abilitiesRowYDiferrence;
                        rowIndex++;
                    }
                }

                if (isAbilities(item.Id, "extrapower"))
                {
                    if (rowIndex == 2 && matchesLevel(item.Id, actualLevel))
                    {
                        createAbiltiesRow(item, rowYPos, actualLevel);
                        rowYPos -= (int)abilitiesRowYDiferrence;
                        rowIndex++;
                    }
                }

                if (isAbilities(item.Id, "fearlesskiller"))
                {
                    if (rowIndex == 3 && matchesLevel(item.Id, actualLevel))
                    {
                        createAbiltiesRow(item, rowYPos, actualLevel);
                        rowYPos -= (int)abilitiesRowYDiferrence;
                        rowIndex++;
                    }
                }

                if (isAbilities(item.Id, "unbeatablesprinter"))
                {
                    if (rowIndex == 4 && matchesLevel(item.Id, actualLevel))
                    {
                        createAbiltiesRow(item, rowYPos, actualLevel);
                        rowYPos -= (int)abilitiesRowYDiferrence;

                        // The last ability ends the loop and marks the list done; rowIndex is not
                        // advanced here and stays at 4.
                        listGenerated = true;
                        break;
                    }
                }
            }

            GameManagerScript.isStoreLoaded = true;
        }
    }


    /// <summary>
    /// Fills the row while rowIndex still points at it, because the caller increments rowIndex only
    /// afterwards; the row is then recorded and placed at x -20 and the given y.
    /// </summary>
    void createAbiltiesRow(PurchasableItem item, int y, int actualLevel)
    {
        RowScrollViewAbilities newRow = (RowScrollViewAbilities)(Instantiate(Resources.Load<RowScrollViewAbilities>("CaveScene/Abilities/AbilitiesListRow")));
       
        fillRowAbilities(newRow, actualLevel, item);

        abilitiesList.Add(newRow);

        newRow.transform.parent = GameObject.FindGameObjectWithTag("ListContainerAbilities").transform;
        newRow.transform.position = new Vector2(-20, y);
        y -= (int)abilitiesRowYDiferrence;
    }

    /// <summary>
    /// The name drops the item name's last six characters, and the meat cost is
    /// abilitiesListLevelCost at the level. The bar is 12.5 per level, so level 3 gives 37.5 and
    /// level 8 gives 100; rowIndex is stored 1-based.
    /// </summary>
    void fillRowAbilities(RowScrollViewAbilities row, int actualLevel, PurchasableItem item)
    {
        row.LevelText = "LV " + actualLevel;
        row.NameText = removeLevelText(item.name);
        row.purchaseID = item.Id;
        row.CostMeat = CaveManager.abilitiesListLevelCost[actualLevel];
        row.PriceMoneyText = item.localizedPriceString;

        Sprite sprite = CaveManager.abilitiesIconSprites[rowIndex];
        row.AbilitiesSprite = sprite;

        if (sprite.name.Equals("vs_speed"))
            row.transform.FindChild("abilities_icon").gameObject.transform.localScale = new Vector2(0.2f, 0.2f);

        row.rowIndex = rowIndex + 1;
        row.levelBarValue = actualLevel * 12.5f;
        sprite = Resources.Load<Sprite>(CaveManager.abilitiesRoarOnOff[0]); // wiersze kupowane wrzucaja roar off
        row.RoarSprite = sprite;

    }

    /// <summary>
    /// Takes the first store item with the ability key given in name and a tag matching
    /// actualLevel, rewrites the row's level, id, cost, price and bar, and calls updateData so the
    /// row shows them. If no item matches, the row is left unchanged.
    /// </summary>
    public void updateLevel(RowScrollViewAbilities row, string itemId, string name, int actualLevel)
    {
        foreach (PurchasableItem item in CaveData.AbilitesList)
        {
            if (isAbilities(item.Id, name))
            {
                if (matchesLevel(item.Id, actualLevel))
                {
                    row.LevelText = "LV " + actualLevel;
                    row.purchaseID = item.Id;
                    row.CostMeat = CaveManager.abilitiesListLevelCost[actualLevel];
                    row.PriceMoneyText = item.localizedPriceString;
                    row.levelBarValue = actualLevel * 12.5f;
                    row.updateData();
                    break;
                }
            }
        }
    }


    #region Helpers
    /// <summary>
    /// A name shorter than six characters makes Remove throw.
    /// </summary>
    string removeLevelText(string text)
    {
        return text.Remove(text.Length - 6);
    }

    /// <summary>
    /// Maps levels 0 through 7 to the tags lvl1 through lvl8 and compares the tag with the fourth
    /// dot-separated part of the id; an id with fewer parts throws.
    /// </summary>
    bool matchesLevel(string itemId, int actualLevel)
    {
        char[] delimiterChars = { '.' };
        string getLevel = string.Empty;

        switch (actualLevel)
        {
            case 0:
                getLevel = "lvl1";
                break;
            case 1:
                getLevel = "lvl2";
                break;
            case 2:
                getLevel = "lvl3";
                break;
            case 3:
                getLevel = "lvl4";
                break;
            case 4:
                getLevel = "lvl5";
                break;
            case 5:
                getLevel = "lvl6";
                break;
            case 6:
                getLevel = "lvl7";
                break;
            case 7:
                getLevel = "lvl8";
                break;
            case 8:
                getLevel = "lvl8";
                break;
        }

        if (itemId.Split(delimiterChars)[3] == getLevel)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Exact match on the third dot-separated part of the id.
    /// </summary>
    bool isAbilities(string itemId, string key)
    {
        char[] delimiterChars = {'.'};

        if (itemId.Split(delimiterChars)[2] == key)
            return true;
        else
            return false;
    }

    #endregion
}
