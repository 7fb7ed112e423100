using UnityEngine;

/// <summary>
/// Base of the views that show a member of the party.
/// </summary>
public class PartyMemberViewer : MonoBehaviour
{
}
