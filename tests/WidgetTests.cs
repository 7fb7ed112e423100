/*
 * Each test builds one widget from a view line: a resource name before the colon, then components
 * and field settings. The test then drives the widget with frames and commands. Create registers
 * the line with Views and instantiates the named resource. Field reads private fields by
 * reflection to reach parts the widgets do not expose. The status test first loads the data
 * tables, so ball values can be looked up by id.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The small widgets, each in a view of its own as a prefab holds it.
public class WidgetTests
{
	readonly Game game = new Game();

	static GameObject Create(string line)
	{
		Views.Add(line);
		// The line must contain a colon; only the text before it names the resource to load.
		return (GameObject)Object.Instantiate(Resources.Load<GameObject>(line.Substring(0, line.IndexOf(':'))));
	}

	static T Field<T>(object target, string name)
	{
		// Instance fields of the runtime type are searched, public or not. A missing field makes
		// GetField return null and the call fail.
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	[Fact]
	public void ADelayButtonRunsItsEventAfterTheLongestTweenAndIgnoresClicksMeanwhile()
	{
		// Two tweens of 0.5 and 0.2 seconds; the event should wait for the longer.
		GameObject go = Create("test_delay_button: Button, DelayButton, uTools.uButtonScale, uTools.uTweenPosition; uButtonScale.duration=0.5; uTweenPosition.duration=0.2");
		int runs = 0;
		Field<Button.ButtonClickedEvent>(go.GetComponent<DelayButton>(), "_onClickEvent").AddListener(() => runs++);
		game.Run("click test_delay_button(Clone)");
		// The second click lands during the delay and is ignored, so runs reaches exactly one.
		game.Run("click test_delay_button(Clone)");
		Assert.True(go.GetComponent<DelayButton>().Isdelay());
		game.Frames(12);
		Assert.Equal(0, runs);
		game.Frames(4);
		// The event ran once, somewhere between frame 12 and frame 16.
		Assert.Equal(1, runs);
		Assert.False(go.GetComponent<DelayButton>().Isdelay());
	}

	[Fact]
	public void AnUpDownToggleSwapsItsImagesAndReports()
	{
		GameObject go = Create("test_toggle: UpDownToggle");
		UpDownToggle toggle = go.GetComponent<UpDownToggle>();
		List<bool> reports = new List<bool>();
		toggle.Click_Toggle = reports.Add;
		// Set_Toggle also reports, which is why the reports list starts with true.
		toggle.Set_Toggle(true);
		Assert.True(go.transform.Find("Image_Up").gameObject.activeSelf);
		Assert.False(go.transform.Find("Image_Down").gameObject.activeSelf);
		game.Run("call test_toggle(Clone) Btn_Click");
		Assert.False(go.transform.Find("Image_Up").gameObject.activeSelf);
		// The click flips the state to false and reports it after the first report.
		Assert.Equal(new bool[] { true, false }, reports.ToArray());
	}

	[Fact]
	public void TheRadialTimerCountsDownFillsAndCompletesOnce()
	{
		GameObject go = Create("test_timer: ProgressBar_RadialTimer");
		ProgressBar_RadialTimer timer = go.GetComponent<ProgressBar_RadialTimer>();
		int completed = 0;
		timer.OnCompleteMethods.AddListener(() => completed++);
		game.Frames(1);
		timer.SetStartTimer(61f);
		game.Frames(15);
		// 61 seconds are shown as 1:01.
		Assert.Equal("1:01", go.transform.Find("m_TimeText").GetComponent<Text>().text);
		game.Frames(1830);
		Assert.Equal(string.Empty, go.transform.Find("m_TimeText").GetComponent<Text>().text);
		Assert.Equal(1f, go.transform.Find("m_ImageFill").GetComponent<Image>().fillAmount);
		// The completion listeners ran once, though the frames went well past the end.
		Assert.Equal(1, completed);
		timer.Clear();
		// After Clear, AddValue(2.5f) is expected to return 1.
		Assert.Equal(1f, timer.AddValue(2.5f));
	}

	[Fact]
	public void TheLogsScrollTheirLinesAndKeepOneEffectASlot()
	{
		// The InGameManager view is created before the log.
		Create("test_manager: InGameManager");
		GameObject log = Create("test_log: LogText; _texts=3");
		LogText text = log.GetComponent<LogText>();
		text.AddText("one");
		text.AddText("two");
		Text[] lines = Field<Text[]>(text, "_texts");
		// New lines enter at the bottom, so after two lines the top slot is still empty.
		Assert.Equal(new string[] { string.Empty, "one", "two" }, new string[] { lines[0].text, lines[1].text, lines[2].text });
		game.Frames(95);
		// After 95 frames each line has moved up one slot, leaving the bottom empty.
		Assert.Equal(new string[] { "one", "two", string.Empty }, new string[] { lines[0].text, lines[1].text, lines[2].text });

		LogEffect effects = Create("test_effects: LogEffect; _poses=2").GetComponent<LogEffect>();
		EffectController first = new GameObject("first").AddComponent<EffectController>();
		EffectController second = new GameObject("second").AddComponent<EffectController>();
		EffectController third = new GameObject("third").AddComponent<EffectController>();
		effects.AddEffect(first);
		effects.AddEffect(second);
		// With only two slots, the third effect finds none.
		effects.AddEffect(third);
		game.Frames(1);
		Assert.Equal("_poses[1]", second.transform.parent.parent.name);
		// Unity's == reports a destroyed object as null, so this checks that the third effect was
		// destroyed.
		Assert.True(third == null);
		// A finished effect frees its slot.
		first.Finish();
		game.Frames(1);
		effects.AddEffect(new GameObject("fourth").AddComponent<EffectController>());
		// Once first finished, second moved into slot 0 and the new effect took the other slot.
		Assert.Equal("_poses[0]", second.transform.parent.parent.name);
	}

	[Fact]
	public void TheStatusPanelShowsABallsValuesAndTheDifferenceToAnother()
	{
		game.LoadLocale();
		Singletone<DataTableManager>.Instance.Load_DataTable(delegate(object[] tables)
		{
			// tables[0] maps each table name to its rows, and each row is stored under its table's
			// name.
			foreach (KeyValuePair<string, List<SimpleJSON.JSONNode>> pair in (Dictionary<string, List<SimpleJSON.JSONNode>>)tables[0])
				foreach (SimpleJSON.JSONNode row in pair.Value)
					Singletone<DataTableManager>.Instance.Set_DataTable(pair.Key, row);
		}, 0);
		GameObject go = Create("test_status: Status_UI; Status_title=6");
		Status_UI status = go.GetComponent<Status_UI>();
		ball_master balls = Singletone<DataTableManager>.Instance.ball_master_DataTable;
		// Ball 7199 at level 3 is expected to show attack 132 and HP 880.
		status.Set_Value(new MonsterInfo(balls.GetData(7199), 3));
		Assert.Equal("132", go.transform.Find("lb_Att").GetComponent<Text>().text);
		Assert.Equal("880", go.transform.Find("lb_Hp").GetComponent<Text>().text);
		status.Set_Diff_Values(new MonsterInfo(balls.GetData(7299), 3));
		// Against ball 7299 at the same level, a loss shows in red and a gain in green, with its
		// sign.
		Assert.Equal("<color=#ff0000>-22</color>", go.transform.Find("lb_Att").GetComponent<Text>().text);
		Assert.Equal("<color=#00ff00>+110</color>", go.transform.Find("lb_Hp").GetComponent<Text>().text);
		Assert.Equal("<color=#00ff00>+12</color>", go.transform.Find("lb_Def").GetComponent<Text>().text);
	}
}
