/*
 * Adds nothing to MyPartyPanel and inherits all of its behaviour.
 */
using UnityEngine;

public class MyTeamPanel : MyPartyPanel
{
}
