using UnityEngine;

namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Values run from 0 in the order listed.
		/// </summary>
		Ignore,
		RespectButtons,
		Respect
	}  


	public enum CBLevelType
	{
		/// <summary>
		/// Values are set explicitly, starting at 1, so none of them is 0.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}
}
