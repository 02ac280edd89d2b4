using UnityEngine;

// This class can be added to the Resources-Folder, will appear as ScriptableObject and can be managed in the editor 
[CreateAssetMenu(fileName = "Upgrade", menuName = "CostumObject/UpgradeObject", order = 1)]
public class Upgrade : ScriptableObject
{
    public string Name;
    /// <summary>
    /// The metal price of the upgrade.
    /// </summary>
    public int MetalCost;
}
