/*
 * Holds one Quest; an array of these makes the "all" quest-complete parameter.
 */
using UnityEngine;

public class QuestCompleteWidgetHandler : MonoBehaviour
{
	public Data.Quest data;
}
