/*
 * Holds a built-in gacha group table as parallel arrays and turns it into static_gacha_group_item
 * rows on first request. Entry i of aGachaIDList, aRateList and aContentIDList together form row
 * i, so the arrays must stay aligned. GetGroupData builds the list once and returns the same
 * cached list every time after that.
 */
using System.Collections.Generic;

internal static class Shop_DisChargeData
{
    /// <summary>
    /// Null until the first GetGroupData call; afterwards every caller shares this one list.
    /// </summary>
    public static List<static_gacha_group_item> mGroupDataList;

    /// <summary>
    /// Group each row belongs to; Create_List matches these against a gacha's per-tier group ids.
    /// </summary>
    public static int[] aGachaIDList = new int[]
    {1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 103, 103, 103, 103, 103, 103, 103, 103, 103, 103, 103, 103, 103, 103, 113, 113, 113, 113, 113, 113, 113, 113, 113, 113, 113, 113, 113, 113, 113, 113, 113
    };

    /// <summary>
    /// Weight of each row inside its group; Create_List multiplies it by the tier weight and
    /// divides by the group's sum of these weights.
    /// </summary>
    public static int[] aRateList = new int[]
    {100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 50, 50, 50, 50, 50, 50, 50, 50, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 25, 25, 25, 25, 25, 500, 500, 500, 500, 500, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 25, 25, 25, 25, 25, 1000, 1000, 1000
    };

    /// <summary>
    /// Ball id of each row, used for ball_master lookups and as the key of Create_List's
    /// dictionary.
    /// </summary>
    public static int[] aContentIDList = new int[]
    {3103, 3203, 3303, 3403, 3104, 3204, 3304, 3404, 3105, 3205, 3305, 3405, 3106, 3206, 3306, 3406, 3107, 3207, 3307, 3407, 3108, 3208, 3308, 3408, 3508, 3608, 3109, 3209, 3309, 3409, 3509, 3110, 3210, 3310, 3410, 3610, 5108, 5205, 5308, 5309, 5310, 5404, 5504, 5609, 5101, 5102, 5103, 5104, 5105, 5106, 5107, 5201, 5202, 5203, 5204, 5301, 5302, 5303, 5304, 5305, 5306, 5307, 5401, 5402, 5403, 5501, 5502, 5503, 5601, 5602, 5603, 5604, 5605, 5606, 5607, 5608, 7102, 7202, 7302, 7401, 7402, 7501, 7502, 7602, 7603, 7404, 7305, 7203, 7104, 7504, 7504, 7104, 7203, 7404, 7305, 7102, 7202, 7302, 7401, 7402, 7501, 7502, 7602, 7603, 7102, 7202, 7302, 7401, 7402, 7501, 7502, 7602, 7603, 7404, 7305, 7203, 7104, 7504, 7307, 7106, 7205
    };

    //Comment Key
    public static string[] aCommentList = new string[]
    {
        "monster_29", "monster_343", "monster_81", "monster_341", "monster_31", "monster_334", "monster_338", "monster_332", "monster_53", "monster_283", "monster_281", "monster_287", "monster_302", "monster_107", "monster_297", "monster_109", "monster_89", "monster_91", "monster_355", "monster_93", "monster_97", "monster_347", "monster_349", "monster_41", "monster_47", "monster_45", "monster_97", "monster_347", "monster_349", "monster_41", "monster_47", "monster_45", "monster_97", "monster_347", "monster_349", "monster_41", "monster_75", "monster_129", "monster_77", "monster_133", "monster_131", "monster_21", "monster_63", "monster_67", "monster_79", "monster_7", "monster_79", "monster_79", "monster_23", "monster_327", "monster_149", "monster_71", "monster_317", "monster_119", "monster_129", "monster_55", "monster_15", "monster_15", "monster_61", "monster_17", "monster_15", "monster_51", "monster_111", "monster_65", "monster_155", "monster_115", "monster_61", "monster_47", "monster_319", "monster_319", "monster_319", "monster_319", "monster_329", "monster_5", "monster_47", "monster_51", "monster_1", "monster_123", "monster_133", "monster_3", "monster_27", "monster_13", "monster_11", "monster_19", "monster_193", "monster_159", "monster_173", "monster_175", "monster_167", "monster_185", "monster_185", "monster_167", "monster_175", "monster_159", "monster_173", "monster_1", "monster_123", "monster_133", "monster_3", "monster_27", "monster_13", "monster_11", "monster_19", "monster_193", "monster_1", "monster_123", "monster_133", "monster_3", "monster_27", "monster_13", "monster_11", "monster_19", "monster_193", "monster_159", "monster_173", "monster_175", "monster_167", "monster_185",
        string.Empty,string.Empty,string.Empty
    };

    /// <summary>
    /// Builds only on the first call; the list is created before InitDataList so the fill loop can
    /// add to it.
    /// </summary>
    public static List<static_gacha_group_item> GetGroupData()
    {
        if (Shop_DisChargeData.mGroupDataList == null)
        {
            Shop_DisChargeData.mGroupDataList = new List<static_gacha_group_item>();
            Shop_DisChargeData.InitDataList();
        }
        return Shop_DisChargeData.mGroupDataList;
    }

    private static void InitDataList()
    {
        // Ids count up from 1 in array order, so index 0 becomes row id 1 with gacha_id 1, rate
        // 100 and content_id 3103.
        int id = 1;
        // The loop length comes from aGachaIDList alone, so the rate and content arrays must be at
        // least as long or indexing throws IndexOutOfRangeException.
        for (int i = 0; i < Shop_DisChargeData.aGachaIDList.Length; i++)
        {
            static_gacha_group_item row = new static_gacha_group_item();
            row.id = id;
            row.gacha_id = Shop_DisChargeData.aGachaIDList[i];
            row.rate = Shop_DisChargeData.aRateList[i];
            row.content_id = Shop_DisChargeData.aContentIDList[i];
            // Every row gets type ball.
            row.type = "ball";
            Shop_DisChargeData.mGroupDataList.Add(row);
            id++;
        }
    }
}
