/*
 * Recipe asset: per-run time and costs, ingredients and results, each paired by index with counts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new Recipte", menuName = "EduFactory/Recipte")]
public class recipte : ScriptableObject
{
    [Header("creating")]
    public float time;
    public float workersPrice;
    public float waterPrice;
    public float powerPrice;

    [Header("ingredients")]
    public Item[] ingredients;
    public int[] ingredientsCount;

    [Header("results")]
    public Item[] results;
    public int[] resultsCount;
}
