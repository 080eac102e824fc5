/*
 * Enumerates achievement type identifiers, with NONE as zero and types numbered from two.
 */
using UnityEngine;

public class AchievementTypeID {
	public enum ID
	{
		NONE = 0,						
		Type_01	 = 2,
		Type_02 = 3,
	}
}
