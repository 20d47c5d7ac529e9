using UnityEngine;

/// <summary>
/// Valeur maximale d'un champ dans l'inspecteur, le pendant de MinAttribute
/// </summary>
public class MaxAttribute : PropertyAttribute
{
    public readonly float max;

    public MaxAttribute(float max)
    {
        this.max = max;
    }
}
