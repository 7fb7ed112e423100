/*
 * Shows a unit's stats in text labels and colors them. Each Set_Value overload converts its input
 * and passes it down to the string overload, which writes the labels and applies colors. The int
 * overload records its values in Status_Values. Set_Diff_Values subtracts those values from
 * another monster's stats to show colored, signed differences. The parameterless overload
 * redisplays the recorded values as plain numbers.
 */
using UnityEngine;

using UnityEngine.UI;

public class Status_UI : MonoBehaviour
{
    [UnityEngine.SerializeField]
    private Text lb_Att;
    [UnityEngine.SerializeField]
    private Text lb_Hp;
    [UnityEngine.SerializeField]
    private Text lb_Luk;
    [UnityEngine.SerializeField]
    private Text lb_Def;
    [UnityEngine.SerializeField]
    private Text lb_Sp;
    [UnityEngine.SerializeField]
    private Text[] Status_title;

    /// <summary>
    /// Entries are in TYPE order, since Set_Color indexes them by (int)TYPE. Status_title[i] also
    /// takes entry i, so Status_title must not be longer than this array. As a serialized field,
    /// the inspector value replaces this initializer.
    /// </summary>
    [UnityEngine.SerializeField]
    private Color[] Status_Colors = new Color[6]
    {
        Color.blue,              // Att
        new Color(165,255,137),  // Hp
        new Color(255,252,141),  // Spd
        new Color(255,199,235),  // Luk
        new Color(143,176,255),  // Def
        new Color(232,129,255),  // Sp
    };

    /// <summary>
    /// Baseline for Set_Diff_Values and the parameterless Set_Value. It starts as all zeros until
    /// the int overload stores values.
    /// </summary>
    private int[] Status_Values = new int[6];

    /// <summary>
    /// Order matches Status_Colors and Status_Values; END equals the count, six.
    /// </summary>
    public enum TYPE
    {
        ATT,
        HP,
        SPD,
        LUK,
        DEF,
        SP,
        END
    }

    /// <summary>
    /// Puts plain numbers back, for example after a diff display.
    /// </summary>
    public void Set_Value()
    {
        Set_Value(
            Status_Values[0].ToString(),
            Status_Values[1].ToString(),
            Status_Values[2].ToString(),
            Status_Values[3].ToString(),
            Status_Values[4].ToString(),
            Status_Values[5].ToString());
    }

    public void Set_Value(MonsterInfo monsterinfo)
    {
        Set_Value(
          monsterinfo.att.Value,
          monsterinfo.hp.Value,
          monsterinfo.speed.Value,
          monsterinfo.luck.Value,
          monsterinfo.def.Value,
          monsterinfo.sp.Value);
    }

    public void Set_Value(ItemInfo iteminfo)
    {
        Set_Value(
            iteminfo.Attack.Value,
            iteminfo.Hp.Value,
            iteminfo.Speed.Value,
            iteminfo.Lucky.Value,
            iteminfo.Defend.Value,
            iteminfo.sp.Value);
    }

    public void Set_Value(int[] values)
    {
        // Any array without exactly six values is ignored and the labels keep their text.
        if (values.Length != 6)
        {
            return;
        }
        Set_Value(
            values[0],
            values[1],
            values[2],
            values[3],
            values[4],
            values[5]
            );
    }


    public void Set_Value(
        int att,
        int hp,
        int spd,
        int luk,
        int def,
        int sp)
    {
        // Only this overload updates the stored baseline; string calls leave it untouched.
        Status_Values[0] = att;
        Status_Values[1] = hp;
        Status_Values[3] = luk;
        Status_Values[4] = def;
        Status_Values[5] = sp;

        Set_Value(
            att.ToString(),
            hp.ToString(),
            spd.ToString(),
            luk.ToString(),
            def.ToString(),
            sp.ToString());
    }

    public void Set_Value(
        string att,
        string hp,
        string spd,
        string luk,
        string def,
        string sp)
    {
        lb_Att.text = att;
        lb_Hp.text = hp;
        lb_Luk.text = luk;
        lb_Def.text = def;
        lb_Sp.text = sp;
        // Colors are reapplied on every update, including diff displays.
        Set_Color();
    }

    public void Set_Diff_Values(MonsterInfo diff_monster)
    {
        // Example: stored attack 100 against 120 shows a green "+20", against 90 a red "-10", and
        // an equal value a white "0".
        int att = diff_monster.att.Value - Status_Values[0];
        int hp = diff_monster.hp.Value - Status_Values[1];
        int spd = diff_monster.speed.Value - Status_Values[2];
        int luk = diff_monster.luck.Value - Status_Values[3];
        int def = diff_monster.def.Value - Status_Values[4];
        int sp = diff_monster.sp.Value - Status_Values[5];

        Set_Value(
            convert_to_color(att),
            convert_to_color(hp),
            convert_to_color(spd),
            convert_to_color(luk),
            convert_to_color(def),
            convert_to_color(sp));
    }

    private string convert_to_color(int value)
    {
        // The color tags take effect only when the Text component has rich text enabled. A
        // negative value gets its minus sign from the number itself.
        string Return_Data = "<color={0}>{1}{2}</color>";
        string convert_string = string.Empty;
        string color_string = string.Empty;
        if (value < 0)
        {
            color_string = "#ff0000";
        }
        else if (value > 0)
        {
            convert_string = "+";
            color_string = "#00ff00";
        }
        else
        {
            color_string = "#ffffff";
        }

        return string.Format(Return_Data, color_string, convert_string, value);
    }

    private void Set_Color()
    {
        // Title entries left empty in the inspector are skipped.
        for (int i = 0; i < Status_title.Length; i++)
        {
            if (Status_title[i] != null)
            {
                Status_title[i].color = Status_Colors[i];
            }
        }
        lb_Att.color = Status_Colors[(int)Status_UI.TYPE.ATT];
        lb_Hp.color = Status_Colors[(int)Status_UI.TYPE.HP];
        lb_Luk.color = Status_Colors[(int)Status_UI.TYPE.LUK];
        lb_Def.color = Status_Colors[(int)Status_UI.TYPE.DEF];
        lb_Sp.color = Status_Colors[(int)Status_UI.TYPE.SP];
    }
}
