/*
 * Tests for the effect editing tool, which loads named effect rows from the data file at
 * Jobs.ToolDataFile into an attack type, a unit type and four phase settings (ready, firing,
 * finish, keep). The tool plays those phases and saves or deletes rows in the same file. Tests
 * that write to the file first read its whole text and write it back in a finally block, so a
 * failed assertion does not leave changed rows for other tests. Each test resets the engine before
 * building the tool scene.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ToolTests
{
	[Fact]
	public void GetSearchLoadsTheRowIntoThePhaseSettings()
	{
		EngineHost.Reset();
		EffectTool tool = Jobs.ToolScene();
		// Searching for a row fills every phase field at once. For example, firing gets the
		// MagicBolt prefab moving on a curve at uniform speed, and keep gets an active Heal prefab
		// with no audio.
		Jobs.ToolSearch(tool, "Tool01_skill");
		Assert.Equal((ATTACK_TYPE.SKILL_1, UNIT_TYPE.MELEE), (tool._attackType, tool._unitType));
		Assert.Equal(("SkillReady", 0.8f, 0.2f, EFFECT_POS.WEAPON_1, "startSkill"),
			(tool._ready._effectPrefab.name, tool._ready._effectEnd, tool._ready._firingTime, tool._ready._effectPosition, tool._ready._audioClip.name));
		Assert.Equal(("MagicBolt", 0.5f, 2f, MOVE_TYPE.CURVE, VELOCITY_TYPE.UNIFORM_TYPE, EFFECT_EQUIP_TYPE.FIRING),
			(tool._firing._effectPrefab.name, tool._firing._effectSpeed, tool._firing._highPosY, tool._firing._movingType, tool._firing._velocityType, tool._firing._effectEquipType));
		Assert.Equal(("SkillBurst", 0.3f, 1f, EFFECT_POS.DAMAGE), (tool._finish._effectPrefab.name, tool._finish._delayStart, tool._finish._effectEnd, tool._finish._effectPosition));
		Assert.Equal((true, "Heal", 1.5f, (AudioClip)null), (tool._keep._isPlay, tool._keep._effectPrefab.name, tool._keep._effectEnd, tool._keep._audioClip));
		// A ranged row with the ready phase off leaves that phase with no prefab and moves its
		// firing phase in a straight line.
		Jobs.ToolSearch(tool, "Hero02_attack1");
		Assert.Equal((UNIT_TYPE.RANGE, false, (GameObject)null, MOVE_TYPE.STRAIT), (tool._unitType, tool._ready._isPlay, tool._ready._effectPrefab, tool._firing._movingType));
	}

	[Fact]
	public void AttackRunsThePhasesInOrderAndEachButtonPlaysItsPhaseAlone()
	{
		EngineHost.Reset();
		EffectTool tool = Jobs.ToolScene();
		Jobs.ToolSearch(tool, "Tool01_skill");
		// A 4-second attack brings the player within 2 units of the enemy. Ready, firing and
		// finish spawn in that order, and keep spawns exactly once.
		List<string> all = Jobs.ToolPress("공격", 4f, true).Spawned;
		Assert.True(Vector3.Distance(tool._player.transform.position, tool._enemy.transform.position) <= 2f);
		int ready = all.IndexOf("SkillReady(Clone)"), firing = all.IndexOf("MagicBolt(Clone)"), finish = all.IndexOf("SkillBurst(Clone)");
		Assert.True(ready >= 0 && ready < firing && firing < finish, string.Join(" ", all));
		Assert.Single(all, n => n == "Heal(Clone)");
		// Each phase button spawns only its own prefab.
		Assert.Equal(new[] { "SkillReady(Clone)" }, Jobs.ToolPress("READY", 2.5f, true).Spawned);
		Assert.Equal(new[] { "MagicBolt(Clone)" }, Jobs.ToolPress("FIRING", 2.5f, true).Spawned);
		Assert.Equal(new[] { "SkillBurst(Clone)" }, Jobs.ToolPress("FINISH", 2.5f, true).Spawned);
		Assert.Equal(new[] { "Heal(Clone)" }, Jobs.ToolPress("KEEP", 2.5f, true).Spawned);
		Jobs.ToolSearch(tool, "Hero02_skill");
		// The RADIAR button for the ranged skill spawns three arrows within one second.
		Assert.Equal(new[] { "Arrow(Clone)", "Arrow(Clone)", "Arrow(Clone)" }, Jobs.ToolPress("RADIAR", 1f, true).Spawned);
	}

	[Fact]
	public void SaveAddsThenReplacesTheRowAndDeleteRemovesIt()
	{
		EngineHost.Reset();
		string saved = File.ReadAllText(Jobs.ToolDataFile);
		try
		{
			EffectTool tool = Jobs.ToolScene();
			int rows = File.ReadAllLines(Jobs.ToolDataFile).Length;
			Jobs.ToolSearch(tool, "Tool01_skill");
			tool._effectName = "Tool02_skill";
			// Saving under a new name adds exactly one line and a list entry.
			tool.SaveEffectData();
			Assert.Single(Jobs.ToolRows("Tool02_skill"));
			Assert.Equal(rows + 1, File.ReadAllLines(Jobs.ToolDataFile).Length);
			Assert.Contains("Tool02_skill", tool._effectList);
			tool._finish._effectEnd = 2f;
			// Saving again under the same name replaces that row in place, so the line count stays
			// at rows + 1 and the row holds the new finish end time of 2.
			tool.SaveEffectData();
			Assert.Contains(",SkillBurst,0.3,2,Effect_Body,", Assert.Single(Jobs.ToolRows("Tool02_skill")));
			Assert.Equal(rows + 1, File.ReadAllLines(Jobs.ToolDataFile).Length);
			// Deleting removes both the row and the list entry, which brings the line count back
			// to what it was.
			tool.DeleteEffectData();
			Assert.Empty(Jobs.ToolRows("Tool02_skill"));
			Assert.DoesNotContain("Tool02_skill", tool._effectList);
			Assert.Equal(rows, File.ReadAllLines(Jobs.ToolDataFile).Length);
		}
		finally
		{
			File.WriteAllText(Jobs.ToolDataFile, saved);
		}
	}

	[Fact]
	public void UpdatingWithAPhaseOnAndNoPrefabKeepsTheFile()
	{
		EngineHost.Reset();
		string saved = File.ReadAllText(Jobs.ToolDataFile);
		try
		{
			EffectTool tool = Jobs.ToolScene();
			Jobs.ToolSearch(tool, "Tool01_skill");
			tool._ready._effectPrefab = null;
			// Saving with the ready phase on but no prefab may throw. Any exception is recorded
			// and ignored, because the check is only that the file is unchanged.
			Record.Exception(() => tool.SaveEffectData());
			Assert.Equal(saved, File.ReadAllText(Jobs.ToolDataFile));
		}
		finally
		{
			// A stream that a failed save left open is let go before the file is put back.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			File.WriteAllText(Jobs.ToolDataFile, saved);
		}
	}

	[Fact]
	public void SaveAndDeleteTakeTheWholeNameNotTextInsideOtherRows()
	{
		EngineHost.Reset();
		string saved = File.ReadAllText(Jobs.ToolDataFile);
		try
		{
			string[] lines = File.ReadAllLines(Jobs.ToolDataFile);
			EffectTool tool = Jobs.ToolScene();
			Jobs.ToolSearch(tool, "Tool01_skill");
			tool._effectName = "Slash";
			tool.SaveEffectData();
			// The earlier lines are unchanged and the new row is added after them.
			Assert.Equal(lines, File.ReadAllLines(Jobs.ToolDataFile)[..lines.Length]);
			Assert.Single(Jobs.ToolRows("Slash"));
			Assert.Contains("Slash", tool._effectList);
			// Deleting by a name matches the whole row key, so the file returns to its starting
			// lines. An empty name deletes nothing.
			tool.DeleteEffectData();
			Assert.Equal(lines, File.ReadAllLines(Jobs.ToolDataFile));
			tool._effectName = "";
			tool.DeleteEffectData();
			Assert.Equal(lines, File.ReadAllLines(Jobs.ToolDataFile));
		}
		finally
		{
			File.WriteAllText(Jobs.ToolDataFile, saved);
		}
	}

	[Fact]
	public void APositionSavedAsBoneZeroReadsBackAsBoneZero()
	{
		EngineHost.Reset();
		string saved = File.ReadAllText(Jobs.ToolDataFile);
		try
		{
			EffectTool tool = Jobs.ToolScene();
			Jobs.ToolSearch(tool, "Tool01_skill");
			tool._effectName = "Tool02_skill";
			tool._keep._effectPosition = EFFECT_POS.BONE_0;
			tool.SaveEffectData();
			// A fresh tool scene reloads the file, so the bone-0 position is read back from the
			// saved row rather than from the tool's memory.
			tool = Jobs.ToolScene();
			Jobs.ToolSearch(tool, "Tool02_skill");
			Assert.Equal(EFFECT_POS.BONE_0, tool._keep._effectPosition);
		}
		finally
		{
			File.WriteAllText(Jobs.ToolDataFile, saved);
		}
	}
}
