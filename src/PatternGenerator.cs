using UnityEngine;

/// <summary>
/// Held by GameplayController; generates nothing.
/// </summary>
public class PatternGenerator : MonoBehaviour
{
}
