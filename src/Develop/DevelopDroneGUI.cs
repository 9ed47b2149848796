/*
 * Draws a developer window that lists every drone or every drone weapon, switched by a single
 * button at the top. On first display each list is loaded from JsonDataManager and then kept in a
 * field, so later passes reuse it. For each entry, the window checks whether the player's
 * collection already holds the TID. Owned entries show their level with Upgrade and Select or
 * Deselect buttons, and missing ones show an Add button. Every button that changes game data sets
 * isChanged, which is cleared at the start of each pass.
 */
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix.Develop
{
    public class DevelopDroneGUI : XDevelopGUI
    {
        /// <summary>
        /// Both arrays stay null until their view is first shown, then hold the loaded clones for
        /// the life of the window.
        /// </summary>
        private DroneData[] droneDatas;
        private WeaponData[] droneWeaponDatas;
        /// <summary>
        /// False shows drones and true shows drone weapons; the top button always offers the other
        /// view.
        /// </summary>
        private bool showWeapon;

        protected override DevelopGUINames Name
        {
            get
            {
                return DevelopGUINames.Drone;
            }
        }

        protected override void ShowWindow(int windowID)
        {
            base.ShowWindow(windowID);
            isChanged = false;
            GUILayout.BeginHorizontal();
            if (showWeapon)
            {
                if (GUILayout.Button("Show Drones", GUILayout.Width(buttonWidth)))
                {
                    showWeapon = false;
                }
            }
            else
            {
                if (GUILayout.Button("Show Weapons", GUILayout.Width(buttonWidth)))
                {
                    showWeapon = true;
                }
            }
            GUILayout.EndHorizontal();
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true);
            if (!showWeapon)
            {
                // Loaded lazily; if the load returns null, the field stays null and the load is
                // tried again on the next pass.
                if (droneDatas == null)
                {
                    droneDatas = JsonDataManager.GetAllDroneDataClone();
                }
                if (droneDatas != null && droneDatas.Length != 0)
                {
                    for (int i = 0; i < droneDatas.Length; i++)
                    {
                        string name = StringGetter.GetDroneName(droneDatas[i].TID);
                        // The description is always requested at level 1, whatever level the
                        // player's drone has.
                        string desc = StringGetter.GetDroneDesc(droneDatas[i].TID, 1);
                        // Owned drones get a row of controls; unowned ones get only an Add button.
                        if (GameApp.data.drone.ContainsKey(droneDatas[i].TID))
                        {
                            GUILayout.BeginHorizontal();
                            XDrone drone = GameApp.data.drone.Find(droneDatas[i].TID);
                            GUILayout.Label(string.Format("<b>{0}</b>, <color=yellow>Lv.{1}</color>", name, drone.Level));
                            // Thanks to the short-circuit, the Upgrade button is not drawn at all
                            // once the drone's level reaches droneDatas[i].MaxLevel.
                            if (droneDatas[i].MaxLevel > drone.Level && GUILayout.Button("Upgrade", GUILayout.Width(buttonWidth)))
                            {
                                GameApp.data.drone.Upgrade(droneDatas[i].TID);
                                isChanged = true;
                            }
                            // Only the drone matching CurrentDrone offers Deselect; every other
                            // owned drone offers Select.
                            if (droneDatas[i].TID == GameApp.data.drone.CurrentDrone)
                            {
                                if (GUILayout.Button("Deselect", GUILayout.Width(buttonWidth)))
                                {
                                    GameApp.data.drone.Deselect(droneDatas[i].TID);
                                    isChanged = true;
                                }
                            }
                            else if (GUILayout.Button("Select", GUILayout.Width(buttonWidth)))
                            {
                                GameApp.data.drone.Select(droneDatas[i].TID);
                                isChanged = true;
                            }
                            GUILayout.EndHorizontal();
                            GUILayout.Label(string.Format(": <color=silver>{0}</color>", desc));
                        }
                        else
                        {
                            GUILayout.BeginHorizontal();
                            GUILayout.Label(string.Format("<b>{0}</b>", name));
                            if (GUILayout.Button("Add", GUILayout.Width(buttonWidth)))
                            {
                                GameApp.data.drone.Add(droneDatas[i].TID);
                                isChanged = true;
                            }
                            GUILayout.EndHorizontal();
                            // Descriptions of items the player does not own are drawn in italics;
                            // owned ones use the plain silver style.
                            GUILayout.Label(string.Format(": <color=silver><i>{0}</i></color>", desc));
                        }
                    }
                }
            }
            else
            {
                if (droneWeaponDatas == null)
                {
                    // Weapons are cached in their own field, separately from the drones, and
                    // loaded the same lazy way.
                    droneWeaponDatas = JsonDataManager.GetAllDroneWeaponDataClone();
                }
                if (droneWeaponDatas != null && droneWeaponDatas.Length != 0)
                {
                    for (int j = 0; j < droneWeaponDatas.Length; j++)
                    {
                        string name2 = StringGetter.GetWeaponName(droneWeaponDatas[j].TID);
                        string desc2 = StringGetter.GetWeaponDesc(droneWeaponDatas[j].TID);
                        if (GameApp.data.droneWeapon.ContainsKey(droneWeaponDatas[j].TID))
                        {
                            GUILayout.BeginHorizontal();
                            XDroneWeapon drone2 = GameApp.data.droneWeapon.Find(droneWeaponDatas[j].TID);
                            GUILayout.Label(string.Format("<b>{0}</b>, <color=yellow>Lv.{1}</color>", name2, drone2.Level));
                            // Unlike the drone branch, this Upgrade button does not compare the
                            // level with any maximum.
                            if (GUILayout.Button("Upgrade", GUILayout.Width(buttonWidth)))
                            {
                                GameApp.data.droneWeapon.Upgrade(droneWeaponDatas[j].TID);
                                isChanged = true;
                            }
                            // The weapon whose TID equals droneWeapon.Current is treated as
                            // selected and offers Deselect.
                            if (droneWeaponDatas[j].TID == GameApp.data.droneWeapon.Current)
                            {
                                if (GUILayout.Button("Deselect", GUILayout.Width(buttonWidth)))
                                {
                                    GameApp.data.droneWeapon.Deselect(droneWeaponDatas[j].TID);
                                    isChanged = true;
                                }
                            }
                            else if (GUILayout.Button("Select", GUILayout.Width(buttonWidth)))
                            {
                                GameApp.data.droneWeapon.Select(droneWeaponDatas[j].TID);
                                isChanged = true;
                            }
                            GUILayout.EndHorizontal();
                            GUILayout.Label(string.Format(": <color=silver>{0}</color>", desc2));
                        }
                        else
                        {
                            GUILayout.BeginHorizontal();
                            GUILayout.Label(string.Format("<b>{0}</b>", name2));
                            if (GUILayout.Button("Add", GUILayout.Width(buttonWidth)))
                            {
                                GameApp.data.droneWeapon.Add(droneWeaponDatas[j].TID);
                                isChanged = true;
                            }
                            GUILayout.EndHorizontal();
                            GUILayout.Label(string.Format(": <color=silver><i>{0}</i></color>", desc2));
                        }
                    }
                }
            }
            GUILayout.EndScrollView();
        }
    }
}
