/*
 * Turns the player character's Animator callbacks into gameplay side effects: weapon hiding,
 * weapon FX, attack and skill bookkeeping, input locks and global events. Unity reports state
 * enter and exit through OnAnimatorStateEnter and OnAnimatorStateExit, and these map
 * skill-specific state names onto category handlers such as skill attack, charge or sub weapon.
 * Most category handlers pair SetNoWeapon and ResetNoWeapon at the States order, so the weapon
 * stays hidden while that state plays. FX choices read shared game data: the current weapon name,
 * unlocked enhances and equipped cores. The Try methods decide whether an action may start by
 * checking a list of playing-animation states that block it.
 */
using System;
using UnityEngine;

namespace ObmeRix {

    /// <summary>
    /// 플레이어 캐릭터의 애니메이터를 의미합니다.
    /// 이 클래스는 애니메이터가 처리해야하는 행동들을 모아둔 클래스입니다. 
    /// </summary>
    public class PlayerCharacterAnimator : CharacterAnimator {
        /// <summary>
        /// Casts with as, so the result is null when owner is not a PlayerCharacter; the crouch
        /// handlers use it without a null check and need owner to be a PlayerCharacter.
        /// </summary>
        protected PlayerCharacter playerOwner {
            get { return owner as PlayerCharacter; }
        }

        /// <summary>
        /// The base parameters are written first, then IsSlippery is refreshed from the collision
        /// controller on every update, so transitions that use it see the latest value.
        /// </summary>
        public override void UpdateAnimatorParameters(CommandInfo command) {
            base.UpdateAnimatorParameters(command);
            UpdateAnimatorParameter("IsSlippery", owner.collisionController.IsSlippery);
        }

        /// <summary>
        /// After the base spawn event, shakes the main camera with the spawn shake preset.
        /// </summary>
        protected override void CallSpawnAnimationEvent() {
            base.CallSpawnAnimationEvent();
            ProCamera.XMainCamera.Instance.Shake(ProCamera.CameraShakePro.ShakeNames.PlayerCharacterSpawnedShake);
        }

        /// <summary>
        /// Chainsaw, Axe, Gun and Blade each have their own air-attack FX, and other weapons spawn
        /// none. The order index is passed unchanged to listeners after the FX.
        /// </summary>
        protected override void CallAirAttackAnimationEvent(Int32 order) {
            base.CallAirAttackAnimationEvent(order);

            switch (GameApp.data.weapon.CurrentWeaponName) {
                case WeaponNames.Chainsaw: SpawnWeaponCoreFX(CharacterFXTypes.ChainsawAirAttack); break;
                case WeaponNames.Axe: SpawnWeaponCoreFX(CharacterFXTypes.AxeAirAttack); break;
                case WeaponNames.Gun: SpawnWeaponCoreFX(CharacterFXTypes.GunAirFire); break;
                case WeaponNames.Blade: SpawnWeaponCoreFX(CharacterFXTypes.BladeAirAttack); break;
                default: break;
            }

            GlobalEvent<Int32>.Send(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_EVENT, order);
        }

        /// <summary>
        /// The attack system's order is advanced only when the system exists. The event still
        /// carries the order value passed in, not the advanced one.
        /// </summary>
        protected override void CallAttackAnimationEvent(Int32 order) {
            base.CallAttackAnimationEvent(order);

            if (owner.attackSystem != null) {
                owner.attackSystem.NextCurrentAttackOrder();
            }

            GlobalEvent<Int32>.Send(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_EVENT, order);
        }

        /// <summary>
        /// Only Axe, Gun and Blade have a charge-attack FX here; Chainsaw falls to the default
        /// branch and spawns nothing.
        /// </summary>
        protected override void CallChargeAttackAnimationEvent() {
            base.CallChargeAttackAnimationEvent();

            switch (GameApp.data.weapon.CurrentWeaponName) {
                case WeaponNames.Axe: SpawnWeaponCoreFX(CharacterFXTypes.AxeChargeAttack); break;
                case WeaponNames.Gun: SpawnWeaponCoreFX(CharacterFXTypes.GunChargeFire); break;
                case WeaponNames.Blade: SpawnWeaponCoreFX(CharacterFXTypes.BladeChargeAttack); break;
                default: break;
            }
        }

        /// <summary>
        /// StartSkillAttack's result gates everything after it: when it returns false, no FX and no
        /// event follow. Axe is the only weapon whose skill FX is spawned here. attackSystem is not
        /// null-checked, unlike in the attack event.
        /// </summary>
        protected override void CallSkillAnimationEvent(Int32 order) {
            base.CallSkillAnimationEvent(order);

            if (owner.attackSystem.StartSkillAttack(order)) {
                if (GameApp.data.weapon.CurrentWeaponName == WeaponNames.Axe) {
                    SpawnWeaponCoreFX(CharacterFXTypes.AxeSkill);
                }

                GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_SKILL_ANIMATION_EVENT);
            }
        }

