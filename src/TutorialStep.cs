/*
 * Asset holding one tutorial step's text, edited in a large text area.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu(fileName = "new Tutorial", menuName = "EduFactory/TurorialStep")]
public class tutorialStep : ScriptableObject
{
    [TextArea(30, 50)]
    public string text;
}
