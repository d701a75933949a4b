using UnityEngine;

/// <summary>
/// One car's six levels. GameManager keeps the set of the selected car and destroys the others
/// through the parent of levels[0].
/// </summary>
public class LevelsHandler : MonoBehaviour
{
    public GameObject[] levels;
}
