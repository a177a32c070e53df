using UnityEngine;

/// <summary>
/// A menu horse's stats, set on each horse in the scene. The menu draws condition, speed, stamina,
/// start and competing as rows of bars, shows age as a number, and gender 1 as male, any other
/// value as female.
/// </summary>
public class HorseSpecs : MonoBehaviour
{
    public int condition, speed, stamina, start, competing, age, gender;
}
