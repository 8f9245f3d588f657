/*
 * Lists four grief levels in declared order, from Calm to Fetal.
 */
using UnityEngine;

[System.Serializable]
public enum GriefState
{
	Calm,
	Cautious,
	Upset,
	Fetal,
}