        /// <summary>
        /// The sub weapon fires before its FX spawns; attackSystem must be set, because it is used
        /// without a check.
        /// </summary>
        protected override void CallSubWeaponAnimationEvent() {
            base.CallSubWeaponAnimationEvent();

            owner.attackSystem.SubweaponFire();
            SpawnSubWeaponCoreFX(CharacterFXTypes.SubWeapon);
        }

        /// <summary>
        /// Starts continuous parrying when a parrying system exists, then hides the weapon. The
        /// ParryingSuccess and ParryingFailure exit handlers below show it again.
        /// </summary>
        protected override void CallParryingAniamtionEvent() {
            base.CallParryingAniamtionEvent();

            if (owner.parryingSystem != null) {
                owner.parryingSystem.StartContinuousParrying();
            }

            owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_PARRYING_ANIMATION_EVENT);
        }

        /// <summary>
        /// Does not call the base event. It runs the hyper core for the given order only when both
        /// the owner and its core system exist, and otherwise does nothing.
        /// </summary>
        protected override void CallActiveCoreAnimationEvent(int order) {
            if (owner != null &&
                owner.coreSystem != null) {
                owner.coreSystem.ExecuteHyperCore(order);
            }
        }

        /// <summary>
        /// Each IsName test compares the entered state's name with a string, and the first match
        /// wins; names that match nothing get only the base behaviour. Several states share one
        /// category, for example ChainGrinderEnd and ChainGrinderBladeRift both enter charge
        /// attack. If a state is renamed in the Animator Controller but not here, its handler is
        /// silently skipped.
        /// </summary>
        public override void OnAnimatorStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnAnimatorStateEnter(animator, stateInfo, layerIndex);

            if (stateInfo.IsName("ChainGrinderStart")) OnAnimatorChargeStateEnter();
            else if (stateInfo.IsName("ChainGrinderEnd")) OnAnimatorChargeAttackStateEnter();
            else if (stateInfo.IsName("ChainGrinderBladeRift")) OnAnimatorChargeAttackStateEnter();
            else if (stateInfo.IsName("ChainRake")) OnAnimatorSkillFireStateEnter();
            else if (stateInfo.IsName("RiptideStart")) OnAnimatorSkillAttackStateEnter();
            else if (stateInfo.IsName("TopBladeStart")) OnAnimatorSkillAttackStateEnter();
            else if (stateInfo.IsName("WhirlwindStart")) OnAnimatorSkillAttackStateEnter();
            else if (stateInfo.IsName("DiffusionFiring")) OnAnimatorAttackStateEnter();
            else if (stateInfo.IsName("DiffusionFiringAir")) OnAnimatorAirAttackStateEnter();
            else if (stateInfo.IsName("SniperAmmo")) OnAnimatorAttackStateEnter();
            else if (stateInfo.IsName("ChaseBullet")) OnAnimatorAttackStateEnter();
            else if (stateInfo.IsName("GaleBlade")) OnAnimatorDashStateEnter();
            else if (stateInfo.IsName("Flash")) OnAnimatorChargeStateEnter();
            else if (stateInfo.IsName("AuraBlade")) OnAnimatorChargeStateEnter();
            else if (stateInfo.IsName("Odachi")) OnAnimatorSkillAttackStateEnter();
            else if (stateInfo.IsName("Bloodshed")) OnAnimatorChargeStateEnter();
            else if (stateInfo.IsName("BloodshedEnd")) OnAnimatorChargeAttackStateEnter();
            else if (stateInfo.IsName("Convene")) OnAnimatorChargeStateEnter();
            else if (stateInfo.IsName("ConveneEnd")) OnAnimatorChargeAttackStateEnter();
            else if (stateInfo.IsName("ChainsawSkill")) OnAnimatorSkillAttackStateEnter();
            else if (stateInfo.IsName("AxeSkill")) OnAnimatorSkillFireStateEnter();
            else if (stateInfo.IsName("GunSkill")) OnAnimatorSkillFireStateEnter();
            else if (stateInfo.IsName("BladeSkill")) OnAnimatorSkillAttackStateEnter();
            else if (stateInfo.IsName("ChargeSkill")) OnAnimatorChargeSkillStateEnter();
            else if (stateInfo.IsName("ShockGrenade")) OnAnimatorSubWeaponStateEnter();
            else if (stateInfo.IsName("ElectronicCannon")) OnAnimatorSubWeaponStateEnter();
            else if (stateInfo.IsName("FlameThrower")) OnAnimatorSubWeaponStateEnter();
            else if (stateInfo.IsName("FlameCannon")) OnAnimatorSubWeaponStateEnter();
            else if (stateInfo.IsName("FrostStorm")) OnAnimatorSubWeaponStateEnter();
            else if (stateInfo.IsName("ElectricThunderStorm")) OnAnimatorActiveCoreStateEnter();
            else if (stateInfo.IsName("ColdCauterizationStart")) OnAnimatorActiveCoreStateEnter();
            else if (stateInfo.IsName("FlareBlitz")) OnAnimatorActiveCoreStateEnter();
        }

        /// <summary>
        /// This table is not a mirror of the enter table. RiptideStart enters skill attack but
        /// RiptideEnd leaves it, so the category spans both states. ElectricThunderStorm enters
        /// active core but ElectricThunderStormSmash leaves it. FlashAttack, AuraBladeBuff,
        /// FlyingSword and OverdriveEnd appear only here. When adding a state, make sure each
        /// category's start event gets a matching end event.
        /// </summary>
        public override void OnAnimatorStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnAnimatorStateExit(animator, stateInfo, layerIndex);

            if (stateInfo.IsName("ChainGrinderStart")) OnAnimatorChargeStateExit();
            else if (stateInfo.IsName("ChainGrinderEnd")) OnAnimatorChargeAttackStateExit();
            else if (stateInfo.IsName("ChainGrinderBladeRift")) OnAnimatorChargeAttackStateExit();
            else if (stateInfo.IsName("ChainRake")) OnAnimatorSkillFireStateExit();
            else if (stateInfo.IsName("RiptideEnd")) OnAnimatorSkillAttackStateExit();
            else if (stateInfo.IsName("TopBladeEnd")) OnAnimatorSkillAttackStateExit();
            else if (stateInfo.IsName("WhirlwindEnd")) OnAnimatorSkillAttackStateExit();
            else if (stateInfo.IsName("DiffusionFiring")) OnAnimatorAttackStateExit();
            else if (stateInfo.IsName("DiffusionFiringAir")) OnAnimatorAirAttackStateExit();
            else if (stateInfo.IsName("SniperAmmo")) OnAnimatorAttackStateExit();
            else if (stateInfo.IsName("ChaseBullet")) OnAnimatorAttackStateExit();
            else if (stateInfo.IsName("GaleBlade")) OnAnimatorDashStateExit();
            else if (stateInfo.IsName("Flash")) OnAnimatorChargeStateExit();
            else if (stateInfo.IsName("AuraBlade")) OnAnimatorChargeStateExit();
            else if (stateInfo.IsName("FlashAttack")) OnAnimatorChargeAttackStateExit();
            else if (stateInfo.IsName("AuraBladeBuff")) OnAnimatorChargeAttackStateExit();
            else if (stateInfo.IsName("FlyingSword")) OnAnimatorSkillAttackStateExit();
            else if (stateInfo.IsName("Odachi")) OnAnimatorSkillAttackStateExit();
            else if (stateInfo.IsName("Bloodshed")) OnAnimatorChargeStateExit();
            else if (stateInfo.IsName("BloodshedEnd")) OnAnimatorChargeAttackStateExit();
            else if (stateInfo.IsName("Convene")) OnAnimatorChargeStateExit();
            else if (stateInfo.IsName("ConveneEnd")) OnAnimatorChargeAttackStateExit();
            else if (stateInfo.IsName("ChainsawSkill")) OnAnimatorSkillAttackStateExit();
            else if (stateInfo.IsName("AxeSkill")) OnAnimatorSkillFireStateExit();
            else if (stateInfo.IsName("GunSkill")) OnAnimatorSkillFireStateExit();
            else if (stateInfo.IsName("BladeSkill")) OnAnimatorSkillAttackStateExit();
            else if (stateInfo.IsName("ChargeSkill")) OnAnimatorChargeSkillStateExit();
            else if (stateInfo.IsName("ShockGrenade")) OnAnimatorSubWeaponStateExit();
            else if (stateInfo.IsName("ElectronicCannon")) OnAnimatorSubWeaponStateExit();
            else if (stateInfo.IsName("FlameThrower")) OnAnimatorSubWeaponStateExit();
            else if (stateInfo.IsName("FlameCannon")) OnAnimatorSubWeaponStateExit();
            else if (stateInfo.IsName("FrostStorm")) OnAnimatorSubWeaponStateExit();
            else if (stateInfo.IsName("OverdriveEnd")) OnAnimatorOverdriveStateExit();
            else if (stateInfo.IsName("ElectricThunderStormSmash")) OnAnimatorActiveCoreStateExit();
            else if (stateInfo.IsName("ColdCauterizationEnd")) OnAnimatorActiveCoreStateExit();
            else if (stateInfo.IsName("FlareBlitz")) OnAnimatorActiveCoreStateExit();
        }

        /// <summary>
        /// Hides the weapon and locks input for the whole spawn animation; the spawn exit undoes
        /// both.
        /// </summary>
        protected override void OnAnimatorSpawnStateEnter() {
            base.OnAnimatorSpawnStateEnter();

            if (owner.PlayerRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }

            // The lock is global on GameOption, so every Lock call needs a matching Unlock, or
            // input stays blocked.
            GameOption.LockCharacterInput();
        }

        /// <summary>
        /// Shows the weapon again and releases the input lock taken on spawn enter.
        /// </summary>
        protected override void OnAnimatorSpawnStateExit() {
            base.OnAnimatorSpawnStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }

            GameOption.UnlockCharacterInput();
        }

        /// <summary>
        /// Hides the weapon while the damage state plays; the exit below shows it again.
        /// </summary>
        protected override void OnAnimatorDamageStateEnter() {
            base.OnAnimatorDamageStateEnter();
            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        protected override void OnAnimatorDamageStateExit() {
            base.OnAnimatorDamageStateExit();
            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        /// <summary>
        /// Swaps to the crouch collider; the crouch exit restores the normal collider.
        /// </summary>
        protected override void OnAnimatorCrouchStateEnter() {
            base.OnAnimatorCrouchStateEnter();
            playerOwner.LoadCrouchCollider();
        }

        protected override void OnAnimatorCrouchStateExit() {
            base.OnAnimatorCrouchStateExit();
            playerOwner.LoadNormalCollider();
        }

        /// <summary>
        /// Moves the drone anchor to the owner's local origin while the barrier plays, and hides
        /// the weapon.
        /// </summary>
        protected override void OnAnimatorBarrierStateEnter() {
            base.OnAnimatorBarrierStateEnter();

            if (owner != null) {
                if (owner.DronePoint != null) {
                    owner.DronePoint.localPosition = Vector3.zero;
                }

                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        protected override void OnAnimatorBarrierStateExit() {
            base.OnAnimatorBarrierStateExit();

            // Shows the weapon again, then moves the drone anchor back to its normal offset.
            if (owner != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);

                if (owner.DronePoint != null) {
                    // The two-argument Vector3 leaves z at 0, so the anchor goes 0.8 units left
                    // and 0.8 units up from its parent.
                    owner.DronePoint.localPosition = new Vector3(-0.8f, 0.8f);
                }
            }
        }

        /// <summary>
        /// Hides the weapon while the character slides down a wall.
        /// </summary>
        protected override void OnAnimatorWallSlidingStateEnter() {
            base.OnAnimatorWallSlidingStateEnter();
            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        protected override void OnAnimatorWallSlidingStateExit() {
            base.OnAnimatorWallSlidingStateExit();
            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
                // Weapon emission is refreshed after the weapon is shown again, as in the dash and
                // skill exits.
                owner.characterRenderer.RefreshWeaponEmission();
            }
        }

        /// <summary>
        /// Tells the attack system a dash started, hides the weapon and switches to the dash look.
        /// The SpinAxeDash FX depends only on the enhance being unlocked, not on the current
        /// weapon.
        /// </summary>
        protected override void OnAnimatorDashStateEnter() {
            base.OnAnimatorDashStateEnter();

            if (owner.attackSystem != null) {
                owner.attackSystem.OnDashAnimationStart();
            }

            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
                owner.characterRenderer.DashRenderer();
            }

            if (GameApp.data.enhance.Contains(EnhanceNames.SpinAxeDash)) {
                SpawnWeaponCoreFX(CharacterFXTypes.AxeSpinAxeDash);
            }

            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DASH_ANIMATION_START);
        }

        /// <summary>
        /// Despawns the SpinAxeDash FX every time, whether or not it was spawned on enter.
        /// </summary>
        protected override void OnAnimatorDashStateExit() {
            base.OnAnimatorDashStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
                owner.characterRenderer.RefreshWeaponEmission();
            }

            DespawnCharacterFX(CharacterFXTypes.AxeSpinAxeDash);
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DASH_ANIMATION_END);
        }

        /// <summary>
        /// Works like dash enter but does not call OnDashAnimationStart. It sends the same dash
        /// start and end events, so listeners cannot tell a dash from a dash attack.
        /// </summary>
        protected override void OnAnimatorDashAttackStateEnter() {
            base.OnAnimatorDashAttackStateEnter();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
                owner.characterRenderer.DashRenderer();
            }

            if (GameApp.data.enhance.Contains(EnhanceNames.SpinAxeDash)) {
                SpawnWeaponCoreFX(CharacterFXTypes.AxeSpinAxeDash);
            }

            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DASH_ANIMATION_START);
        }

        protected override void OnAnimatorDashAttackStateExit() {
            base.OnAnimatorDashAttackStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
                owner.characterRenderer.RefreshWeaponEmission();
            }

            DespawnCharacterFX(CharacterFXTypes.AxeSpinAxeDash);
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DASH_ANIMATION_END);
        }

        /// <summary>
        /// Broadcasts the start of an air attack; the exit below broadcasts its end.
        /// </summary>
        protected override void OnAnimatorAirAttackStateEnter() {
            base.OnAnimatorAirAttackStateEnter();
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_START);
        }

        protected override void OnAnimatorAirAttackStateExit() {
            base.OnAnimatorAirAttackStateExit();
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_END);
        }

        /// <summary>
        /// Broadcasts the start of a ground attack; the exit below broadcasts its end.
        /// </summary>
        protected override void OnAnimatorAttackStateEnter() {
            base.OnAnimatorAttackStateEnter();
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_START);
        }

        /// <summary>
        /// The attack-order cooldown starts when the attack animation ends, not when the attack
        /// event fires.
        /// </summary>
        protected override void OnAnimatorAttackStateExit() {
            base.OnAnimatorAttackStateExit();

            if (owner.attackSystem != null) {
                owner.attackSystem.StartAttackOrderCooldownTimer();
            }

            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_END);
        }

        /// <summary>
        /// Hides the weapon while the sub weapon is used.
        /// </summary>
        protected override void OnAnimatorSubWeaponStateEnter() {
            base.OnAnimatorSubWeaponStateEnter();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        /// <summary>
        /// The base exit runs once at the start. It runs again only when the renderer reports no
        /// higher no-weapon request at the Buffs order. The States request is reset last in both
        /// cases.
        /// </summary>
        protected override void OnAnimatorSubWeaponStateExit() {
            base.OnAnimatorSubWeaponStateExit();

            if (owner.characterRenderer != null) {
                if (!owner.characterRenderer.CheckHigherNoWeapon(RendererNoWeaponOrder.Buffs)) {
                    base.OnAnimatorSubWeaponStateExit();
                }

                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        /// <summary>
        /// Not an override. It is reached only from OverdriveEnd in the exit table and runs just
        /// the base sub-weapon exit, without touching the renderer.
        /// </summary>
        protected void OnAnimatorOverdriveStateExit() {
            base.OnAnimatorSubWeaponStateExit();
        }

        /// <summary>
        /// Broadcasts the start of a skill attack; each state entered as a skill attack should
        /// reach a skill attack exit so listeners get the end.
        /// </summary>
        protected override void OnAnimatorSkillAttackStateEnter() {
            base.OnAnimatorSkillAttackStateEnter();
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_START);
        }

        /// <summary>
        /// Broadcasts the start of a skill fire; the matching end comes from the skill fire exit.
        /// </summary>
        protected override void OnAnimatorSkillFireStateEnter() {
            base.OnAnimatorSkillFireStateEnter();
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_SKILL_FIRE_ANIMATION_START);
        }

        /// <summary>
        /// Broadcasts the end of a skill attack; charge skill exit sends this same event.
        /// </summary>
        protected override void OnAnimatorSkillAttackStateExit() {
            base.OnAnimatorSkillAttackStateExit();
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_END);
        }

        /// <summary>
        /// Broadcasts the end of a skill fire.
        /// </summary>
        protected override void OnAnimatorSkillFireStateExit() {
            base.OnAnimatorSkillFireStateExit();
            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_SKILL_FIRE_ANIMATION_END);
        }

        /// <summary>
        /// Notifies the attack system and switches the renderer to its skill look; both objects are
        /// used without null checks.
        /// </summary>
        protected override void OnAnimatorSkillStateEnter() {
            base.OnAnimatorSkillStateEnter();

            owner.attackSystem.OnSkillAnimationStart();
            owner.characterRenderer.SkillRenderer();
        }

        /// <summary>
        /// Moves the skill order on by one after each skill. When the current order is the last
        /// one, the animator parameter becomes 0 and the system goes back to its first order, so
        /// the next skill starts the cycle again. Otherwise the system advances and its new current
        /// value is written to the animator, so the animator and the system stay in step.
        /// </summary>
        protected override void OnAnimatorSkillStateExit() {
            base.OnAnimatorSkillStateExit();

            // 스킬 순서에 대한 처리
            if (owner.attackSystem.CheckLastSkillOrder()) {
                UpdateAnimatorSkillOrderParameter(0);
                owner.attackSystem.SetFirstSkillOrder();
            } else {
                owner.attackSystem.NextCurrentSkillOrder();
                var order = owner.attackSystem.SkillAttackOrder.current;
                // Goes through the owner's characterAnimator reference rather than calling this
                // instance directly.
                owner.characterAnimator.UpdateAnimatorSkillOrderParameter(order);
            }

            owner.attackSystem.OnSkillAnimationEnd();
            owner.characterRenderer.RefreshWeaponEmission();

            // Chainsaw removes both the Riptide and ChainsawSkill FX, and Blade removes
            // BladeSkill. Axe, Gun and any other weapon remove nothing here.
            switch (GameApp.data.weapon.CurrentWeaponName) {
                case WeaponNames.Chainsaw:
                    DespawnCharacterFX(CharacterFXTypes.Riptide);
                    DespawnCharacterFX(CharacterFXTypes.ChainsawSkill);
                    break;

                case WeaponNames.Blade:
                    DespawnCharacterFX(CharacterFXTypes.BladeSkill);
                    break;
            }
        }

        /// <summary>
        /// Chainsaw shows its charge FX only when the ChainGrinder enhance is not unlocked. Axe,
        /// Gun and Blade always spawn their own charge FX.
        /// </summary>
        protected override void OnAnimatorChargeStateEnter() {
            base.OnAnimatorChargeStateEnter();

            switch (GameApp.data.weapon.CurrentWeaponName) {
                case WeaponNames.Chainsaw:
                    if (!GameApp.data.enhance.Contains(EnhanceNames.ChainGrinder)) {
                        SpawnWeaponCoreFX(CharacterFXTypes.ChainsawCharge);
                    }
                    break;
                case WeaponNames.Axe: SpawnWeaponCoreFX(CharacterFXTypes.AxeCharge); break;
                case WeaponNames.Gun: SpawnWeaponCoreFX(CharacterFXTypes.GunCharge); break;
                case WeaponNames.Blade: SpawnWeaponCoreFX(CharacterFXTypes.BladeCharge); break;
                default: break;
            }
        }

        /// <summary>
        /// Adds nothing to the base. Charge FX are removed on charge-attack exit or in
        /// AnimationResetCharge instead.
        /// </summary>
        protected override void OnAnimatorChargeStateExit() {
            base.OnAnimatorChargeStateExit();
        }

        /// <summary>
        /// Tells the attack system a charged attack animation has started, when the system exists.
        /// </summary>
        protected override void OnAnimatorChargeAttackStateEnter() {
            base.OnAnimatorChargeAttackStateEnter();

            if (owner.attackSystem != null) {
                owner.attackSystem.OnAttackAnimationStart();
            }
        }

        /// <summary>
        /// Removes the charge FX for Axe, Gun and Blade. There is no Chainsaw case, so
        /// ChainsawCharge is not despawned here.
        /// </summary>
        protected override void OnAnimatorChargeAttackStateExit() {
            base.OnAnimatorChargeAttackStateExit();

            switch (GameApp.data.weapon.CurrentWeaponName) {
                case WeaponNames.Axe: DespawnCharacterFX(CharacterFXTypes.AxeCharge); break;
                case WeaponNames.Gun: DespawnCharacterFX(CharacterFXTypes.GunCharge); break;
                case WeaponNames.Blade: DespawnCharacterFX(CharacterFXTypes.BladeCharge); break;
                default: break;
            }
        }

        /// <summary>
        /// Reaches the systems through PlayerAttackSystem and PlayerRenderer, while the exit uses
        /// attackSystem and characterRenderer. No start event is sent here, but the exit sends the
        /// skill attack end event.
        /// </summary>
        protected override void OnAnimatorChargeSkillStateEnter() {
            base.OnAnimatorChargeSkillStateEnter();

            owner.PlayerAttackSystem.OnSkillAnimationStart();
            owner.PlayerRenderer.SkillRenderer();
        }

        /// <summary>
        /// Ends the skill on the attack system, refreshes weapon emission and broadcasts the skill
        /// attack end.
        /// </summary>
        protected override void OnAnimatorChargeSkillStateExit() {
            base.OnAnimatorChargeSkillStateExit();

            owner.attackSystem.OnSkillAnimationEnd();
            owner.characterRenderer.RefreshWeaponEmission();

            GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_END);
        }

        /// <summary>
        /// Does not call the base. It hides the weapon and spawns the jump FX that opens the dive.
        /// </summary>
        protected override void OnAnimatorDiveAttackStartStateEnter() {
            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }
            SpawnCharacterFX(CharacterFXTypes.DiveJump);
        }

        /// <summary>
        /// Empty override: entering the main dive state adds nothing and also skips the base
        /// handler.
        /// </summary>
        protected override void OnAnimatorDiveAttackStateEnter() {
        }

        /// <summary>
        /// Spawns the landing FX when the dive end state begins, without calling the base.
        /// </summary>
        protected override void OnAnimatorDiveAttackEndStateEnter() {
            SpawnCharacterFX(CharacterFXTypes.DiveAttack);
        }

        /// <summary>
        /// The dive runs in order through the Animator states: leaving the start state begins the
        /// dive on both systems, leaving the dive state applies its effect and stops it, and
        /// leaving the end state shows the weapon and resets the ability.
        /// </summary>
        protected override void OnAnimatorDiveAttackStartStateExit() {
            base.OnAnimatorDiveAttackStartStateExit();

            if (owner.abilitySystem != null) {
                owner.abilitySystem.DoDiveAttack();
            }

            if (owner.attackSystem != null) {
                owner.attackSystem.DoDiveAttack();
            }
        }

        /// <summary>
        /// The ability system applies the dive's effect before the attack system stops the dive,
        /// and each call runs only when its system exists.
        /// </summary>
        protected override void OnAnimatorDiveAttackStateExit() {
            base.OnAnimatorDiveAttackStateExit();

            if (owner.abilitySystem != null) {
                owner.abilitySystem.EffectDiveAttack();
            }

            if (owner.attackSystem != null) {
                owner.attackSystem.StopDiveAttack();
            }
        }

        /// <summary>
        /// Shows the weapon hidden on dive start and resets the ability's dive state.
        /// </summary>
        protected override void OnAnimatorDiveAttackEndStateExit() {
            base.OnAnimatorDiveAttackEndStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }

            if (owner.abilitySystem != null) {
                owner.abilitySystem.ResetDiveAttack();
            }
        }

        /// <summary>
        /// Hides the weapon for the knockback; the exit below shows it again.
        /// </summary>
        protected override void OnAnimatorKnockbackStateEnter() {
            base.OnAnimatorKnockbackStateEnter();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        protected override void OnAnimatorKnockbackStateExit() {
            base.OnAnimatorKnockbackStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        /// <summary>
        /// The Equip playing-animation flag guards the lock, so entering the state again while it
        /// is already marked does not lock input twice.
        /// </summary>
        protected override void OnAnimatorEquipStateEnter() {
            base.OnAnimatorEquipStateEnter();

            if (!CheckPlayingAnimation(PlayingAnimationStates.Equip)) {
                AddPlayingAnimation(PlayingAnimationStates.Equip);
                GameOption.LockCharacterInput();
            }
        }

        /// <summary>
        /// Unlocks only when the Equip flag is set, so each lock taken on enter is matched by
        /// exactly one unlock.
        /// </summary>
        protected override void OnAnimatorEquipStateExit() {
            base.OnAnimatorEquipStateExit();

            if (CheckPlayingAnimation(PlayingAnimationStates.Equip)) {
                RemovePlayingAnimation(PlayingAnimationStates.Equip);
                GameOption.UnlockCharacterInput();
            }
        }

        /// <summary>
        /// Hides the weapon while the core state plays; the exit below shows it again.
        /// </summary>
        protected override void OnAnimatorCoreStateEnter() {
            base.OnAnimatorCoreStateEnter();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        protected override void OnAnimatorCoreStateExit() {
            base.OnAnimatorCoreStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        /// <summary>
        /// Hides the weapon and spawns the parrying FX. There is no parry-start exit here; the
        /// success and failure exits show the weapon again.
        /// </summary>
        protected override void OnAnimatorParryStartStateEnter() {
            base.OnAnimatorParryStartStateEnter();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }

            SpawnWeaponCoreFX(CharacterFXTypes.Parrying);
        }

        /// <summary>
        /// Shows the weapon after a successful parry.
        /// </summary>
        protected override void OnAnimatorParryingSuccessStateExit() {
            base.OnAnimatorParryingSuccessStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        /// <summary>
        /// Shows the weapon after a failed parry.
        /// </summary>
        protected override void OnAnimatorParryingFailureStateExit() {
            base.OnAnimatorParryingFailureStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        /// <summary>
        /// Hides the weapon while an active core state plays. The enter and exit tables pick which
        /// named states count as active core.
        /// </summary>
        protected override void OnAnimatorActiveCoreStateEnter() {
            base.OnAnimatorActiveCoreStateEnter();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.SetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        protected override void OnAnimatorActiveCoreStateExit() {
            base.OnAnimatorActiveCoreStateExit();

            if (owner.characterRenderer != null) {
                owner.characterRenderer.ResetNoWeapon(RendererNoWeaponOrder.States);
            }
        }

        /// <summary>
        /// Jumping is refused if any listed state is playing. Die is blocked here but not in the
        /// other Try methods, and Attack is not blocked, so a jump can start during a ground
        /// attack.
        /// </summary>
        public override Boolean TryJump() {
            var notStates = new PlayingAnimationStates[] {
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Die,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.Core,
                PlayingAnimationStates.Damage,
            };

            if (CheckPlayingAnimations(notStates)) {
                return false;
            }

            return true;
        }

        /// <summary> 플레이어 캐릭터 공격 가능 여부 체크 </summary>
        public override Boolean TryAttack() {
            var notStates = new PlayingAnimationStates[]
                                    {
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.SubWeapon,

                PlayingAnimationStates.Attack,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.ChargeAttack,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,

                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.ParryingSuccess,
                PlayingAnimationStates.ParryingFailure,

                PlayingAnimationStates.Damage,
                PlayingAnimationStates.Receive,
                                    };

            if (CheckPlayingAnimations(notStates)) {
                return false;
            }

            return true;
        }

        /// <summary> 플레이어 캐릭터 대쉬 가능 여부 체크 </summary>
        public override Boolean TryDash() {
            var notStates = new PlayingAnimationStates[] {
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.Receive,
                PlayingAnimationStates.ParryingStart,

                PlayingAnimationStates.Damage,
            };

            if (CheckPlayingAnimations(notStates)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The buff block is checked first and returns false before the state list is read. Attack,
        /// skill, charge, sub-weapon and dive states all block the damage animation, so it is not
        /// played during these.
        /// </summary>
        public override Boolean TryDamage() {
            // 만약, 블록 상태면 피격 애니메이션 차단
            if (owner.IsBlockedState(BuffState.DamageAnimation)) {
                return false;
            }

            var notStates = new PlayingAnimationStates[] {
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.Attack,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.ChargeAttack,
                PlayingAnimationStates.ChargeSkill,
                PlayingAnimationStates.SubWeapon,
                PlayingAnimationStates.DiveAttack,

                PlayingAnimationStates.Damage,
                PlayingAnimationStates.Receive,
            };

            if (CheckPlayingAnimations(notStates)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same blocking list as TryAttack, so a hyper core can start whenever an attack
        /// could.
        /// </summary>
        public override Boolean TryHyperCore() {
            var notStates = new PlayingAnimationStates[] {
                PlayingAnimationStates.Spawn,
                PlayingAnimationStates.SubWeapon,

                PlayingAnimationStates.Attack,
                PlayingAnimationStates.Charge,
                PlayingAnimationStates.ChargeAttack,
                PlayingAnimationStates.Skill,
                PlayingAnimationStates.ChargeSkill,

                PlayingAnimationStates.ParryingStart,
                PlayingAnimationStates.ParryingSuccess,
                PlayingAnimationStates.ParryingFailure,

                PlayingAnimationStates.Damage,
                PlayingAnimationStates.Receive,
            };

            if (CheckPlayingAnimations(notStates)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds nothing to the base damage animation.
        /// </summary>
        public override void AnimationDamage() {
            base.AnimationDamage();
        }

        /// <summary>
        /// Spawns the current weapon's skill FX only when an fxController is present.
        /// </summary>
        public override void AnimationSkill() {
            base.AnimationSkill();

            if (fxController != null) {
                fxController.SpawnSkillFX(GameApp.data.weapon.CurrentWeaponName);
            }
        }

        /// <summary>
        /// Removes the same charge FX as charge-attack exit, for when a charge is cancelled and the
        /// attack state is never reached; Chainsaw has no case.
        /// </summary>
        public override void AnimationResetCharge() {
            base.AnimationResetCharge();

            switch (GameApp.data.weapon.CurrentWeaponName) {
                case WeaponNames.Axe: DespawnCharacterFX(CharacterFXTypes.AxeCharge); break;
                case WeaponNames.Gun: DespawnCharacterFX(CharacterFXTypes.GunCharge); break;
                case WeaponNames.Blade: DespawnCharacterFX(CharacterFXTypes.BladeCharge); break;
                default: break;
            }
        }

        /// <summary>
        /// fxController is used without a null check here, unlike in AnimationSkill.
        /// </summary>
        public override void AnimationDash() {
            base.AnimationDash();
            fxController.SpawnFX(CharacterFXTypes.Dash);
        }

        /// <summary>
        /// Also plays the barrier on the drone's own animator, when a drone system and drone exist.
        /// </summary>
        public override void AnimationBarrier() {
            base.AnimationBarrier();

            if (owner.droneSystem != null &&
                owner.droneSystem.MyDrone != null) {
                owner.droneSystem.MyDrone.characterAnimator.AnimationBarrier();
            }
        }

        /// <summary>
        /// Plays the SelectCore state, or does nothing when no animator is set.
        /// </summary>
        public void SelectCoreAnimation() {
            if (animator != null) {
                PlayAnimation("SelectCore");
            }
        }

        /// <summary>
        /// Plays the GainCore state, or does nothing when no animator is set.
        /// </summary>
        public void GainCoreAnimation() {
            if (animator != null) {
                PlayAnimation("GainCore");
            }
        }

        /// <summary>
        /// Enum.GetValues returns values sorted by their underlying value, and the loop starts at
        /// index 1, so the lowest value is never mapped. For each remaining method with a core
        /// found, it writes an int parameter named after the method plus "Core"; a method named X
        /// writes parameter "XCore". Methods with no core leave their parameter unchanged.
        /// </summary>
        public void UpdateAnimatorParameterWithCore() {
            var methods = (CoreAttackMethods[])(System.Enum.GetValues(typeof(CoreAttackMethods)));
            for (int i = 1; i < methods.Length; i++) {
                var core = GameApp.data.core.Find(methods[i]);
                if (core != null) {
                    string coreName = string.Format("{0}Core", methods[i].ToString());
                    var type = core.GetCoreType();
                    UpdateAnimatorParameter(coreName, BitConvert.Enum32ToInt(type));
                }
            }
        }

        /// <summary>
        /// An attack counts as powered only when its order equals the attack order's max. For
        /// example, with a max of 3, orders 1 and 2 spawn the normal FX and order 3 spawns the
        /// power FX. Weapons without a case spawn nothing.
        /// </summary>
        protected override void OnAttackAnimationEvent(int order) {
            base.OnAttackAnimationEvent(order);

            bool isPower = owner.PlayerAttackSystem.WeaponAttackOrder.max == order;
            switch (GameApp.data.weapon.CurrentWeaponName) {
                case WeaponNames.Chainsaw:
                    if (isPower) {
                        SpawnWeaponCoreFX(CharacterFXTypes.ChainsawPowerAttack);
                    } else {
                        SpawnWeaponCoreFX(CharacterFXTypes.ChainsawAttack);
                    }
                    break;

                case WeaponNames.Axe:
                    if (isPower) {
                        SpawnWeaponCoreFX(CharacterFXTypes.AxePowerAttack);
                    } else {
                        SpawnWeaponCoreFX(CharacterFXTypes.AxeAttack);
                    }
                    break;

                case WeaponNames.Gun:
                    if (isPower) {
                        SpawnWeaponCoreFX(CharacterFXTypes.GunPowerFire);
                    } else {
                        SpawnWeaponCoreFX(CharacterFXTypes.GunFire);
                    }
                    break;

                case WeaponNames.Blade:
                    if (isPower) {
                        SpawnWeaponCoreFX(CharacterFXTypes.BladePowerAttack);
                    } else {
                        SpawnWeaponCoreFX(CharacterFXTypes.BladeAttack);
                    }
                    break;
            }
        }
    }
}
