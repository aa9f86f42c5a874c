/*
 * Keeps a list of CountryEntity records in a lazily loaded asset and picks a random subset of
 * them, ordered by area.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
[CreateAssetMenu(fileName = "CountryEntities", menuName = "ConfigSets/CountryEntities")]
public class CountryEntities : ScriptableObject
{
    public List<CountryEntity> Entities;
    public static CountryEntities Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<CountryEntities>("ConfigSets/CountryEntities");
            }
            return _instance;
        }
    }
    private static CountryEntities _instance;
    
    internal List<CountryEntity> GetSortedCountries(int bookAmount)
    {
        List<CountryEntity> rtn=new List<CountryEntity>();
        // The pool holds the indices 0..Count-1; removing each drawn index means no country can be
        // picked twice, so bookAmount must not exceed Entities.Count.
        List<int> remaining = Enumerable.Range(0, Entities.Count).ToList();
        for(int i = 0; i < bookAmount; i++)
        {
            // Random.Range with int arguments excludes the upper bound: with 4 indices left it
            // returns 0..3.
            int ran = Random.Range(0, remaining.Count);
            rtn.Add(Entities[remaining[ran]]);
            remaining.RemoveAt(ran);
        }
        // Sorts largest Area first. With areas 5, 9 and 2 drawn, the result is 9, 5, 2.
        return rtn.OrderByDescending(c => c.Area).ToList();
    }
}
