/// <summary>
/// A monster's animations, found by the end of the clip names.
/// </summary>
public enum AnimationType
{
	Idle,
	S_Idle,
	Dead,
	Skill,
	Skill_1,
	Skill_2,
	Skill_3,
	Damage,
	Rage,
	Hit,
	Spawn,
	Return,
}
