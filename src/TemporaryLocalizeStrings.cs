/*
 * Builds a fixed table of display strings keyed by ID, plus a list of tip pages, and serves both
 * through lookups. The constructor fills mMap with LocalizeString entries, each holding an English
 * text and a Japanese text. It then fills mTips with arrays of TipsData whose string arguments are
 * keys into mMap. GetString and GetGameString turn a key into text and return an empty string for
 * unknown keys; the params overload also formats that text. GetTipsData and GetTipsPageNumber find
 * tips by their position in mTips, so a caller pages through a group by asking for its length
 * first.
 */
using System.Collections.Generic;

/// <summary>
/// Derives from Singletone with itself as the type argument. All data is built in the constructor,
/// and nothing here changes it afterwards except through the list that GetTips returns.
/// </summary>
public class TemporaryLocalizeStrings : Singletone<TemporaryLocalizeStrings>
{
	/// <summary>
	/// Maps each key to its two-language text. Keys must be unique: Dictionary.Add throws
	/// ArgumentException on a repeated key, so adding an entry with an existing key makes
	/// construction fail.
	/// </summary>
	IDictionary<string, LocalizeString> mMap;
  /// <summary>
  /// Holds one element per tip group, each an array of pages in display order. The position in this
  /// list, not the number inside a key, is the ID that GetTipsData and GetTipsPageNumber take.
  /// </summary>
  List<TipsData[]> mTips;
	public TemporaryLocalizeStrings ()
	{
		mMap = new Dictionary<string, LocalizeString> ();
    mTips = new List<TipsData[]>();
		
		// status 細目が不明なため
    mMap.Add ("AWAKE_SCENE_NET_ERROR_TITLE", new LocalizeString ("Status", "障害"));
    mMap.Add ("AWAKE_SCENE_NET_CHECK_TITLE", new LocalizeString ("Status", "障害"));
    mMap.Add ("AWAKE_SCENE_INSTALL_VOLUME_TITLE", new LocalizeString ("Status", "障害"));
    mMap.Add ("AWAKE_SCENE_GOOGLE_ACCOUNT_CHECK_TITLE", new LocalizeString ("Status", "障害"));
    mMap.Add ("AWAKE_SCENE_PERMISSION_INACCESSIBLE_TITLE", new LocalizeString ("Status", "障害"));
    mMap.Add ("AWAKE_SCENE_NET_ERROR_TEXT", new LocalizeString ("Unstable connection. Closing game.", "通信が不安定です\nゲームを終了します。"));
    mMap.Add ("AWAKE_SCENE_NET_CHECK_TEXT", new LocalizeString ("JUSTICE MONSTERS FIVE is currently unavailable due to maintenance.", "現在、メンテナンス作業中のため、『JUSTICE MONSTERS FIVE』をご利用いただくことができません。"));
    mMap.Add ("AWAKE_SCENE_INSTALL_VOLUME_TEXT", new LocalizeString ("Not enough memory. Free up space on your device and try again", "空き容量が不足しています。\n不要なアプリやデータを削除してから\n試してください。"));
    mMap.Add ("AWAKE_SCENE_GOOGLE_ACCOUNT_CHECK_TEXT", new LocalizeString ("Google Account not yet registered. Please register and restart.", "Googleアカウントが登録されていません。\n登録の後、行って下さい。"));
    mMap.Add ("AWAKE_SCENE_PERMISSION_INACCESSIBLE_TEXT", new LocalizeString ("Google account could not be obtained.\nPlease allow access to the n-contact.", "Googleアカウントが取得できませんでした。\n連絡先へのアクセスを許可してください。"));
    // The three-digit number in each Tip_Title key matches the number in its Tip_Left body keys
    // and in its TipsData path further down.
    mMap.Add ("Tip_Title_000", new LocalizeString("What's JustMon?", "ジャスモンとは"));
    mMap.Add ("Tip_Title_001", new LocalizeString("Attacking", "アタック"));
    mMap.Add ("Tip_Title_002", new LocalizeString("Slice Shots", "スライスアタック"));
    mMap.Add ("Tip_Title_003", new LocalizeString("Charge Shots", "チャージアタック"));
    mMap.Add ("Tip_Title_004", new LocalizeString("Swapping Monsters", "ボールチェンジ"));
    mMap.Add ("Tip_Title_005", new LocalizeString("Hero Techs", "アクティブスキル"));
    mMap.Add ("Tip_Title_006", new LocalizeString("Critical Hits", "CRITICAL"));
    mMap.Add ("Tip_Title_007", new LocalizeString("Elemental Bonus", "WEAK"));
    mMap.Add ("Tip_Title_008", new LocalizeString("Sniping", "SNIPE"));
    mMap.Add ("Tip_Title_009", new LocalizeString("Justice Slots", "ジャスティススロット"));
    mMap.Add ("Tip_Title_010", new LocalizeString("Know Your Monsters", "モンスターの詳細を確認する"));
    mMap.Add ("Tip_Title_011", new LocalizeString("Stats", "ステータス"));
    mMap.Add ("Tip_Title_012", new LocalizeString("Rarity", "レアリティ"));
    mMap.Add ("Tip_Title_013", new LocalizeString("Abilities", "スキル"));
    mMap.Add ("Tip_Title_014", new LocalizeString("Elements", "属性と属性効果"));
    mMap.Add ("Tip_Title_015", new LocalizeString("Leader Bonuses", "リーダースキル"));
    mMap.Add ("Tip_Title_017", new LocalizeString("Forming Your Lineup", "パーティ編成をする"));
    mMap.Add ("Tip_Title_018", new LocalizeString("V-Booster", "Ｖブースター"));
    mMap.Add ("Tip_Title_019", new LocalizeString("Enhancing Techs", "スキルを強化する"));
    mMap.Add ("Tip_Title_020", new LocalizeString("Golden Orbs", "ゴールデンボール"));
    mMap.Add ("Tip_Title_021", new LocalizeString("Monster Spin", "モンスターガチャ"));
    mMap.Add ("Tip_Title_022", new LocalizeString("Changing Devices", "機種変更について"));
    mMap.Add ("Tip_Title_023", new LocalizeString("Remember!", "未成年の方へ"));
    // Body keys end in a page number (_1, _2, _3). A key with _Top, _Left or _Right holds one part
    // of a page, and TipsData takes those parts as separate arguments.
    mMap.Add ("Tip_Left_000_1", new LocalizeString("JUSTICE MONSTERS FIVE (JustMon for short) is an \naction-packed pinball RPG. \nCollect monsters, enhance their stats and skills, \nand battle against evil in the name of Justice!", "JUSTICE MONSTERS FIVEは、\nピンボールでバトルするピンボールRPGです。\nたくさんのモンスターを集めて育成し、\n悪いモンスターたちを倒しましょう。"));
    mMap.Add ("Tip_Left_001_1", new LocalizeString("Tap the screen to launch a monster in its battle pod \nfrom the NSS Dynamite—the Justice Monsters' \nspacecraft—and attack enemies.", "画面をタップするとモンスターの乗っている\n小型宇宙船──ボールポッドを\n発射させることができます。"));
    // The <color=#...> tags are rich-text markup stored inside the string; nothing here interprets
    // them, so they reach whatever text component displays the result.
    mMap.Add ("Tip_Left_002_1", new LocalizeString("Swipe horizontally across the screen to launch a \ncurved slice shot. The length of your swipe \ndetermines the angle of the curves.", "画面を左右にスワイプすることで\nボールを曲がって飛ばせる<color=#ff0000ff>スライスアタック</color>を\n出すことができます。"));
    mMap.Add ("Tip_Left_003_1", new LocalizeString("To perform a charge shot, touch and hold the screen, \nthen let go. There are three types of charge \nshots: enemy-penetrating pierce shots (P), \nwall-running climb shots (C), \nand exploding burst shots (B).", "チャージアタックは、画面の長押しでチャージ、\n離すとアタック攻撃になります。\nチャージアタックには、敵を貫通する技<color=#ff0000ff>ピアシング（P）</color>。\n壁を登る<color=#ff0000ff>クライム（C）</color>。\n衝突すると爆発する<color=#ff0000ff>バースト（B）</color>があります。"));
    mMap.Add ("Tip_Left_004_1", new LocalizeString("Drag an monster from the bottom and drop it onto \nthe battlefield to swap it with your active monster.", "モンスターアイコンを画面上へスワイプすると\n出撃している他のモンスターにチェンジできます。"));
    mMap.Add ("Tip_Left_005_1", new LocalizeString("Each monster possesses its own hero tech—a powerful \nattack or a curative spell. Wait until a monster's \nblue tech bar fills up, then tap its icon to \nunleash its hero tech.", "モンスターは１つずつ、\n<color=#ff0000ff>アクティブスキル</color>を持っています。\nアクティブスキルは、モンスターアイコンの\n右側の青のゲージがMAXの時に使用できます。"));
    mMap.Add ("Tip_Left_006_1", new LocalizeString("Monsters with lots of Luck are more likely to randomly \nland extremely powerful shots against enemies.", "モンスターのステータスのLUCKによって、\n発生する確率が変わります。"));
    mMap.Add ("Tip_Left_007_1", new LocalizeString("Attack with a strong element to deal 50% more damage. \nAttacking with a weak element halves damage dealt.", "有利な属性で攻撃した時に、ダメージが1.5倍になります。\n※逆に不利な属性で攻撃をすると\n\u3000ダメージが1/2になります。"));
    mMap.Add ("Tip_Left_008_1", new LocalizeString("Strike a boss's weak point to deal massive \ndamage and halt its attacks.", "ボスの弱点にヒットした時に、\n大ダメージを与えることができます。"));
    mMap.Add ("Tip_Left_009_1", new LocalizeString("Strike targets arranged around the battlefield to \nfill the tactical bar in the center. ", "ステージに配置されたギミックに\nボールを当てると、画面中央のゲージがたまり\nスロットが回転します。\nスロットは、表示されるさまざまな\n絵柄に合わせて効果を発揮します。"));
    mMap.Add ("Tip_Left_010_1", new LocalizeString("Tap and hold a monster's icon to check detailed \ninformation about its basic stats, level, rarity, \ncharge shot, skills, type, specialty, and class.", "編成画面でモンスターアイコンを長押しすると、\nモンスターの詳細画面が表示されます。\nモンスター詳細画面では\n<color=#ffd700>ステータス、レベル、レアリティ、チャージタイプ、\nスキル、属性、成長タイプ、種族</color>の項目を確認できます。"));
    // The English argument is string.Empty for this key and the four after it, so only the
    // Japanese text carries content for them.
    mMap.Add ("Tip_Left_010_2_Left", new LocalizeString(string.Empty, "・<color=#ffd700>ステータス</color>\n・<color=#ffd700>レベル</color>\n\n\n・<color=#ffd700>レアリティ</color>\n・<color=#ffd700>チャージタイプ</color>"));
    mMap.Add ("Tip_Left_010_2_Right", new LocalizeString(string.Empty, "…\u3000HP、Attack、Tech、Luck、Defence\n…\u3000モンスターの成長度\n\u3000\u3000レアリティによってMAXレベルが\n\u3000\u3000異なります\n…\u3000強さに応じたレアリティの区分\n…\u3000チャージアタックの種類"));
    mMap.Add ("Tip_Left_010_3_Left", new LocalizeString(string.Empty, "・<color=#ffd700>スキル</color>\n\n・<color=#ffd700>属性</color>\n・<color=#ffd700>成長タイプ</color>\n・<color=#ffd700>種族</color>"));
    mMap.Add ("Tip_Left_010_3_Right", new LocalizeString(string.Empty, "…\u3000オートスキル、リーダースキル、\n\u3000\u3000アクティブスキルの３種類\n…\u3000火、水、地、雷、光、闇の属性\n…\u3000成長に特化したタイプ\n…\u3000モンスター固有種族"));
    mMap.Add ("Tip_Left_011_1_Top", new LocalizeString(string.Empty, "モンスターのHP、Attack、Tech、Luck、Defenceが\n確認できます。"));
    // A page's Left text holds the labels and its Right text the descriptions. They are separate
    // strings, so when shown side by side their rows line up only through matching newline counts;
    // changing the line breaks on one side shifts every following row against the other.
    mMap.Add ("Tip_Left_011_1_Left", new LocalizeString("<color=#ffd700>HP</color>\n<color=#ffd700>Attack</color>\n<color=#ffd700>Tech</color>", "\n\n\n・<color=#ffd700>HP</color>\n\n・<color=#ffd700>Attack</color>\n・<color=#ffd700>Tech</color>"));
    mMap.Add ("Tip_Left_011_1_Right", new LocalizeString(": Stat indicating a monster's health\n: Stat affecting a monster's offensive power\n: Stat affecting tech bar replenishment rate", "\n\n\n\n…\u3000モンスターの体力です\n\u3000\u3000０になると戦闘不能になります\n…\u3000モンスターの攻撃力です\n…\u3000アクティブスキルを使うために必要な\n\u3000\u3000スキルゲージの回復スピードです"));
    mMap.Add ("Tip_Left_011_2_Left", new LocalizeString("<color=#ffd700>Luck</color>\n\n<color=#ffd700>Defense</color>", "・<color=#ffd700>Luck</color>\n\n\n\n\n・<color=#ffd700>Defence</color>"));
    mMap.Add ("Tip_Left_011_2_Right", new LocalizeString(": Stat affecting critical hit and bonus reward\n  rates\n: Stat affecting a monster's damage resistance", "\n…\u3000モンスターの運です\n\u3000\u3000LUKが高いほどクリティカルが\n\u3000\u3000発生する確率が上がります\n\u3000\u3000また、ボーナス報酬を得る確率も\n\u3000\u3000アップします\n…\u3000モンスターの防御力です\n\u3000\u3000敵から受ける攻撃ダメージを減らせます"));
    mMap.Add ("Tip_Left_012_1", new LocalizeString("Common → Uncommon → Rare → Super Rare Monsters \nof a higher rarity are typically stronger than more \ncommon ones.", "モンスターは、強さに応じて、\nCOMMON ⇒ UNCOMMON ⇒ RARE ⇒ \nSUPER RARE の順に\nレアリティが分けられています。"));
    mMap.Add ("Tip_Left_013_1", new LocalizeString("Each monster possesses three types of abilities:\na leader bonus,a hero tech, and an auto-effect.", "モンスターには、リーダースキル、アクティブスキル、\nオートスキルの３種類のスキルがあります。"));
    mMap.Add ("Tip_Left_013_2_Left", new LocalizeString("<color=#ffd700>Leader Bonus</color>\n\n<color=#ffd700>Hero Tech</color>\n\n<color=#ffd700>Auto-Effect</color>", "・<color=#ffd700>リーダー</color>\n\n\n・<color=#ffd700>アクティブ</color>\n・<color=#ffd700>オート</color>"));
    mMap.Add ("Tip_Left_013_2_Right", new LocalizeString("\n: Passive ability that benefits \n  all monsters in the lineup.\n: Active ability used to attack \n  enemies or restore health.\n: Passive ability that\n  enhances the active monster.", "…\u3000スキルを持つモンスターを\n\u3000\u3000リーダーに設定した時、\n\u3000\u3000パーティ全体に適用されるスキル\n…\u3000モンスターを攻撃できるスキル\n…\u3000ユーザのボールにのみ適用するスキル"));
    mMap.Add ("Tip_Left_014_1", new LocalizeString("Monsters belong to one of six elements: fire, \nwater, earth, thunder, light, and dark. \nFire > Earth > Thunder > Water > Fire.", "モンスターには、<color=#00ffffff>火</color>・<color=#00ffffff>水</color>・<color=#00ffffff>雷</color>・<color=#00ffffff>地</color>・<color=#00ffffff>光</color>・<color=#00ffffff>闇</color>の\n<color=#00ffffff>６つの属性</color>があり、\n<color=#00ffffff>火＜水＜雷＜地＜火</color>の関係になっています。"));
    mMap.Add ("Tip_Left_014_2", new LocalizeString("Attack with a strong element to deal 50% more damage. \nAttacking with a weak element halves damage dealt.", "強い属性で攻撃するとダメージは\n1.5倍になり、逆に弱い属性で攻撃すると\n半分になります。"));
    mMap.Add ("Tip_Left_014_3", new LocalizeString("Light and dark are opposing elements, \nand one deals 50% more damage against the other.", "光と闇は、火・水・地・雷属性の影響を受けませんが、\nお互いが弱点となり、光と闇それぞれに\n1.5倍のダメージを与えることができます。"));
    mMap.Add ("Tip_Left_015_1", new LocalizeString("Leader bonuses grant beneficial effects to all monsters in \nyour lineup, and activate automatically when that monster \nis in the top slot.", "リーダースキルは、パーティ全体に効果がある\n強力なスキルです。\nリーダースキルを持つモンスターを\nパーティリーダーにした場合に発動します。"));
    mMap.Add ("Tip_Left_017_1", new LocalizeString("Select one monster as the leader and\ntwo others as reserves. \nSwaps monsters by dragging one from your \ncollection to the lineup.", "パーティ編成はリーダー１体、メンバー２体を選びます。\n編成には、画面下のリストから、\n画面上のパーティにドラッグして、\n入れ替えることができます。"));
    mMap.Add ("Tip_Left_018_1", new LocalizeString("Use crystals, orichalcum, and coins to activate the \nV-Booster and strengthen your monsters' attributes.", "Ｖブースターは、属性素材やオリハルコン、\nコインを使ってモンスターのパワーを\nアップさせることができます。\nパワーアップで消費する素材は、\nすべてのモンスター共通になります。"));
    mMap.Add ("Tip_Left_018_2_Left", new LocalizeString("<color=#ffd700>HP</color>\n<color=#ffd700>Attack</color>\n<color=#ffd700>Defense</color>\n<color=#ffd700>Tech</color>\n<color=#ffd700>Luck</color>", "・<color=#ffd700>HP</color>\n・<color=#ffd700>ATK </color>\n・<color=#ffd700>DEF </color>\n・<color=#ffd700>TECH</color>\n・<color=#ffd700>LUCK</color>"));
    mMap.Add ("Tip_Left_018_2_Right", new LocalizeString(": Water Crystals\n: Fire Crystals\n: Earth Crystals\n: Thunder Crystals\n: Light/Dark Crystals", "… 水のクリスタル\n… 火のクリスタル\n… 地のクリスタル\n… 雷のクリスタル\n… 光・闇のクリスタル"));
    mMap.Add ("Tip_Left_019_1", new LocalizeString("Use crystals and coins to strengthen\nyour monsters' hero techs.Hero techs can be\nenhanced up to four times.", "アクティブスキルは素材とCoinを消費して\n強化できます。\nアクティブスキルはLv５まで強化可能です。"));
    mMap.Add ("Tip_Left_020_1", new LocalizeString("Golden Orbs (GO) are used to\ntake lucky spins and purchase items.\nPurchase GO in the shop, or earn them by \ncompleting missions.", "ゴールデンボール(GB)は、ガチャやアイテムの\n購入に使用できるゲーム内通貨です。\nGBには、有料で購入できるものと、\nステージクリアやミッションの達成でもらえる\n無料のものがあります。"));
    mMap.Add ("Tip_Left_021_1", new LocalizeString("Take a Monster Spin to earn new monsters and rare \norichalcum crystals.Duplicate monsters can also be \nexchanged for more orichalcum.", "モンスターガチャでは、新規『モンスター』と\n強化素材『オリハルコン』を入手することができます。\nオリハルコンは、取得済みのモンスターが\n排出された場合に入手することができます。"));
    mMap.Add ("Tip_Left_022_1", new LocalizeString("You must register your account when transferring data \nto a new device. Read the terms of use and register \nfrom the Options menu, then open JMV on your new \ndevice and select <i>Transfer.</i>", "機種変更後に再度遊ぶには\nサンプルアカウントにアカウント登録が必要です。\nMENUのOPTIONから機種変更引き継ぎを選び、\n利用規約に同意して頂き、\n手順にそって進めてください。\n登録したアカウントで遊ぶには、アプリ起動後、\n引き継ぎを選んでください。"));
    mMap.Add ("Tip_Left_023_1", new LocalizeString("Be sure to ask your parent or guardian for\npermission before purchasing Golden Orbs!", "ゴールデンボールを買う時は、必ず\nお父さん、お母さんと一緒に\n買うようにしてください。"));
    // Each TipsData gets a path under Images/ (or string.Empty) followed by four mMap keys, and
    // string.Empty fills any key slot a page does not use. These are keys, not display text, so
    // they must match entries added above.
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_000", "Tip_Title_000", string.Empty, "Tip_Left_000_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_001", "Tip_Title_001", string.Empty, "Tip_Left_001_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_002", "Tip_Title_002", string.Empty, "Tip_Left_002_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_003", "Tip_Title_003", string.Empty, "Tip_Left_003_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_004", "Tip_Title_004", string.Empty, "Tip_Left_004_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_005", "Tip_Title_005", string.Empty, "Tip_Left_005_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_006", "Tip_Title_006", string.Empty, "Tip_Left_006_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_007", "Tip_Title_007", string.Empty, "Tip_Left_007_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_008", "Tip_Title_008", string.Empty, "Tip_Left_008_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_009", "Tip_Title_009", string.Empty, "Tip_Left_009_1", string.Empty)});
    // A multi-page tip is one array of three TipsData that repeat the path and title key and
    // change only the body keys. So GetTipsPageNumber(10) returns 3, and pages 0 to 2 are valid
    // for GetTipsData(10, page).
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_010", "Tip_Title_010", string.Empty, "Tip_Left_010_1", string.Empty), new TipsData ("Images/Tip_010", "Tip_Title_010", string.Empty, "Tip_Left_010_2_Left", "Tip_Left_010_2_Right"), new TipsData ("Images/Tip_010", "Tip_Title_010", string.Empty, "Tip_Left_010_3_Left", "Tip_Left_010_3_Right")});
    // The only page that fills the third argument, with Tip_Left_011_1_Top; the second page of
    // this tip leaves that slot empty.
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_011", "Tip_Title_011", "Tip_Left_011_1_Top", "Tip_Left_011_1_Left", "Tip_Left_011_1_Right"), new TipsData ("Images/Tip_011", "Tip_Title_011", string.Empty, "Tip_Left_011_2_Left", "Tip_Left_011_2_Right")});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_012", "Tip_Title_012", string.Empty, "Tip_Left_012_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_013", "Tip_Title_013", string.Empty, "Tip_Left_013_1", string.Empty), new TipsData ("Images/Tip_013", "Tip_Title_013", string.Empty, "Tip_Left_013_2_Left", "Tip_Left_013_2_Right")});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_014", "Tip_Title_014", string.Empty, "Tip_Left_014_1", string.Empty), new TipsData ("Images/Tip_014", "Tip_Title_014", string.Empty, "Tip_Left_014_2", string.Empty), new TipsData ("Images/Tip_014", "Tip_Title_014", string.Empty, "Tip_Left_014_3", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_015", "Tip_Title_015", string.Empty, "Tip_Left_015_1", string.Empty)});
    // No 016 entry exists, so from this line on the list position is one below the key number:
    // Tip_017 sits at position 16.
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_017", "Tip_Title_017", string.Empty, "Tip_Left_017_1", string.Empty)});
    // Tip_018's two pages are added as two one-page arrays at positions 17 and 18, unlike the
    // multi-page tips above, which keep their pages in one array. So GetTipsPageNumber(17) returns
    // 1.
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_018", "Tip_Title_018", string.Empty, "Tip_Left_018_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_018", "Tip_Title_018", string.Empty, "Tip_Left_018_2_Left", "Tip_Left_018_2_Right")});
    // This tip and the last two pass string.Empty in place of a path.
    mTips.Add (new TipsData[] {new TipsData (string.Empty, "Tip_Title_019", string.Empty, "Tip_Left_019_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_020", "Tip_Title_020", string.Empty, "Tip_Left_020_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData ("Images/Tip_021", "Tip_Title_021", string.Empty, "Tip_Left_021_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData (string.Empty, "Tip_Title_022", string.Empty, "Tip_Left_022_1", string.Empty)});
    mTips.Add (new TipsData[] {new TipsData (string.Empty, "Tip_Title_023", string.Empty, "Tip_Left_023_1", string.Empty)});
    
    // The startup dialog, download screen and result strings follow the tips. Their place in the
    // constructor has no effect, since lookups go by key.
    mMap.Add ("AWAKE_SCENE_WARNING_Attention_TEXT", new LocalizeString("Caution", "警告"));
    mMap.Add ("AWAKE_SCENE_UPDATE_NOTICE_TEXT", new LocalizeString ("Notice", "アップデートのお願い"));
    mMap.Add ("AWAKE_SCENE_UPDATE_INFORMATION_TEXT", new LocalizeString ("A version update is required to play JUSTICE MONSTERS FIVE.", "JUSTICE MONSTERS FIVEを遊ぶには\nアプリのアップデートが必要です。\n最新のバージョンにアップデートしてください。"));
    mMap.Add ("AWAKE_SCENE_FORCE_UPDATE_INFORMATION_TEXT", new LocalizeString ("A version update is required to play JUSTICE MONSTERS FIVE.", "JUSTICE MONSTERS FIVEを遊ぶには\nアプリのアップデートが必要です。\n最新のバージョンにアップデートしてください。"));
    // The button labels use the same text in both languages.
    mMap.Add ("AWAKE_SCENE_OK_BUTTON_TEXT", new LocalizeString ("OK", "OK"));
    mMap.Add ("AWAKE_SCENE_YES_BUTTON_TEXT", new LocalizeString ("YES", "YES"));
    mMap.Add ("AWAKE_SCENE_NO_BUTTON_TEXT", new LocalizeString ("NO", "NO"));
    // This text is a format string for GetString(iID, params). {0:0} rounds the first argument to
    // a whole number, so a score of 1234.6 gives "SCORE:1235 OVER" in the English text.
    mMap.Add ("INGAME_SCENE_RESULT_ACHIEVEMENT", new LocalizeString ("SCORE:{0:0} OVER", "スコア{0:0} 以上"));
    mMap.Add ("AWAKE_SCENE_NET_RETRY_TEXT", new LocalizeString ("Unstable connection. Please check connection.", "通信が不安定です\n接続状況を確認してください。"));
    mMap.Add ("AWAKE_SCENE_DATA_CHECK", new LocalizeString ("Data Checking...", "データチェック中..."));
    mMap.Add ("FIRST_DOWNLOAD_DOWNLOADING", new LocalizeString("Downloading...", "データダウンロード中..."));
    // Only the English narration lines carry <size=...> markup; the Japanese ones are plain text
    // with line breaks.
    mMap.Add ("FIRST_DOWNLOAD_NARRATION_1", new LocalizeString("<size=50>Nova</size>—a galaxy where monsters live together in harmony.\nFor eons, peace has reigned...but now, it faces its greatest threat.", "モンスターたちが平和に暮らす\n銀河系ノヴァに、\n最大のピンチが訪れた。"));
    mMap.Add ("FIRST_DOWNLOAD_NARRATION_2", new LocalizeString("Led by the evil <size=50>Grim Gargoyle</size>, the Bahamut Grand Fleet\nhas descended upon Nova in a full-scale invasion.", "ガーゴイルプリンスの率いる\nバハムート大艦隊が来襲し、\n善良なモンスターたちを襲ったのだ。"));
    mMap.Add ("FIRST_DOWNLOAD_NARRATION_3", new LocalizeString("Just when all hope seems lost, dauntless heroes arise\nwho would save the day: the Justice Monsters!", "この危機に現れたのは、\n正義を愛するヒーロー\n『ジャスティスモンスターズ』たち！"));
    mMap.Add ("FIRST_DOWNLOAD_NARRATION_4", new LocalizeString("They fight for what's right,\nsmiting injustice wherever it appears.", "平和を乱す悪は許さない！"));
    mMap.Add ("FIRST_DOWNLOAD_NARRATION_5", new LocalizeString("And now, they fight\nfor the very fate of the galaxy.", "世界を救う彼らの壮絶な戦いが\n今、始まろうとしていた。"));
    mMap.Add ("FIRST_DOWNLOAD_NARRATION_6", new LocalizeString("<size=60>High Five for Justice!</size>", "── Justice！！！"));
	}
	
	/// <summary>
	/// Delegates to GetGameString: returns the text for iID, or an empty string when the key is
	/// absent.
	/// </summary>
	public string GetString (string iID)
	{
    return GetGameString (iID);
	}
	
  /// <summary>
  /// Looks up iID through GetString, then passes the text to string.Format. An unknown key gives an
  /// empty format string, so the result is empty whatever iParams holds. A text with more {n} items
  /// than the arguments supplied throws FormatException.
  /// </summary>
  public string GetString (string iID, params object[] iParams)
  {
    return string.Format (GetString (iID), iParams);
  }

  /// <summary>
  /// Checks the key first, so a missing ID returns string.Empty instead of the KeyNotFoundException
  /// the indexer would throw; a null iID makes ContainsKey throw ArgumentNullException. The cast
  /// uses LocalizeString's conversion to string, so which text comes back is decided there, not
  /// here.
  /// </summary>
  public string GetGameString (string iID)
  {
    return mMap.ContainsKey (iID) ? (string)mMap [iID] : string.Empty;
  }
  
  /// <summary>
  /// iID is a position in mTips and iPage an index into that group's array, both counted from 0.
  /// Out-of-range values throw: ArgumentOutOfRangeException from the list, IndexOutOfRangeException
  /// from the array. Only a null group yields null. Example: GetTipsData(11, 1) returns the second
  /// Tip_011 page.
  /// </summary>
  public TipsData GetTipsData (int iID, int iPage)
  {
    return mTips[iID] != null ? mTips[iID][iPage] : null;
  }
  
  /// <summary>
  /// Returns the number of pages in group iID, which is the exclusive upper bound for iPage in
  /// GetTipsData. It returns 0 only for a null group; an out-of-range iID throws.
  /// </summary>
  public int GetTipsPageNumber (int iID)
  {
    return mTips[iID] != null ? mTips[iID].Length : 0;
  }
  
  /// <summary>
  /// Hands out the list itself, not a copy, so adding or removing groups through it shifts the IDs
  /// that every other caller uses.
  /// </summary>
  public List<TipsData[]> GetTips()
  {
    return mTips;
  }
}
