/*
 * Adds elite behaviour to a monster. On spawn it takes its level from stage data, and when that
 * level is positive it spawns a HUD state group, adds one picked trait and one picked skill as
 * buffs and passives, and shows the skill name on an elite health bar. Buffs added through the
 * trait or the skill are also listed in the state group, which is despawned on death.
 */
using ObmeRix.Data;
using ObmeRix.UI;

namespace ObmeRix
{
  public class EliteCharacter : MonsterCharacter
  {
    public int DeathDefianceCount;
    public UIEliteAbilityGroup StateGroup;

    public override CharacterTypes Type
    {
      get
      {
        return CharacterTypes.Elite;
      }
    }

    public override void OnSpawn()
    {
      if (isStarted)
      {
        // Level is assigned before base.OnSpawn runs, so the base spawn path sees the stage's
        // elite level rather than the default of 1.
        Level = GameApp.data.stage.GetEliteLevel();
        base.OnSpawn();
      }
    }

    protected override void Initialize()
    {
      base.Initialize();

      // Reads the DeathDefiance stat as an integer once, after base initialization has run.
      DeathDefianceCount = statSystem.FindValueToInt(StatNames.DeathDefiance);
    }

    protected override void AddSpawnBuffs()
    {
      base.AddSpawnBuffs();

      if (Level > 0)
      {
        // The state group is spawned before the trait and the skill so that AddState inside
        // AddEliteBuff has a group to list their buffs in.
        SpawnStateGroup();
        AddEliteTrait();
        AddEliteSkill();
      }
    }

    private void AddEliteTrait()
    {
      EliteTraitData eliteTraitData = JsonDataManager.FindEliteTraitDataClone(EliteConverter.PickEliteTrait());
      if (eliteTraitData != null)
      {
        AddEliteBuff(eliteTraitData.Buffs);
        AddElitePassive(eliteTraitData.Passives);
      }
    }

    private void AddEliteSkill()
    {
      EliteSkillData eliteSkillData = JsonDataManager.FindEliteSkillDataClone(EliteConverter.PickEliteSkill());
      if (eliteSkillData != null)
      {
        AddEliteBuff(eliteSkillData.Buffs);
        AddElitePassive(eliteSkillData.Passives);
        SetSkillToEliteHealthBar(eliteSkillData.Name.ToString());
      }
    }

    protected override void OnDie(DamageInfo damageInfo)
    {
      base.OnDie(damageInfo);
      DespawnStateGroup();
    }

    private void AddElitePassive(PassiveNames[] passiveNames)
    {
      // Entries are read only up to the first None, and later entries are ignored. A passive that
      // is already present is skipped, so a trait and a skill sharing one passive add it only
      // once.
      for (int i = 0; i < passiveNames.Length; i++)
      {
        if (passiveNames[i] == PassiveNames.None)
        {
          break;
        }

        if (!passiveSystem.ContainsKey(passiveNames[i]))
        {
          passiveSystem.Add(passiveNames[i], 1, Level);
        }
      }
    }

    private void AddEliteBuff(BuffNames[] buffNames)
    {
      for (int i = 0; i < buffNames.Length; i++)
      {
        if (buffNames[i] == BuffNames.None)
        {
          break;
        }

        // Only new buffs are added and listed. A buff shared by the trait and the skill is neither
        // leveled up nor listed twice, unlike the spawn buffs in the base class.
        if (!buffSystem.ContainsKey(buffNames[i]))
        {
          buffSystem.Add(buffNames[i], 1, Level);
          AddState(buffNames[i]);
        }
      }
    }

    private void SetSkillToEliteHealthBar(string skillName)
    {
      if (MyVital.health.ProgressBar != null && MyVital.health.ProgressBar is UIEliteHealthBar)
      {
        UIEliteHealthBar uIEliteHealthBar = MyVital.health.ProgressBar as UIEliteHealthBar;
        if (uIEliteHealthBar != null)
        {
          uIEliteHealthBar.SetEliteSkill(skillName);
        }
      }
    }

    private void SpawnStateGroup()
    {
      // The null check keeps a repeated spawn from creating a second HUD group while one is still
      // held.
      if (StateGroup == null)
      {
        StateGroup = ResourceManager.SpawnEliteStateGroup(HUDPoint);
      }
    }

    private void DespawnStateGroup()
    {
      if (StateGroup != null)
      {
        ResourceManager.Despawn(StateGroup.gameObject);
        // Clearing the field lets the next SpawnStateGroup create a fresh group.
        StateGroup = null;
      }
    }

    private void AddState(BuffNames buffName)
    {
      if (StateGroup != null)
      {
        StateGroup.Add(buffName);
      }
    }
  }
}
