/// <summary>How a series number is written on a book: Arabic digits, a plain integer, or Chinese numerals.</summary>
public enum NumberType
{
    alabo,
    Integer,
    hanzi,
}

/// <summary>How book names and titles are taken from a data asset's lists: in order or at random.</summary>
public enum RetriveStringType
{
    Order,
    Random,
}

/// <summary>The occasions on which the shop's character speaks; each has its lines in DialogContentSet.</summary>
public enum DialogType
{
    tut,
    account1,
    account2,
    startNewDay,
    endEventDialog,
    enterUpgrade,
    upgradeEnd,
    UpgradeRoleEnd,
    MoneyNotEnough,
    GiveUpRwd,
    IdleContent,
    upgradeTut,
}

/// <summary>The popups PopUp opens; each name is the popup's name in the popup registry.</summary>
public enum PopUpType
{
    Finished,
    CoinFlyEffect,
    shiZhengJiangLi,
    juanJiaJu,
    Setting,
    OfflineRwd,
    Bubble,
    TutBubble,
    RollingMoney,
}

/// <summary>The category of an item row in MstItems.</summary>
public enum MstItemCategory
{
}

/// <summary>Called when a rewarded video ends: true when it was watched to the end.</summary>
public delegate void RewardVideoComplete(bool completed);

/// <summary>Opens a speech bubble and gives back its popup; BubbleMgr queues these.</summary>
public delegate Doozy.Engine.UI.UIPopup PopBubble();
