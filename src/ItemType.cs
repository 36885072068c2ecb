using UnityEngine;


/// <summary>
/// The trailing comma is allowed in C# enums.
/// </summary>
public enum ItemType
{
    part1,
    part2,
    part3,
}
