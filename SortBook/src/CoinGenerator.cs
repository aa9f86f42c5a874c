/*
 * Spawns batches of flying coin or gem rewards under this object, tracks them until each reaches
 * its target, then runs the finish callbacks. Init picks batches from its coin and gem counts and
 * stores the callbacks. A coroutine spawns one reward every intervalTime seconds, and Update
 * removes landed rewards with a ding. When the list empties, EndFlying waits, fires endFlyingAnima
 * once and then calls closePop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CoinGenerator : MonoBehaviour
{
    public const int CoinNum = 10;

    [SerializeField]
    AudioClip[] dings;
    AudioSource audioSource;
    /// <summary>
    /// Rewards left to spawn. Every running generateCoins coroutine shares this counter, so a new
    /// Generate resets it for all of them.
    /// </summary>
    int coinNum;

    public CoinRwd coinRWDPref;
    public CoinRwd gemRWDPref;
    
    public UnityAction endFlyingAnima;
    private UnityAction closePop;

    void Start()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        refresh();
    }

    void Generate(int type)
    {
        coinNum = CoinNum;
        StartCoroutine(generateCoins(type));
    }

    System.Collections.IEnumerator generateCoins(int type)
    {
        // coinNum only drops when a prefab exists and a reward is spawned; with neither prefab
        // set, the loop keeps waiting.
        while (coinNum > 0)
        {
            yield return new WaitForSeconds(intervalTime);

            CoinRwd coin = null;
            // Type 0 prefers the coin prefab and falls back to the gem prefab; type 1 only uses
            // the gem prefab.
            if(type==0)
            {
                if (coinRWDPref != null)
                    coin = Instantiate(coinRWDPref, transform);
                else if(gemRWDPref != null)
                    coin = Instantiate(gemRWDPref, transform);
            }
            else if(gemRWDPref != null)
                coin = Instantiate(gemRWDPref, transform);
            
            if (coin != null)
            {
                coin.StartMove(type, CoinTransform());
                coin.gameObject.SetActive(true);
                flyRwds.Add(coin);
                coinNum--;
            }

        }

    }

    Transform CoinTransform()
    {
        return SortBook.UIRoot.Instance.CoinTransform();
    }

    internal void Init(int coin, int gem, UnityAction animaFinished, UnityAction closePop)
    {

        if (coin > 0)
        {
            Generate(0);
        }

        if (gem > 0)
        {
            Generate(1);
        }

        // With nothing to fly, the callback runs at once and is nulled, so it is not also queued
        // for EndFlying.
        if (coin==0  && gem == 0)
        {
            if (animaFinished != null)
            {
                animaFinished();
            }
            animaFinished = null;
        }


        endFlyingAnima += animaFinished; 
        
        this.closePop += closePop;
    }

    readonly float closePopInterval = 0.5f;
    public float intervalTime = 0.1f;
    private List<CoinRwd> flyRwds = new List<CoinRwd>();
    private void Remove(int type, int index)
    {
        // type indexes dings, so there must be a clip for each reward type used: 0 for coins, 1
        // for gems.
        audioSource.PlayOneShot(dings[type]);
        flyRwds.RemoveAt(index);
        if (flyRwds.Count == 0)
        {
            StartCoroutine(EndFlying());
        }
    }

    System.Collections.IEnumerator EndFlying()
    {
        yield return 0;

        yield return new WaitForSeconds(closePopInterval);
        
        if (endFlyingAnima != null)
        {
            endFlyingAnima();
			refresh();
            endFlyingAnima = null;
        }

        closePop?.Invoke();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            Generate(0);

        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            Generate(1);
        }

        int c = flyRwds.Count;
        for (int i = 0; i < c; i++)
        {
            CoinRwd coin = flyRwds[i];
            // RemoveAt shifts later items down, so c and i are decremented to check the next
            // reward at the same index.
            if (coin.HasMovedTarget)
            {
                Remove(coin.Type, i);
                c--;
                i--;
            }
        }
    }

  

    void refresh()
    {
        
    }
}
