/*
 * Asset holding level infos in five lists, one per LevelInfo.Type value, each edited in the
 * Inspector under its matching header.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelsList", menuName = "Custom/Levels List", order = 100)]
public class LevelsList : ScriptableObject {

    [Header("Tutorial")]
    public List<LevelInfo> tutorialLevels;

    [Space(10)]
    [Header("Start")]
    public List<LevelInfo> startLevels;

    [Space(10)]
    [Header("Normal")]
    public List<LevelInfo> normalLevels;

    [Space(10)]
    [Header("Challenge")]
    public List<LevelInfo> challengeLevels;

    [Space(10)]
    [Header("Reward")]
    public List<LevelInfo> rewardLevels;

}
