using UnityEngine;


/// <summary>
/// Which layer of the spinner a shop item sets.
/// </summary>
public enum ItemType
{
    part1,
    part2,
    part3,
}
