/*
 * Desk character that talks through popup bubbles and changes its outfit as it is upgraded. Each
 * level reskins Spine slots by cloning template-skin attachments with new sprites, then repacks
 * the skin into a runtime atlas. Price and ObjName read the current level's entry in upgradeItems.
 * InitByOrder and LevelUp apply the style for the current level and then advance it, so each call
 * applies the next level in turn.
 */
using Doozy.Engine.UI;
using Spine;
using Spine.Unity;
using Spine.Unity.AttachmentTools;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using System;

public class DeskRole : UpgradeThing
{
    /// <summary>
    /// One upgrade step: its localized display name and its cost.
    /// </summary>
    [Serializable]
    public struct upgradeItem
    {
        public LocalizedString item;
        public int cost;
    }

    [SerializeField] private float closeDialog = 2.5f;

    [SerializeField] private Camera _cam;
    [SerializeField] private Transform pos1;
    [SerializeField] private Transform pos2;
    private Animator _animator;

    public static DeskRole Instance;

    [SerializeField] SkeletonAnimation skeletonAnimation;
    Skeleton skeleton;
    Skin customSkin; // For adding addition body parts at runtime.
    Skin templateSkin; // For testing basesprite and a clean custom skin.

    /// <summary>
    /// Name of the skin looked up in Awake; every change call edits this skin's attachments in
    /// place.
    /// </summary>
    [SpineSkin] public string templateSkinName = "template";
    BoundingBoxFollower bbFollower;
    Texture2D runtimeAtlas;
    Material runtimeMaterial;
    Material sourceMaterial;

    public bool repack = true;
    [Header("body Sprites")]
    public Sprite bodySp_Vest;
    [Header("body Sprites")]
    public Sprite bodySp_Shirt;
    [Header("body Sprites")]
    public Sprite bodySp_suit;
    public Sprite glassSp;
    public Sprite hatSp;
    public Sprite BigArmSp_Shirt;
    public Sprite BigArmSp_Vest;
    public Sprite BigArmSp_suit;
    public Sprite SmallArmSp_Shirt;
    public Sprite SmallArmSp_suit;
    public Sprite lingDaiSp;

    [Header("body slot,key")]
    [SpineSlot] public string bodySlot = "shenzi";
     [SpineAttachment(slotField: "bodySlot", skinField: "templateSkinName")] public string bodyKey;

    [SpineSlot] public string leftBigArmSlot = "dabi";
    [SpineAttachment(slotField: "leftBigArmSlot", skinField: "templateSkinName")] public string leftBigArmKey;

    [SpineSlot] public string leftSmallArmSlot = "xiaobi";
    [SpineAttachment(slotField: "leftSmallArmSlot", skinField: "templateSkinName")] public string leftSmallArmKey;

    [SpineSlot] public string rightBigArmSlot = "dabi2";
    [SpineAttachment(slotField: "rightBigArmSlot", skinField: "templateSkinName")] public string rightBigArmKey;

    [SpineSlot] public string rightSmallArmSlot = "xiaobi2";
    [SpineAttachment(slotField: "rightSmallArmSlot", skinField: "templateSkinName")] public string rightSmallArmKey;

    [SpineSlot] public string glassSlot = "yanjing";
    [SpineAttachment(slotField: "glassSlot", skinField: "templateSkinName")] public string glassKey;

    [SpineSlot] public string hatSlot = "maozi";
    [SpineAttachment(slotField: "hatSlot", skinField: "templateSkinName")] public string hatKey;

    [SpineSlot] public string lingDaiSlot = "lingdai";
    [SpineAttachment(slotField: "lingDaiSlot", skinField: "templateSkinName")] public string lingdaiKey;

    /// <summary>
    /// Next level to apply. Price and ObjName clamp it into the upgradeItems range and store the
    /// clamped value back.
    /// </summary>
    private int lv = 0;

    private bool initialized = false;
    private int initTimes = 0;

    //可升級 Start

    [SerializeField]
    private List<upgradeItem> upgradeItems;
    //可升級 End

    UIPopup _curDialog;

    /// <summary>
    /// Caches the skeleton, the renderer's material used as the clone source, and the template
    /// skin; change relies on all three.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _animator = GetComponent<Animator>();

        customSkin = new Skin("custom skin");
        skeleton = skeletonAnimation.Skeleton;
        sourceMaterial = skeletonAnimation.GetComponent<MeshRenderer>().material;

