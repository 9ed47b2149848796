/*
 * Tracks which map objects and NPCs are in trigger range of the player and acts on them on
 * request. Trigger enter and exit look up the XSensor for the collider, notify it, and add or
 * remove its MapObject or NPC in de-duplicated lists. OperateMapObject, TalkNPC and OperateNPC
 * each walk their list in order and act on the first entry that passes their checks. When that
 * entry has a player point, the owner is moved there first and the action runs in the
 * follow-completed callback; otherwise it runs at once.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class PlayerMapObjectSensor : XBehaviour
    {
        public PlayerCharacter Owner;

        [SerializeField]
        private List<MapObject> m_mapObjects = new List<MapObject>();

        [SerializeField]
        private List<NPC> m_NPCs = new List<NPC>();

        /// <summary>
        /// The owner is searched for in the parents only when it was not assigned, and the sensor
        /// object is always put on layer 16.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();

            if (Owner == null)
            {
                Owner = this.FindFirstParentCompnent<PlayerCharacter>();
            }

            this.gameObject.layer = 16;
        }

        /// <summary>
        /// Colliders without a registered sensor are ignored. Sensors of any other type are
        /// notified but recorded in neither list.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            XSensor sensor = SensorManager.Instance.FindSensor(collision);
            if (sensor != null)
            {
                sensor.OnEnterPlayerSensor();

                if (sensor.SensorType == XSensor.SensorTypes.MapObject)
                {
                    RegisterMapObject(sensor);
                }
                else if (sensor.SensorType == XSensor.SensorTypes.NPC)
                {
                    RegisterNPC(sensor);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            XSensor sensor = SensorManager.Instance.FindSensor(collision);
            if (sensor != null)
            {
                sensor.OnExitPlayerSensor();

                if (sensor.SensorType == XSensor.SensorTypes.MapObject)
                {
                    UnregisterMapObject(sensor);
                }
                else if (sensor.SensorType == XSensor.SensorTypes.NPC)
                {
                    UnregisterNPC(sensor);
                }
            }
        }

        /// <summary>
        /// The Contains check keeps each map object in the list at most once, even if enter fires
        /// repeatedly.
        /// </summary>
        private void RegisterMapObject(XSensor sensor)
        {
            if (!m_mapObjects.Contains(sensor.GetMapObject()))
            {
                m_mapObjects.Add(sensor.GetMapObject());
            }
        }

        private void RegisterNPC(XSensor sensor)
        {
            if (!m_NPCs.Contains(sensor.GetNPC()))
            {
                m_NPCs.Add(sensor.GetNPC());
            }
        }

        private void UnregisterMapObject(XSensor sensor)
        {
            if (m_mapObjects.Contains(sensor.GetMapObject()))
            {
                m_mapObjects.Remove(sensor.GetMapObject());
            }
        }

        private void UnregisterNPC(XSensor sensor)
        {
            if (m_NPCs.Contains(sensor.GetNPC()))
            {
                m_NPCs.Remove(sensor.GetNPC());
            }
        }

        /// <summary>
        /// Null and already-operated entries are skipped rather than removed. An object whose
        /// TryOperate fails lets the next one be tried, and the first success ends the loop.
        /// </summary>
        public void OperateMapObject()
        {
            if (m_mapObjects == null || m_mapObjects.Count == 0)
            {
                return;
            }

            for (int i = 0; i < m_mapObjects.Count; i++)
            {
                MapObject mapObject = m_mapObjects[i];
                if (mapObject == null)
                {
                    continue;
                }

                if (!mapObject.IsOperated)
                {
                    if (mapObject.TryOperate(Owner))
                    {
                        if (mapObject.UsePlayerPoint)
                        {
                            MoveToPlayerPoint(mapObject);
                        }
                        else
                        {
                            mapObject.Operate();
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// An NPC that refuses to talk is logged and skipped, so the next NPC in range may be
        /// talked to instead.
        /// </summary>
        public void TalkNPC()
        {
            if (m_NPCs == null || m_NPCs.Count == 0)
            {
                return;
            }

            for (int i = 0; i < m_NPCs.Count; i++)
            {
                if (m_NPCs[i] != null)
                {
                    if (!m_NPCs[i].TryTalk())
                    {
                        LogWarning("대화할 수 없는 상태의 NPC와는 대화할 수 없다. {0}", m_NPCs[i].Name);
                        continue;
                    }

                    if (m_NPCs[i].PlayerPoint != null)
                    {
                        MoveToPlayerPointToTalk(m_NPCs[i]);
                    }
                    else
                    {
                        m_NPCs[i].Talk();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// The gates run in order: tutorial, currency, completed-state talk, operate. An NPC that
        /// takes the completed-state branch talks and then the loop continues. For example, if the
        /// first of two NPCs is in that state, it talks and the second can still be operated in the
        /// same call.
        /// </summary>
        public void OperateNPC()
        {
            if (m_NPCs == null || m_NPCs.Count == 0)
            {
                return;
            }

            for (int i = 0; i < m_NPCs.Count; i++)
            {
                if (m_NPCs[i] == null)
                {
                    continue;
                }

                if (!m_NPCs[i].CheckCompleteTutorial())
                {
                    LogWarning("튜토리얼을 클리어하지 못한 NPC는 작동할 수 없다. {0}, {1}", m_NPCs[i].Name, m_NPCs[i].TutorialName);
                    continue;
                }

                // This check runs before the completed-talk and operate checks, so an NPC that
                // fails those later has already passed the currency step.
                if (!m_NPCs[i].TryUseCurrencyWithUI())
                {
                    LogWarning("요구하는 재화보다 적게 가지고 있다면 NPC는 작동할 수 없다. {0}, {1}, {2}", m_NPCs[i].Name, m_NPCs[i].Currency, m_NPCs[i].Price);
                    continue;
                }

                if (m_NPCs[i].TryTalkInCompleted())
                {
                    LogWarning("완료상태의 대화를 할 수 있다면 NPC는 작동할 수 없다. {0}", m_NPCs[i].Name);
                    m_NPCs[i].TalkInCompleted();
                    continue;
                }

                if (!m_NPCs[i].TryOperate())
                {
                    LogWarning("작동할 수 없는 상태의 NPC는 작동할 수 없다. {0}", m_NPCs[i].Name);
                    continue;
                }

                if (m_NPCs[i].PlayerPoint != null)
                {
                    MoveToPlayerPointToOperate(m_NPCs[i]);
                }
                else
                {
                    m_NPCs[i].Operate();
                }

                break;
            }
        }

        /// <summary>
        /// Sets up a one-shot follow that stops within 0.2 units of the point, and defers the
        /// operation to the completion callback. If the owner has no physics controller, neither
        /// the move nor the operation happens.
        /// </summary>
        private void MoveToPlayerPoint(MapObject mapObject)
        {
            if (Owner.physicsController != null)
            {
                Owner.physicsController.UseOnceFollowing = true;
                Owner.physicsController.MinDistanceToOwner = 0.2f;
                Owner.physicsController.SetTargetToFollow(mapObject.PlayerPoint);
                mapObject.OnFollowPlayerPoint();
                Owner.physicsController.SetFollowCompletedEvent(() =>
                {
                    // The facing is set before Operate, so the object runs with the player already
                    // turned to the configured side.
                    if (mapObject.UseForceFacing)
                    {
                        Owner.ForceSetFlip(mapObject.PlayerFacingRight);
                    }

                    mapObject.Operate();
                });
            }
        }

        /// <summary>
        /// Same deferred pattern as MoveToPlayerPoint: the talk happens only when the follow
        /// completes, and never when there is no physics controller.
        /// </summary>
        private void MoveToPlayerPointToTalk(NPC npc)
        {
            if (Owner.physicsController != null)
            {
                Owner.physicsController.UseOnceFollowing = true;
                Owner.physicsController.MinDistanceToOwner = 0.2f;
                Owner.physicsController.SetTargetToFollow(npc.PlayerPoint);

                Owner.physicsController.SetFollowCompletedEvent(() =>
                {
                    npc.Talk();
                });
            }
        }

        /// <summary>
        /// Same deferred pattern: the NPC operates only after the owner reaches its player point.
        /// </summary>
        private void MoveToPlayerPointToOperate(NPC npc)
        {
            if (Owner.physicsController != null)
            {
                Owner.physicsController.UseOnceFollowing = true;
                Owner.physicsController.MinDistanceToOwner = 0.2f;
                Owner.physicsController.SetTargetToFollow(npc.PlayerPoint);

                Owner.physicsController.SetFollowCompletedEvent(() =>
                {
                    npc.Operate();
                });
            }
        }

        /// <summary>
        /// Both helpers send formatted messages to AssetManager under the NPC log category.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.NPC, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.NPC, format, args);
        }
    }
}
