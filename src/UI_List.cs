/*
 * Builds the scrolling rows of the team-management screen and the list that stacks them. A
 * UIO_ListItem is filled in by setting its data fields and headerObj, calling setItemType and then
 * initItem. initItem builds an icon, a button, a price and hidden detail content for a weapon,
 * armour, ability or locked entry. Each frame the row eases expansionLevel toward open or closed,
 * derives its animated height, and can stretch its background pieces to that height.
 * UIO_VerticalItemList owns the rows: a press expands one row and collapses the rest, and every
 * frame the list repositions each row under the one above while revealing inactive rows one every
 * three frames. UIO_SkillTreeNode and UIO_EquippedHeroSlot mostly hold references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIO_ListItem : MGBaseObject
{
    public enum ITEM_TYPE
    {
        ability,
        weaponShop,
        weaponInventory,
        armourShop,
        armourInventory,
        locked
    }

    /// <summary>
    /// Set by the list's press handler and cleared by the weapon handlers; Update eases
    /// expansionLevel toward 1 while true and toward 0 while false.
    /// </summary>
    public bool isExpanded;

    /// <summary>
    /// Runs from 0 when collapsed to 1 when open and scales how much of _expandedHeightAdditional
    /// is added to the row height.
    /// </summary>
    public float expansionLevel;


    /// <summary>
    /// Collapsed height; ability rows use 110 and weapon rows keep 125.
    /// </summary>
    private float _unexpandedHeight = 125f;
    /// <summary>
    /// Extra height when fully open; initItem replaces it with the measured height of the content
    /// it builds.
    /// </summary>
    private float _expandedHeightAdditional = 120f;
    private GameObject _expandedContentContainer;

    public GE_HeroWeapon wpnData;

    public GE_BaseWeapon weapon;

    public GE_HeroArmour armourData;

    public GE_BaseActiveAbility abilityData;

    /// <summary>
    /// Slot index passed to swapSkill when this ability is chosen.
    /// </summary>
    public int abilitySlot;

    public bool equippedAlready;

    public GE_HeroDataFile heroData;

    public UIO_VariableWidthObject headerObj;

    public MGBaseObject sideAObj;

    public MGBaseObject sideBObj;

    public MGBaseObject BottomObj;

    private MGBaseObject _itemIcon;

    /// <summary>
    /// Top edge used by the list to place its first row.
    /// </summary>
    public float anchorY;

    /// <summary>
    /// Current animated height, recomputed every Update from the collapsed height plus the opened
    /// fraction.
    /// </summary>
    private float _itemHeight = 125f;

    /// <summary>
    /// Tracks whether the weapon preview has already fired for the current expansion, so
    /// previewWeapon runs once on opening and restoreOriginalWeapon once on closing.
    /// </summary>
    private bool _colorStateSelected;

    private UIO_CurrencyClip _cclip;

    private BoxCollider _boxCollider;

    private bool insufficientCoins;

    private bool insufficientGems;

    private ITEM_TYPE _itemType;

    /// <summary>
    /// When true, Update stretches the background pieces to the animated height every frame.
    /// </summary>
    public bool requireBGItemArrange;

    public override float w
    {
        get
        {
            if (headerObj != null)
            {
                return headerObj.w;
            }
            return 1f;
        }
    }

    /// <summary>
    /// Header plus side heights, floored at 1; with neither piece set the row reports height 1.
    /// </summary>
    public override float h
    {
        get
        {
            float result = 0f;
            if (headerObj != null)
            {
                result = headerObj.h;
            }
            if (sideAObj != null)
            {
                result += sideAObj.h;
            }
            if (result < 1f)
            {
                result = 1f;
            }
            return result;
        }
    }

    /// <summary>
    /// Returns the collapsed height, not the animated one.
    /// </summary>
    public float listItemH
    {
        get
        {
            return _unexpandedHeight;
        }
    }

    public override void init()
    {
        base.init();
        // Holds everything shown only when the row is open; initItem parents buttons and stats
        // here, so init must run before initItem.
        _expandedContentContainer = new GameObject("expandedStateContent");
        _expandedContentContainer.transform.parent = transform;
        _expandedContentContainer.transform.localPosition = Vector3.zero;
    }

    public override BoxCollider addCustomBoxCollider()
    {
        if (headerObj != null)
        {
            _boxCollider = base.gameObject.AddComponent<BoxCollider>();
            float colliderHeight = headerObj.h;
            if (sideAObj != null)
            {
                colliderHeight += sideAObj.h;
            }
            // The collider spans the header and side heights plus 10 of padding.
            _boxCollider.size = new Vector3(headerObj.w, colliderHeight + 10f, 1f);
            float colliderCenterY = 0f;
            if (sideAObj != null)
            {
                // Example: a 40-high header and a side at ly -20 put the collider centre at 20 -
                // 20 = 0.
                colliderCenterY = headerObj.h / 2f + sideAObj.ly;
            }
            _boxCollider.center = new Vector3(0f, colliderCenterY, 0f);
            return _boxCollider;
        }
        return base.addCustomBoxCollider();
    }

    public void arrangeBGItems()
    {
        // Aligns the header's top edge with the top of an _itemHeight-tall row centred on the
        // origin: with a 125 row and a 40 header, ly is 62.5 - 20 = 42.5.
        headerObj.ly = _itemHeight / 2f - headerObj.h / 2f;

        // Stretches the side so header and side together fill the row: 125 - 40 = 85 units,
        // divided by the side's unscaled height.
        sideAObj.transform.localScale = new Vector3(1f, (_itemHeight - headerObj.h) / sideAObj.baseH, 1f);

        // With a 40 header the side centre is -20, so an 85-high side spans -62.5 to 22.5 and
        // meets both the header and the row's bottom edge.
        sideAObj.ly = -headerObj.h / 2f;

        sideBObj.transform.localScale = sideAObj.transform.localScale;

        sideBObj.ly = sideAObj.ly;

        // Sits the bottom piece flush with the lower edge of the side.
        BottomObj.ly = sideAObj.ly - sideAObj.h / 2f + BottomObj.h / 2f;

        if (_boxCollider != null)
        {
            // Keeps the collider matched to the newly stretched height so presses still land on
            // the whole row.
            _boxCollider.size = new Vector3(headerObj.w, sideAObj.h + headerObj.h + 10f, 1f);

            _boxCollider.center = new Vector3(0f, sideAObj.ly + headerObj.h / 2f, 0f);
        }
    }

    public void setWeaponData(GE_HeroDataFile inHero, GE_BaseWeapon inWeapon, GE_HeroWeapon inWeaponData)
    {
        heroData = inHero;
        weapon = inWeapon;
        wpnData = inWeaponData;
    }

    private void initArmourBits()
    {
        string spriteName = armourData.armourIcon;
        // A missing atlas sprite falls back to a placeholder icon so the row still has an
        // _itemIcon to align against.
        if (!MGAtlasLoader.checkSpriteExists(spriteName))
        {
            spriteName = "gIconNotFound";
        }
        _itemIcon = _uiScreen.createSpriteNamed(spriteName);
        _itemIcon.transform.parent = headerObj.transform;
        // Left-aligns the icon with the row's left edge and hangs it just below the header's
        // centre line.
        _itemIcon.lx = -(w / 2f) + _itemIcon.w / 2f;
        _itemIcon.ly = -(headerObj.h / 2f) - _itemIcon.h / 2f;
    }

    private void initWeaponBits()
    {
        string spriteName = weapon.getWeaponIcon();
        if (!MGAtlasLoader.checkSpriteExists(spriteName))
        {
            spriteName = "gIconNotFound";
        }
        _itemIcon = _uiScreen.createSpriteNamed(spriteName);
        _itemIcon.transform.parent = headerObj.transform;
        _itemIcon.lx = -(w / 2f) + _itemIcon.w / 2f + 5f;
        _itemIcon.ly = -(headerObj.h / 2f) - _itemIcon.h / 2f - 10f;
    }

    private void initCost(int coins, int gems)
    {
        // Destroys any earlier clip, so repeated calls leave a single cost display.
        if (_cclip != null)
        {
            _cclip.destruct();
        }
        _cclip = _uiScreen.createCustomObject<UIO_CurrencyClip>("costDisplay");
        _cclip.transform.parent = headerObj.transform;
        _cclip.setCurrencyDisplay(coins, gems, true, true);
        _cclip.lx = w2 - 15f;
        _cclip.ly = 0f;
    }

    public void setItemType(ITEM_TYPE inType)
    {
        _itemType = inType;
    }

    /// <summary>
    /// Needs headerObj, the data fields for the chosen type and init to have run first. Without
    /// setItemType the type is ability, the enum's first value.
    /// </summary>
    public void initItem()
    {
        bool ownsWeapon = false;
        switch (_itemType)
        {
            case ITEM_TYPE.weaponShop:
                if (wpnData != null && weapon != null)
                {
                    initWeaponBits();
                    int coinCost = weapon.calculateCoinCost();
                    int gemCost = weapon.calculateGemCost();
                    // True when either currency falls short, even if the other is enough.
                    bool cannotAfford = GE_GameData.getNumHeroCoins() < coinCost || GE_GameData.getNumGems() < gemCost;
                    string btnLabel = "PURCHASE";
                    if (equippedAlready)
                    {
                        btnLabel = "EQUIPPED";
                        MGMeshUtil.setMeshColorOnGameObject(headerObj.gameObject, Color.white);
                    }
                    else
                    {
                        // Ownership is matched by prefabName against the inventory, so any owned
                        // copy of the same prefab turns the button into SELECT.
                        foreach (KeyValuePair<int, GE_HeroWeapon> item in GE_GameData.getWeaponInventory())
                        {
                            GE_HeroWeapon heroWeapon = item.Value;
                            if (heroWeapon.prefabName == wpnData.prefabName)
                            {
                                btnLabel = "SELECT";
                                ownsWeapon = true;
                                break;
                            }
                        }
                    }
                    // Style follows the state: equipped is blue, unowned and unaffordable is red,
                    // and everything else is white.
                    MGBaseObject shopBtn;
                    if (equippedAlready)
                    {
                        shopBtn = UI_Screen_ManageTeam.instance.createLabeledRectangularBtn(btnLabel, OTTTDAssets.gcol_btnTextLabelDarkBlue, OTTTDAssets.gcol_btnBlue, false, 1f, 0.8f, string.Empty, "gRectangularBtnB");
                    }
                    else if (!ownsWeapon && cannotAfford)
                    {
                        shopBtn = UI_Screen_ManageTeam.instance.createLabeledRectangularBtn(btnLabel, OTTTDAssets.gcol_healthRed, OTTTDAssets.gcol_btnTextLabelDarkBlue, false, 1f, 0.8f, string.Empty, "gRectangularBtnB");
                    }
                    else
                    {
                        shopBtn = UI_Screen_ManageTeam.instance.createLabeledRectangularBtn(btnLabel, Color.white, OTTTDAssets.gcol_btnTextLabelDarkBlue, false, 1f, 0.8f, string.Empty, string.Empty);
                    }
                    shopBtn.transform.parent = _expandedContentContainer.transform;
                    shopBtn.lx = w / 2f - shopBtn.w / 2f - 10f;
                    shopBtn.ly = 50f;
                    shopBtn.z -= 25f;
                    initCost(coinCost, gemCost);
                    // Owned or equipped weapons keep a cost clip but hide it, so no price is
                    // shown.
                    if (ownsWeapon || equippedAlready)
                    {
                        _cclip.gameObject.SetActive(false);
                    }
                    // Equipped rows get no handler; owned rows select, affordable rows purchase,
                    // and the rest open the in-app purchase menu.
                    if (!equippedAlready)
                    {
                        if (ownsWeapon)
                        {
                            _uiScreen.setObjectInteraction(shopBtn, MGUIInteraction.interactionPhase.all, selectWeapon, OTTTDAssets.sfx.sfx_uiPositive, 1.2f);
                        }
                        else if (ownsWeapon || (GE_GameData.getNumHeroCoins() >= coinCost && GE_GameData.getNumGems() >= gemCost && !equippedAlready))
                        {
                            _uiScreen.setObjectInteraction(shopBtn, MGUIInteraction.interactionPhase.all, purchaseWeapon, OTTTDAssets.sfx.sfx_uiCoins, 1.2f);
                        }
                        else if (!ownsWeapon && !equippedAlready)
                        {
                            _uiScreen.setObjectInteraction(shopBtn, MGUIInteraction.interactionPhase.all, OpenIapMenu, OTTTDAssets.sfx.sfx_uiCoins, 1.2f);
                        }
                    }
                    // Update reads these flags every frame to tint the short currency red on the
                    // price.
                    insufficientCoins = (GE_GameData.getNumHeroCoins() < coinCost);
                    insufficientGems = (GE_GameData.getNumGems() < gemCost);
                    // Only owned, equipped or affordable weapons are marked notified; unaffordable
                    // ones keep their notice.
                    if (ownsWeapon || equippedAlready || !cannotAfford)
                    {
                        GE_GameData.setWeaponNotified(weapon.weaponName, true);
                    }
                }
                else
                {
                    Debug.LogError("failed to make list item, data is null");
                }
                break;
            case ITEM_TYPE.weaponInventory:
                if (wpnData != null && weapon != null)
                {
                    initWeaponBits();
                    // A zero-cost clip is made and hidden; both shortfall flags stay false, so
                    // Update never tints it.
                    initCost(0, 0);
                    _cclip.gameObject.SetActive(false);
                    string inventoryLabel = "SELECT";
                    if (equippedAlready)
                    {
                        inventoryLabel = "EQUIPPED";
                        MGMeshUtil.setMeshColorOnGameObject(headerObj.gameObject, Color.white);
                    }
                    MGBaseObject inventoryBtn = UI_Screen_ManageTeam.instance.createLabeledRectangularBtn(inventoryLabel, Color.white, OTTTDAssets.gcol_btnTextLabelDarkBlue, false, 1f, 0.8f, string.Empty, string.Empty);
                    inventoryBtn.transform.parent = _expandedContentContainer.transform;
                    inventoryBtn.lx = w / 2f - inventoryBtn.w / 2f - 10f;
                    inventoryBtn.ly = 50f;
                    inventoryBtn.z -= 25f;
                    if (!equippedAlready)
                    {
                        _uiScreen.setObjectInteraction(inventoryBtn, MGUIInteraction.interactionPhase.all, selectWeapon, OTTTDAssets.sfx.sfx_uiSubtleClick, 1.2f);
                    }
                }
                else
                {
                    Debug.LogError("failed to make list item, data is null");
                }
                break;
            case ITEM_TYPE.armourShop:
                // Armour rows get only their icon here, with no button or price.
                if (armourData != null)
                {
                    initArmourBits();
                }
                else
                {
                    Debug.LogError("failed to make list item, data is null");
                }
                break;
            case ITEM_TYPE.armourInventory:
                if (armourData != null)
                {
                    initArmourBits();
                }
                else
                {
                    Debug.LogError("failed to make list item, data is null");
                }
                break;
            case ITEM_TYPE.ability:
                if (abilityData != null)
                {
                    string spriteName = abilityData.getSkillIcon();
                    if (!MGAtlasLoader.checkSpriteExists(spriteName))
                    {
                        spriteName = "gSkillIconNotFound";
                    }
                    // Ability rows are shorter than weapon rows, and these defaults are replaced
                    // below by the measured description or by 0 when locked.
                    _unexpandedHeight = 110f;
                    _expandedHeightAdditional = 75f;
                    MGSpriteString abilityNameText = _uiScreen.createCustomObject<MGSpriteString>("abilityName");
                    abilityNameText.transform.parent = headerObj.transform;
                    abilityNameText.lx = -headerObj.w2 + 12f;
                    abilityNameText.ly = -(headerObj.h / 2f) - abilityNameText.h / 2f - 20f;
                    abilityNameText.lz = -1f;
                    // A skill counts as unlocked when the hero has a rank entry under its name;
                    // otherwise a lock icon and LOCKED label replace the select button.
                    if (heroData.skillRanks.ContainsKey(abilityData.skillName))
                    {
                        _itemIcon = _uiScreen.createSpriteNamed(spriteName);
                        _itemIcon.transform.parent = headerObj.transform;
                        _itemIcon.lx = -205f;
                        _itemIcon.ly = -52f;
                        if (!equippedAlready)
                        {
                            MGBaseObject skillSelectBtn = UI_Screen_ManageTeam.instance.createLabeledRectangularBtn("SELECT", OTTTDAssets.gcol_btnBlue, OTTTDAssets.gcol_btnTextLabelDarkBlue, false, 0.9f, 0.8f);
                            skillSelectBtn.transform.parent = headerObj.transform;
                            skillSelectBtn.lx = w2 - skillSelectBtn.w2 - 10f;
                            skillSelectBtn.ly = _itemIcon.ly;
                            skillSelectBtn.lz = -25f;
                            // The skill name rides along as the string value, and selectSkill
                            // reads it back through stringVal.
                            _uiScreen.setObjectInteraction(skillSelectBtn, MGUIInteraction.interactionPhase.all, selectSkill, OTTTDAssets.sfx.sfx_uiPositive, 1.5f, abilityData.skillName);
                        }
                        else
                        {
                            MGBaseObject skillEquippedBtn = UI_Screen_ManageTeam.instance.createLabeledRectangularBtn("EQUIPPED", OTTTDAssets.gcol_btnTextLabelDarkBlue, OTTTDAssets.gcol_btnBlue, false, 0.9f, 0.8f, string.Empty, "gRectangularBtnB");
                            skillEquippedBtn.transform.parent = headerObj.transform;
                            skillEquippedBtn.lx = w2 - skillEquippedBtn.w2 - 10f;
                            skillEquippedBtn.ly = _itemIcon.ly;
                            skillEquippedBtn.lz = -25f;
                        }
                        MGSpriteString skillDescriptionText = _uiScreen.createCustomObject<MGSpriteString>("wpnDescription");
                        skillDescriptionText.transform.parent = _expandedContentContainer.transform;
                        skillDescriptionText.x = borderLeft + 10f;
                        skillDescriptionText.ly = -30f;
                        skillDescriptionText.lineWidth = w - 20f;
                        skillDescriptionText.setString(MGTools.ToSentenceCase(abilityData.getSkillDescription()), "font_OTTTD_subHeading", Color.white);
                        // The open height matches the wrapped description plus 15 of padding.
                        _expandedHeightAdditional = skillDescriptionText.fieldHeight + 15f;
                    }
                    else
                    {
                        _itemIcon = _uiScreen.createSpriteNamed("gIconLevelLock");
                        _itemIcon.transform.parent = headerObj.transform;
                        _itemIcon.lx = -205f;
                        _itemIcon.ly = -52f;
                        MGBaseObject skillLockedBtn = UI_Screen_ManageTeam.instance.createLabeledRectangularBtn("LOCKED", OTTTDAssets.gcol_btnTextLabelDarkBlue, OTTTDAssets.gcol_btnBlue, false, 0.9f, 0.8f, string.Empty, "gRectangularBtnB");
                        skillLockedBtn.transform.parent = headerObj.transform;
                        skillLockedBtn.lx = w2 - skillLockedBtn.w2 - 10f;
                        skillLockedBtn.ly = _itemIcon.ly;
                        skillLockedBtn.lz = -25f;
                        // Locked skills have nothing to reveal, so the row does not grow when
                        // opened.
                        _expandedHeightAdditional = 0f;
                    }
                    // Both branches set _itemIcon, so the name always moves right past the icon
                    // plus a 10 gap.
                    abilityNameText.lx += _itemIcon.w + 10f;
                }
                else
                {
                    Debug.LogError("failed to make list item, data is null");
                }
                break;
            case ITEM_TYPE.locked:
                {
                    // Locked rows show only a lock icon, and Update never expands them.
                    MGBaseObject lockIcon = _uiScreen.createSpriteNamed("gIconLevelLock");
                    lockIcon.transform.parent = transform;
                    lockIcon.LPZ();
                    break;
                }
            default:
                Debug.LogError("invalid item type");
                break;
        }
        // Runs after the switch for any row with a weapon and depends on the _itemIcon laid out by
        // initWeaponBits; it replaces _expandedHeightAdditional.
        if (weapon != null)
        {
            MGSpriteString weaponNameText = _uiScreen.createCustomObject<MGSpriteString>("wpnName");
            weaponNameText.transform.parent = headerObj.transform;
            weaponNameText.lx = _itemIcon.lx + _itemIcon.w / 2f + 12f;
            weaponNameText.setString(weapon.weaponName.ToUpper(), "font_OTTTD_subHeading", OTTTDAssets.gcol_uiTeal);
            weaponNameText.ly = -(headerObj.h / 2f) - weaponNameText.h / 2f - 16f;
            string damageIconName = string.Empty;
            Color damageColor = Color.white;
            // Later checks overwrite earlier ones, so fire beats energy and energy beats physical:
            // a weapon with physical 5 and fire 2 shows the fire icon.
            if (weapon.physicalDamage > 0f)
            {
                damageIconName = "gIconImpact";
                damageColor = OTTTDAssets.gcol_dmgImpact;
            }
            if (weapon.energyDamage > 0f)
            {
                damageIconName = "gIconEnergy";
                damageColor = OTTTDAssets.gcol_dmgEnergy;
            }
            if (weapon.fireDamage > 0f)
            {
                damageIconName = "gIconFire";
                damageColor = OTTTDAssets.gcol_dmgFire;
            }
            MGBaseObject damageIcon = _uiScreen.createSpriteNamed(damageIconName);
            damageIcon.transform.parent = headerObj.transform;
            damageIcon.lx = _itemIcon.lx + _itemIcon.w2 + damageIcon.w2 + 20f;
            damageIcon.ly = weaponNameText.ly - weaponNameText.h2 - damageIcon.h2 - 18f;
            damageIcon.transform.localScale = Vector3.one * 1.33f;
            MGSpriteString damageText = _uiScreen.createCustomObject<MGSpriteString>("wpnDMG");
            damageText.transform.parent = headerObj.transform;
            damageText.lx = damageIcon.lx + damageIcon.w2 + 12f;
            damageText.setString(weapon.dps.ToString(), "font_OTTTD_heading", damageColor);
            damageText.ly = damageIcon.ly;
            float expandedHeight = 0f;
            MGSpriteString descriptionText = _uiScreen.createCustomObject<MGSpriteString>("wpnDescription");
            descriptionText.transform.parent = _expandedContentContainer.transform;
            descriptionText.lx = -(w / 2f) + 10f;
            descriptionText.ly = 0f;
            descriptionText.lineWidth = w * 0.9f;
            descriptionText.setString(weapon.weaponDescription, "font_OTTTD_subHeading", OTTTDAssets.gcol_uiTeal);
            expandedHeight += descriptionText.fieldHeight;
            expandedHeight += 10f;
            // Stats start below the description: each row is placed from the previous row's ly
            // minus half its height, and expandedHeight adds up what the open row must reveal.
            UIO_VariableWidthObject rangeRow = UI_Screen_ManageTeam.instance.createStatItemRow(this, 0f, descriptionText.ly - expandedHeight, string.Empty, "RANGE", Mathf.Round(weapon.range).ToString());
            rangeRow.transform.parent = _expandedContentContainer.transform;
            expandedHeight += rangeRow.h;
            // Base and bonus chance are summed before scaling, so 0.05 plus 0.10 shows as 15%.
            float critPercent = Mathf.Round((weapon.criticlChance + weapon.criticlChanceBonus) * 100f);
            UIO_VariableWidthObject criticalRow = UI_Screen_ManageTeam.instance.createStatItemRow(this, 0f, rangeRow.ly - rangeRow.h / 2f, string.Empty, "CRITICAL", Mathf.Round(critPercent).ToString() + "%");
            criticalRow.transform.parent = _expandedContentContainer.transform;
            expandedHeight += criticalRow.h;
            UIO_VariableWidthObject splashRow = UI_Screen_ManageTeam.instance.createStatItemRow(this, 0f, criticalRow.ly - criticalRow.h / 2f, string.Empty, "SPLASH", Mathf.Round(weapon.AOERadius).ToString());
            splashRow.transform.parent = _expandedContentContainer.transform;
            expandedHeight += splashRow.h;
            // Open height is description plus 10, the three stat rows and 40 of bottom padding.
            expandedHeight += 40f;
            _expandedHeightAdditional = expandedHeight;
        }
        // Detail content starts hidden; Update shows it only once the row is more than 90% open.
        _expandedContentContainer.SetActive(false);
        MGTools.recursiveLayerChange(transform, "UIMask");
    }

    public void selectSkill(MGUIInteraction uiInteraction)
    {
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
        {
        }
        // Like every handler here, this acts only on release; the down branch does nothing.
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
        {
            UI_Screen_ManageTeam.instance.swapSkill(uiInteraction.stringVal, abilitySlot);
            CALVAVEX_Tracking.Event("UI", "Select", uiInteraction.stringVal);
        }
    }

    public void purchaseWeapon(MGUIInteraction uiInteraction)
    {
        Debug.Log("purchase weapon");
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
        {
        }
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up && wpnData != null)
        {
            // Clearing isExpanded first means the next Update collapses the row and restores the
            // previewed weapon.
            isExpanded = false;
            UI_Screen_ManageTeam.instance.purchaseWeapon(wpnData, weapon);
            CALVAVEX_Tracking.Event("UI", "Purchase", weapon.name);
        }
    }

    public void selectWeapon(MGUIInteraction uiInteraction)
    {
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
        {
        }
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up && wpnData != null)
        {
            isExpanded = false;
            UI_Screen_ManageTeam.instance.selectWeapon(wpnData, weapon);
            CALVAVEX_Tracking.Event("UI", "Select", weapon.name);
        }
    }

    public void OpenIapMenu(MGUIInteraction uiInteraction)
    {
        // Sends the weapon name and the hero class so the purchase menu knows what the player
        // tried to buy.
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
        {
            (_uiScreen as UI_Screen_ManageTeam).iapFromWeapon(uiInteraction, weapon.weaponName, heroData.heroClass);
        }
    }

    public void setColor(Color inColor)
    {
        if (headerObj != null)
        {
            headerObj.setColor(inColor);
        }
        if (sideAObj != null)
        {
            MGMeshUtil.setMeshColorOnGameObject(sideAObj.gameObject, inColor);
        }
        if (sideBObj != null)
        {
            MGMeshUtil.setMeshColorOnGameObject(sideBObj.gameObject, inColor);
        }
        if (BottomObj != null)
        {
            MGMeshUtil.setMeshColorOnGameObject(BottomObj.gameObject, inColor);
        }
    }

    public override void Update()
    {

        // Locked rows never open, even when isExpanded is set.
        if (isExpanded && _itemType != ITEM_TYPE.locked)
        {
            if (!_colorStateSelected)
            {
                _colorStateSelected = true;
                // Previews fire for unequipped shop rows that hold a weapon and for unequipped
                // inventory rows.
                if (((weapon != null && _itemType == ITEM_TYPE.weaponShop) || _itemType == ITEM_TYPE.weaponInventory) && !equippedAlready)
                {
                    UI_Screen_ManageTeam.instance.previewWeapon(weapon, this);
                }
            }

            // Each frame closes a delta50 share of the gap to 1: with 0.2 the level runs 0, 0.2,
            // 0.36, 0.49 and so on, and content appears once it passes 0.9.
            expansionLevel += (1f - expansionLevel) * MGTime.delta50;

            if (expansionLevel > 0.9f)
            {
                _expandedContentContainer.SetActive(true);
            }
            else
            {
                _expandedContentContainer.SetActive(false);
            }
        }
        else
        {
            if (_colorStateSelected)
            {
                _colorStateSelected = false;
                UI_Screen_ManageTeam.instance.restoreOriginalWeapon(this);
            }
            _expandedContentContainer.SetActive(false);
            // Eases back toward 0 by a delta20 share of the remaining level each frame, with the
            // content already hidden.
            expansionLevel += (0f - expansionLevel) * MGTime.delta20;
        }
        // Example: 125 plus 200 of extra height at level 0.5 gives a 225-high row.
        _itemHeight = _unexpandedHeight + _expandedHeightAdditional * expansionLevel;

        if (requireBGItemArrange)
        {
            arrangeBGItems();
        }

        // Applied every frame and only ever set to red; nothing here turns the colour back.
        if (_cclip != null)
        {
            if (insufficientCoins)
            {
                _cclip.setCoinColor(Color.red);
            }
            if (insufficientGems)
            {
                _cclip.setGemColor(Color.red);
            }
        }
        base.Update();
    }
}

/// <summary>
/// Holds a skill with its grid column and row, a lock flag, frames for the normal and selected
/// looks and links to a parent and a child node; its size is the frame's size, or 1 without a
/// frame.
/// </summary>
public class UIO_SkillTreeNode : MGBaseObject
{
    public GE_HeroSkill skill;

    public int column;

    public int row;

    public bool isLocked;

    public MGBaseObject nodeFrame;

    public MGBaseObject nodeFrameSelected;

    public UIO_SkillTreeNode parentNode;

    public UIO_SkillTreeNode childNode;

    public override void init()
    {
        base.init();
    }

    public override float w
    {
        get
        {
            if (nodeFrame != null)
            {
                return nodeFrame.w;
            }
            return 1f;
        }
    }

    public override float h
    {
        get
        {
            if (nodeFrame != null)
            {
                return nodeFrame.h;
            }
            return 1f;
        }
    }

    public override void Update()
    {
        base.Update();
    }
}

/// <summary>
/// Vertical list of rows that repositions them every frame and staggers their first appearance.
/// </summary>
public class UIO_VerticalItemList : MGBaseObject
{
    private List<UIO_ListItem> _itemList;

    public float centroidX;

    /// <summary>
    /// Width of the widest row added, starting at 1.
    /// </summary>
    private float _itemWidth = 1f;

    /// <summary>
    /// Sum of the row heights at the moment each row was added, starting at 1; it does not follow
    /// later expansion.
    /// </summary>
    private float _totalHeight = 1f;

    public float itemWidth = 100f;

    /// <summary>
    /// Reveal counter: row i is activated once it exceeds 3 * i, so starting at -2 row 0 appears on
    /// the fourth Update and row 1 on the seventh.
    /// </summary>
    private int _initializationIndex = -2;

    public override void init()
    {
        base.init();
        _itemList = new List<UIO_ListItem>();
    }

    public int numItems
    {
        get
        {
            if (_itemList != null)
            {
                return _itemList.Count;
            }
            return 0;
        }
    }

    public UIO_ListItem getLastItem()
    {
        // Returns null for an empty list.
        if (_itemList.Count < 1)
        {
            return null;
        }
        return _itemList[_itemList.Count - 1];
    }

    /// <summary>
    /// Adds up each row's current height, unlike h, which returns the stored total.
    /// </summary>
    public float getCombinedHeight()
    {
        float combinedHeight = 0f;
        for (int i = 0; i < _itemList.Count; i++)
        {
            combinedHeight += _itemList[i].h;
        }
        return combinedHeight;
    }

    public void createSubObjects()
    {
    }

    public void clearItems()
    {
        foreach (UIO_ListItem item in _itemList)
        {
            item.destruct();
        }
        _itemList.Clear();
        _totalHeight = 1f;
        // Resetting the counter makes a refilled list stagger its rows in again.
        _initializationIndex = -2;
    }

    public void addItem(UIO_ListItem inItem)
    {
        inItem.transform.parent = transform;

        if (inItem.w > _itemWidth)
        {
            _itemWidth = inItem.w;
        }
        _totalHeight += inItem.h;
        _itemList.Add(inItem);
    }

    public void collapseList()
    {
        for (int i = 0; i < _itemList.Count; i++)
        {
            _itemList[i].isExpanded = false;
        }
    }

    private void listItemPress(MGUIInteraction uiInteraction)
    {
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
        {
        }
        // Collapses every row and then opens the pressed one, so this path leaves only one row
        // open; presses on anything other than a row are ignored.
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
        {
            UIO_ListItem listItem = (uiInteraction.parentObj as UIO_ListItem);
            if (listItem != null)
            {
                collapseList();
                listItem.isExpanded = true;
            }
        }
    }

    public void setHeroWeaponsList()
    {
        clearItems();
        for (int i = 3 + (int)(UnityEngine.Random.value * 3f), j = 0; j < i; j++)
        {
        }
    }

    public void setHeroArmourList()
    {
        clearItems();
    }

    public override float w
    {
        get
        {
            return _itemWidth;
        }
    }

    public override float h
    {
        get
        {
            return _totalHeight;
        }
    }

    public override void Update()
    {
        for (int i = 0; i < _itemList.Count; i++)
        {
            // Only rows that are inactive are arranged and switched on here.
            if (_initializationIndex > i * 3 && !_itemList[i].gameObject.activeSelf)
            {
                _itemList[i].arrangeBGItems();
                _itemList[i].gameObject.SetActive(true);
            }
            if (i > 0)

            {
                float halfHeight = _itemList[i].h / 2f;
                float prevHalfHeight = _itemList[i - 1].h / 2f;

                // Places each row right under the one above with an 8 gap: if the previous row has
                // ly -50 and height 100 and this row is 125 high, the result is -50 - 50 - 62.5 -
                // 8 = -170.5.
                _itemList[i].ly = _itemList[i - 1].ly - prevHalfHeight - halfHeight;
                _itemList[i].ly -= 8f;
            }
            else
            {
                // The first row hangs from its anchorY, with its top edge on that line.
                _itemList[i].ly = _itemList[i].anchorY - _itemList[i].h / 2f;
            }
        }
        // One step a frame, so the rows appear one every three frames.
        _initializationIndex++;
        base.Update();
    }
}
/// <summary>
/// Holds a portrait sprite and the data and object for the hero in this slot, with no behaviour of
/// its own.
/// </summary>
public class UIO_EquippedHeroSlot : MGBaseObject
{

    public MGBaseObject portraitSprite;

    public GE_HeroDataFile heroData;

    public GE_BaseHero hero;
}
