/*
 * Level theories play a level and watch LevelHandler's static events and the objective dialogue
 * over game time. The first checks what arrives just after 2 s. The second steps frame by frame
 * for 23.5 s to time the objective, the cut scene and the start position.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Theory]
    [InlineData(3, 1, false, true)]
    [InlineData(1, 2, true, false)]
    [InlineData(5, 3, true, true)]
    public void LevelTypeSendsItsPickUpPointAndKillCount(int level, int type, bool pickUp, bool kills)
    {
        // Sentinels (an empty list, null, -1 and 0) keep an event that never fires visible in the
        // asserts.
        List<int> types = new List<int>();
        Transform point = null;
        int killCount = -1, weapons = 0;
        LevelHandler.SetLevelType += t => types.Add(t);
        LevelHandler.SetPickUpPosition += p => point = p;
        LevelHandler.SetEnemiesToKill += k => killCount = k;
        LevelHandler.ShowWeaponary += () => weapons++;
        Scene.Play(level);
        Driver.Run(1.9f);
        Assert.Empty(types);
        Driver.Run(0.2f);
        Assert.Equal(new[] { type }, types);
        Assert.Equal(pickUp, point == Driver.Find<PickUpHandler>().transform);
        // Type 2 sends no weaponry event, so level 1 expects 0 and levels 3 and 5 expect 1.
        Assert.Equal(type == 2 ? 0 : 1, weapons);
        LevelModel model = Driver.Find<LevelHandler>().transform.GetChild(level).GetComponent<LevelModel>();
        Assert.Equal(kills ? model.criminalCount : -1, killCount);
        Assert.True(model.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(0, 23, 23)]
    [InlineData(4, 15, 15)]
    [InlineData(1, 1, 0)]
    public void ObjectiveCutSceneAndStartPositionComeOnTime(int level, float objectiveAt, float cutSceneEnd)
    {
        float start = 0, objective = 0, spawned = 0, cutSceneFrom = 0, cutSceneTo = 0;
        LevelHandler.SetStartPosition += point => spawned = Time.time - start;
        Scene.Play(level);
        start = Time.time;
        ObjectiveDialogueHandler dialogue = Driver.Find<ObjectiveDialogueHandler>();
        Transform model = Driver.Find<LevelHandler>().transform.GetChild(level);
        while (Time.time - start < 23.5f)
        {
            Driver.Run(Driver.FrameStep);
            float now = Time.time - start;
            bool cutScene = model.childCount > 1 && model.GetChild(1).gameObject.activeSelf;
            // Records the first and last frames with the cut-scene child active and the first
            // frame with objective text; for level 4 that is about 2 s to 15 s, then the objective
            // at 15 s.
            cutSceneFrom = cutScene && cutSceneFrom == 0 ? now : cutSceneFrom;
            cutSceneTo = cutScene ? now : cutSceneTo;
            objective = objective == 0 && dialogue.objectiveTextField.text != null ? now : objective;
        }
        Assert.InRange(objective, objectiveAt - 0.01f, objectiveAt + 0.05f);
        Assert.Equal(model.GetComponent<LevelModel>().objectiveText, dialogue.objectiveTextField.text);
        Assert.True(dialogue.jetmap.activeSelf);
        Assert.InRange(spawned, cutSceneEnd, cutSceneEnd + 0.1f);
        // Level 1 expects the start position at once and has no cut scene to time.
        if (cutSceneEnd > 0)
        {
            Assert.InRange(cutSceneFrom, 2, 2.1f);
            Assert.InRange(cutSceneTo, cutSceneEnd, cutSceneEnd + 0.1f);
            Assert.True(model.GetChild(2).gameObject.activeSelf);
        }
    }
}
