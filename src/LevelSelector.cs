/*
 * Records which level is chosen and activates the matching level root in the scene. It finds the
 * single LevelSelectionServerBehaviour and turns on the first root whose name equals the requested
 * one. It throws if none matches.
 */
using System;
using UnityEngine;

internal sealed class LevelSelector
{
    private string selectedLevel = string.Empty;

    public string GetSelectedLevel()
    {
        if (selectedLevel.Length > 0)
        {
            return selectedLevel;
        }

        return string.Empty;
    }

    public void SelectLevel(string a)
    {
        Utility.Console.Log(StringLookup.Lookup(1458760402) + a);
        LevelSelectionServerBehaviour levelSelectionServerBehaviour = UnityEngine.Object.FindObjectOfType<LevelSelectionServerBehaviour>();
        // The name is stored before the search, so it remains the selected level even when no root
        // matches and the method throws.
        selectedLevel = a;
        for (int i = 0; i < levelSelectionServerBehaviour.levelRoots.Length; i++)
        {
            if (levelSelectionServerBehaviour.levelRoots[i].name == a)
            {
                levelSelectionServerBehaviour.levelRoots[i].SetActive(value: true);
                return;
            }
        }

        throw new System.Exception(StringLookup.Lookup(1458760237) + a);
    }
}
