/*
 * Runs an upgrade shop whose buttons are the children of ButtonsNode, matched to AvailableUpgrades
 * by position, so both must be kept in the same order. Awake registers the singleton and gives
 * each button a cost label and a click handler that calls UnlockUpgrade. A purchase spends the
 * player's metal, records the upgrade, disables its button and plays a sound. Entering the trigger
 * as the Player colours the labels and opens the menu, and leaving closes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]

public class UpgradeManager : MonoBehaviour
{
    public List<Upgrade> AvailableUpgrades = new List<Upgrade>();
    public List<Upgrade> UnlockedUpgrades = new List<Upgrade>();

    private static UpgradeManager _instance;
    public static UpgradeManager Instance { get => _instance; }
    public GameObject UpgradeRootNode;
    public GameObject ButtonsNode;
    public GameObject UIBuyPrefab;
    private bool InUpgradeMenu;

    [SerializeField]
    private Player player;

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }

        InUpgradeMenu = false;

        int num = 0;
        foreach (Upgrade up in AvailableUpgrades)
        {
            ButtonsNode.transform.GetChild(num).GetChild(0).GetComponent<Text>().text = "Buy: " + up.MetalCost;
            // In C# 5 and later each foreach pass has its own up, so each button's delegate buys
            // its own upgrade.
            ButtonsNode.transform.GetChild(num).GetComponent<Button>().onClick.AddListener(delegate { UnlockUpgrade(up); });
            num++;
        }
    }

    public bool CanUpgrade(Upgrade upgrade)
    {
        // Equal metal and cost still passes: 10 metal minus a cost of 10 gives 0, which is not
        // below zero.
        return player.MetalInventory - upgrade.MetalCost >= 0;
    }

    public void UnlockUpgrade(Upgrade upgrade)
    {
        if (CanUpgrade(upgrade))
        {
            player.MetalInventory -= upgrade.MetalCost;
            UnlockedUpgrades.Add(upgrade);
            // The list position of the upgrade is also the child index of its button.
            int index = AvailableUpgrades.IndexOf(upgrade);
            ButtonsNode.transform.GetChild(index).GetChild(0).GetComponent<Text>().text = "purchased";
            ButtonsNode.transform.GetChild(index).GetComponent<Button>().interactable = false;

            GetComponent<AudioSource>().Play();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!InUpgradeMenu && other.CompareTag("Player"))
        {
            int num = 0;
            foreach (Upgrade up in AvailableUpgrades)
            {
                // Bought upgrades keep the dark colour even if the player could not afford them
                // now.
                if (!UnlockedUpgrades.Contains(up) && !CanUpgrade(up))
                {
                    //can't buy
                    ButtonsNode.transform.GetChild(num).GetChild(0).GetComponent<Text>().color =
                        Color.red;
                }
                else
                {
                    ButtonsNode.transform.GetChild(num).GetChild(0).GetComponent<Text>().color =
                        new Color(0.1f, 0.1f, 0.1f);
                }
                num += 1;
            }

            UpgradeRootNode.SetActive(true);
            // This flag stops later enter events from redoing the colours until OnTriggerExit
            // clears it.
            InUpgradeMenu = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            UpgradeRootNode.SetActive(false);
            InUpgradeMenu = false;
        }
    }
}
