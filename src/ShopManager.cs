/*
 * Keeps the shop's item catalog. Init clones every item prefab in the designer-assigned groups
 * into one flat instances list, sorted by level within each group, loads each clone from the
 * player's saved ItemData, and sets up three default naked items. Lookups, Buy and Equip all act
 * on these clones rather than on the prefabs. UpdateItems reloads saved data into the existing
 * clones, so Init must run first. Both rebuild the saved group layout when its length no longer
 * matches itemGroups. ReturnAll reparents every clone under the manager and hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// One shop category: its item prefabs, display name, item type and the icon used as a placeholder
/// after its last item.
/// </summary>
[Serializable]
public class ItemGroup
{
    public List<Item> items;
    public string name;
    public Item.Type type;
    public Sprite soonIcon;
}

public class ShopManager : MonoBehaviour , IInitializable, IGameEventListener
{
    public List<ItemGroup> itemGroups = new List<ItemGroup>();

    public Costume nakedCostume;

    public Helmet nakedHelmet;

    public Jetpack nakedjetpack;

    /// <summary>
    /// Clones made in Init, group by group in ascending level order; null until Init has run.
    /// </summary>
    private List<Item> _instances;

    public List<Item> instances { get { return _instances; } }

    /// <summary>
    /// Builds a fresh default save layout that mirrors itemGroups. An item at level 0 is marked
    /// both equipped and purchased, and every other item is marked neither, so in a group with
    /// levels 0, 1 and 2 only the first entry starts owned and worn.
    /// </summary>
    public ItemGroupData[] GetItemData()
    {
        ItemGroupData[] out_Items = new ItemGroupData[itemGroups.Count];  
        for (int i = 0; i < out_Items.Length; i++)
        {
            List<Item> items = itemGroups[i].items;
            ItemData[] data = new ItemData[items.Count];
            for (int j = 0; j < data.Length; j++)
            {
                Item curItem = items[j];
                data[j] = new ItemData() { level = curItem.level,
                    type = curItem.type,
                    equiped = curItem.level == 0,
                    purchased = curItem.level == 0 };
            }
            out_Items[i] = new ItemGroupData() { items = data, type = itemGroups[i].type };
        }
        return out_Items;
    }

    /// <summary>
    /// Counts the clones the player can afford but has not yet purchased.
    /// </summary>
    public int GetEventCount()
    {
        int val = 0;
        foreach (Item item in _instances)
        {
            if (Game.Player.CanAfford(item.price))
            {
                if(!item.purchased)
                    val++;
            }
        }
        return val;
    }




    /// <summary>
    /// These static helpers pass the item's attribute level of the matching type to the player's
    /// passive level.
    /// </summary>
    public static void PassiveMagnetEffect(Item item)
    {
        Game.Player.AddPassiveMagnetLevel(item.GetAttributeLevel(ItemAttribute.Type.Magnet));
    }

    public static void PassiveShieldEffect(Item item)
    {
        Game.Player.AddPassiveShieldLevel(item.GetAttributeLevel(ItemAttribute.Type.Shield));
    }

    public static void PassiveSpeedEffect(Item item)
    {
        Game.Player.AddPassivSpeedLevel(item.GetAttributeLevel(ItemAttribute.Type.Speed));
    }

    /// <summary>
    /// Returns the first equipped clone that is a T, or null when none is equipped.
    /// </summary>
    public T GetEquipped<T>() where T : Item
    {
        Item item = _instances.Find(j =>
        {
            return j.equipped && j is T;
        });
        return item as T;
    }

    /// <summary>
    /// Returns the first clone matching both level and type, or null.
    /// </summary>
    public Item Get(int level, Item.Type type)
    {
        return _instances.Find(i => i.level == level && i.type == type);
    }

    /// <summary>
    /// Linear search by id. Returns null when no clone has that id.
    /// </summary>
    public Item Get(string id)
    {
        for (int i = 0; i < _instances.Count; i++)
        {
            if (instances[i].id == id)
                return instances[i];
        }
        return null;
    }

    /// <summary>
    /// Maps a prefab to its live clone by id, so callers holding prefabs see the current purchased
    /// and equipped state.
    /// </summary>
    public Item Get(Item prefab)
    {
        for (int i = 0; i < _instances.Count; i++)
        {
            if (instances[i].id == prefab.id)
            {
                return instances[i];
            }
        }
        return null;
    }

    public void Init()
    {
        // set up naked items
        nakedCostume = Instantiate(nakedCostume);
        nakedHelmet = Instantiate(nakedHelmet);
        nakedjetpack = Instantiate(nakedjetpack);

        nakedCostume.Init();
        nakedHelmet.Init();
        nakedjetpack.Init();

        // Naked items are always loaded as purchased, unequipped and level 1, independent of the
        // player's save.
        nakedCostume.Load(new ItemData()
        {
            equiped = false,
            level = 1,
            type = Item.Type.Costume,
            purchased = true
        });
        nakedHelmet.Load(new ItemData()
        {
            equiped = false,
            level = 1,
            type = Item.Type.Helmet,
            purchased = true
        });
        nakedjetpack.Load(new ItemData()
        {
            equiped = false,
            level = 1,
            type = Item.Type.Jetpack,
            purchased = true
        });

        nakedCostume.gameObject.SetActive(false);
        nakedHelmet.gameObject.SetActive(false);
        nakedjetpack.gameObject.SetActive(false);

        PlayerStats stats = Game.playerStats;
        _instances = new List<Item>();

        // When there is no saved group layout, or its group count differs from itemGroups, the
        // whole saved array is replaced with the defaults from GetItemData.
        if (stats.itemGroups == null || stats.itemGroups.Length != itemGroups.Count)
            stats.itemGroups = GetItemData();

        for(int i = 0; i < itemGroups.Count; i++)
        {
            ItemGroup group = itemGroups[i];
            // Sorts the prefab list in place by ascending level, so clones are created and stored
            // in level order.
            group.items.Sort(delegate (Item s1, Item s2)
            {
                return s1.level.CompareTo(s2.level);
            });
            for (int j = 0; j < group.items.Count; j++)
            {
                Item item = group.items[j];
                // An item with no save entry gets one added, so every clone is loaded with data.
                ItemData data = Game.playerStats.GetItemData(item);
                if (data == null)
                    data = Game.playerStats.AddItemData(item);
                Item itemClone = Instantiate(item);

                // Each clone is parented under the manager, initialized and hidden before its
                // saved state is applied.
                itemClone.transform.SetParent(transform);
                itemClone.Init();
                itemClone.gameObject.SetActive(false);
                itemClone.Load(data);

                instances.Add(itemClone);
            }
        }
    }

    /// <summary>
    /// Puts the naked items and all clones back under the manager and deactivates them.
    /// </summary>
    public void ReturnAll()
    {
        nakedCostume.transform.SetParent(transform);
        nakedCostume.gameObject.SetActive(false);

        nakedHelmet.transform.SetParent(transform);
        nakedHelmet.gameObject.SetActive(false);

        nakedjetpack.transform.SetParent(transform);
        nakedjetpack.gameObject.SetActive(false);

        for (int i = 0; i < instances.Count; i++)
        {
            Item item = instances[i];
            item.transform.SetParent(transform);
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Repeats Init's pass over the groups, but reloads saved data into the existing clones,
    /// matched to their prefabs by id, instead of creating new ones.
    /// </summary>
    public void UpdateItems()
    {
        PlayerStats stats = Game.playerStats;
        if (stats.itemGroups == null || stats.itemGroups.Length != itemGroups.Count)
            stats.itemGroups = GetItemData();
        for (int i = 0; i < itemGroups.Count; i++)
        {
            ItemGroup group = itemGroups[i];
            group.items.Sort(delegate (Item s1, Item s2)
            {
                return s1.level.CompareTo(s2.level);
            });
            for (int j = 0; j < group.items.Count; j++)
            {
                Item item = group.items[j];
                ItemData data = Game.playerStats.GetItemData(item);
                if (data == null)
                    data = Game.playerStats.AddItemData(item);
                Item itemClone = instances.Find(ins => ins.id == item.id);
                itemClone.Load(data);
            }
        }
    }

    /// <summary>
    /// When affordable, records the purchase, marks the item purchased, charges the price and
    /// checks three achievements, then returns true. It does not equip the item. Otherwise it plays
    /// the denied sound, shows a dialog whose confirm action opens the in-app purchase menu, and
    /// returns false.
    /// </summary>
    public bool Buy(Item item)
    {
        if (Game.Player.CanAfford(item.price))
        {
            Game.playerStats.totalItemPurchased++;

            Game.playerStats.gemsSpentInStore += item.price;
            // The spend total is cumulative. For example, 99,500 already spent plus a 600 purchase
            // gives 100,100, which unlocks the achievement. Every later purchase calls the unlock
            // again.
            if (Game.playerStats.gemsSpentInStore >= 100000)
            {
                GooglePlayServices.UnlockAchievement("ACHIEVEMENT_ID_GEMS_SPENT");
            }
            Game.SoundManager.Play(Game.SoundManager.purchaseSound);
            item.purchased = true;
            Game.Player.Pay(item.price);
            // Checked after every purchase, whatever the item type.
            if (BumUnlocked())
            {
                GooglePlayServices.UnlockAchievement("ACHIEVEMENT_ID_BUM_UNLOCKED");
            }

            if (item.type == Item.Type.Jetpack)
            {
                // Counts all purchased jetpack clones, including the one just bought. The third
                // one triggers the achievement.
                if (_instances.FindAll(ig => ig.type == Item.Type.Jetpack && ig.purchased).Count >= 3)
                {
                    GooglePlayServices.UnlockAchievement("ACHIEVEMENT_ID_JETPACKS");
                }
            }

            return true;
        }
        Game.SoundManager.Play(Game.SoundManager.deniedSound);
        Game.UI.dialog.ShowDialog(Local.__("Not enough gems.\r\nDo you want to see our offers?"), delegate ()
        {
            Game.UI.inAppPurchaseMenu.Show(true);
        }, null);
        return false;
    }

    /// <summary>
    /// True when both the level-2 costume clone and the level-2 helmet clone are purchased.
    /// </summary>
    bool BumUnlocked()
    {
        Item costume = instances.Find(i => i.level == 2 && i.type == Item.Type.Costume);
        Item helmet = instances.Find(i => i.level == 2 && i.type == Item.Type.Helmet);
        return costume.purchased && helmet.purchased;
    }

    /// <summary>
    /// Unequips the first equipped clone of the same type (the loop stops after one), marks the
    /// outfit as changed, equips the item and saves. If the item was already equipped, it is
    /// cleared and then set again.
    /// </summary>
    public void Equip(Item item)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            Item curItem = instances[i];
            if (item.type == curItem.type && curItem.equipped)
            {
                curItem.equipped = false;
                break;
            }
        }
        Game.SoundManager.Play(Game.SoundManager.equipSound);
        Game.Player.changedOutFit = true;
        item.equipped = true;
        Game.SaveProgress();
    }
}
