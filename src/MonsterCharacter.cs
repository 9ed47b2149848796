/*
 * Provides the shared lifecycle for monster-type characters. Loading character data copies drop,
 * chase, patrol, spawn-buff, immune-buff and experience settings. Initialization randomizes move
 * speed, loads patterns and applies spawn buffs. Spawn, reset, damage, death and despawn each
 * update the subsystems, and spawn and despawn also send global events. On death, the kill is
 * counted by character type, and events and a reward drop happen only for elites and bosses;
 * afterwards AI, countdown and detection are stopped and character experience is granted.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace ObmeRix
{
  public class MonsterCharacter : Character
  {
    public int Level;
    public int Exp;

    // 생성 버프
    private BuffNames[] spawnBuffs;

    // 면역 버프
    private BuffNames[] immuneBuffs;

    public override CharacterTypes Type
    {
      get
      {
        return CharacterTypes.Monster;
      }
    }

    protected override void OnInit()
    {
      base.OnInit();

      // Every monster starts at level 1; EliteCharacter replaces this on spawn with the stage's
      // elite level.
      Level = 1;
    }

    public override void RefreshFlip()
    {
      // While a pattern is waiting, the facing is left unchanged instead of being refreshed.
      if (patternSystem != null && patternSystem.IsWaitPattern)
      {
        return;
      }

      base.RefreshFlip();
    }

    public override void OnSpawn()
    {
      // A spawn before isStarted is set is ignored entirely, including the sorting refresh and the
      // spawn event.
      if (!isStarted)
      {
        return;
      }

      base.OnSpawn();
      CharacterManager.Instance.RefreshSortingOrder();
      GlobalEvent<SID>.Send(GlobalEventType.MONSTER_CHARACTER_SPAWNED, MyVital.SID);
    }

    protected override void ResetValues()
    {
      base.ResetValues();

      if (characterAnimator != null)
      {
        // A freshly constructed CommandInfo is pushed so the animator does not keep parameters
        // from the command before the reset.
        characterAnimator.UpdateAnimatorParameters(new CommandInfo());
      }

      if (monsterPatrolSystem != null)
      {
        monsterPatrolSystem.ResetValues();
      }

      if (chaseSystem != null)
      {
        chaseSystem.ResetValues();
      }

      if (behaviourTree != null)
      {
        behaviourTree.RestartBehaviour();
      }

      if (MyVital != null)
      {
        MyVital.ResetValue();

        if (MyVital.health.UseSpawnedProgressBarAtStart)
        {
          MyVital.health.SpawnProgressBar();
          MyVital.health.RefreshProgressBar();
        }
      }
    }

    protected override void Initialize()
    {
      base.Initialize();

      if (statSystem != null)
      {
        // Adds a random offset between -0.1 and 0.1 to MoveSpeed, so monsters of one kind differ
        // slightly; for example, a base of 2 ends up anywhere from 1.9 to 2.1.
        StatModifier statModifier = new StatModifier(UnityEngine.Random.Range(-0.1f, 0.1f), StatModType.Add);
        statSystem.Add(StatNames.MoveSpeed, statModifier);
      }

      if (patternSystem != null)
      {
        patternSystem.LoadPatterns();
      }

      // AddSpawnBuffs reads spawnBuffs and immuneBuffs, which are filled only in
      // ApplyCharacterData.
      AddSpawnBuffs();
    }

    protected override void InitializeAttack()
    {
      base.InitializeAttack();

      // The player's vital becomes the target only when no target was set and a player character
      // exists.
      if (TargetVital == null)
      {
        if (CharacterManager.playerCharacter != null)
        {
          SetTargetVital(CharacterManager.playerCharacter.MyVital);
        }
      }
    }

    protected override void ApplyCharacterData()
    {
      base.ApplyCharacterData();

      if (DataCharacter != null)
      {
        if (dropObjectSpawner != null)
        {
          dropObjectSpawner.Name = DataCharacter.DropObjectName;
          dropObjectSpawner.LoadDropObjectData();
        }

        if (chaseSystem != null)
        {
          chaseSystem.SetJumpMinHeight(DataCharacter.JumpMinHeight);
        }

        if (monsterPatrolSystem != null)
        {
          monsterPatrolSystem.SetIsFlying(DataCharacter.IsFlying);
        }

        spawnBuffs = DataCharacter.SpawnBuffs;
        immuneBuffs = DataCharacter.ImmuneBuffs;

        Exp = DataCharacter.EXP;
      }
    }

    public override void OnDespawn()
    {
      base.OnDespawn();
      LogInfo("몬스터가 디스폰 되었습니다. {0}, {1}, {2}", Name.ToLogString(), this.GetHierarchyPath(), SID.ToString());

      if (FXController != null)
      {
        FXController.SpawnFX(CharacterFXTypes.Despawn);
      }

      GlobalEvent<SID>.Send(GlobalEventType.MONSTER_CHARACTER_DESPAWNED, MyVital.SID);
    }

    protected virtual void AddSpawnBuffs()
    {
      if (buffSystem != null)
      {
        // A name that is already present is leveled up instead of added again; for example, a list
        // of [A, A] adds A once and then levels it up once.
        for (int i = 0; i < spawnBuffs.Length; i++)
        {
          if (!buffSystem.ContainsKey(spawnBuffs[i]))
          {
            buffSystem.Add(spawnBuffs[i], 1, Level);
          }
          else
          {
            buffSystem.LevelUp(spawnBuffs[i]);
          }
        }

        buffSystem.AddImmuneBuffs(immuneBuffs);
      }
    }

    protected override void OnDamage(DamageInfo damageInfo)
    {
      base.OnDamage(damageInfo);

      if (characterRenderer != null)
      {
        characterRenderer.StartBlendColor(ColorNames.BlendDamage);
      }
    }

    protected override void OnDie(DamageInfo damageInfo)
    {
      // Kill counting, death events and the reward drop happen before base.OnDie; stopping the AI,
      // countdown and detection, and granting experience, happen after it.
      LogInfo("몬스터가 죽었습니다. {0}, {1}, {2}", Name.ToLogString(), this.GetHierarchyPath(), SID.ToString());
      IncreseNumberOfMonsterKilled();
      SendGlobalEventMonsterDied(damageInfo);

      if (TryDropReward(damageInfo.HitmarkName))
      {
        DropReward();
      }

      base.OnDie(damageInfo);
      StopBehaviour();
      StopCountdown();
      LockDetect();
      AddCharacterExp();
    }

    private bool CheckKilledMonsterByPlayer(DamageInfo damageInfo)
    {
      // Any nonzero linked core, damage core or linked stack on the damage, or a PlayerCharacter
      // attacker, counts as a player kill.
      if (damageInfo.LinkedCore != 0)
      {
        return true;
      }

      if (damageInfo.DamageCore != 0)
      {
        return true;
      }

      if (damageInfo.LinkedStack != 0)
      {
        return true;
      }

      if (damageInfo.attacker != null && damageInfo.attacker is PlayerCharacter)
      {
        return true;
      }

      // A suicide hit also counts as a player kill while the EliteDeathDefiance buff is present.
      if (damageInfo.HitmarkName == HitmarkNames.Suicide && buffSystem.ContainsKey(BuffNames.EliteDeathDefiance))
      {
        return true;
      }

      return false;
    }

    protected void IncreseNumberOfMonsterKilled()
    {
      // Monsters, elites and bosses each use their own counter, with MidBoss and Boss sharing the
      // boss counter; other types are not counted.
      switch (Type)
      {
        default:
          return;

        case CharacterTypes.Monster:
          GameApp.data.result.IncreaseNumberOfMonsterKilled();
          break;

        case CharacterTypes.Elite:
          GameApp.data.result.IncreaseNumberOfEliteKilled();
          break;

        case CharacterTypes.MidBoss:
        case CharacterTypes.Boss:
          GameApp.data.result.IncreaseNumberOfBossKilled();
          break;
      }
    }

    protected void SendGlobalEventMonsterDied(DamageInfo damageInfo)
    {
      // Only Elite and Boss types send death events. The player-kill event comes first when it
      // applies, and the died event is sent either way.
      switch (Type)
      {
        case CharacterTypes.Elite:
        case CharacterTypes.Boss:
          {
            if (CheckKilledMonsterByPlayer(damageInfo))
            {
              LogInfo("플레이어가 몬스터를 죽였다는 글로벌 이벤트를 전송합니다. {0}, {1}, {2}", Name.ToLogString(), this.GetHierarchyPath(), SID.ToString());
              GlobalEvent<DamageInfo>.Send(GlobalEventType.PLAYER_CHARACTER_KILL_MONSTER, damageInfo);
            }

            LogInfo("몬스터가 죽었다는 글로벌 이벤트를 전송합니다. {0}, {1}, {2}", Name.ToLogString(), this.GetHierarchyPath(), SID.ToString());
            GlobalEvent<MonsterCharacter>.Send(GlobalEventType.MONSTER_CHARACTER_DIED, this);
          }
          break;
      }
    }

    protected bool TryDropReward(HitmarkNames hitmarkName)
    {
      switch (Type)
      {
        case CharacterTypes.Elite:
        case CharacterTypes.Boss:
          {
            // A suicide gives no reward even for elites and bosses, and every other type returns
            // false here.
            if (hitmarkName == HitmarkNames.Suicide)
            {
              return false;
            }

            return true;
          }
      }

      return false;
    }

    protected void DropReward()
    {
      if (dropObjectSpawner != null)
      {
        dropObjectSpawner.Spawn();
      }
    }

    protected void StopBehaviour()
    {
      if (behaviourTree != null)
      {
        behaviourTree.StopBehaviour();
      }
    }

    protected void StopCountdown()
    {
      if (countdownSystem != null)
      {
        countdownSystem.StopCountdown();
      }
    }

    protected void LockDetect()
    {
      if (detectSystem != null)
      {
        detectSystem.Lock();
      }
    }

    protected void AddCharacterExp()
    {
      // TryLevelUp is called once, so one death yields at most one trait point here, however much
      // Exp was added.
      GameApp.data.character.AddExp(Exp);
      if (GameApp.data.character.TryLevelUp())
      {
        GameApp.data.trait.PointUp();
      }
    }
  }
}
