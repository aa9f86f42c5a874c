/*
 * Shows the room's bought decorations and reward furniture and reacts to UpgradeScenery's
 * OnUpgrage event. init snapshots the bought and reward counts from SaveData, hides every item,
 * then shows the bought decorations in order plus any reward furniture already unlocked. On each
 * upgrade, updateUI compares the saved counts with those snapshots and levels up the newly added
 * decoration. It also delivers a reward item whose required decoration level has been reached,
 * plays an effect just above it, and refreshes the UI. curUpgradeRole records whether the most
 * recently picked item is a DeskRole.
 */
using DG.Tweening;
using I2.Loc;
using SortBook;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneryUI : MonoBehaviour
{
    [Serializable]
    public struct upgradeThings
    {
        public GameObject obj;
        public LocalizedString _name;
        public int price;
    }
    [SerializeField] ParticleSystem upgradeEffect;
    /// <summary>
    /// Decorations bought with money, in purchase order; DecorationAmount counts how many from the
    /// front are owned.
    /// </summary>
    [SerializeField] private List<UpgradeThing> moneyLvUp;

    /// <summary>
    /// Reward furniture, each gated by its GetDeliverRwdLevel and its locked state.
    /// </summary>
    [SerializeField] private List<UpgradeThing> furnitrueRwdLvUp;

    
    [SerializeField] int layerInterval;
    int lastDecoID;
    int lastRwdDecoID;

    bool curUpgradeRole;//用來判斷現在升級的東西是不是角色

    void Awake()
    {
        
    }

    /// <summary>
    /// Editor tool that gives each child a falling sorting order from -1 (an interval of 10 gives
    /// -1, -11, -21) and an ID of child index plus one. A child without an UpgradeThing throws on
    /// the null component and is skipped, yet still uses up an ID, while the sorting order steps
    /// only for handled children.
    /// </summary>
    [ContextMenu("orderLayer")]
    public void OrderLayer()
    {
        var amount = transform.childCount;
        int layerOrder = -1;
        int id = 1;

        for (int i = 0; i < amount; i++)
        {
            try
            {

                var t = transform.GetChild(i).GetComponent<UpgradeThing>();
                t.SetLayerOrder(layerOrder);
                layerOrder -= layerInterval;
                t.SetId(id);
            }
            catch (Exception)
            {
            }
            id += 1;

        }
    }


    void Start()
    {
        init();
        UpgradeScenery.Instance.OnUpgrage += updateUI;

    }

    void OnDestroy()
    {
        // Unity's overloaded null check avoids touching an already destroyed UpgradeScenery during
        // teardown.
        if (UpgradeScenery.Instance)
        {
            UpgradeScenery.Instance.OnUpgrage -= updateUI;
        }
    }


    void Update()
    {

    }
    
    void init()
    {
        lastDecoID = SaveData.playerData.DecorationAmount;
        lastRwdDecoID = SaveData.playerData.RwdDecorationAmount;

        var amount = moneyLvUp.Count;
        for (int i = 0; i < amount; i++)//先全部關掉
            moneyLvUp[i].Disable();


        amount =  furnitrueRwdLvUp.Count;
        for (int i = 0; i < amount; i++)//先全部關掉
            furnitrueRwdLvUp[i].Disable();






        amount = SaveData.playerData.DecorationAmount;
        for (int i = 0; i < amount; i++)//打開裝潢的東西
            moneyLvUp[i].InitByOrder();

        amount = furnitrueRwdLvUp.Count;
        for (int i = 0; i < amount; i++)//打開家具獎勵
            furnitrueRwdLvUp[i].InitByState();

    }


    internal (int cost, LocalizedString name) CurDecoInfo()
    {
        int cur = SaveData.playerData.DecorationAmount;

        // Clamps so a fully bought list still reports its last item: with 10 items and 10 bought,
        // the index is 9.
        cur = Mathf.Clamp(cur, 0, moneyLvUp.Count - 1);
        return (moneyLvUp[cur].Price(), moneyLvUp[cur].ObjName());
    }

    internal bool CurUpgradeIsRole()
    {
        return curUpgradeRole;
    }

    void updateUI()
    {
        int cur = SaveData.playerData.DecorationAmount;
        if (lastDecoID != cur)
        {
            lastDecoID = cur;
            // The newest bought item sits at index count-1, so a count of 3 picks moneyLvUp[2].
            var t = getNewDecoration(cur,moneyLvUp);//找新的裝潢
            t.LevelUp();
            showEffect(t, t.transform.position);
        }



        var amount = SaveData.playerData.RwdDecorationAmount;
        if (lastRwdDecoID != amount)//發放家具獎勵(主角獎勵不發放)
        {
            lastRwdDecoID = amount;
            var t = getNewDecoration(amount,furnitrueRwdLvUp);//找新的裝飾品

            if (checkIfCanDeliver(cur,t))//如果新的家具，可以發放那就發放
            {
                t.LevelUp();
                t.SaveState();
                showEffect(t, t.transform.position);
            }
            else//如果家具不能發放(表示等級不夠)
            {
                t = getCanDeliverEventRwd(cur);//看有沒有家具可以發放
                if (t != null)
                {
                    t.LevelUp();
                    t.SaveState();
                    showEffect(t, t.transform.position);
                }

            }
        }

        UIRoot.Instance.UpdateUIData();
    }

    private void showEffect(UpgradeThing target,Vector3 targetPos)
    {
        upgradeEffect.transform.position = new Vector3(targetPos.x,targetPos.y, upgradeEffect.transform.position.z);

        int layer = GetEffectLayer(target);//取得特效該播放在哪一層
        SetEffectLayer(upgradeEffect.transform,layer);
        upgradeEffect.Play();
    }


    private UpgradeThing getCanDeliverEventRwd(int amount)
    {
        var count = furnitrueRwdLvUp.Count;

        UpgradeThing t = null;

        for (int i = 0; i < count; i++)
        {
            // Picks the first reward item in list order that is still locked and whose required
            // level is at or below amount.
            if (furnitrueRwdLvUp[i].GetDeliverRwdLevel() <= amount && furnitrueRwdLvUp[i].Locked())
            {
                t = furnitrueRwdLvUp[i];
                curUpgradeRole = t is DeskRole;
                break;
            }
        }

        return t;
    }

    internal int FurnitureBuyCount()
    {
        return moneyLvUp.Count;
    }

    UpgradeThing getNewDecoration(int amount,List<UpgradeThing> _targets)
    {
        // Precondition: amount is at least 1, since the item is read at amount-1.
        var t = _targets[amount - 1];
        curUpgradeRole = t is DeskRole;
        return t;
    }

    bool checkIfCanDeliver(int curUpgradeLv,UpgradeThing _t)
    {
        bool locked = _t.Locked();

        return _t.GetDeliverRwdLevel() <= curUpgradeLv && locked;
    }

    /// <summary>
    /// The search also sets curUpgradeRole as a side effect.
    /// </summary>
    public bool HasCanDeliverEventRwd()
    {
        return getCanDeliverEventRwd(SaveData.playerData.DecorationAmount) != null;
    }

    public void OnClickUpgrade()
    {
        if (UpgradeFull())
            return;

            UpgradeScenery.Instance.Upgrade(back2MainView);
        
    }

    private bool UpgradeFull()
    {
        return SaveData.playerData.DecorationAmount >= moneyLvUp.Count;
    }

    void back2MainView()
    {
        UIRoot.Instance.Switch2MainView();
    }

    int GetEffectLayer(UpgradeThing target)
    {
        // One above the target's order, so the effect draws in front of it.
        return target.GetSortingOrder() + 1;
    }

    void SetEffectLayer(Transform effect,int layer)
    {
        var childs = effect.childCount;
        // The root and every direct child need a ParticleSystemRenderer; deeper descendants keep
        // their order.
        effect.GetComponent<ParticleSystemRenderer>().sortingOrder = layer;
        for (int i = 0; i < childs; i++)
        {
            effect.transform.GetChild(i).GetComponent<ParticleSystemRenderer>().sortingOrder = layer;
        }
    }

    public int FurnitureRwdCount()
    {
        return furnitrueRwdLvUp.Count;
    }
}
