using UnityEngine;

/// <summary>The attack state of an AI whose moves an AIComponent on it describes.</summary>
public class CustomAttack : State
{
}
