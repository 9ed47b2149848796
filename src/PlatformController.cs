/*
 * Moves a platform along waypoints on each physics step and carries the 2D bodies it touches.
 * OnStart turns LocalWaypoints into world positions. FixedUpdate then waits out the start and
 * per-segment delays and calls TryMovePlatform, which advances an eased percent along the current
 * segment and returns this step's displacement. CalculatePassengerMovement turns that displacement
 * into passenger pushes using raycasts, and MovePassengers applies them in two passes through each
 * passenger's PhysicsController, one before the platform's own Translate and one after it. At each
 * segment end the index advances; on a non-cyclic path the waypoint array is reversed in place so
 * the platform runs back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix {
    public class PlatformController : RaycastController {
        public LayerMask PassengerMask;
        public GameTags PassengerTag;
        /// <summary>
        /// Offsets from the platform's position at start. OnStart adds that position once, so
        /// moving the object later does not shift the path.
        /// </summary>
        public Vector3[] LocalWaypoints;
        /// <summary>
        /// World-space copy built in OnStart. On a non-cyclic path it is reversed in place at each
        /// end and the index is reset, so each run starts again from index 0.
        /// </summary>
        [SerializeField]
        private Vector3[] m_globalWaypoints;

        public float MoveSpeed;
        public bool IsCyclic;
        public float FirstMoveWaitTime;
        public float NextMoveWaitTime;
        /// <summary>
        /// Written by CalculatePassengerMovement for every passenger it hits, so it keeps the last
        /// value computed.
        /// </summary>
        public float pushY;

        /// <summary>
        /// A value of 0 gives linear motion. Higher values make the platform slower near both
        /// waypoints and faster in the middle of a segment (see Ease).
        /// </summary>
        [Range(0, 2)]
        public float EaseAmount;

        /// <summary>
        /// Index of the waypoint the current segment starts from. The segment ends at the next
        /// index, wrapping to 0.
        /// </summary>
        [SerializeField]
        private int m_fromWaypointIndex;
        /// <summary>
        /// Progress along the current segment, from 0 to 1, before easing. Reaching 1 ends the
        /// segment.
        /// </summary>
        [SerializeField]
        private float m_percentBetweenWaypoints;

        /// <summary>
        /// Time.time at which movement may first begin. A value of 0 means no start delay was
        /// requested.
        /// </summary>
        [SerializeField]
        private float m_firstMoveTime;
        /// <summary>
        /// Time.time until which the platform rests after finishing a segment. It starts at 0, so
        /// the first segment is not delayed by it.
        /// </summary>
        [SerializeField]
        private float m_nextMoveTime;

        /// <summary>
        /// Rebuilt on every moving step. It holds at most one entry per passenger transform.
        /// </summary>
        public List<PassengerMovement> PassengerMovements;
        /// <summary>
        /// Caches each passenger's PhysicsController so GetComponent runs once per passenger.
        /// Entries are never removed.
        /// </summary>
        public Dictionary<Transform, PhysicsController> PassengerDictionary;

        protected override void OnInit() {
            base.OnInit();
            PassengerMovements = new List<PassengerMovement>();
            PassengerDictionary = new Dictionary<Transform, PhysicsController>();
        }

        protected override void OnStart() {
            base.OnStart();

            m_globalWaypoints = new Vector3[LocalWaypoints.Length];
            for (int i = 0; i < LocalWaypoints.Length; i++) {
                m_globalWaypoints[i] = LocalWaypoints[i] + transform.position;
            }

            // When FirstMoveWaitTime is zero, m_firstMoveTime stays at 0, which FixedUpdate reads
            // as no start delay.
            if (!Mathf.Approximately(0f, FirstMoveWaitTime)) {
                m_firstMoveTime = Time.time + FirstMoveWaitTime;
            }
        }

        private void FixedUpdate() {
            if (!Mathf.Approximately(0f, m_firstMoveTime)) {
                if (Time.time < m_firstMoveTime) {
                    return;
                }
            }

            if (Time.time < m_nextMoveTime) {
                return;
            }

            // The origins are refreshed before the raycasts in CalculatePassengerMovement so the
            // rays start from where the platform is now.
            UpdateRaycastOrigins();

            Vector3 velocity = Vector3.zero;
            // Pushes are worked out from the platform before it moves. Entries flagged
            // MoveBeforePlatform are applied before the Translate and the rest after it.
            if (TryMovePlatform(ref velocity)) {
                CalculatePassengerMovement(velocity);
                MovePassengers(true);
                transform.Translate(velocity);
                MovePassengers(false);

                // A finished segment restarts progress at 0 on the next pair of waypoints and arms
                // the NextMoveWaitTime rest.
                if (m_percentBetweenWaypoints >= 1) {
                    m_percentBetweenWaypoints = 0;
                    // With IsCyclic the index runs past the last waypoint, and the modulo in
                    // TryMovePlatform closes the path from last back to first. Without it and
                    // waypoints A,B,C: after B→C the index is 2, so it resets to 0 and the array
                    // becomes C,B,A, and the platform goes back the way it came.
                    m_fromWaypointIndex = Mathf.Min(m_fromWaypointIndex + 1, m_globalWaypoints.Length);

                    if (!IsCyclic) {
                        if (m_fromWaypointIndex >= (m_globalWaypoints.Length - 1)) {
                            m_fromWaypointIndex = 0;
                            Array.Reverse(m_globalWaypoints);
                        }
                    }

                    // The rest applies after every segment, whether the path is cyclic or not.
                    m_nextMoveTime = Time.time + NextMoveWaitTime;
                }
            }
        }

        /// <summary>
        /// Symmetric S-curve x^a / (x^a + (1-x)^a) with a = EaseAmount + 1, mapping 0 to 0, 0.5 to
        /// 0.5 and 1 to 1. With EaseAmount 0 it returns x unchanged; with EaseAmount 1, x = 0.25
        /// gives 0.0625 / (0.0625 + 0.5625) = 0.1.
        /// </summary>
        private float Ease(float x) {
            float a = EaseAmount + 1;
            return Mathf.Pow(x, a) / (Mathf.Pow(x, a) + Mathf.Pow(1f - x, a));
        }

        /// <summary>
        /// Produces this step's displacement, not a speed. It advances the raw percent by a speed
        /// normalised to the segment length, eases it, lerps between the two waypoints and
        /// subtracts the current position. It returns false only when there are no waypoints.
        /// </summary>
        private bool TryMovePlatform(ref Vector3 velocity) {
            if (m_globalWaypoints == null || m_globalWaypoints.Length == 0) {
                return false;
            }

            // Keeps the index valid if the array length changed, and wraps a cyclic path.
            m_fromWaypointIndex %= m_globalWaypoints.Length;
            int toWaypointIndex = (m_fromWaypointIndex + 1) % m_globalWaypoints.Length;
            float distanceBetweenWaypoints = Vector3.Distance(m_globalWaypoints[m_fromWaypointIndex], m_globalWaypoints[toWaypointIndex]);
            // Dividing by the segment length keeps MoveSpeed in units per second. For example,
            // length 4, MoveSpeed 2 and a 0.02 s step add 0.01, so the segment takes 100 steps. If
            // two waypoints coincide and MoveSpeed is positive, the quotient is infinite and the
            // clamp below finishes the segment at once.
            m_percentBetweenWaypoints += Time.deltaTime * MoveSpeed / distanceBetweenWaypoints;
            m_percentBetweenWaypoints = Mathf.Clamp01(m_percentBetweenWaypoints);
            float easedPercentBetweenWaypoints = Ease(m_percentBetweenWaypoints);

            Vector3 newPos = Vector3.Lerp(m_globalWaypoints[m_fromWaypointIndex], m_globalWaypoints[toWaypointIndex], easedPercentBetweenWaypoints);
            // The target is recomputed from the waypoints on every step, so drift in the transform
            // is absorbed instead of building up.
            velocity = newPos - transform.position;
            return true;
        }

        /// <summary>
        /// Applies the entries whose MoveBeforePlatform matches the pass flag by handing their
        /// Velocity to the passenger's PhysicsController. Passengers without a PhysicsController
        /// are skipped, and since they are never cached, they are looked up again on every pass.
        /// </summary>
        private void MovePassengers(bool beforeMovePlatform) {
            foreach (PassengerMovement passengerMovement in PassengerMovements) {
                if (!PassengerDictionary.ContainsKey(passengerMovement.PassengerTransform)) {
                    PhysicsController controller = passengerMovement.PassengerTransform.GetComponent<PhysicsController>();
                    if (controller == null) {
                        continue;
                    }
                    PassengerDictionary.Add(passengerMovement.PassengerTransform, controller);
                }

                if (passengerMovement.MoveBeforePlatform == beforeMovePlatform) {
                    PassengerDictionary[passengerMovement.PassengerTransform].SetAdditionalVelocity(passengerMovement.Velocity);
                }
            }
        }

        /// <summary>
        /// Casts rays from the platform's edges and records one movement per passenger. The HashSet
        /// lets the first block that hits a passenger win, checked in the order vertical,
        /// horizontal, on top.
        /// </summary>
        private void CalculatePassengerMovement(Vector3 velocity) {
            HashSet<Transform> movedPassengers = new HashSet<Transform>();
            PassengerMovements = new List<PassengerMovement>();

            // Mathf.Sign returns 1 for 0, so a zero component counts as positive here. The
            // velocity checks below guard the blocks that depend on this.
            float dirX = Mathf.Sign(velocity.x);
            float dirY = Mathf.Sign(velocity.y);

            // Vertically moving platform
            if (velocity.y != 0) {
                // Rays reach the full step plus the skin width, so anything the platform would
                // enter during this step is found.
                float rayLength = Mathf.Abs(velocity.y) + skinWidth;

                for (int i = 0; i < verticalRayCount; i++) {
                    // 레이 : '아래 또는 위'
                    Vector2 rayOrigin = ((dirY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft) + Vector2.right * (verticalRaySpacing * i);

                    RaycastHit2D[] hits = Physics2D.RaycastAll(rayOrigin, Vector2.up * dirY, rayLength, PassengerMask);

                    for (int j = 0; j < hits.Length; j++) {
                        if (!CompareTag(hits[j].collider)) {
                            continue;
                        }

                        // A zero distance is what a ray reports when it starts inside a collider,
                        // and such hits are skipped.
                        if (hits[j].distance == 0) {
                            continue;
                        }

                        if (movedPassengers.Contains(hits[j].transform)) {
                            continue;
                        }

                        movedPassengers.Add(hits[j].transform);
                        // Only a rising platform carries a passenger sideways, since that
                        // passenger stands on top; a passenger below a descending platform is only
                        // pushed down. Example: rising 0.5 with a hit at 0.2 and a skin width of
                        // 0.015 gives pushY = 0.5 - 0.185 = 0.315, the part of the step the gap
                        // does not absorb.
                        float pushX = (dirY == 1) ? velocity.x : 0;
                        pushY = velocity.y - (hits[j].distance - skinWidth) * dirY;

                        AddPassengerMovement(hits[j].transform, new Vector3(pushX, pushY), dirY == 1, true);
                    }
                }
            }

            // Horizontally moving platform
            if (velocity.x != 0) {
                float rayLength = Mathf.Abs(velocity.x) + skinWidth;

                for (int i = 0; i < horizontalRayCount; i++) {
                    // 레이 : '왼쪽 또는 오른쪽'
                    Vector2 rayOrigin = ((dirX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight) + Vector2.up * (horizontalRaySpacing * i);

                    RaycastHit2D[] hits = Physics2D.RaycastAll(rayOrigin, Vector2.right * dirX, rayLength, PassengerMask);

                    for (int j = 0; j < hits.Length; j++) {
                        if (!CompareTag(hits[j].collider)) {
                            continue;
                        }

                        if (hits[j].distance == 0) {
                            continue;
                        }

                        if (movedPassengers.Contains(hits[j].transform)) {
                            continue;
                        }

                        movedPassengers.Add(hits[j].transform);
                        // The gap to the passenger is deducted along x in the same way, and a
                        // small downward pushY goes with it.
                        float pushX = velocity.x - (hits[j].distance - skinWidth) * dirX;
                        pushY = -skinWidth;

                        AddPassengerMovement(hits[j].transform, new Vector3(pushX, pushY), false, true);
                    }
                }
            }

            // Passenger on top of horizontally or downward moving platform
            if (dirY == -1 || velocity.y == 0 && velocity.x != 0) {
                float rayLength = skinWidth * 2;

                for (int i = 0; i < verticalRayCount; i++) {
                    // 레이 : 위
                    Vector2 rayOrigin = raycastOrigins.topLeft + Vector2.right * (verticalRaySpacing * i);

                    RaycastHit2D[] hits = Physics2D.RaycastAll(rayOrigin, Vector2.up, rayLength, PassengerMask);

                    for (int j = 0; j < hits.Length; j++) {
                        if (!CompareTag(hits[j].collider)) {
                            continue;
                        }

                        if (hits[j].distance == 0) {
                            continue;
                        }

                        if (movedPassengers.Contains(hits[j].transform)) {
                            continue;
                        }

                        movedPassengers.Add(hits[j].transform);
                        float pushX = velocity.x;
                        pushY = velocity.y;

                        AddPassengerMovement(hits[j].transform, new Vector3(pushX, pushY), true, false);
                    }
                }
            }
        }

        private void AddPassengerMovement(Transform hitTransform, Vector3 velocity, bool standingOnPlatform, bool moveBeforePlatform) {
            PassengerMovements.Add(new PassengerMovement {
                PassengerTransform = hitTransform,
                Velocity = velocity,
                StandingOnPlatform = standingOnPlatform,
                MoveBeforePlatform = moveBeforePlatform
            });
        }

        /// <summary>
        /// Returns false for a null collider and otherwise hands the PassengerTag test to GameTag.
        /// </summary>
        private bool CompareTag(Collider2D collider) {
            if (collider == null) {
                return false;
            }

            return GameTag.CompareTag(collider, PassengerTag);
        }

        /// <summary>
        /// One planned push: which passenger, how far, whether it stands on the platform, and which
        /// MovePassengers pass applies it.
        /// </summary>
        public struct PassengerMovement {
            public Transform PassengerTransform;
            public Vector3 Velocity;
            public bool StandingOnPlatform;
            public bool MoveBeforePlatform;
        }
    }
}