        templateSkin = skeleton.Data.FindSkin(templateSkinName);
    }

    /// <summary>
    /// Projects the pos1 anchor through _cam into screen pixels; ScreenPosRight does the same for
    /// pos2.
    /// </summary>
    public Vector2 ScreenPosLeft()
    {
        return _cam.WorldToScreenPoint(pos1.position);
    }

    public Vector2 ScreenPosRight()
    {
        return _cam.WorldToScreenPoint(pos2.position);
    }

    /// <summary>
    /// Fires an animator trigger chosen by dialog type (unlisted types fire none), then opens a
    /// bubble and keeps it so CloseCurDialog can hide it.
    /// </summary>
    internal void Talk(DialogType _type, int dir = 1)
    {
        switch (_type)
        {
            case DialogType.account1:
                _animator.SetTrigger("thumbUp");
                break;
            case DialogType.startNewDay:
                _animator.SetTrigger("newDay");
                break;
            case DialogType.tut:
            case DialogType.endEventDialog:
            case DialogType.enterUpgrade:
            case DialogType.upgradeEnd:
            case DialogType.GiveUpRwd:
                _animator.SetTrigger("eventActions");
                break;
        }

        _curDialog=  PopUp.ShowNormalBubble(_type,closeDialog,dir);
    }

    public void CloseCurDialog()
    {
        // Does nothing when no bubble has been opened yet.
        _curDialog?.Hide(false);
    }


    void Apply()
    {
    }
    /// <summary>
    /// Replaces one slot attachment in the template skin with a clone remapped to sp, then
    /// reapplies the skin and setup pose. It then repacks the skin into runtimeAtlas, and the out
    /// parameter replaces sourceMaterial with the repacked material, so later calls clone from that
    /// material.
    /// </summary>
    void change(string slot,string key, Sprite sp)
    {
        int slotIdx = skeleton.FindSlotIndex(slot);
        Attachment sourceAttachment = templateSkin.GetAttachment(slotIdx, key);
        Attachment newAttachment = sourceAttachment.GetRemappedClone(sp, sourceMaterial, true, true);
        templateSkin.SetAttachment(slotIdx, key, newAttachment);

        skeleton.SetSkin(templateSkin);
        skeleton.SetSlotsToSetupPose();
        // Update(0) applies the new pose at once without advancing animation time.
        skeletonAnimation.Update(0);

        AtlasUtilities.GetRepackedSkin(templateSkin, templateSkinName,
                                       sourceMaterial, out sourceMaterial,
                                       out runtimeAtlas, 1024, 2, TextureFormat.RGBA32);
    }

    public override int GetSortingOrder()
    {
        return skeletonAnimation.GetComponent<MeshRenderer>().sortingOrder;
    }

    //可升級

    public override int Price()
    {
        // Writes the clamped value back, so past the last upgrade the last item's cost keeps being
        // returned. For example, with 6 items and lv 7, lv becomes 5.
        lv = Mathf.Clamp(lv, 0, upgradeItems.Count - 1);

        return upgradeItems[lv].cost;
    }

    public override LocalizedString ObjName()
    {
        lv = Mathf.Clamp(lv, 0, upgradeItems.Count - 1);

        return upgradeItems[lv].item;
    }
    /// <summary>
    /// setStyle(-1) is a no-op case, so disabling leaves the current outfit as it is.
    /// </summary>
    public override void Disable()
    {
        setStyle(-1);
    }
    public override void InitByOrder()
    {
        setStyle(lv);
        addLv();
    }
    void addLv()
    {
        lv++;
    }
    /// <summary>
    /// Levels add layers: 0 sets the vest body and upper arms, 1 the shirt with all four arm parts,
    /// 2 the suit, 3 the lingDai slot, 4 the glasses and 5 the hat. -1 and other values change
    /// nothing. Each case touches only its own slots, so earlier layers stay unless they are
    /// overwritten.
    /// </summary>
    void setStyle(int lv)
    {
        switch (lv)
        {
            case -1:
                break;
            case 0:
                change(bodySlot, bodyKey, bodySp_Vest);
                change(leftBigArmSlot, leftBigArmKey, BigArmSp_Vest);
                change(rightBigArmSlot, rightBigArmKey, BigArmSp_Vest);
                Apply();
                break;
            case 1:
                //T恤+袖子
                change(bodySlot, bodyKey, bodySp_Shirt);
                change(leftBigArmSlot, leftBigArmKey, BigArmSp_Shirt);
                change(rightBigArmSlot, rightBigArmKey, BigArmSp_Shirt);
                change(leftSmallArmSlot, leftSmallArmKey, SmallArmSp_Shirt);
                change(rightSmallArmSlot, rightSmallArmKey, SmallArmSp_Shirt);
                break;
            case 2:
                change(bodySlot, bodyKey, bodySp_suit);
                change(leftBigArmSlot, leftBigArmKey, BigArmSp_suit);
                change(rightBigArmSlot, rightBigArmKey, BigArmSp_suit);
                change(leftSmallArmSlot, leftSmallArmKey, SmallArmSp_suit);
                change(rightSmallArmSlot, rightSmallArmKey, SmallArmSp_suit);
                break;
            case 4:
                change(glassSlot, glassKey, glassSp);
                break;
            case 5:
                change(hatSlot, hatKey, hatSp);
                break;
            case 3:
                change(lingDaiSlot, lingdaiKey, lingDaiSp);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Applies the style for the current lv and then increments it, the same steps as InitByOrder.
    /// </summary>
    public override void LevelUp()
    {
        setStyle(lv);

        addLv();
    }
}
