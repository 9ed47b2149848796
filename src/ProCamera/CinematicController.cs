/*
 * Asks XMainCamera.Instance to run StopCinematics and then PlayCinematic with the Cinematic field.
 */
namespace ObmeRix.ProCamera
{
    using UnityEngine;

    public class CinematicController : XBehaviour
    {
        public CinematicInfo Cinematic;

        public void StartCinematic()
        {
            XMainCamera.Instance.StopCinematics();
            XMainCamera.Instance.PlayCinematic(Cinematic);
        }
    }
}
