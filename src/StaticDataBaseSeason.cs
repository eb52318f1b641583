/*
 * Builds the season-upgrade tree as data: two helpers append nodes one at a time or as numbered
 * chains, and NewPrestigeDataList calls them in a fixed order. That order sets every node's ID,
 * prerequisite links, cost and position. Each position is read from a prerequisite already in the
 * list, so build order also decides layout. The parallel save list is created with a written-out
 * count that has to match the number of nodes built.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The season-upgrade tree: PrestigeDataList and PrestigeSaveList, 224 entries each, entry i has
/// ID i. Each DESC says what the node gives; Season.SeasonBonuses applies it by the same ids.
/// REQ_SKILL -1 means no prerequisite. A chain's nodes each need the one before. IS_SPECIAL nodes
/// cost Souls, the rest Season Points.
/// </summary>
public partial class StaticDataBase : MonoBehaviour
{
    /// <summary>
    /// Built by a static method because a field initializer cannot call instance members; each
    /// StaticDataBase instance gets its own list.
    /// </summary>
    public List<PrestigeData> PrestigeDataList = NewPrestigeDataList();
    /// <summary>
    /// The lambda ignores its index, so all save entries start as PrestigeSaveData(0). The 224 is
    /// written out, not taken from PrestigeDataList.Count, so a node added to NewPrestigeDataList
    /// needs this count raised too, or its ID has no save entry.
    /// </summary>
    public List<PrestigeSaveData> PrestigeSaveList = Fill(224, i => new PrestigeSaveData(0));

    // One node, ID = its position. It sits one step right of its first prerequisite, on its row.
    static void PrestigeNode(List<PrestigeData> l, bool special, string name, string desc, int img, int cost, int req1, int req2, int row)
    {
        // req1 must already be in the list or l[req1] throws, so prerequisites are always built
        // first. Example: Season Core has no prerequisite and sits at x 0, Dismantle Lab (req 0)
        // at 80, Cells Efficiency 1 (req 5) at 160. A second prerequisite never affects x.
        float x = req1 >= 0 ? l[req1].POS_X + 80 : 0;
        // Taking the ID from l.Count keeps ID equal to list index, so nodes may only be appended.
        // The y value drops 80 per row: row 0 at 0, row 12 at -960.
        l.Add(new PrestigeData(special, l.Count, name, desc, img, cost, req1, req2, -1, x, -80 * row));
    }

    // n nodes in a chain, the first needing req, costing cost, 2 x cost, ...
    static void PrestigeChain(List<PrestigeData> l, int n, bool special, string name, string desc, int img, int cost, int req, int row)
    {
        // A count of 0 or less adds no node, which shifts every later ID away from the index
        // comments in NewPrestigeDataList.
        for (int k = 1; k <= n; k++)
        {
            // For k above 1 the prerequisite is l.Count - 1, the node the previous pass just
            // appended, so each link needs the one before. Cost grows linearly: Cells Efficiency
            // (cost 5, 12 nodes) goes 5, 10, ... 60, and its last node lands at x 160 + 11 x 80 =
            // 1040.
            PrestigeNode(l, special, name + " " + k, desc, img, cost * k, k == 1 ? req : l.Count - 1, -1, row);
        }
    }

    static List<PrestigeData> NewPrestigeDataList()
    {
        List<PrestigeData> l = new List<PrestigeData>();
        // Every req argument below is a literal ID, so inserting or removing a line shifts all
        // later IDs and breaks those literals; new nodes belong after 223.
        PrestigeNode(l, false, "Season Core", "The root of the Season tree", 0, 1, -1, -1, 0);                                                   // 0
        PrestigeChain(l, 2, false, "Bigger Bag", "+1 Pin slot in the bag", 1, 5, 0, 1);                                                           // 1-2
        PrestigeNode(l, false, "Auto Stop Resting", "Resting stops by itself once no Pin is dead (rest options)", 2, 15, 2, -1, 1);                // 3
        PrestigeNode(l, false, "Auto Start Resting", "Resting starts by itself once no Pin is active (rest options)", 2, 20, 3, -1, 1);            // 4
        PrestigeNode(l, false, "Dismantle Lab", "Unlocks the Dismantle Pins panel", 3, 10, 0, -1, 2);                                             // 5
        PrestigeChain(l, 12, false, "Cells Efficiency", "+5% Cells efficiency", 4, 5, 5, 2);                                                      // 6-17
        PrestigeNode(l, false, "Critical Fusion", "Particles Set fusions up to tier 5 have a 5% chance to give one tier higher (CRIT option)", 5, 25, 0, -1, 3); // 18
        PrestigeChain(l, 9, false, "Critical Mastery", "Critical Fusion: +1 maximum tier and +1% chance", 5, 10, 18, 3);                         // 19-27
        PrestigeNode(l, false, "Auto Fuse I", "Unlocks Auto Fuse: one fusion every 300 seconds (AUTO FUSE option)", 6, 20, 0, -1, 4);            // 28
        PrestigeChain(l, 12, false, "Magnet", "+2% special drop chance", 7, 5, 0, 5);                                                             // 29-40
        PrestigeChain(l, 12, false, "Cells Capacity", "+10% Cells capacity", 8, 5, 6, 6);                                                         // 41-52
        PrestigeChain(l, 8, false, "Offline Lab", "+5% offline SynthLab efficiency", 9, 10, 41, 7);                                              // 53-60
        PrestigeChain(l, 12, false, "Greek BoB", "+5% BoB Set charge", 10, 10, 29, 8);                                                            // 61-72
        PrestigeChain(l, 12, false, "Nano Repair", "+5% Transformer Set heal and recovery", 11, 10, 61, 9);                                      // 73-84
        PrestigeChain(l, 8, false, "Tower Chikara", "+5% Chikara from Tower floors", 12, 15, 29, 10);                                            // 85-92
        PrestigeNode(l, false, "Auto Sort", "The bag sorts itself after each spawn (sort options)", 13, 15, 2, -1, 11);                           // 93
        PrestigeNode(l, false, "Auto Advance", "Unlocks the auto-advance option: go to the next level once it is cleared", 14, 30, 4, -1, 12);   // 94
        PrestigeChain(l, 5, false, "Spawner Tier", "The base spawner gives a Pin one tier higher", 15, 40, 94, 12);                              // 95-99
        PrestigeNode(l, false, "Leader Level Selection", "Choose the level of the Leaders you challenge", 16, 30, 0, -1, 13);                     // 100
        PrestigeChain(l, 4, false, "Charged Pin Tier", "Claimed charge bars give a Pin one tier higher (bar cost x2)", 17, 50, 95, 14);          // 101-104
        PrestigeChain(l, 12, false, "Leader Power Control", "Leader DMG grows 1% less per level", 18, 10, 100, 15);                              // 105-116
        PrestigeChain(l, 12, false, "Leader Health Control", "Leader HP grows 1% less per level", 19, 10, 100, 16);                              // 117-128
        PrestigeChain(l, 12, false, "Codex", "+1 Leader EXP per kill", 20, 10, 100, 17);                                                          // 129-140
        PrestigeChain(l, 10, false, "Auto Charges", "+1 auto-collect charge per claimed bar", 21, 20, 101, 18);                                  // 141-150
        PrestigeChain(l, 10, false, "Huge Bag", "+1 Pin slot in the bag", 1, 20, 93, 19);                                                         // 151-160
        PrestigeChain(l, 3, true, "Replicate", "+1 amount on special drops", 22, 500, 29, 20);                                                    // 161-163
        // Soul Cells starts from 17 (Cells Efficiency 12) and Soul Magnet from 40 (Magnet 12), so
        // they begin at x 1120 and 1040 on their own rows; at 50 per step Soul Cells 22 costs
        // 1100.
        PrestigeChain(l, 22, true, "Soul Cells", "+5% Cells efficiency", 4, 50, 17, 21);                                                          // 164-185
        PrestigeChain(l, 21, true, "Soul Magnet", "+2% special drop chance", 7, 50, 40, 22);                                                     // 186-206
        // Auto Fuse II to VI are single nodes continuing row 4 from Auto Fuse I: x runs 160, 240,
        // ... 480, cost 40 up to 200.
        PrestigeNode(l, false, "Auto Fuse II", "Auto Fuse every 240 seconds", 6, 40, 28, -1, 4);                                                  // 207
        PrestigeNode(l, false, "Auto Fuse III", "Auto Fuse every 180 seconds", 6, 80, 207, -1, 4);                                                // 208
        PrestigeNode(l, false, "Auto Fuse IV", "Auto Fuse every 120 seconds", 6, 120, 208, -1, 4);                                                // 209
        PrestigeNode(l, false, "Auto Fuse V", "Auto Fuse every 60 seconds", 6, 160, 209, -1, 4);                                                  // 210
        PrestigeNode(l, false, "Auto Fuse VI", "Auto Fuse every 30 seconds", 6, 200, 210, -1, 4);                                                 // 211
        PrestigeNode(l, false, "Auto Fuse Combo I", "10% chance that an Auto Fuse fuses once more", 23, 50, 28, -1, 23);                         // 212
        PrestigeNode(l, false, "Auto Fuse Combo II", "20% chance that an Auto Fuse fuses once more", 23, 100, 212, -1, 23);                      // 213
        PrestigeNode(l, false, "Auto Fuse Combo III", "30% chance that an Auto Fuse fuses once more", 23, 150, 213, -1, 23);                     // 214
        PrestigeNode(l, false, "Auto Fuse Combo IV", "40% chance that an Auto Fuse fuses once more", 23, 200, 214, -1, 23);                      // 215
        PrestigeNode(l, false, "Auto Fuse Combo V", "50% chance that an Auto Fuse fuses once more", 23, 250, 215, -1, 23);                       // 216
        // The only node with two prerequisites: 216 places it at x 560 beside Combo V, while 211
        // is stored in req2 but plays no part in its position.
        PrestigeNode(l, false, "Auto Fuse Extra Combo", "An Auto Fuse Combo fuses twice more", 24, 300, 216, 211, 23);                           // 217
        PrestigeNode(l, false, "Auto Dismantle", "Unlocks the auto-dismantle options panel", 3, 30, 5, -1, 24);                                  // 218
        PrestigeNode(l, false, "GPR I", "5% chance to find a Tower floor with extra Quality", 25, 60, 85, -1, 25);                                // 219
        PrestigeNode(l, false, "GPR II", "10% chance to find a Tower floor with extra Quality", 25, 120, 219, -1, 25);                            // 220
        PrestigeNode(l, false, "GPR III", "15% chance to find a Tower floor with extra Quality", 25, 180, 220, -1, 25);                           // 221
        PrestigeNode(l, false, "GPR IV", "20% chance to find a Tower floor with extra Quality", 25, 240, 221, -1, 25);                            // 222
        PrestigeNode(l, false, "GPR V", "25% chance to find a Tower floor with extra Quality", 25, 300, 222, -1, 25);                             // 223
        return l;
    }
}
