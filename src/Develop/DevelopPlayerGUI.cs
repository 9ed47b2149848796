/*
 * A developer debug window for the player, drawn with Unity's immediate-mode GUILayout. Initialize
 * fills the category labels and the currency name list once. Each ShowWindow call draws a
 * five-button category grid, then draws only the section whose index is selected. The sections
 * read live state every frame: player vitals, currency counts, volume settings and input devices.
 * Their buttons change that state through callbacks. Every Begin layout call must be matched by
 * its End call within the same frame, or Unity's layout fails.
 */
namespace ObmeRix.Develop
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;

    public class DevelopPlayerGUI : XDevelopGUI
    {
        /// <summary>
        /// Holds the CurrencyNames enum names in the order Enum.GetNames returns them. The selected
        /// grid index is used both to pick a label from this list and to convert back to a
        /// CurrencyNames value.
        /// </summary>
        private readonly List<string> currenciesString = new List<string>();

        private string[] categories;
        /// <summary>
        /// Both device arrays are overwritten each time ShowDevice draws, so they only hold
        /// whatever was last read.
        /// </summary>
        private string[] joystickNames;
        private InputDeviceSource[] attachedDevices;

        /// <summary>
        /// Index into categories. The switch in ShowWindow maps 0 to 4 onto the five sections, and
        /// any other value draws an empty box.
        /// </summary>
        private int selectCategory;
        private int selectCurrency;
        private int addValue;

        protected override DevelopGUINames Name
        {
            get => DevelopGUINames.Player;
        }

        protected override void Initialize()
        {
            categories = new string[]
            {
                "Vital", "Currency", "Setting", "Device", "Data",
            };
            // Runs once in Initialize, so the currency labels do not change while the window is
            // alive.
            currenciesString.AddRange(System.Enum.GetNames(typeof(CurrencyNames)));
        }

        protected override void ShowWindow(int windowID)
        {
            base.ShowWindow(windowID);
            // The scroll view opens after the base window content and closes at the end of the
            // method, so the category grid and the section scroll together.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);

            {
                // Five columns put all five categories in a single row. The returned index is
                // stored so the chosen section persists across frames.
                selectCategory = SelectionGrid(selectCategory, categories, 5);

                GUILayout.BeginVertical("Box");

                switch (selectCategory)
                {
                    case 0: ShowVital(); break;
                    case 1: ShowCurrency(); break;
                    case 2: ShowSetting(); break;
                    case 3: ShowDevice(); break;
                    case 4: ShowData(); break;
                }

                GUILayout.EndVertical();
            }
            GUILayout.EndScrollView();
        }

        private void ShowVital()
        {
            // The horizontal group keeps the heal button and its keyboard hint on one line.
            GUILayout.BeginHorizontal();
            {
                Button(
                    "Player Healing 10",
                    () =>
                    {
                        CharacterManager.playerCharacter.MyVital.HealHealth(10);
                    },
                    true);

                ContentLabel(" ' H ' 키로 회복합니다.", false);
            }
            GUILayout.EndHorizontal();

            Button(
                "Player Damage 10",
                () =>
                {
                    // The damage is built by hand: Suicide hitmark, attacker cleared, result
                    // forced to 10. It is applied only when TryDamage returns true, so any state
                    // in which the vital refuses damage is respected.
                    var damageInfo = new DamageInfo();
                    damageInfo.SetHitmark(HitmarkNames.Suicide);
                    damageInfo.ResetAttackEntity();
                    damageInfo.ForceSetResultDamageValue(10);

                    if (CharacterManager.playerCharacter.MyVital.TryDamage() == true)
                    {
                        CharacterManager.playerCharacter.MyVital.DoDamage(damageInfo);
                    }
                },
                true);

            Button(
                "Player Damage 100",
                () =>
                {
                    var damageInfo = new DamageInfo();
                    damageInfo.SetHitmark(HitmarkNames.Suicide);
                    damageInfo.ResetAttackEntity();
                    damageInfo.ForceSetResultDamageValue(100);

                    if (CharacterManager.playerCharacter.MyVital.TryDamage() == true)
                    {
                        CharacterManager.playerCharacter.MyVital.DoDamage(damageInfo);
                    }
                },
                true);

            Button(
                "Player Recovery Mana 10",
                () =>
                {
                    CharacterManager.playerCharacter.MyVital.RecoveryMana(10);
                },
                true);

            Button(
                "Player Use Mana 10",
                () =>
                {
                    // Use is called only after TryUse(10) reports true.
                    if (CharacterManager.playerCharacter.MyVital.mana.TryUse(10) == true)
                    {
                        CharacterManager.playerCharacter.MyVital.mana.Use(10);
                    }
                },
                true);

            // Toggle returns the new state each frame. The first two options are written back
            // through their setters, and the last two are assigned directly to GameOption fields.
            GameOption.SetManaInfinity(Toggle(GameOption.UseManaInfinity, "무한 에너지"));

            GameOption.SetPlayerInvulnerability(
                Toggle(GameOption.UsePlayerInvulnerability, "플레이어 무적"));

            GameOption.UseDamageInfinity = Toggle(
                GameOption.UseDamageInfinity, "캐릭터 무한 공격력 (몬스터 처형)");

            GameOption.ShowMonsterHealthValue = Toggle(
                GameOption.ShowMonsterHealthValue, "몬스터 체력 표기");
        }

        private void ShowCurrency()
        {
            selectCurrency = SelectionGrid(selectCurrency, currenciesString.ToArray(), 6);

            // The count is re-read every frame, so the label reflects Add or Use on the next
            // repaint.
            var currenyName = BitConvert.IntToEnum32<CurrencyNames>(selectCurrency);
            var count = GameApp.data.currency.Get(currenyName);
            var contentText = $"{currenciesString[selectCurrency]} : {count}";
            ContentLabel(contentText, false, false);

            Button("Add 1,000", () => { GameApp.data.currency.Add(currenyName, 1000); }, true, true);
            // If 1,000 cannot be spent, the whole current balance is spent instead. For example,
            // with a balance of 300, TryUse fails and Use(300) leaves 0.
            Button("Use 1,000", () =>
            {
                bool isSuccess = GameApp.data.currency.TryUse(currenyName, 1000);
                if (isSuccess == true)
                {
                    GameApp.data.currency.Use(currenyName, 1000);
                }
                else
                {
                    int currentCount = GameApp.data.currency.Get(currenyName);
                    GameApp.data.currency.Use(currenyName, currentCount);
                }
            }, true, true);
        }

        private void ShowSetting()
        {
            TitleLabel("Volume", true, true);

            GUILayout.BeginVertical("Box");
            {
                GUILayout.BeginHorizontal();
                {
                    // Each slider reads the stored value, offers a range from 0 to 1, and writes
                    // the result back every frame even when it is unchanged. The label shows one
                    // decimal, so 0.73 appears as 0.7.
                    float master = GameApp.data.setting.MasterVolume;
                    ContentLabel($"마스터 볼륨 ({master:0.0})", true, true);
                    float value = GUILayout.HorizontalSlider(master, 0, 1, GUILayout.Width(buttonWidth));
                    GameApp.data.setting.SetMasterVolume(value);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                {
                    float music = GameApp.data.setting.MusicVolume;
                    ContentLabel($"배경음 볼륨 ({music:0.0})", true, true);
                    float value = GUILayout.HorizontalSlider(music, 0, 1, GUILayout.Width(buttonWidth));
                    GameApp.data.setting.SetMusicVolume(value);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                {
                    float sfx = GameApp.data.setting.SfxVolume;
                    ContentLabel($"효과음 볼륨 ({sfx:0.0})", true, true);
                    float value = GUILayout.HorizontalSlider(sfx, 0, 1, GUILayout.Width(buttonWidth));
                    GameApp.data.setting.SetSFXVolume(value);
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();
        }

        private void ShowDevice()
        {
            // Re-read on every draw, so devices that are plugged in or removed show up on the next
            // frame.
            joystickNames = InputManager.InputSystem.AttachedJoystickNames;
            attachedDevices = InputManager.InputSystem.Devices;

            TitleLabel("연결된 입력 장치 (유니티)", false, false);

            for (int i = 0; i < joystickNames.Length; i++)
            {
                // Each joystick name is followed by its 1-based position, so the second entry ends
                // in 2.
                ContentLabel($"{joystickNames[i]} {i + 1}", false, false);
            }

            TitleLabel("연결된 입력 장치 (블레이드 어썰트)", false, false);

            var inputDevice = GameApp.data.input.InputDevice;
            for (int i = 0; i < attachedDevices.Length; i++)
            {
                // Only devices reporting IsAttached are listed.
                if (attachedDevices[i].IsAttached == false)
                {
                    continue;
                }

                string contentText = $"{attachedDevices[i].Name} {attachedDevices[i].JoystickID}";
                // The device whose type matches the input data's current InputDevice is drawn in
                // yellow.
                if (attachedDevices[i].DeviceType == inputDevice)
                {
                    ContentLabel(contentText, Color.yellow, false, false);
                }
                else
                {
                    ContentLabel(contentText, false, false);
                }
            }
        }

        private void ShowData()
        {
            // After the three reset actions change the data, each one also sends
            // PLAYER_CHARACTER_DESPAWNED.
            Button("게임 데이터 저장", () => { GameApp.SaveGameData(); }, true, true);
            Button("인게임 데이터 삭제", () => 
            {
                GameApp.data.RemoveIngameData();
                GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DESPAWNED);
            }, true, true);
            Button("튜토리얼 초기화", () => 
            {
                GameApp.data.tutorial.Clear();
                GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DESPAWNED);
            }, true, true);
            Button("모든 튜토리얼 완료", () =>
            {
                GameApp.data.tutorial.CompleteAll();
                GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_DESPAWNED);
            }, true, true);
        }
    }
}
