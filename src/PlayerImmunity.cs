/*
 * Declares an empty XBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace ObmeRix
{
    public class PlayerImmunity : XBehaviour
    {
    }
}
