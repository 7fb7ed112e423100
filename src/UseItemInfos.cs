/*
 * Keeps item counts in a two-level map, keyed by type and then by id. Adding an existing type/id
 * pair replaces its count rather than summing it. GetItemList flattens the map into TypeIdCount
 * entries, and UseItemCount counts distinct type/id pairs, not amounts.
 */
using System;
using System.Collections.Generic;

public class UseItemInfos
{
    private Dictionary<int, Dictionary<int, int>> _dictionary = new Dictionary<int, Dictionary<int, int>>();

    public event Action OnChangeEvent;

    public int UseItemCount
    {
        get
        {
            int count = 0;
            foreach (Dictionary<int, int> dictionary in this._dictionary.Values)
            {
                count += dictionary.Count;
            }
            return count;
        }
    }

    public List<TypeIdCount> GetItemList()
    {
        List<TypeIdCount> list = new List<TypeIdCount>();
        foreach (KeyValuePair<int, Dictionary<int, int>> typePair in this._dictionary)
        {
            foreach (KeyValuePair<int, int> idPair in typePair.Value)
            {
                list.Add(new TypeIdCount(typePair.Key, idPair.Key, idPair.Value));
            }
        }
        return list;
    }

    public void Clear()
    {
        this._dictionary.Clear();
        
    }

    public void Add(List<RUseItem> useiteminfos)
    {
        for (int i = 0; i < useiteminfos.Count; i++)
        {
            // Every entry from this overload is filed under COST_TYPE.USE_ITEM, whatever the item
            // is.
            Add(new TypeIdCount((int)COST_TYPE.USE_ITEM, useiteminfos[i].item_id, useiteminfos[i].amount));
        }
    }

    public void Add(TypeIdCount useiteminfo)
    {
        if (!this._dictionary.ContainsKey(useiteminfo.Type))
        {
            this._dictionary.Add(useiteminfo.Type, new Dictionary<int, int>());
        }

        if (!this._dictionary[useiteminfo.Type].ContainsKey(useiteminfo.Id))
        {
            this._dictionary[useiteminfo.Type].Add(useiteminfo.Id, useiteminfo.Count);
        }
        else
        {
            // Example: adding (type 1, id 5, count 3) and then (1, 5, 7) leaves GetData(1, 5) at 7
            // and UseItemCount at 1.
            this._dictionary[useiteminfo.Type][useiteminfo.Id] = useiteminfo.Count;
        }
    }

    public int GetData(int itemtype, int itemid)
    {
        if (this._dictionary.ContainsKey(itemtype) && this._dictionary[itemtype].ContainsKey(itemid))
        {
            return this._dictionary[itemtype][itemid];
        }
        // An unknown type or id both give 0, the same result as a stored count of 0.
        return 0;
    }
}
