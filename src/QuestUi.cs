/*
 * A quest screen frame that adds nothing to BaseUIFrame.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestUi : BaseUIFrame
{
}
